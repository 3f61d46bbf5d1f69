/*
 * The stored movie, with its comments, awards, categories and tags, plus a link built from its id.
 * LinkFormat is internal so MovieLiked builds its link the same way, which is how a user's liked
 * entry is matched to a movie: Id "heat" gives "/movies/heat".
 */
using System;
using System.Collections.Generic;
using Common.SharedObject.Award;
using Common.SharedObject.Conversations;

namespace Common.SharedObject.Cinemas
{
    public class Cinema
    {
        internal const string LinkFormat = "/movies/{0}";

        public string Id { get; set; }
        public string Title { get; set; }
        public List<Comment> Comments { get; set; } = new List<Comment>();
        public List<AwardForFilm> Awards { get; set; } = new List<AwardForFilm>();
        /// <summary>
        /// The only list without an initializer, so it is null unless set.
        /// </summary>
        public List<DateTime> ProjectingDays { get; set; }
        public List<MovieCategory> Categories { get; set; } = new List<MovieCategory>();
        public List<string> Tags { get; set; } = new List<string>();
        public List<DeepTag> DeepTags { get; set; } = new List<DeepTag>();

        public string GetLink()
        {
            return string.Format(LinkFormat, Id);
        }
    }

    public class MovieCategory
    {
        public string Name { get; set; }
    }

    public class DeepTag
    {
        public string Label { get; set; }
        public int CountIteration { get; set; }
    }
}
