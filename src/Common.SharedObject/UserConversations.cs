/*
 * The stored user: identity, the activity records they made, contacts, subscriptions, the movies
 * they liked with their notes, and the degree at which they like categories and tags. A liked
 * movie holds category notes in LocalCritics and role notes in Roles. Each note is a liked element
 * with its own comments and likes, and activity records find it by Guid. Movies, Contacts and
 * Subscribtions have no initializer and are null unless set, while the other collections start
 * empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Datas.CollectionFactories.Activities;

namespace Common.SharedObject.Conversations
{
    public class UserConversations
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public List<ActivityData> Activities { get; set; } = new List<ActivityData>();
        public UserContacts Contacts { get; set; }
        public UserSubscribtions Subscribtions { get; set; }
        public ElementsCollection<MovieLiked> Movies { get; set; }
        public DegreesCollection CategoriesLikedForMovies { get; set; } = new DegreesCollection();
        public DegreesCollection TagsLikedForMovies { get; set; } = new DegreesCollection();
    }

    public class UserContacts
    {
        public List<string> Users { get; set; }
    }

    public class UserSubscribtions
    {
        public SubscribtionUsers Users { get; set; }
    }

    public class SubscribtionUsers
    {
        public List<string> Subscriptions { get; set; }
    }

    public class ElementsCollection<T>
    {
        public List<T> Elements { get; set; } = new List<T>();
    }

    public class DegreeElement
    {
        public string Name { get; set; }
        public int Degree { get; set; }
    }

    public class DegreesCollection : ElementsCollection<DegreeElement>
    {
        /// <summary>
        /// The names of the elements liked at one of the degrees.
        /// </summary>
        public IEnumerable<string> GetElements(List<int> degrees)
        {
            // Deferred LINQ that runs on enumeration. With thriller at 4 and heist at 3, degrees
            // {4} yields "thriller", and {3, 4} yields both in list order.
            return Elements.Where(a => degrees.Contains(a.Degree)).Select(a => a.Name);
        }
    }

    public class MovieLiked
    {
        public string MovieId { get; set; }
        public ElementsCollection<MovieItemLiked> LocalCritics { get; set; } = new ElementsCollection<MovieItemLiked>();
        public List<RoleLiked> Roles { get; set; } = new List<RoleLiked>();

        public string GetLink()
        {
            return string.Format(Cinemas.Cinema.LinkFormat, MovieId);
        }

        public List<RoleLiked> GetRoles()
        {
            // Returns the Roles list itself, not a copy.
            return Roles;
        }
    }

    public abstract class ElementBaseLiked
    {
        public Guid Id { get; set; }
        public List<Comment> Comments { get; set; } = new List<Comment>();
        public List<Like> Likes { get; set; } = new List<Like>();
    }

    /// <summary>
    /// A user's note of a category of a movie.
    /// </summary>
    public class MovieItemLiked : ElementBaseLiked
    {
        public string Name { get; set; }
    }

    public class MovieItemLikedWithImage : MovieItemLiked
    {
        public MovieItemLikedWithImage(MovieItemLiked item)
        {
            Id = item.Id;
            Name = item.Name;
            // Comments and Likes are assigned by reference, so the wrapper and the original note
            // share the same lists.
            Comments = item.Comments;
            Likes = item.Likes;
        }

        public string Image { get; set; }
    }

    /// <summary>
    /// A user's note of a role in a movie.
    /// </summary>
    public class RoleLiked : ElementBaseLiked
    {
    }

    public class Comment
    {
        public Guid Id { get; set; }
        public List<Comment> Comments { get; set; } = new List<Comment>();
    }

    public class Like
    {
        public string Liker { get; set; }
    }
}
