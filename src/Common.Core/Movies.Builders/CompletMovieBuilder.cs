/*
 * Loads one movie by id and rebuilds its awards list with images looked up from the awards
 * collection. Both collaborators come from the shared Unity container. The loader is resolved by
 * the Award name, with its pathFile set to the awards file.
 */
using System;
using System.Linq;
using Common.Containers;
using Common.Core.Note;
using Common.Exceptions;
using Common.Providers.Movies;
using Common.Resources;
using Emiko.Service.Utilities;
using Unity;
using Unity.Resolution;
using MoreLinq;

namespace Common.Core.Movies.Builders
{
    public interface ICompletMovieBuilder
    {
        Common.SharedObject.Cinemas.Cinema GetMovie(string movieid);
    }

    public class CompletMovieBuilder : ICompletMovieBuilder
    {
        private readonly IMoviesProvider _moviesProvider;
        private readonly ICollectionLoader _collectionLoader;
        public CompletMovieBuilder()
        {
            var container = UnityContainerCommon.GetContainer();

            _moviesProvider = container.Resolve<IMoviesProvider>();
            _collectionLoader = container.Resolve<ICollectionLoader>(CollectionLoaderType.Award.ToString(), new ParameterOverride("pathFile",FilesResources.Awards));
        }

        public Common.SharedObject.Cinemas.Cinema GetMovie(string movieid)
        {
            if(Utility.IsNullOrEmpty(movieid))
                throw new ArgumentNullException(nameof(movieid));

            var dbMovie = _moviesProvider.GetMovieById(movieid);
            if(dbMovie == null)
                throw new MovieNotExistException(movieid);

            dbMovie.ProjectingDays = null;

            // Awards with empty names are dropped; each remaining one is wrapped with its image
            // path, then cast back to the base award type.
            var awards = dbMovie.Awards.Where(a => !Utility.IsNullOrEmpty(a.Name))
                .Select(awardForFilm => new SharedObject.Award.AwardForFilmWithImage(awardForFilm)
                {
                    Image = _collectionLoader.GetImage(awardForFilm.Name)
                }).Cast<SharedObject.Award.AwardForFilm>().ToList();

            // DistinctBy keeps the first award for each exact name, compared before trimming, so
            // "Oscar" and "Oscar " both survive; the rest are sorted by descending GetPertinence
            // and their names are trimmed in place.
            dbMovie.Awards = awards
                .DistinctBy(a=>a.Name)
                .OrderByDescending(a=>a.GetPertinence())
                .Select(a =>
                {
                    a.Name = a.Name.Trim();
                    return a;
                }).ToList();

            return dbMovie;
        }
    }
}
