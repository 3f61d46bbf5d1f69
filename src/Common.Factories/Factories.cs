/*
 * Provides the finders and factories that response builders use to reach a user's notes and to
 * dress responses. ItemLikedFinder looks up a note in one user's liked movie by link and Guid, and
 * each subclass chooses whether role notes or category notes are searched. ActivityResponseFactory
 * makes the plain response that typed responses copy from. MovieItemLikedWithImageFactory wraps a
 * category note with the image found for its name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Containers;
using Common.Core.Activities.Models;
using Common.Core.Note;
using Common.Datas.CollectionFactories.Activities;
using Common.Resources;
using Common.SharedObject.Conversations;
using Unity;
using Unity.Resolution;

namespace Common.Factories
{
    public enum ItemLikedFinderType
    {
        UserRoleLiked,
        UserMovieItem
    }

    public interface IItemLikedFinder
    {
        ElementBaseLiked Find(string link, Guid id);
    }

    public interface IActivityResponseFactory
    {
        ActivityResponse Create(ActivityData activity);
    }

    public interface IMovieItemLikedWithImageFactory
    {
        MovieItemLikedWithImage Create(MovieItemLiked item);
    }

    public abstract class ItemLikedFinder : IItemLikedFinder
    {
        private readonly UserConversations _user;

        protected ItemLikedFinder(UserConversations user)
        {
            _user = user;
        }

        protected abstract IEnumerable<ElementBaseLiked> GetItems(MovieLiked movie);

        /// <summary>
        /// Finds the note with that id in the user's liked movie whose link is link.
        /// </summary>
        public ElementBaseLiked Find(string link, Guid id)
        {
            // The link compares liked-movie and movie ids in one format, "/movies/heat" for
            // "heat"; the user's Movies must be set or this throws.
            var movie = _user.Movies.Elements.FirstOrDefault(a => a.GetLink() == link);
            // Returns null when the user has not liked that movie or has no note with that id.
            return movie == null ? null : GetItems(movie).FirstOrDefault(a => a.Id == id);
        }
    }

    public class UserRoleLikedFinder : ItemLikedFinder
    {
        public UserRoleLikedFinder(UserConversations user) : base(user) { }

        protected override IEnumerable<ElementBaseLiked> GetItems(MovieLiked movie)
        {
            return movie.GetRoles();
        }
    }

    public class UserMovieItemFinder : ItemLikedFinder
    {
        public UserMovieItemFinder(UserConversations user) : base(user) { }

        protected override IEnumerable<ElementBaseLiked> GetItems(MovieLiked movie)
        {
            return movie.LocalCritics.Elements;
        }
    }

    public class ActivityResponseFactory : IActivityResponseFactory
    {
        public ActivityResponse Create(ActivityData activity)
        {
            return new ActivityResponse { Id = activity.Id, Type = activity.Type, Date = activity.Date };
        }
    }

    public class MovieItemLikedWithImageFactory : IMovieItemLikedWithImageFactory
    {
        /// <summary>
        /// Resolved when the factory is created, with the categories file path passed in. The
        /// factory is a container singleton, so this runs once per container.
        /// </summary>
        private readonly ICollectionLoader _collectionLoader = UnityContainerCommon.GetContainer()
            .Resolve<ICollectionLoader>(CollectionLoaderType.Category.ToString(), new ParameterOverride("pathFile", FilesResources.Categories));

        public MovieItemLikedWithImage Create(MovieItemLiked item)
        {
            return new MovieItemLikedWithImage(item) { Image = _collectionLoader.GetImage(item.Name) };
        }
    }
}
