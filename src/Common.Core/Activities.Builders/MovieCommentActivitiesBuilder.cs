/*
 * Fetches one page of a user's direct comment activities on a single movie and turns them into
 * activity responses through the base builder. An empty user id or an unknown user throws before
 * any filtering runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Core.Activities.Models;
using Common.Datas.CollectionFactories.Activities;
using NLog;

namespace Common.Core.Activities.Builders
{
    public class MovieCommentActivitiesBuilder : ActivitiesBuilder, IMovieCommentActivitiesBuilder
    {
        public MovieCommentActivitiesBuilder(ILogger logger) : base(logger)
        {

        }

        public List<ActivityResponse> GetActivities(string userid, string movieId, int start, int offset)
        {
            if (Emiko.Service.Utilities.Utility.IsNullOrEmpty(userid))
                throw new ArgumentNullException("userid");

            var user = UserProvider.GetUserByIdentifier(userid);
            if (user == null)
                throw new ArgumentNullException(string.Format("user with id {0} does londer exist", userid));

            var types = ActivitiesTypesProvider.GetMovieDirectCommentTypes();
            // Filtering runs before Skip and Take, so start and offset count only matching
            // activities; start 20 and offset 10 yields matches 21 through 30.
            var list = user.Activities
                .Where(a => types.Contains(a.Type))
                .Where(a => a is IActivityMovie)
                .Where(a => ((IActivityMovie)a).MovieId == movieId)
                .Skip(start)
                .Take(offset)
                .ToList();

            return GetLocalActivityDatas(list);
        }
    }
}
