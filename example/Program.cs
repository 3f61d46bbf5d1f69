/*
 * Seeds the document store with one movie and two users, then prints what the library builds from
 * them: a timeline, a community feed, awards, notes and a pertinence score. The Guid ids of the
 * category note, the role note and the comment are created first. That way Ann's liked movie, the
 * movie's comment list and her three activity records all point to the same objects. The three
 * Save calls must run before any builder is asked, since each builder reads the users and the
 * movie back from the store by id.
 */
using System;
using System.Collections.Generic;
using Common.Core.Activities.Builders;
using Common.Core.Activities.Models;
using Common.Core.Movies.Builders;
using Common.Core.Note.Builders;
using Common.Core.Pertinences;
using Common.Datas.CollectionFactories.Activities;
using Common.SharedObject.Award;
using Common.SharedObject.Cinemas;
using Common.SharedObject.Conversations;
using Common.Utilities.DataAcces;
using NLog;

namespace Common.Core.Example
{
    /// <summary>
    /// Plays a service of the network: puts Ann, Bob and the movie Heat into the store, then prints what the library gives for them.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            var logger = LogManager.GetCurrentClassLogger();
            // Ann's category note of Heat; its Id goes into her first activity as CategoryNoteId,
            // and the category image factory looks images up by its Name.
            var scenario = new MovieItemLiked { Id = Guid.NewGuid(), Name = "Scenario" };
            var role = new RoleLiked { Id = Guid.NewGuid() };
            var comment = new Comment { Id = Guid.NewGuid() };
            var movie = new Cinema
            {
                Id = "heat",
                Title = "Heat",
                Comments = { comment },
                Awards = { new AwardForFilm { Name = "BAFTA of the best film" }, new AwardForFilm { Name = "Oscar of the best director", Won = true } },
                Categories = { new MovieCategory { Name = "Thriller" } },
                Tags = { "heist" }
            };
            // Ann's liked entry has MovieId "heat", matching movie.Id, so the finders reach her
            // notes through the shared link "/movies/heat".
            var ann = new UserConversations
            {
                Id = "ann",
                Name = "Ann",
                Movies = new ElementsCollection<MovieLiked> { Elements = { new MovieLiked { MovieId = "heat", LocalCritics = { Elements = { scenario } }, Roles = { role } } } },
                CategoriesLikedForMovies = { Elements = { new DegreeElement { Name = "thriller", Degree = 4 } } },
                TagsLikedForMovies = { Elements = { new DegreeElement { Name = "heist", Degree = 3 } } },
                Activities =
                {
                    new NoteOnMovieCategoryData { Id = "ann-1", Date = new DateTime(2026, 12, 1), MovieId = "heat", CategoryNoterId = "ann", CategoryNoteId = scenario.Id },
                    new NoteOnMovieRoleData { Id = "ann-2", Date = new DateTime(2026, 12, 2), MovieId = "heat", RoleNoterId = "ann", RoleNote = role.Id },
                    new CommentOnMovieData { Id = "ann-3", Date = new DateTime(2026, 12, 3), MovieId = "heat", CommentatorId = "ann", CommentId = comment.Id }
                }
            };
            // Bob has no liked movies or activities of his own; his contact list names Ann.
            var bob = new UserConversations
            {
                Id = "bob",
                Name = "Bob",
                Contacts = new UserContacts { Users = new List<string> { "ann" } }
            };
            DocumentStore.Save(movie.Id, movie);
            DocumentStore.Save(ann.Id, ann);
            DocumentStore.Save(bob.Id, bob);

            Console.WriteLine("Ann's timeline:");
            new UserActivitiesBuilder(logger).GetActivityDatas("ann", 0, 10).ForEach(Print);
            Console.WriteLine("Bob's community feed:");
            new UserCommunityActivitiesBuilder(logger).GetActivityDatas("bob", 0, 10).ForEach(Print);
            Console.WriteLine("Heat and its awards:");
            // The foreach casts each element of Awards to AwardForFilmWithImage, so an award left
            // as the plain base type would throw InvalidCastException here.
            foreach (AwardForFilmWithImage award in new CompletMovieBuilder().GetMovie("heat").Awards)
                Console.WriteLine("  {0}: {1}", award.Name, award.Image);
            Console.WriteLine("Ann's notes of Heat:");
            // The as cast yields null for notes that are not MovieItemLikedWithImage, so those
            // print with an empty image column.
            foreach (var note in new UserMovieNoteBuilder(logger).GetNoteResponse("ann", "heat").Notes)
                Console.WriteLine("  {0} {1} {2}", note.GetType().Name, note.Id, (note as MovieItemLikedWithImage)?.Image);
            Console.WriteLine("Ann's pertinence for Heat: {0}", new PertinenceUserForMovie().GetPertinence(ann, movie));
        }

        private static void Print(ActivityResponse activity)
        {
            // Prints the date as year-month-day, then the activity id and the name of the
            // response's runtime type.
            Console.WriteLine("  {0:yyyy-MM-dd} {1}: {2}", activity.Date, activity.Id, activity.GetType().Name);
        }
    }
}
