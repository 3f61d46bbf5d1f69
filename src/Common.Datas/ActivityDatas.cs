/*
 * Describes the stored records of what users did: notes on a movie's categories or roles, comments
 * on those notes or on the movie, replies to comments, and likes on role notes. Every record names
 * its movie, refers to the users involved by string id, and refers to notes, comments and likes by
 * Guid. The Type property is the runtime class name. That name is the key under which the
 * container holds the record's response builder, so renaming a class changes its key.
 */
using System;
using System.Collections.Generic;

namespace Common.Datas.CollectionFactories.Activities
{
    public abstract class ActivityData
    {
        public string Id { get; set; }
        public DateTime Date { get; set; }

        /// <summary>
        /// The name of the activity's type, under which its response builder is registered.
        /// </summary>
        public string Type
        {
            // For example, a NoteOnMovieCategoryData record gives "NoteOnMovieCategoryData", the
            // same string that nameof gives at registration.
            get { return GetType().Name; }
        }
    }

    public interface IActivityMovie
    {
        string MovieId { get; }
    }

    public static class ActivitiesTypesProvider
    {
        /// <summary>
        /// Returns a new list on each call, so a caller may change it without affecting other
        /// callers.
        /// </summary>
        public static List<string> GetMovieDirectCommentTypes()
        {
            return new List<string> { nameof(CommentOnMovieData), nameof(ReactionOnCommentMovieData) };
        }
    }

    public class LikeOnRoleNoteData : ActivityData, IActivityMovie
    {
        public string MovieId { get; set; }
        public string RoleNoterId { get; set; }
        /// <summary>
        /// The role note's Guid is named RoleNote in this and the other role classes, but
        /// RoleNoteId in ReactionOnCommentRoleNoteData.
        /// </summary>
        public Guid RoleNote { get; set; }
        public string LikerId { get; set; }
        public Guid LikeId { get; set; }
    }

    public class NoteOnMovieCategoryData : ActivityData, IActivityMovie
    {
        public string MovieId { get; set; }
        public string CategoryNoterId { get; set; }
        public Guid CategoryNoteId { get; set; }
    }

    public class NoteOnMovieRoleData : ActivityData, IActivityMovie
    {
        public string MovieId { get; set; }
        public string RoleNoterId { get; set; }
        public Guid RoleNote { get; set; }
    }

    public class CommentOnCategoryNoteData : ActivityData, IActivityMovie
    {
        public string MovieId { get; set; }
        public string CategoryNoterId { get; set; }
        public Guid CategoryNoteId { get; set; }
        public string CommentatorId { get; set; }
        public Guid CommentId { get; set; }
    }

    public class CommentOnMovieData : ActivityData, IActivityMovie
    {
        public string MovieId { get; set; }
        public string CommentatorId { get; set; }
        public Guid CommentId { get; set; }
    }

    public class CommentOnRoleNoteData : ActivityData, IActivityMovie
    {
        public string MovieId { get; set; }
        public string RoleNoterId { get; set; }
        public Guid RoleNote { get; set; }
        public string CommentatorId { get; set; }
        public Guid CommentId { get; set; }
    }

    public class ReactionOnCommentCategoryData : ActivityData, IActivityMovie
    {
        public string MovieId { get; set; }
        public string CategoryNoterId { get; set; }
        public Guid CategoryNoteId { get; set; }
        /// <summary>
        /// The parent fields name the comment being answered and its author; the reaction fields
        /// name the reply and whoever wrote it.
        /// </summary>
        public string CommentatorParentId { get; set; }
        public Guid CommentParentId { get; set; }
        public string ReactionUserId { get; set; }
        public Guid ReactionId { get; set; }
    }

    public class ReactionOnCommentMovieData : ActivityData, IActivityMovie
    {
        public string MovieId { get; set; }
        public string CommentatorParentId { get; set; }
        public Guid CommentParentId { get; set; }
        public string ReactionUserId { get; set; }
        public Guid ReactionId { get; set; }
    }

    public class ReactionOnCommentRoleNoteData : ActivityData, IActivityMovie
    {
        public string MovieId { get; set; }
        public string RoleNoterId { get; set; }
        public Guid RoleNoteId { get; set; }
        public string CommentatorParentId { get; set; }
        public Guid CommentParentId { get; set; }
        public string ReactionUserId { get; set; }
        public Guid ReactionId { get; set; }
    }
}
