/*
 * Builds the response for a reaction to a comment left on a user's category note of a movie. The
 * movie and every user come from the bulk loaders given to the base builder, while the note itself
 * is fetched through a finder resolved from the Unity container. A missing movie or user throws,
 * but a missing parent comment or reaction is logged and yields null, so callers must accept a
 * null response.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Containers;
using Common.Core.Activities.BulkLoaders;
using Common.Core.Activities.Models;
using Common.Datas.CollectionFactories.Activities;
using Common.Factories;
using Common.SharedObject.Conversations;
using NLog;
using Unity;
using Unity.Resolution;

namespace Common.Core.Activities.Builders
{
    public class ReactionOnCommentCategoryNoteResponseBuilder : ActivityResponseBuilder
    {
        public ReactionOnCommentCategoryNoteResponseBuilder(ILogger logger, ActivityData activity,
            ICollection<IActivitiesBulkLoader> loaders) : base(logger, activity, loaders)
        {

        }

        public override ActivityResponse CreateActivityResponse()
        {

            CheckArgumentNullException();

            // The as cast turns an activity of another type into null, which is reported here as
            // an InvalidCastException instead of failing later on a member access.
            var localActivity = ActivityData as ReactionOnCommentCategoryData;
            if (localActivity == null)
                throw new InvalidCastException("ActivityData");

            var movieLoader = GetMovieLoader();
            var userLoader = GetUserLoader();

            var movie = movieLoader.GetEntityItem(localActivity.MovieId) as SharedObject.Cinemas.Cinema;
            if (movie == null)
                throw new Exception(string.Format("movie with {0} does longer exist", localActivity.MovieId));

            var categoryNoter =
                userLoader.GetEntityItem(localActivity.CategoryNoterId) as SharedObject.Conversations.UserConversations;
            if (categoryNoter == null)
                throw new Exception(string.Format("user with {0} does longer exist", localActivity.CategoryNoterId));

            // The finder is the named UserMovieItem registration with its user constructor
            // argument overridden by the category noter, so the note id is searched within that
            // user's notes on this movie's link.
            var categoryNote = UnityContainerCommon.GetContainer().Resolve<IItemLikedFinder>(ItemLikedFinderType.UserMovieItem.ToString(), new ParameterOverride("user", categoryNoter)).Find(movie.GetLink(), localActivity.CategoryNoteId);

            var comment = categoryNote.Comments.FirstOrDefault(a => a.Id== localActivity.CommentParentId);
            if (comment == null)
            {
                Logger.Error(string.Format("activity with {0} exist but related comment does longer exist", localActivity.CommentParentId));
                return null;
            }

            var commentatorParentUser = userLoader.GetEntityItem(localActivity.CommentatorParentId) as UserConversations;
            if (commentatorParentUser == null)
            {
                throw new Exception(string.Format("user with {0} does longer exist", localActivity.CommentatorParentId));
            }


            // The reaction is looked up only among the replies of the parent comment found above,
            // one level deep, taking the first with a matching id.
            var reaction = comment.Comments.FirstOrDefault(a => a.Id == localActivity.ReactionId);
            if (reaction == null)
            {
                Logger.Error(string.Format("activity with {0} exist but related comment does longer exist", localActivity.ReactionId));
                return null;
            }

            var commentator = userLoader.GetEntityItem(localActivity.ReactionUserId) as SharedObject.Conversations.UserConversations;
            if (commentator == null)
                throw new Exception(string.Format("user with {0} does longer exist", localActivity.ReactionUserId));

            // The movie is paired with the category noter rather than the reacting user, and the
            // note passes through the image factory after an as cast, which hands the factory null
            // if the found note is not a MovieItemLiked.
            return new ReactionOnCommentCategoryNoteResponse(ActivityResponseFactory.Create(localActivity))
            {
                Movie = MovieWithUserGlobalNoteBuilder.Create(movie, categoryNoter),
                Comment = reaction,
                ParentComment = comment,
                CategoryNoter = UserDataReducer.GetUser(categoryNoter),
                Commentator = UserDataReducer.GetUser(commentator),
                CategoryNote = UnityContainerCommon.GetContainer().Resolve<IMovieItemLikedWithImageFactory>().Create(categoryNote as MovieItemLiked),
                CommentatorParentUser = UserDataReducer.GetUser(commentatorParentUser)
            };
        }
    }
}
