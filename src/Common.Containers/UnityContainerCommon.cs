/*
 * Builds the single Unity container that the rest of the library resolves its services from; it is
 * created on the first GetContainer call and reused after. The activity response builders are all
 * registered against one interface and told apart by name. Each name is the class name of the
 * activity data type it handles, which matches ActivityData.Type at resolve time. Finders,
 * reducers and collection loaders are named by the ToString of an enum member, so callers must
 * resolve them with the same enum value. Everything else is registered without a name.
 */
using System;
using Common.Core.Activities.Builders;
using Common.Core.Activities.Reducers;
using Common.Core.Images.Collections;
using Common.Core.Note;
using Common.Core.Note.Builders;
using Common.Datas.CollectionFactories.Activities;
using Common.Factories;
using Common.Providers.Movies;
using Common.Providers.Users;
using Unity;

namespace Common.Containers
{
    public static class UnityContainerCommon
    {
        /// <summary>
        /// Lazy&lt;T&gt; in its default mode runs CreateContainer once even if several threads ask
        /// at the same time, and every caller gets that same instance.
        /// </summary>
        private static readonly Lazy<IUnityContainer> Container = new Lazy<IUnityContainer>(CreateContainer);

        /// <summary>
        /// The one container of the process.
        /// </summary>
        public static IUnityContainer GetContainer()
        {
            return Container.Value;
        }

        private static IUnityContainer CreateContainer()
        {
            // RegisterType gives a new instance on each Resolve. The image factory is registered
            // as a singleton, so its category loader is built once for the life of the container.
            return new UnityContainer()
                .RegisterType<IActivityResponseBuilder, LikeOnRoleNoteResponseBuilder>(nameof(LikeOnRoleNoteData))
                .RegisterType<IActivityResponseBuilder, NoteOnMovieCategoryResponseBuilder>(nameof(NoteOnMovieCategoryData))
                .RegisterType<IActivityResponseBuilder, NoteOnMovieRoleResponseBuilder>(nameof(NoteOnMovieRoleData))
                .RegisterType<IActivityResponseBuilder, CommentOnCategoryNoteResponseBuilder>(nameof(CommentOnCategoryNoteData))
                .RegisterType<IActivityResponseBuilder, CommentOnMovieResponseBuilder>(nameof(CommentOnMovieData))
                .RegisterType<IActivityResponseBuilder, CommentOnRoleNoteResponseBuilder>(nameof(CommentOnRoleNoteData))
                .RegisterType<IActivityResponseBuilder, ReactionOnCommentCategoryNoteResponseBuilder>(nameof(ReactionOnCommentCategoryData))
                .RegisterType<IActivityResponseBuilder, ReactionOnCommentMovieResponseBuilder>(nameof(ReactionOnCommentMovieData))
                .RegisterType<IActivityResponseBuilder, ReactionOnCommentRoleNoteResponseBuilder>(nameof(ReactionOnCommentRoleNoteData))
                .RegisterType<IItemLikedFinder, UserRoleLikedFinder>(ItemLikedFinderType.UserRoleLiked.ToString())
                .RegisterType<IItemLikedFinder, UserMovieItemFinder>(ItemLikedFinderType.UserMovieItem.ToString())
                .RegisterType<IMovieDataReducer, BasicMovieDataReducer>(MovieDataReducerType.Basic.ToString())
                .RegisterType<ICollectionLoader, AwardsCollectionLoader>(CollectionLoaderType.Award.ToString())
                .RegisterType<ICollectionLoader, CategoryCollectionLoader>(CollectionLoaderType.Category.ToString())
                .RegisterType<IUserDataReducer, UserDataReducer>()
                .RegisterType<IActivityResponseFactory, ActivityResponseFactory>()
                .RegisterType<IMovieWithUserGlobalNoteBuilder, MovieWithUserGlobalNoteBuilder>()
                .RegisterSingleton<IMovieItemLikedWithImageFactory, MovieItemLikedWithImageFactory>()
                .RegisterType<IUserProvider, UserProvider>()
                .RegisterType<IMoviesProvider, MoviesProvider>()
                .RegisterType<IMovieLikedEntitiesChecker, MovieLikedEntitiesChecker>()
                .RegisterType<IUserMovieNoteBuilder, UserMovieNoteBuilder>();
        }
    }
}
