/*
 * Gathers one user's notes on one movie. It validates the ids, loads the user and the movie, and
 * checks the user's liked-movie list. It then finds the liked entry for that movie and flattens
 * its local critics and roles into the response notes. When the user has not liked the movie it
 * returns null rather than throwing.
 */
using System;
using System.Linq;
using Common.Containers;
using Common.Core.Note.MovieUserNotes.Models;
using Common.Exceptions;
using Common.Factories;
using Common.Providers.Movies;
using Common.Providers.Users;
using Common.SharedObject;
using Common.SharedObject.Conversations;
using Common.SharedObject.PersonBases;
using Emiko.Service.Utilities;
using Emiko.Service.Utilities.Extensions;
using Unity;
using MoreLinq;
using NLog;

namespace Common.Core.Note.Builders
{
    public interface IUserMovieNoteBuilder
    {
        UserMovieNoteResponse GetNoteResponse(string userid, string movieid);
    }

    public class UserMovieNoteBuilder : IUserMovieNoteBuilder
    {
        #region Params
        private readonly IUserProvider _userProvider;
        private readonly IMoviesProvider _moviesProvider;
        private readonly IMovieLikedEntitiesChecker _movieLikedEntitiesChecker;
        private readonly IMovieItemLikedWithImageFactory _itemLikedWithImageFactory;
        private readonly ILogger _logger;
        #endregion

        #region Constructor
        /// <summary>
        /// Resolves the collaborators from the shared Unity container; being private, it only runs
        /// through the logger constructor.
        /// </summary>
        private UserMovieNoteBuilder()
        {
            var container = UnityContainerCommon.GetContainer();

            _userProvider = container.Resolve<IUserProvider>();
            _moviesProvider = container.Resolve<IMoviesProvider>();
            _movieLikedEntitiesChecker = container.Resolve<IMovieLikedEntitiesChecker>();
            _itemLikedWithImageFactory = container.Resolve<IMovieItemLikedWithImageFactory>();
        }

        /// <summary>
        /// Runs the private constructor first, then stores the logger used when the liked-list
        /// check fails.
        /// </summary>
        public UserMovieNoteBuilder(ILogger logger)
            :this()
        {
            _logger = logger;
        }
        #endregion

        public UserMovieNoteResponse GetNoteResponse(string userid, string movieid)
        {
            if(userid.IsNullOrEmpty())
                throw new ArgumentNullException(nameof(userid));

            if(movieid.IsNullOrEmpty())
                throw new ArgumentNullException(nameof(movieid));

            var user = _userProvider.GetUserByIdentifier(userid);
            if(user == null)
                throw new UserNotExistException(userid);

            var movie = _moviesProvider.GetMovieById(movieid);
            if(movie == null)
                throw new MovieNotExistException(movieid);

            // Passing the checker means Movies.Elements is non-null and holds no null entries
            // before it is searched below; failures are logged and rethrown with the same message.
            if (!_movieLikedEntitiesChecker.IsValid(user))
            {
                _logger.Error(_movieLikedEntitiesChecker.GetMessage());
                throw new Exception(_movieLikedEntitiesChecker.GetMessage());
            }

            // Movies are matched by equal GetLink values, not by id.
            var movieLiked = user.Movies.Elements.FirstOrDefault(a => a != null && a.GetLink() == movie.GetLink());
            if (movieLiked == null)
                return null;

            var response = new UserMovieNoteResponse{ Movie = movie, User = user };
            // Local critics are converted by the factory and added first, then roles, so the notes
            // keep that order.
            movieLiked.LocalCritics.Elements.Select(a => _itemLikedWithImageFactory.Create(a)).ForEach(response.Notes.Add);
            movieLiked.GetRoles().ForEach(response.Notes.Add);

            return response;
        }
    }
}
