/*
 * Data-contract shapes that pair a movie and a user with that user's liked notes. The first
 * carries a list of notes and the second carries a single note.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Common.SharedObject.Cinemas;
using Common.SharedObject.Conversations;

namespace Common.Core.Note.MovieUserNotes.Models
{
    [DataContract]
    public class UserMovieNoteResponse
    {
        /// <summary>
        /// Notes starts as an empty list so callers can add to it without a null check.
        /// </summary>
        public UserMovieNoteResponse()
        {
            Notes = new List<ElementBaseLiked>();
        }

        [DataMember]
        public Cinema Movie { get; set; }

        [DataMember]
        public UserConversations User { get; set; }

        [DataMember]
        public List<ElementBaseLiked> Notes { get; set; }
    }

    [DataContract]
    public class UserMovieNoteItemResponse
    {
        [DataMember]
        public Cinema Movie { get; set; }

        [DataMember]
        public UserConversations User { get; set; }

        [DataMember]
        public ElementBaseLiked Note { get; set; }
    }
}
