/*
 * Defines the response shapes that activity builders fill in, one per kind of activity record.
 * Each subclass is built from a plain ActivityResponse carrying Id, Type and Date, copies those
 * three through the protected constructor, and then has its own related objects set. Responses
 * about a note carry the movie as MovieWithUserGlobalNote, so the reader also sees their own note
 * of that movie. The two responses about comments made directly on a movie carry the Cinema
 * itself.
 */
using System;
using Common.SharedObject.Cinemas;
using Common.SharedObject.Conversations;

namespace Common.Core.Activities.Models
{
    public class ActivityResponse
    {
        public ActivityResponse()
        {
        }

        /// <summary>
        /// Copies only the three shared fields; the subclass's own properties start unset and must
        /// be assigned by the caller.
        /// </summary>
        protected ActivityResponse(ActivityResponse response)
        {
            Id = response.Id;
            Type = response.Type;
            Date = response.Date;
        }

        public string Id { get; set; }
        /// <summary>
        /// Holds the name of the activity data class the response came from, such as
        /// NoteOnMovieCategoryData.
        /// </summary>
        public string Type { get; set; }
        public DateTime Date { get; set; }
    }

    /// <summary>
    /// A reduced movie with the note that a user gave it, none when they have not noted it.
    /// </summary>
    public class MovieWithUserGlobalNote
    {
        public Cinema Movie { get; set; }
        public MovieLiked UserNote { get; set; }
    }

    /// <summary>
    /// A like on someone's role note: who wrote the note, the note itself, who liked it and the
    /// like.
    /// </summary>
    public class LikeOnRoleNoteResponse : ActivityResponse
    {
        public LikeOnRoleNoteResponse(ActivityResponse response) : base(response) { }

        public MovieWithUserGlobalNote Movie { get; set; }
        public UserConversations RoleNoter { get; set; }
        public ElementBaseLiked RoleNote { get; set; }
        public UserConversations Liker { get; set; }
        public Like Like { get; set; }
    }

    public class NoteOnMovieCategoryResponse : ActivityResponse
    {
        public NoteOnMovieCategoryResponse(ActivityResponse response) : base(response) { }

        public MovieWithUserGlobalNote Movie { get; set; }
        public UserConversations CategoryNoter { get; set; }
        /// <summary>
        /// Category notes are carried with an image, while role notes stay as the base liked
        /// element.
        /// </summary>
        public MovieItemLikedWithImage CategoryNote { get; set; }
    }

    public class NoteOnMovieRoleResponse : ActivityResponse
    {
        public NoteOnMovieRoleResponse(ActivityResponse response) : base(response) { }

        public MovieWithUserGlobalNote Movie { get; set; }
        public UserConversations RoleNoter { get; set; }
        public ElementBaseLiked RoleNote { get; set; }
    }

    public class CommentOnCategoryNoteResponse : ActivityResponse
    {
        public CommentOnCategoryNoteResponse(ActivityResponse response) : base(response) { }

        public MovieWithUserGlobalNote Movie { get; set; }
        public UserConversations CategoryNoter { get; set; }
        public MovieItemLikedWithImage CategoryNote { get; set; }
        public UserConversations Commentator { get; set; }
        public Comment Comment { get; set; }
    }

    /// <summary>
    /// A comment made directly on a movie involves no note, so only the movie, the commentator and
    /// the comment are set.
    /// </summary>
    public class CommentOnMovieResponse : ActivityResponse
    {
        public CommentOnMovieResponse(ActivityResponse response) : base(response) { }

        public Cinema Movie { get; set; }
        public UserConversations Commentator { get; set; }
        public Comment Comment { get; set; }
    }

    public class CommentOnRoleNoteResponse : ActivityResponse
    {
        public CommentOnRoleNoteResponse(ActivityResponse response) : base(response) { }

        public MovieWithUserGlobalNote Movie { get; set; }
        public UserConversations RoleNoter { get; set; }
        public ElementBaseLiked RoleNote { get; set; }
        public UserConversations Commentator { get; set; }
        public Comment Comment { get; set; }
    }

    /// <summary>
    /// Reaction responses add the comment being answered and its author, next to the reply comment
    /// and its author.
    /// </summary>
    public class ReactionOnCommentCategoryNoteResponse : ActivityResponse
    {
        public ReactionOnCommentCategoryNoteResponse(ActivityResponse response) : base(response) { }

        public MovieWithUserGlobalNote Movie { get; set; }
        public UserConversations CategoryNoter { get; set; }
        public MovieItemLikedWithImage CategoryNote { get; set; }
        public UserConversations CommentatorParentUser { get; set; }
        public Comment ParentComment { get; set; }
        public UserConversations Commentator { get; set; }
        public Comment Comment { get; set; }
    }

    public class ReactionOnCommentMovieResponse : ActivityResponse
    {
        public ReactionOnCommentMovieResponse(ActivityResponse response) : base(response) { }

        /// <summary>
        /// Here the movie is a full Cinema, not a movie paired with the reader's note.
        /// </summary>
        public Cinema Movie { get; set; }
        public UserConversations CommentatorParentUser { get; set; }
        public Comment ParentComment { get; set; }
        public UserConversations Commentator { get; set; }
        public Comment Comment { get; set; }
    }

    public class ReactionOnCommentRoleNoteResponse : ActivityResponse
    {
        public ReactionOnCommentRoleNoteResponse(ActivityResponse response) : base(response) { }

        public MovieWithUserGlobalNote Movie { get; set; }
        public UserConversations RoleNoter { get; set; }
        public ElementBaseLiked RoleNote { get; set; }
        public UserConversations CommentatorParentUser { get; set; }
        public Comment ParentComment { get; set; }
        public UserConversations Commentator { get; set; }
        public Comment Comment { get; set; }
    }
}
