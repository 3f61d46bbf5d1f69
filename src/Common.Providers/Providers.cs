/*
 * Reads users and movies from the document store by id. GetUsers maps each id through
 * GetUserByIdentifier and drops any null results, keeping the order of the ids. GetUserContacts
 * applies GetUsers to the ids in the user's contact list.
 */
using System.Collections.Generic;
using System.Linq;
using Common.SharedObject.Cinemas;
using Common.SharedObject.Conversations;
using Common.Utilities.DataAcces;

namespace Common.Providers.Users
{
    public interface IUserProvider
    {
        UserConversations GetUserByIdentifier(string id);

        IList<UserConversations> GetUserContacts(UserConversations user);

        IList<UserConversations> GetUsers(IEnumerable<string> ids);
    }

    public class UserProvider : IUserProvider
    {
        public UserConversations GetUserByIdentifier(string id)
        {
            return DocumentStore.Find<UserConversations>(id);
        }

        public IList<UserConversations> GetUserContacts(UserConversations user)
        {
            // Contacts has no default, so a user saved without a contact list makes this throw
            // NullReferenceException.
            return GetUsers(user.Contacts.Users);
        }

        public IList<UserConversations> GetUsers(IEnumerable<string> ids)
        {
            return ids.Select(GetUserByIdentifier).Where(a => a != null).ToList();
        }
    }
}

namespace Common.Providers.Movies
{
    public interface IMoviesProvider
    {
        Cinema GetMovieById(string id);
    }

    public class MoviesProvider : IMoviesProvider
    {
        public Cinema GetMovieById(string id)
        {
            return DocumentStore.Find<Cinema>(id);
        }
    }
}
