/*
 * Builds the response for a reaction to a comment posted directly on a movie. The movie comes from
 * the movie bulk loader and both users from the user loader, all given to the base builder. The
 * parent comment is found in the movie's own comment list and the reaction among that comment's
 * replies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Containers;
using Common.Core.Activities.BulkLoaders;
using Common.Core.Activities.Models;
using Common.Datas.CollectionFactories.Activities;
using Common.SharedObject.Conversations;
using NLog;

namespace Common.Core.Activities.Builders
{
    public class ReactionOnCommentMovieResponseBuilder : ActivityResponseBuilder
    {
        public ReactionOnCommentMovieResponseBuilder(ILogger logger, ActivityData activity,
            ICollection<IActivitiesBulkLoader> loaders) : base(logger, activity, loaders)
        {

        }

        public override ActivityResponse CreateActivityResponse()
        {

            CheckArgumentNullException();

            var localActivity = ActivityData as ReactionOnCommentMovieData;
            if (localActivity == null)
                throw new InvalidCastException("ActivityData");

            var movieLoader = GetMovieLoader();
            var userLoader = GetUserLoader();

            var movie = movieLoader.GetEntityItem(localActivity.MovieId) as SharedObject.Cinemas.Cinema;
            if (movie == null)
                throw new Exception(string.Format("movie with {0} does longer exist", localActivity.MovieId));

            // A deleted parent comment or reaction is not an error for the caller: it is logged
            // and null is returned, whereas a missing movie or user throws.
            var comment = movie.Comments.FirstOrDefault(a => a.Id == localActivity.CommentParentId);
            if (comment == null)
            {
                Logger.Error(string.Format("activity with {0} exist but related comment does longer exist", localActivity.CommentParentId));
                return null;
            }

            // Only direct replies of the parent comment are searched, and the first item with the
            // reaction id is used.
            var reaction = comment.Comments.FirstOrDefault(a => a.Id == localActivity.ReactionId);
            if (reaction == null)
            {
                Logger.Error(string.Format("activity with {0} exist but related comment does longer exist", localActivity.ReactionId));
                return null;
            }

            var commentatorParentUser = userLoader.GetEntityItem(localActivity.CommentatorParentId) as UserConversations;
            if (commentatorParentUser == null)
            {
                throw new Exception(string.Format("user with {0} does longer exist", localActivity.CommentatorParentId));
            }

            var reactioner = userLoader.GetEntityItem(localActivity.ReactionUserId) as UserConversations;
            if (reactioner == null)
                throw new Exception(string.Format("user with {0} does longer exist", localActivity.ReactionUserId));

            // Unlike the note-based builders, the movie is reduced without pairing it with any
            // user, and the reaction and its parent comment are returned as found.
            return new ReactionOnCommentMovieResponse(ActivityResponseFactory.Create(localActivity))
            {
                Movie =  MovieDataReducer.GetMovie(movie),
                Comment = reaction,
                ParentComment = comment,
                CommentatorParentUser = UserDataReducer.GetUser(commentatorParentUser),
                Commentator = UserDataReducer.GetUser(reactioner)
            };
        }
    }
}
