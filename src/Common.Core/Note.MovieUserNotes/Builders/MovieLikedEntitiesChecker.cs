/*
 * Checks that a user's liked-movies list exists and holds no null entries, keeping a message that
 * describes the first failure found.
 */
using System.Linq;
using Common.SharedObject.Conversations;

namespace Common.Core.Note.Builders
{
    public interface IMovieLikedEntitiesChecker
    {
        string GetMessage();
        bool IsValid(UserConversations user);
    }

    public class MovieLikedEntitiesChecker : IMovieLikedEntitiesChecker
    {
        /// <summary>
        /// Set only on failure and never reset, so after a passing call GetMessage still returns
        /// the earlier failure text, or null.
        /// </summary>
        private string _message;

        public string GetMessage()
        {
            return _message;
        }
        public bool IsValid(UserConversations user)
        {
            // The checks run in order, so only the first problem is reported.
            if (user.Movies == null)
            {
                _message = $"{nameof(user.Movies)} for user {user.Id} is null";
                return false;
            }

            if (user.Movies.Elements == null)
            {
                _message = $"{nameof(user.Movies.Elements)} for user {user.Id} is null";
                return false;
            }

            if (user.Movies.Elements.Any(a => a == null))
            {
                _message = $"{nameof(user.Movies.Elements)} has some element to null";
                return false;
            }

            return true;
        }
    }
}
