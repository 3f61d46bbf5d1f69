/*
 * Tests the activity builders against one scenario that is rebuilt for every test. Three users and
 * one movie are saved in the process-wide DocumentStore, and notes, comments, reactions and a like
 * are attached to them. Eleven activity records are then appended to the users' Activities lists.
 * Each test asks one builder for a timeline, a community feed, a single activity or a movie
 * comment list. It checks the response types, their order and the entities resolved from the ids.
 * xUnit builds a new instance per test and every id carries a fresh suffix, so a test may alter
 * the scenario without reaching the others.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Core.Activities.Builders;
using Common.Core.Activities.Models;
using Common.Datas.CollectionFactories.Activities;
using Common.Exceptions;
using Common.SharedObject.Cinemas;
using Common.SharedObject.Conversations;
using Common.Utilities.DataAcces;
using NLog;
using Xunit;

namespace Common.Core.Tests
{
    /// <summary>
    /// Ann notes a movie and comments it; Bob likes and comments her notes and comments the movie; they react to each other's comments.
    /// Carl has Ann as contact and subscribes to Bob.
    /// </summary>
    public class ActivitiesTests
    {
        /// <summary>
        /// One NLog logger for the class, passed to every builder under test.
        /// </summary>
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Thirty-two hex digits appended to every user and movie id, so records from separate test
        /// instances do not collide in the static store.
        /// </summary>
        private readonly string _suffix = Guid.NewGuid().ToString("N");
        private readonly Cinema _movie;
        private readonly UserConversations _ann, _bob, _carl;
        private readonly MovieItemLiked _categoryNote = new MovieItemLiked { Id = Guid.NewGuid(), Name = "Scenario" };
        private readonly RoleLiked _roleNote = new RoleLiked { Id = Guid.NewGuid() };
        private readonly Comment _annComment, _bobComment, _categoryNoteComment, _roleNoteComment;
        private readonly LikeOnRoleNoteData _like;
        /// <summary>
        /// Counts the Add calls; each activity's date is the base date plus this many hours, so
        /// every later call is strictly newer.
        /// </summary>
        private int _count;

        /// <summary>
        /// The order of the Add calls fixes the dates: hours one to three for the first user's
        /// notes and comment, four to eight for the second user's like, comments and reaction, and
        /// nine to eleven for the first user's reactions. Newest first is therefore the reverse of
        /// the call order.
        /// </summary>
        public ActivitiesTests()
        {
            _movie = new Cinema { Id = "heat" + _suffix, Title = "Heat" };
            _ann = NewUser("ann");
            _bob = NewUser("bob");
            _carl = NewUser("carl");
            // The third user follows the first as a contact and the second as a subscription and
            // has no activities of its own, so its feed must hold exactly the other two users'
            // eleven records.
            _carl.Contacts.Users.Add(_ann.Id);
            _carl.Subscribtions = new UserSubscribtions { Users = new SubscribtionUsers { Subscriptions = new List<string> { _bob.Id } } };
            DocumentStore.Save(_movie.Id, _movie);

            // The liked movie holds the category note and the role note that the note, like and
            // comment activities refer to by id.
            _ann.Movies.Elements.Add(new MovieLiked { MovieId = _movie.Id, LocalCritics = { Elements = { _categoryNote } }, Roles = { _roleNote } });
            _movie.Comments.Add(_annComment = NewComment());
            _movie.Comments.Add(_bobComment = NewComment());
            _categoryNote.Comments.Add(_categoryNoteComment = NewComment());
            _roleNote.Comments.Add(_roleNoteComment = NewComment());
            // The like that LikeOnRoleNoteData resolves to; OneActivityOfTheUser reads its Liker
            // back.
            _roleNote.Likes.Add(new Like { Liker = _bob.Id });

            Add(_ann, new NoteOnMovieCategoryData { MovieId = _movie.Id, CategoryNoterId = _ann.Id, CategoryNoteId = _categoryNote.Id });
            Add(_ann, new NoteOnMovieRoleData { MovieId = _movie.Id, RoleNoterId = _ann.Id, RoleNote = _roleNote.Id });
            Add(_ann, new CommentOnMovieData { MovieId = _movie.Id, CommentatorId = _ann.Id, CommentId = _annComment.Id });
            _like = Add(_bob, new LikeOnRoleNoteData { MovieId = _movie.Id, RoleNoterId = _ann.Id, RoleNote = _roleNote.Id, LikerId = _bob.Id });
            Add(_bob, new CommentOnCategoryNoteData { MovieId = _movie.Id, CategoryNoterId = _ann.Id, CategoryNoteId = _categoryNote.Id, CommentatorId = _bob.Id, CommentId = _categoryNoteComment.Id });
            Add(_bob, new CommentOnRoleNoteData { MovieId = _movie.Id, RoleNoterId = _ann.Id, RoleNote = _roleNote.Id, CommentatorId = _bob.Id, CommentId = _roleNoteComment.Id });
            Add(_bob, new CommentOnMovieData { MovieId = _movie.Id, CommentatorId = _bob.Id, CommentId = _bobComment.Id });
            // React nests a reply under the parent comment before the activity is added, so the
            // reaction id can be found inside that parent.
            Add(_bob, new ReactionOnCommentMovieData { MovieId = _movie.Id, CommentatorParentId = _ann.Id, CommentParentId = _annComment.Id, ReactionUserId = _bob.Id, ReactionId = React(_annComment) });
            Add(_ann, new ReactionOnCommentMovieData { MovieId = _movie.Id, CommentatorParentId = _bob.Id, CommentParentId = _bobComment.Id, ReactionUserId = _ann.Id, ReactionId = React(_bobComment) });
            Add(_ann, new ReactionOnCommentCategoryData { MovieId = _movie.Id, CategoryNoterId = _ann.Id, CategoryNoteId = _categoryNote.Id, CommentatorParentId = _bob.Id, CommentParentId = _categoryNoteComment.Id, ReactionUserId = _ann.Id, ReactionId = React(_categoryNoteComment) });
            Add(_ann, new ReactionOnCommentRoleNoteData { MovieId = _movie.Id, RoleNoterId = _ann.Id, RoleNoteId = _roleNote.Id, CommentatorParentId = _bob.Id, CommentParentId = _roleNoteComment.Id, ReactionUserId = _ann.Id, ReactionId = React(_roleNoteComment) });
        }

        /// <summary>
        /// Saves the user before returning it; the store keeps this same object, so activities
        /// added afterwards are still seen by the builders.
        /// </summary>
        private UserConversations NewUser(string name)
        {
            var user = new UserConversations
            {
                Id = name + _suffix,
                Name = name,
                Contacts = new UserContacts { Users = new List<string>() },
                Movies = new ElementsCollection<MovieLiked>()
            };
            DocumentStore.Save(user.Id, user);
            return user;
        }

        private static Comment NewComment()
        {
            return new Comment { Id = Guid.NewGuid() };
        }

        /// <summary>
        /// Adds a new comment as a reply inside the given comment and returns its id, which the
        /// reaction activities carry as ReactionId. Each parent gets a single reply here, so the
        /// reply sits at index zero, as the timeline test reads it.
        /// </summary>
        private static Guid React(Comment comment)
        {
            var reaction = NewComment();
            comment.Comments.Add(reaction);
            return reaction.Id;
        }

        /// <summary>
        /// Gives the activity a new id and a date one hour after the previous one, then appends it
        /// to the user's list. It returns the activity so a caller, as for the like, can keep a
        /// reference.
        /// </summary>
        private T Add<T>(UserConversations user, T activity) where T : ActivityData
        {
            activity.Id = Guid.NewGuid().ToString();
            activity.Date = new DateTime(2026, 12, 1).AddHours(++_count);
            user.Activities.Add(activity);
            return activity;
        }

        /// <summary>
        /// Compares response sequences by concrete type name, which checks both which activities
        /// come back and in what order.
        /// </summary>
        private static string[] TypesOf(IEnumerable<ActivityResponse> responses)
        {
            return responses.Select(a => a.GetType().Name).ToArray();
        }

        [Fact]
        public void TimelineGivesTheUsersOwnActivitiesNewestFirstPaged()
        {
            var builder = new UserActivitiesBuilder(Logger);

            // Pages of four at offsets zero and four. The first user has six records (hours 1, 2,
            // 3, 9, 10, 11), so the first page holds hours 11, 10, 9 and 3 and the second page
            // only the remaining two.
            var first = builder.GetActivityDatas(_ann.Id, 0, 4);
            var rest = builder.GetActivityDatas(_ann.Id, 4, 4);

            Assert.Equal(new[] { "ReactionOnCommentRoleNoteResponse", "ReactionOnCommentCategoryNoteResponse", "ReactionOnCommentMovieResponse", "CommentOnMovieResponse" }, TypesOf(first));
            Assert.Equal(new[] { "NoteOnMovieRoleResponse", "NoteOnMovieCategoryResponse" }, TypesOf(rest));
            var reaction = (ReactionOnCommentRoleNoteResponse)first[0];
            // The reaction comment is the only reply React put into the role-note comment; its
            // parent and the parent's author are resolved from the ids in the activity.
            Assert.Equal(_roleNoteComment.Comments[0].Id, reaction.Comment.Id);
            Assert.Equal(_roleNoteComment.Id, reaction.ParentComment.Id);
            Assert.Equal("bob", reaction.CommentatorParentUser.Name);
            Assert.Equal(_roleNote.Id, reaction.RoleNote.Id);
            var note = (NoteOnMovieCategoryResponse)rest[1];
            // The category note named Scenario is expected to show its image from the categories
            // folder.
            Assert.Equal("/images/categories/scenario.png", note.CategoryNote.Image);
            Assert.Equal(_movie.Id, note.Movie.UserNote.MovieId);
        }

        [Fact]
        public void CommunityFeedGivesTheActivitiesOfContactsAndSubscriptionsNewestFirstPaged()
        {
            var builder = new UserCommunityActivitiesBuilder(Logger);

            var all = builder.GetActivityDatas(_carl.Id, 0, 20);
            // Offset two with size three must equal the same slice of the full feed, so paging is
            // applied after both users' activities are merged.
            var page = builder.GetActivityDatas(_carl.Id, 2, 3);

            Assert.Equal(_ann.Activities.Concat(_bob.Activities).OrderByDescending(a => a.Date).Select(a => a.Id), all.Select(a => a.Id));
            // Eleven records but nine distinct types: the comment on the movie and the reaction on
            // a movie comment occur once for each user.
            Assert.Equal(9, TypesOf(all).Distinct().Count());
            Assert.Equal(all.Skip(2).Take(3).Select(a => a.Id), page.Select(a => a.Id));
            var comment = all.OfType<CommentOnCategoryNoteResponse>().Single();
            Assert.Equal(_categoryNoteComment.Id, comment.Comment.Id);
            Assert.Equal("bob", comment.Commentator.Name);
            Assert.Equal("ann", comment.CategoryNoter.Name);
            // The second user has neither contacts nor subscriptions, so the feed is empty; after
            // subscribing to the first user, the feed holds exactly that user's six records.
            Assert.Empty(builder.GetActivityDatas(_bob.Id, 0, 20));
            _bob.Subscribtions = new UserSubscribtions { Users = new SubscribtionUsers { Subscriptions = new List<string> { _ann.Id } } };
            Assert.Equal(_ann.Activities.OrderByDescending(a => a.Date).Select(a => a.Id), builder.GetActivityDatas(_bob.Id, 0, 20).Select(a => a.Id));
        }

        [Fact]
        public void OneActivityOfTheUser()
        {
            var builder = new UserActivityBuilder(Logger);

            // The like was added to the second user's list, so it is looked up there by its
            // activity id.
            var like = (LikeOnRoleNoteResponse)builder.GetActivityResponse(_bob.Id, _like.Id);

            Assert.Equal(_like.Id, like.Id);
            Assert.Equal(_bob.Id, like.Like.Liker);
            Assert.Equal("bob", like.Liker.Name);
            Assert.Equal("ann", like.RoleNoter.Name);
            Assert.Equal("Heat", like.Movie.Movie.Title);
            // An unknown user id and an activity id missing from the given user's list raise
            // distinct exceptions, even though the activity exists in another user's list.
            Assert.Throws<UserNotExistException>(() => builder.GetActivityResponse("nobody" + _suffix, _like.Id));
            Assert.Throws<ActivityNotExistException>(() => builder.GetActivityResponse(_ann.Id, _like.Id));
        }

        [Fact]
        public void MovieCommentsAreTheActivitiesThatCommentTheMovieItself()
        {
            var builder = new MovieCommentActivitiesBuilder(Logger);

            // Of the first user's six records, only the comment on the movie (hour 3) and the
            // reaction on the other user's movie comment (hour 9) address the movie itself. Notes
            // and reactions on note comments are left out, and this list is expected oldest first.
            var comments = builder.GetActivities(_ann.Id, _movie.Id, 0, 10);

            Assert.Equal(new[] { "CommentOnMovieResponse", "ReactionOnCommentMovieResponse" }, TypesOf(comments));
            Assert.Equal(_annComment.Id, ((CommentOnMovieResponse)comments[0]).Comment.Id);
            Assert.Equal(_bobComment.Id, ((ReactionOnCommentMovieResponse)comments[1]).ParentComment.Id);
            Assert.Empty(builder.GetActivities(_ann.Id, "other" + _suffix, 0, 10));
        }

        [Fact]
        public void ActivityOfADeletedCommentIsLeftOut()
        {
            // Removing the movie comment leaves the second user's CommentOnMovie activity pointing
            // at nothing.
            _movie.Comments.Remove(_bobComment);

            var responses = new UserActivitiesBuilder(Logger).GetActivityDatas(_bob.Id, 0, 10);

            // Of the second user's five records, hours 8 down to 4, only hour 7 is missing: the
            // comment whose target was removed.
            Assert.Equal(new[] { "ReactionOnCommentMovieResponse", "CommentOnRoleNoteResponse", "CommentOnCategoryNoteResponse", "LikeOnRoleNoteResponse" }, TypesOf(responses));
        }

        [Fact]
        public void ActivityOfAMovieThatIsGoneThrows()
        {
            // The added record is the newest and names a movie id that was never saved.
            Add(_ann, new CommentOnMovieData { MovieId = "gone" + _suffix, CommentatorId = _ann.Id, CommentId = _annComment.Id });

            // Assert.Throws demands the exact type, so a plain Exception is expected, carrying the
            // missing id in its message. The record is not skipped the way a deleted comment is.
            var error = Assert.Throws<Exception>(() => new UserActivitiesBuilder(Logger).GetActivityDatas(_ann.Id, 0, 10));
            Assert.Contains("gone" + _suffix, error.Message);
        }
    }
}
