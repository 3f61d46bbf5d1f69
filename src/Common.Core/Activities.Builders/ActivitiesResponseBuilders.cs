/*
 * Turns stored activity records into typed response objects. Each ActivityResponseBuilder subclass
 * casts its ActivityData to one concrete activity type and takes the movie and users from bulk
 * loaders picked by entity type. It then finds the related note, like or comment through finders
 * resolved from the shared Unity container, and fills a typed response. A missing movie or user
 * throws, while a missing related like, note or comment is logged and yields null. The
 * ActivitiesBuilder subclasses load a user through UserProvider and select activities: the user's
 * own, those of contacts and subscriptions, or one by id. Lists are sorted newest first and paged
 * before being passed to the inherited GetLocalActivityDatas.
 */
namespace Common.Core.Activities.Builders
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using BulkLoaders;
    using Reducers;
    using Models;
    using SharedObject;
    using SharedObject.Cinemas;
    using SharedObject.Conversations;
    using Exceptions;
    using Datas.CollectionFactories.Activities;
    using Containers;
    using Factories;
    using Utilities.DataAcces;
    using Emiko.Service.Utilities.Extensions;
    using NLog;
    using Unity;

    /// <summary>
    /// Builds the response for an activity in which one user liked another user's note on a movie
    /// role; the like is searched inside the note found for the movie's link.
    /// </summary>
    public class LikeOnRoleNoteResponseBuilder : ActivityResponseBuilder
    {
        public LikeOnRoleNoteResponseBuilder(ILogger logger, ActivityData activity, ICollection<IActivitiesBulkLoader> loaders) : base(logger , activity, loaders) { }

        public override ActivityResponse CreateActivityResponse()
        {
            // Must run before GetMovieLoader and GetUserLoader, because both enumerate
            // ActivitiesBulkLoaders and would fail on a null collection.
            this.CheckArgumentNullException();

            // The as cast yields null instead of throwing for any other ActivityData subtype, so
            // the check below turns a builder paired with the wrong activity type into an
            // InvalidCastException.
            var localActivity = this.ActivityData as LikeOnRoleNoteData;
            if (localActivity == null)
                throw new InvalidCastException("ActivityData");

            var movieBankLoader = this.GetMovieLoader();

            var userBankLoader = this.GetUserLoader();

            
            // The loader returns items as a general type; the as cast makes an item of another
            // type look the same as an absent one, and both end in the exception below.
            Cinema movie = movieBankLoader.GetEntityItem(localActivity.MovieId) as Cinema;

            if (movie == null)
                throw new Exception(string.Format("movie with {0} does longer exist", localActivity.MovieId));

            // Liker and role noter come from the same user loader, each looked up by its own id
            // from the activity.
            var liker = userBankLoader.GetEntityItem(localActivity.LikerId) as UserConversations;

            if (liker == null)
                throw new Exception(string.Format("user with {0} does longer exist", localActivity.LikerId));


            var roleNoter = userBankLoader.GetEntityItem(localActivity.RoleNoterId) as UserConversations;

            if (roleNoter == null)
                throw new Exception(string.Format("user with {0} does longer exist", localActivity.RoleNoterId));

            // The finder is resolved under the name registered for UserRoleLiked, and
            // ParameterOverride passes roleNoter as the constructor argument named "user", so the
            // finder is built for the role noter rather than the liker; it is then asked for the
            // note matching the movie link and the activity's RoleNote.
            var note = UnityContainerCommon
                        .GetContainer()
                        .Resolve<IItemLikedFinder>(ItemLikedFinderType.UserRoleLiked.ToString(), new Unity.Resolution.ParameterOverride("user", roleNoter))
                        .Find(movie.GetLink(), localActivity.RoleNote);

            // The like is matched by liker id, not by LikeId; if the same user appears in several
            // likes, FirstOrDefault takes the first.
            var like = note.Likes.FirstOrDefault(a => a.Liker == localActivity.LikerId);

            if (like != null)
            {
                // ActivityResponseFactory.Create builds the base response from the activity, which
                // the typed response receives in its constructor before the initializer sets the
                // like-specific properties.
                return new LikeOnRoleNoteResponse(ActivityResponseFactory.Create(localActivity))
                {
                    Liker = UserDataReducer.GetUser(liker),
                    Movie = MovieWithUserGlobalNoteBuilder.Create(movie, roleNoter),
                    RoleNoter = UserDataReducer.GetUser(roleNoter),
                    Like = like,
                    RoleNote = note
                };
            }

            else
            {
                // The message carries LikeId although the match above used LikerId. Returning null
                // here means callers of CreateActivityResponse must expect a null response, not
                // only exceptions.
                this.Logger.Error(string.Format("activity with {0} exist but related like does longer exist", localActivity.LikeId));
                return null;
            }
        }
    }

    /// <summary>
    /// Builds the response for an activity in which a user gave a note on one category of a movie.
    /// </summary>
    public class NoteOnMovieCategoryResponseBuilder : ActivityResponseBuilder
    {
        public NoteOnMovieCategoryResponseBuilder(ILogger logger, ActivityData activity, ICollection<IActivitiesBulkLoader> loaders)
            : base(logger, activity, loaders){}

        public override ActivityResponse CreateActivityResponse()
        {
            this.CheckArgumentNullException();

            var localActivity = this.ActivityData as NoteOnMovieCategoryData;

            if (localActivity == null)
                throw new InvalidCastException("ActivityData");

            var movieBankLoader = this.GetMovieLoader();

            var userBankLoader = this.GetUserLoader();

            Cinema movie = movieBankLoader.GetEntityItem(localActivity.MovieId) as Cinema;

            if (movie == null)
                throw new Exception(string.Format("movie with {0} does longer exist", localActivity.MovieId));


            var categoryNoter = userBankLoader.GetEntityItem(localActivity.CategoryNoterId) as UserConversations;

            if (categoryNoter == null)
                throw new Exception(string.Format("user with {0} does longer exist", localActivity.CategoryNoterId));
            
            // Same pattern as for role notes, but the finder is resolved under the UserMovieItem
            // name with categoryNoter injected as "user", and is searched by movie link and
            // CategoryNoteId.
            var categoryNote = UnityContainerCommon
                                .GetContainer()
                                .Resolve<IItemLikedFinder>(ItemLikedFinderType.UserMovieItem.ToString(), new Unity.Resolution.ParameterOverride("user", categoryNoter))
                                .Find(movie.GetLink(), localActivity.CategoryNoteId);

            // A missing note is logged and yields null, whereas a missing movie or user above
            // throws.
            if (categoryNote == null)
            {
                this.Logger.Error(string.Format("activity with {0} exist but related categoryNote does longer exist", localActivity.CategoryNoteId));
                return null;
            }

            var activityResponse = new NoteOnMovieCategoryResponse(ActivityResponseFactory.Create(localActivity));

            // The movie part of the response is built together with the category noter.
            activityResponse.Movie = MovieWithUserGlobalNoteBuilder.Create(movie, categoryNoter);

            // The found item is cast with as to MovieItemLiked before it reaches the image
            // factory; an item of any other type is passed to Create as null.
            activityResponse.CategoryNote = UnityContainerCommon.GetContainer()
                                   .Resolve<IMovieItemLikedWithImageFactory>()
                                   .Create(categoryNote as MovieItemLiked);
            activityResponse.CategoryNoter = UserDataReducer.GetUser(categoryNoter);

            return activityResponse;
        }
    }


    /// <summary>
    /// Builds the response for an activity in which a user noted a role in a movie.
    /// </summary>
    public class NoteOnMovieRoleResponseBuilder : ActivityResponseBuilder
    {
        public NoteOnMovieRoleResponseBuilder(ILogger logger , ActivityData activity, ICollection<IActivitiesBulkLoader> loaders) : base(logger, activity, loaders){}

        public override ActivityResponse CreateActivityResponse()
        {
            this.CheckArgumentNullException();

            var localActivity = this.ActivityData as NoteOnMovieRoleData;

            if (localActivity == null)
                throw new InvalidCastException("ActivityData");

            var movieBankLoader = this.GetMovieLoader();

            var userBankLoader = this.GetUserLoader();

            
            Cinema movie = movieBankLoader.GetEntityItem(localActivity.MovieId) as Cinema;

            if (movie == null)
                throw new Exception(string.Format("movie with {0} does longer exist", localActivity.MovieId));


            var roleNoter = userBankLoader.GetEntityItem(localActivity.RoleNoterId) as UserConversations;

            if (roleNoter == null)
                throw new Exception(string.Format("user with {0} does longer exist", localActivity.RoleNoterId));

            var note = UnityContainerCommon
                        .GetContainer()
                        .Resolve<IItemLikedFinder>(ItemLikedFinderType.UserRoleLiked.ToString(), new Unity.Resolution.ParameterOverride("user", roleNoter))
                        .Find(movie.GetLink(), localActivity.RoleNote);

            // Once the movie and the noter are found, a response is returned with the note exactly
            // as the finder gave it; nothing inside the note is searched here.
            return new NoteOnMovieRoleResponse(ActivityResponseFactory.Create(localActivity))
            {
                Movie = MovieWithUserGlobalNoteBuilder.Create(movie, roleNoter),
                RoleNoter = UserDataReducer.GetUser(roleNoter),
                RoleNote = note
            };
        }
    }

    /// <summary>
    /// Fetches a single activity of a given user by its id and builds its response.
    /// </summary>
    public class UserActivityBuilder : ActivitiesBuilder , IUserActivityBuilder
    {
        public UserActivityBuilder(ILogger logger) : base(logger) { }

        /// <summary>
        /// Get the Activies's activity of the user in the parmeter (userid). 
        /// </summary>
        /// <param name="userid"     type="string">User unique identifier </param>
        /// <param name="activityId" type="string">Activity unique identifier </param>
        /// <returns>ActivityResponse</returns>
        public ActivityResponse GetActivityResponse(string userid, string activityId)
        {

            // IsNullOrEmpty is an extension method, so it is called safely on a null userid, which
            // is rejected here.
            if (userid.IsNullOrEmpty())
                throw new ArgumentNullException("userid");

            var user = this.UserProvider.GetUserByIdentifier(userid);

            if (user == null)
                throw new UserNotExistException(userid);

            // SingleOrDefault throws InvalidOperationException if two of the user's activities
            // share the id, and returns null if none matches.
            var activityData = user.Activities
                                .SingleOrDefault(a => a.Id == activityId);

            if (activityData == null)
                throw new ActivityNotExistException(activityId.ToString(), userid);

            // The single activity is wrapped in a list so it goes through the same batch path as
            // the feeds; SingleOrDefault then yields null for an empty result and throws if more
            // than one response comes back.
            return GetLocalActivityDatas(new List<ActivityData> { activityData }).SingleOrDefault();
        }
    }

    /// <summary>
    /// Builds a page of activities from the user's contacts and subscriptions, newest first.
    /// </summary>
    public class UserCommunityActivitiesBuilder : ActivitiesBuilder, IUserActivitiesBuilder
    {
        #region Constrcutors

        public UserCommunityActivitiesBuilder(ILogger logger) : base(logger) { }

        #endregion

        /// <summary>
        /// Get the Activies of the contacts and subscriptions of the user passed in the parmeter (userid). 
        /// </summary>
        /// <param name="userid"   type="string">User unique identifier </param>
        /// <param name="start"    type="int">Count of activities to begin with</param>
        /// <param name="offset"    type="int">Count of activities to select from start</param>
        /// <returns>List(Of ActivityResponse)</returns>
        public List<ActivityResponse> GetActivityDatas(string userid, int start, int offset)
        {
            if (userid.IsNullOrEmpty())
                throw new ArgumentNullException("userid");


            var user = this.UserProvider.GetUserByIdentifier(userid);

            if (user == null)
                throw new ArgumentNullException(string.Format("user with id {0} does londer exist", userid));

            // A null Contacts object throws, but a null subscription chain further down only logs,
            // so the two are handled differently.
            if (user.Contacts == null)
                throw new NullReferenceException(string.Format("{0} cannot be null", "Contacts"));

            IList<UserConversations> contacts;

            // The provider is called only when the contact list has at least one entry; a null or
            // empty list gives an empty contact list.
            if (user.Contacts.Users == null || !user.Contacts.Users.Any())
                contacts = new List<UserConversations>();
            else
                contacts = this.UserProvider.GetUserContacts(user);

            IList<UserConversations> subscribtions;

            // The null-conditional chain stops at the first null level, and any null there gives
            // an empty subscription list.
            if (user.Subscribtions?.Users?.Subscriptions != null)
                subscribtions = this.UserProvider.GetUsers(user.Subscribtions?.Users?.Subscriptions);
            else
            {
                subscribtions = new List<UserConversations>();
            }

            // Only logs; the method goes on with the contacts alone.
            if (user.Subscribtions?.Users?.Subscriptions == null)
            {
                Logger.Error(string.Format("user {0} : user.Subscription or user.Subscription.Subscriptions cannot be null", user.Id));
            }

            // Union drops users that are equal under the type's default equality, so a user who is
            // both a contact and a subscription is counted once only if that equality holds. All
            // activities are sorted before paging, so the page is taken across all users: start 20
            // with offset 10 gives the 21st to 30th newest activities.
            var activityDatas = contacts
                            .Union(subscribtions)
                            .SelectMany(a => a.Activities)
                            .OrderByDescending(a => a.Date)
                            .Skip(start)
                            .Take(offset).ToList();

            return this.GetLocalActivityDatas(activityDatas);

        }

    }

    /// <summary>
    /// Base for the per-type builders: holds one activity, the bulk loaders, and helpers resolved
    /// from the shared container, and leaves CreateActivityResponse to the subclasses.
    /// </summary>
    public abstract class ActivityResponseBuilder : IActivityResponseBuilder
    {
        protected readonly ActivityData ActivityData;

        /// <summary>
        /// Each loader is picked by its Type, one for movies and one for users; GetMovieLoader and
        /// GetUserLoader select them.
        /// </summary>
        protected readonly ICollection<IActivitiesBulkLoader> ActivitiesBulkLoaders;

        protected readonly IActivityResponseFactory ActivityResponseFactory;

        protected readonly ILogger Logger;

        protected readonly IMovieDataReducer MovieDataReducer;

        protected readonly IUserDataReducer UserDataReducer;

        protected readonly IMovieWithUserGlobalNoteBuilder MovieWithUserGlobalNoteBuilder;

        public abstract ActivityResponse CreateActivityResponse();

        /// <summary>
        /// Private and reached only through the this() chain below, so every subclass gets the
        /// container-resolved helpers before its own fields are set.
        /// </summary>
        private ActivityResponseBuilder()
        {   
            var container = UnityContainerCommon.GetContainer();

            // The movie reducer is resolved under the Basic name; the other helpers use the
            // unnamed registrations.
            this.MovieDataReducer = container.Resolve<IMovieDataReducer>(MovieDataReducerType.Basic.ToString());

            this.UserDataReducer = container.Resolve<IUserDataReducer>();

            this.ActivityResponseFactory = container.Resolve<IActivityResponseFactory>();

            this.MovieWithUserGlobalNoteBuilder = container.Resolve<IMovieWithUserGlobalNoteBuilder>();
        }


        /// <summary>
        /// Arguments are stored as given; null checks are deferred to CheckArgumentNullException,
        /// which runs when a response is built.
        /// </summary>
        protected ActivityResponseBuilder(ILogger logger, ActivityData activity, ICollection<IActivitiesBulkLoader> loaders) : this()
        {
            this.Logger = logger;
            this.ActivityData = activity;
            this.ActivitiesBulkLoaders = loaders;
        }


        /// <summary>
        /// Called first by each CreateActivityResponse so that a missing activity or loader
        /// collection fails with a named ArgumentNullException.
        /// </summary>
        protected void CheckArgumentNullException()
        {
            if (this.ActivityData == null)
                throw new ArgumentNullException("ActivityData");

            if (this.ActivitiesBulkLoaders == null)
                throw new ArgumentNullException("ActivitiesBulkLoaders");
        }

        protected IActivitiesBulkLoader GetMovieLoader()
        {
            // SingleOrDefault makes a second movie loader in the collection throw
            // InvalidOperationException, while none at all throws the ArgumentNullException below.
            var movieBankLoader = ActivitiesBulkLoaders.SingleOrDefault(a => a.Type == ActivityEntityType.Movie);
            if (movieBankLoader == null)
                throw new ArgumentNullException(string.Format("The {0}'s bulk  must be provided.", ActivityEntityType.Movie));


            return movieBankLoader;
        }


        protected IActivitiesBulkLoader GetUserLoader()
        {

            // FirstOrDefault picks the first user loader if several are present, unlike the movie
            // loader, which must be unique.
            var userBankLoader = ActivitiesBulkLoaders.FirstOrDefault(a => a.Type == ActivityEntityType.User);
            if (userBankLoader == null)
                throw new ArgumentNullException(string.Format("The {0}'s bulk  must be provided.", ActivityEntityType.User));


            return userBankLoader;
        }
    }

    /// <summary>
    /// Builds a page of the user's own activities, newest first.
    /// </summary>
    public class UserActivitiesBuilder : ActivitiesBuilder, IUserActivitiesBuilder
    {
        #region Constrcutors

        public UserActivitiesBuilder(ILogger logger): base(logger) { }

        #endregion

        /// <summary>
        /// Get the Activies of the user passed in the parmeter (userid). 
        /// </summary>
        /// <param name="userid"   type="string">User unique identifier </param>
        /// <param name="start"    type="int">Count of activities to begin with</param>
        /// <param name="offset"    type="int">Count of activities to select from start</param>
        /// <returns>List(Of ActivityResponse)</returns>
        public List<ActivityResponse> GetActivityDatas(string userid, int start, int offset)
        {

            if (userid.IsNullOrEmpty())
                throw new ArgumentNullException("userid");

            var user = this.UserProvider.GetUserByIdentifier(userid);

            if (user == null)
                throw new ArgumentNullException(string.Format("user with id {0} does londer exist", userid));

            // Sorting comes before paging, so start 0 with offset 5 returns the five most recent
            // activities, and start 5 with offset 5 the next five.
            var activitiesDatas = user.Activities
                               .OrderByDescending(a => a.Date)
                               .Skip(start)
                               .Take(offset)
                               .ToList();

            return GetLocalActivityDatas(activitiesDatas);
        }
    }

    /// <summary>
    /// Builds the response for a comment on another user's category note of a movie.
    /// </summary>
    public class CommentOnCategoryNoteResponseBuilder : ActivityResponseBuilder
    {
        public CommentOnCategoryNoteResponseBuilder(ILogger logger , ActivityData activity, ICollection<IActivitiesBulkLoader> loaders)
            : base(logger , activity, loaders){}

        public override ActivityResponse CreateActivityResponse()
        {
            this.CheckArgumentNullException();

            var localActivity = this.ActivityData as CommentOnCategoryNoteData;

            if (localActivity == null)
                throw new InvalidCastException("ActivityData");

            var movieBankLoader = this.GetMovieLoader();

            var userBankLoader = this.GetUserLoader();

            Cinema movie = movieBankLoader.GetEntityItem(localActivity.MovieId) as Cinema;

            if (movie == null)
                throw new Exception(string.Format("movie with {0} does longer exist", localActivity.MovieId));

            var commentator = userBankLoader.GetEntityItem(localActivity.CommentatorId) as UserConversations;

            if (commentator == null)
                throw new Exception(string.Format("user with {0} does longer exist", localActivity.CommentatorId));

            var categoryNoter = userBankLoader.GetEntityItem(localActivity.CategoryNoterId) as UserConversations;

            if (categoryNoter == null)
                throw new Exception(string.Format("user with {0} does longer exist", localActivity.CategoryNoterId));

            // The note is found through the finder built for the category noter, since the comment
            // lives inside that note rather than on the movie.
            var categoryNote = UnityContainerCommon
                                .GetContainer()
                                .Resolve<IItemLikedFinder>(ItemLikedFinderType.UserMovieItem.ToString(), new Unity.Resolution.ParameterOverride("user", categoryNoter))
                                .Find(movie.GetLink(), localActivity.CategoryNoteId);

            if (categoryNote == null)
            {
                this.Logger.Error(string.Format("activity with {0} exist but related categoryNote does longer exist", localActivity.CategoryNoteId));
                return null;
            }

            // The comment is matched by CommentId among the note's comments; if several share the
            // id, the first is taken.
            var comment = categoryNote.Comments.FirstOrDefault(a => a.Id == localActivity.CommentId);

            if (comment == null)
            {
                Logger.Error(string.Format("activity with {0} exist but related comment does longer exist", localActivity.CommentId));
                return null;
            }

            // Properties are set one by one after the base response is built; the category noter
            // is set last, from the same user object used to build the movie part.
            var activityReponse = new CommentOnCategoryNoteResponse(ActivityResponseFactory.Create(localActivity));


            activityReponse.Commentator = UserDataReducer.GetUser(commentator);
            activityReponse.Movie = MovieWithUserGlobalNoteBuilder.Create(movie, categoryNoter);
            activityReponse.Comment = comment;
            activityReponse.CategoryNote = UnityContainerCommon.GetContainer()
                                .Resolve<IMovieItemLikedWithImageFactory>()
                                .Create(categoryNote as MovieItemLiked);

            activityReponse.CategoryNoter = UserDataReducer.GetUser(categoryNoter);

            return activityReponse;
        }
    }

    /// <summary>
    /// Builds the response for a comment made directly on a movie.
    /// </summary>
    public class CommentOnMovieResponseBuilder : ActivityResponseBuilder
    {
        public CommentOnMovieResponseBuilder(ILogger logger , ActivityData activity, ICollection<IActivitiesBulkLoader> loaders)
            : base(logger, activity, loaders){}

        public override ActivityResponse CreateActivityResponse()
        {
            this.CheckArgumentNullException();

            var localActivity = this.ActivityData as CommentOnMovieData;

            if (localActivity == null)
                throw new InvalidCastException("ActivityData");

            var movieBankLoader = this.GetMovieLoader();

            var userBankLoader = this.GetUserLoader();

            Cinema movie = movieBankLoader.GetEntityItem(localActivity.MovieId) as Cinema;

            if (movie == null)
                throw new Exception(string.Format("movie with {0} does longer exist", localActivity.MovieId));

            var commentator = userBankLoader.GetEntityItem(localActivity.CommentatorId) as UserConversations;

            if (commentator == null)
                throw new Exception(string.Format("user with {0} does longer exist", localActivity.CommentatorId));


            // The comment is searched in the movie's own Comments, so no finder or noter is
            // needed.
            var comment = movie.Comments.FirstOrDefault(a => a.Id == localActivity.CommentId);

            if (comment != null)
            {
                // The movie is reduced with the Basic MovieDataReducer rather than built with a
                // noter, since no noter takes part in this activity.
                return new CommentOnMovieResponse(ActivityResponseFactory.Create(localActivity))
                {
                    Movie = MovieDataReducer.GetMovie(movie),
                    Commentator = UserDataReducer.GetUser(commentator),
                    Comment = comment
                };
            }

            else
            {
                this.Logger.Error(string.Format("activity with {0} but related comment does longer exist", localActivity.CommentId));
                return null;
            }
        }
    }

    /// <summary>
    /// Builds the response for a comment on another user's note on a movie role.
    /// </summary>
    public class CommentOnRoleNoteResponseBuilder : ActivityResponseBuilder
    {
        public CommentOnRoleNoteResponseBuilder(ILogger logger, ActivityData activity, ICollection<IActivitiesBulkLoader> loaders)
        : base(logger, activity, loaders) { }

        public override ActivityResponse CreateActivityResponse()
        {
            this.CheckArgumentNullException();

            var localActivity = this.ActivityData as CommentOnRoleNoteData;

            if (localActivity == null)
                throw new InvalidCastException("ActivityData");

            var movieBankLoader = this.GetMovieLoader();

            var userBankLoader = this.GetUserLoader();

            Cinema movie = movieBankLoader.GetEntityItem(localActivity.MovieId) as Cinema;

            if (movie == null)
                throw new Exception(string.Format("movie with {0} does longer exist", localActivity.MovieId));

            var commentator = userBankLoader.GetEntityItem(localActivity.CommentatorId) as UserConversations;

            if (commentator == null)
                throw new Exception(string.Format("user with {0} does longer exist", localActivity.CommentatorId));


            var roleNoter = userBankLoader.GetEntityItem(localActivity.RoleNoterId) as UserConversations;

            if (roleNoter == null)
                throw new Exception(string.Format("user with {0} does longer exist", localActivity.RoleNoterId));

            // Resolved as in the role-note builders above, with roleNoter injected as "user" and
            // the note searched by movie link and RoleNote.
            var note = UnityContainerCommon
                        .GetContainer()
                        .Resolve<IItemLikedFinder>(ItemLikedFinderType.UserRoleLiked.ToString(), new Unity.Resolution.ParameterOverride("user", roleNoter))
                        .Find(movie.GetLink(), localActivity.RoleNote);

            // The comment is matched by CommentId within the found role note's comments.
            var comment = note.Comments.FirstOrDefault(a => a.Id == localActivity.CommentId);

            if (comment != null)
            {
                return new CommentOnRoleNoteResponse(ActivityResponseFactory.Create(localActivity))
                {
                    Commentator = UserDataReducer.GetUser(commentator),
                    Movie = MovieWithUserGlobalNoteBuilder.Create(movie, roleNoter),
                    RoleNoter = UserDataReducer.GetUser(roleNoter),
                    Comment = comment,
                    RoleNote = note
                };
            }

            else
            {
                // Logs the comment id and returns null, the same way the other builders handle a
                // related item that is gone.
                this.Logger.Error(string.Format("activity with {0} exist but related comment does longer exist", localActivity.CommentId));
                return null;
            }
        }
    }
}
