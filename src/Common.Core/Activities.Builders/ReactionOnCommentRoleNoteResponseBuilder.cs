/*
 * Builds the response for a reaction to a comment left on a user's role note of a movie. It
 * follows the same path as the category note builder: movie and users from the bulk loaders, the
 * note from a container-resolved finder, then the parent comment and its reply. A missing movie or
 * user throws, while a missing comment or reaction is logged and produces null.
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
    public class ReactionOnCommentRoleNoteResponseBuilder : ActivityResponseBuilder
    {
        public ReactionOnCommentRoleNoteResponseBuilder(ILogger logger, ActivityData activity,
            ICollection<IActivitiesBulkLoader> loaders) : base(logger, activity, loaders)
        {

        }

        public override ActivityResponse CreateActivityResponse()
        {

            CheckArgumentNullException();

            // An activity of another type becomes null through the as cast and is rejected here
            // before any loader is touched.
            var localActivity = ActivityData as ReactionOnCommentRoleNoteData;
            if (localActivity == null)
                throw new InvalidCastException("ActivityData");

            var movieLoader = GetMovieLoader();
            var userLoader = GetUserLoader();

            var movie = movieLoader.GetEntityItem(localActivity.MovieId) as SharedObject.Cinemas.Cinema;
            if (movie == null)
                throw new Exception(string.Format("movie with {0} does longer exist", localActivity.MovieId));

            var roleNoter =
                userLoader.GetEntityItem(localActivity.RoleNoterId) as SharedObject.Conversations.UserConversations;
            if (roleNoter == null)
                throw new Exception(string.Format("user with {0} does longer exist", localActivity.RoleNoterId));

            // The finder comes from the named UserRoleLiked registration, with its user argument
            // overridden by the role noter, so the role note id is looked up among that user's
            // notes under the movie's link.
            var roleNote = UnityContainerCommon.GetContainer().Resolve<IItemLikedFinder>(ItemLikedFinderType.UserRoleLiked.ToString(), new ParameterOverride("user", roleNoter)).Find(movie.GetLink(), localActivity.RoleNoteId);

            var comment = roleNote.Comments.FirstOrDefault(a => a.Id == localActivity.CommentParentId);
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


            // The author of the parent comment is resolved before the reaction is searched, so a
            // missing user throws even when the reaction is also gone.
            var reaction = comment.Comments.FirstOrDefault(a => a.Id == localActivity.ReactionId);
            if (reaction == null)
            {
                Logger.Error(string.Format("activity with {0} exist but related comment does longer exist", localActivity.ReactionId));
                return null;
            }

            var commentator = userLoader.GetEntityItem(localActivity.ReactionUserId) as SharedObject.Conversations.UserConversations;
            if (commentator == null)
                throw new Exception(string.Format("user with {0} does longer exist", localActivity.ReactionUserId));

            // The movie is combined with the role noter, and the role note is returned as the
            // finder gave it, with no image factory step as in the category note builder.
            return new ReactionOnCommentRoleNoteResponse(ActivityResponseFactory.Create(localActivity))
            {
                Commentator = UserDataReducer.GetUser(commentator),
                Movie = MovieWithUserGlobalNoteBuilder.Create(movie, roleNoter),
                Comment = reaction,
                ParentComment = comment,
                RoleNote = roleNote,
                CommentatorParentUser = UserDataReducer.GetUser(commentatorParentUser),
                RoleNoter = UserDataReducer.GetUser(roleNoter)
            };
        }
    }
}
