/*
 * Tests the movie, note and pertinence builders against one movie and one user saved in the
 * in-process DocumentStore. The user has a liked movie holding two category notes, Music and
 * Story, and two role notes; each test adds awards, preferences or broken data as it needs. The
 * checks cover the complete movie's award list, the user's notes with their images, and the error
 * path for each missing or invalid input. They also cover the lookup of a single note, the
 * pertinence score and the evaluate element factory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Core.Critics;
using Common.Core.Movies.Builders;
using Common.Core.Note.Builders;
using Common.Core.Pertinences;
using Common.Exceptions;
using Common.SharedObject.Award;
using Common.SharedObject.Cinemas;
using Common.SharedObject.Conversations;
using Common.Utilities.DataAcces;
using NLog;
using Xunit;

namespace Common.Core.Tests
{
    public class NotesTests
    {
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

        private readonly string _suffix = Guid.NewGuid().ToString("N");
        private readonly Cinema _movie;
        private readonly UserConversations _user;
        private readonly MovieItemLiked _music = new MovieItemLiked { Id = Guid.NewGuid(), Name = "Music" };
        private readonly MovieItemLiked _story = new MovieItemLiked { Id = Guid.NewGuid(), Name = "Story" };
        private readonly RoleLiked _firstRole = new RoleLiked { Id = Guid.NewGuid() };
        private readonly RoleLiked _secondRole = new RoleLiked { Id = Guid.NewGuid() };

        public NotesTests()
        {
            // ProjectingDays is set so the complete movie test can show that it is left out of the
            // result.
            _movie = new Cinema { Id = "heat" + _suffix, Title = "Heat", ProjectingDays = new List<DateTime> { DateTime.Today } };
            _user = new UserConversations { Id = "ann" + _suffix, Movies = new ElementsCollection<MovieLiked>() };
            _user.Movies.Elements.Add(new MovieLiked
            {
                MovieId = _movie.Id,
                LocalCritics = { Elements = { _music, _story } },
                Roles = { _firstRole, _secondRole }
            });
            // Both objects are saved by reference, so fields a test changes after this point are
            // still what the builders find.
            DocumentStore.Save(_movie.Id, _movie);
            DocumentStore.Save(_user.Id, _user);
        }

        [Fact]
        public void CompleteMovieHasItsNamedAwardsWithImagesOnePerNameMostPertinentFirst()
        {
            // Covers the award cases: padding around a name, the same name twice with different
            // Won values, a name with no image entry, and an empty name.
            _movie.Awards.AddRange(new[]
            {
                new AwardForFilm { Name = " Oscar of the best picture " },
                new AwardForFilm { Name = "Golden Globe of the best actor", Won = true },
                new AwardForFilm { Name = "Golden Globe of the best actor" },
                new AwardForFilm { Name = "Lumiere prize", Won = true },
                new AwardForFilm { Name = "" }
            });

            var movie = new CompletMovieBuilder().GetMovie(_movie.Id);

            Assert.Null(movie.ProjectingDays);
            // Expected: the empty name dropped, the duplicated name merged into one entry, the
            // padded name trimmed, and the two won awards placed before the one that was not won.
            Assert.Equal(new[] { "Golden Globe of the best actor", "Lumiere prize", "Oscar of the best picture" }, movie.Awards.Select(a => a.Name));
            Assert.Equal(new[] { "/images/awards/golden-globe.png", "/images/awards/default.png", "/images/awards/oscar.png" },
                movie.Awards.Cast<AwardForFilmWithImage>().Select(a => a.Image));
            Assert.Throws<MovieNotExistException>(() => new CompletMovieBuilder().GetMovie("nothing" + _suffix));
        }

        [Fact]
        public void UserNotesOfAMovieAreCategoryNotesWithImagesThenRoleNotes()
        {
            var response = new UserMovieNoteBuilder(Logger).GetNoteResponse(_user.Id, _movie.Id);

            // Category notes come first in stored order, then role notes, and only the two
            // category notes carry an image; Story falls back to the awards default.
            Assert.Equal(new[] { _music.Id, _story.Id, _firstRole.Id, _secondRole.Id }, response.Notes.Select(a => a.Id));
            Assert.Equal(new[] { "/images/categories/music.png", "/images/awards/default.png" },
                response.Notes.OfType<MovieItemLikedWithImage>().Select(a => a.Image));
            // Assert.Same requires the stored user object itself, not an equal copy.
            Assert.Same(_user, response.User);
        }

        [Fact]
        public void UserNotesErrorPaths()
        {
            var builder = new UserMovieNoteBuilder(Logger);
            var other = new Cinema { Id = "other" + _suffix };
            DocumentStore.Save(other.Id, other);

            // A saved movie the user never noted gives null rather than an exception.
            Assert.Null(builder.GetNoteResponse(_user.Id, other.Id));
            Assert.Throws<UserNotExistException>(() => builder.GetNoteResponse("nobody" + _suffix, _movie.Id));
            Assert.Throws<MovieNotExistException>(() => builder.GetNoteResponse(_user.Id, "nothing" + _suffix));
            // The null element is added last because every later call for this user would fail on
            // it too.
            _user.Movies.Elements.Add(null);
            // Assert.Throws needs exactly Exception, and its message names the null element.
            var error = Assert.Throws<Exception>(() => builder.GetNoteResponse(_user.Id, _movie.Id));
            Assert.Equal("Elements has some element to null", error.Message);
        }

        [Fact]
        public void OneNoteOfTheUserForTheMovie()
        {
            // Looks up the second role note by its id among the user's notes for the movie.
            var item = new UserMovieNoteItemBuilder(Logger).GetNoteItem(_user.Id, _movie.Id, _secondRole.Id);

            Assert.Same(_secondRole, item.Note);
            Assert.Same(_user, item.User);
            Assert.Same(_movie, item.Movie);
        }

        [Fact]
        public void PertinenceCountsTheCategoriesAndTagsLikedAtDegreesThreeAndFour()
        {
            _user.CategoriesLikedForMovies.Elements.AddRange(new[]
            {
                new DegreeElement { Name = "drama", Degree = 3 },
                new DegreeElement { Name = "Comedy", Degree = 2 }
            });
            _user.TagsLikedForMovies.Elements.AddRange(new[]
            {
                new DegreeElement { Name = "heist", Degree = 4 },
                new DegreeElement { Name = "police", Degree = 1 }
            });
            _movie.Categories.AddRange(new[] { new MovieCategory { Name = "Drama" }, new MovieCategory { Name = "Comedy" } });
            _movie.Tags.AddRange(new[] { "Heist", "police" });
            _movie.DeepTags.AddRange(new[] { new DeepTag { Label = "heist", CountIteration = 2 }, new DeepTag { Label = "police", CountIteration = 5 } });

            // 220 = 100 + 100 + 10 × 2. Drama at degree 3 matches the movie's Drama, and the heist
            // tag at degree 4 matches Heist, each worth 100. The heist deep tag adds 10 for each
            // of its 2 iterations. Comedy at degree 2 and police at degree 1 add nothing, despite
            // police's 5 deep-tag iterations.
            Assert.Equal(100 + 100 + 10 * 2, new PertinenceUserForMovie().GetPertinence(_user, _movie));
        }

        [Fact]
        public void EvaluateElementFactoryGivesANewElement()
        {
            var factory = new EvaluateElementFactory();

            // Two calls must give two distinct objects, so the factory holds no shared instance.
            Assert.NotSame(factory.GetEvaluateElement(), factory.GetEvaluateElement());
        }
    }
}
