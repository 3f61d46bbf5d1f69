/*
 * Scores how well a movie fits a user. It counts the movie's categories, tags and deep tags that
 * appear among the user's liked items at degrees 3 and 4, compared without regard to case. The
 * result is a weighted sum.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.SharedObject;
using Common.SharedObject.Cinemas;
using Common.SharedObject.Conversations;

namespace Common.Core.Pertinences
{
    public interface IPertinenceUserForMovie
    {
        int GetPertinence(UserConversations user, Cinema movie);
    }

    public class PertinenceUserForMovie :IPertinenceUserForMovie
    {
        public int GetPertinence(UserConversations user, Cinema movie)
        {
            var favoritesDegrees = new List<int> { 3, 4 };
            
            var categories = movie.Categories.Where(a=> user.CategoriesLikedForMovies.GetElements(favoritesDegrees).Any(b=>string.Equals(a.Name,b,StringComparison.CurrentCultureIgnoreCase))).ToList();
            var tags = movie.Tags.Where(a => user.TagsLikedForMovies.GetElements(favoritesDegrees).Any(b => string.Equals(a, b, StringComparison.CurrentCultureIgnoreCase))).ToList();
            var deeps = movie.DeepTags.Where(a => user.TagsLikedForMovies.GetElements(favoritesDegrees).Any(b => string.Equals(a.Label, b, StringComparison.CurrentCultureIgnoreCase))).ToList();

            // Each matched category or tag adds 100. Deep tags add 10 times their count times the
            // sum of their CountIteration. For example, 2 deep tags with iterations 3 and 5 give
            // 2*10*8 = 160.
            return 
                (categories.Count*100) 
                + (tags.Count*100) 
                + (deeps.Count*10*deeps.Sum(a=>a.CountIteration));
        }
    }
}
