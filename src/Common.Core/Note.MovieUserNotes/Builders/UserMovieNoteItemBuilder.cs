/*
 * Looks up a single note of a user on a movie by delegating to the note builder and picking the
 * note with the given id.
 */
using System;
using System.Linq;
using Common.Containers;
using Common.Core.Note.MovieUserNotes.Models;
using Common.SharedObject;
using Emiko.Service.Utilities;
using Emiko.Service.Utilities.Extensions;
using Unity;
using Unity.Resolution;
using NLog;

namespace Common.Core.Note.Builders
{
    public interface IUserMovieNoteItemBuilder
    {
        UserMovieNoteItemResponse GetNoteItem(string userid, string movieid, Guid noteid);
    }

    public class UserMovieNoteItemBuilder :IUserMovieNoteItemBuilder
    {
        #region Params
        private readonly IUserMovieNoteBuilder _movieNoteBuilder;
        #endregion

        #region Constructor
        public UserMovieNoteItemBuilder(ILogger logger)
        {
            // The override is named after this constructor's logger parameter, which must match
            // the parameter name of the resolved builder's constructor.
            _movieNoteBuilder = UnityContainerCommon.GetContainer()
                .Resolve<IUserMovieNoteBuilder>(new ParameterOverride(nameof(logger), logger));
        }
        #endregion

        public UserMovieNoteItemResponse GetNoteItem(string userid, string movieid, Guid noteid)
        {
            if(userid.IsNullOrEmpty())
                throw new ArgumentNullException(nameof(userid));

            if(movieid.IsNullOrEmpty())
                throw new ArgumentNullException(nameof(movieid));

            var response = _movieNoteBuilder.GetNoteResponse(userid, movieid);
            // When the user has not liked the movie the builder returns null, and this still
            // returns an item whose user, movie and note are all null; Note is also null when no
            // note has noteid.
            return new UserMovieNoteItemResponse
            {
                User = response?.User,
                Movie = response?.Movie,
                Note = response?.Notes.FirstOrDefault(a => a.Id == noteid)
            };
        }
    }
}
