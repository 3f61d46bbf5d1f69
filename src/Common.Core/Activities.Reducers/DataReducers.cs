/*
 * Trims movies and users down to fresh objects holding only the id and the title or name, so
 * responses do not carry awards, comments, activities or liked movies. The list properties of each
 * copy get new empty lists from their initializers, while properties without one, such as Movies,
 * stay null.
 */
using Common.SharedObject.Cinemas;
using Common.SharedObject.Conversations;

namespace Common.Core.Activities.Reducers
{
    public enum MovieDataReducerType
    {
        Basic
    }

    public interface IMovieDataReducer
    {
        Cinema GetMovie(Cinema movie);
    }

    public interface IUserDataReducer
    {
        UserConversations GetUser(UserConversations user);
    }

    public class BasicMovieDataReducer : IMovieDataReducer
    {
        public Cinema GetMovie(Cinema movie)
        {
            return new Cinema { Id = movie.Id, Title = movie.Title };
        }
    }

    public class UserDataReducer : IUserDataReducer
    {
        public UserConversations GetUser(UserConversations user)
        {
            return new UserConversations { Id = user.Id, Name = user.Name };
        }
    }
}
