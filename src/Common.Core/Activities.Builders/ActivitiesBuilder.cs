/*
 * Declares the builder contracts for activity feeds and holds the shared code that turns stored
 * activity records into responses. ActivitiesBuilder resolves the user and movie providers from
 * the common container when constructed. A subclass hands a sequence of ActivityData to
 * GetLocalActivityDatas. That method resolves one response builder per record by the record's type
 * name and lets all of them share the same two caching loaders. MovieWithUserGlobalNoteBuilder
 * pairs a trimmed copy of a movie with the user's own liked entry for it.
 */
namespace Common.Core.Activities.Builders
{
    using System.Collections.Generic;
    using System.Linq;
    using BulkLoaders;
    using Reducers;
    using Models;
    using SharedObject.Cinemas;
    using SharedObject.Conversations;
    using Datas.CollectionFactories.Activities;
    using Containers;
    using Providers.Movies;
    using Providers.Users;
    using NLog;
    using Unity;
    using Unity.Resolution;

    public interface IActivityResponseBuilder
    {
        ActivityResponse CreateActivityResponse();
    }

    public interface IUserActivityBuilder
    {
        ActivityResponse GetActivityResponse(string userid, string activityId);
    }

    public interface IUserActivitiesBuilder
    {
        List<ActivityResponse> GetActivityDatas(string userid, int start, int offset);
    }

    public interface IMovieCommentActivitiesBuilder
    {
        List<ActivityResponse> GetActivities(string userid, string movieId, int start, int offset);
    }

    public interface IMovieWithUserGlobalNoteBuilder
    {
        MovieWithUserGlobalNote Create(Cinema movie, UserConversations user);
    }

    public class MovieWithUserGlobalNoteBuilder : IMovieWithUserGlobalNoteBuilder
    {
        /// <summary>
        /// Resolved once per builder instance under the Basic name, the key the reducer is
        /// registered with.
        /// </summary>
        private readonly IMovieDataReducer _movieDataReducer = UnityContainerCommon.GetContainer()
            .Resolve<IMovieDataReducer>(MovieDataReducerType.Basic.ToString());

        public MovieWithUserGlobalNote Create(Cinema movie, UserConversations user)
        {
            // The liked entry is matched by link: MovieId "heat" on the entry and Id "heat" on the
            // movie both give "/movies/heat". No match leaves UserNote null, and user.Movies must
            // be set or this throws.
            return new MovieWithUserGlobalNote
            {
                Movie = _movieDataReducer.GetMovie(movie),
                UserNote = user.Movies.Elements.FirstOrDefault(a => a.GetLink() == movie.GetLink())
            };
        }
    }

    public abstract class ActivitiesBuilder
    {
        protected readonly ILogger Logger;

        protected readonly IUserProvider UserProvider;

        private readonly IMoviesProvider _moviesProvider;

        protected ActivitiesBuilder(ILogger logger)
        {
            var container = UnityContainerCommon.GetContainer();

            this.Logger = logger;
            this.UserProvider = container.Resolve<IUserProvider>();
            this._moviesProvider = container.Resolve<IMoviesProvider>();
        }

        /// <summary>
        /// Builds the responses of the activities, in their order, leaving out those whose note, comment or like no longer exists.
        /// </summary>
        protected List<ActivityResponse> GetLocalActivityDatas(IEnumerable<ActivityData> activities)
        {
            var container = UnityContainerCommon.GetContainer();

            // New loaders on each call, so the cache of movies and users lasts for one page of
            // activities only and the next call loads fresh data.
            var loaders = new List<IActivitiesBulkLoader>
            {
                new ActivitiesBulkLoader(ActivityEntityType.Movie, id => this._moviesProvider.GetMovieById(id)),
                new ActivitiesBulkLoader(ActivityEntityType.User, id => this.UserProvider.GetUserByIdentifier(id))
            };

            return activities
                .Select(a => container.Resolve<IActivityResponseBuilder>(a.Type,
                        new ParameterOverride("logger", this.Logger),
                        new ParameterOverride("activity", a),
                        new ParameterOverride("loaders", loaders))
                    .CreateActivityResponse())
                .Where(a => a != null)
                .ToList();
        }
    }
}
