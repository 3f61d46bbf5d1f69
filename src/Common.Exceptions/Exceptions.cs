/*
 * Exceptions for a user, movie or activity that cannot be found, each building its message from
 * the ids with string.Format. For example, UserNotExistException("ann") reads "user with id ann
 * does not exist".
 */
using System;

namespace Common.Exceptions
{
    public class UserNotExistException : Exception
    {
        public UserNotExistException(string userid)
            : base(string.Format("user with id {0} does not exist", userid)) { }
    }

    public class MovieNotExistException : Exception
    {
        public MovieNotExistException(string movieid)
            : base(string.Format("movie with id {0} does not exist", movieid)) { }
    }

    public class ActivityNotExistException : Exception
    {
        public ActivityNotExistException(string activityId, string userid)
            : base(string.Format("activity with id {0} does not exist for user {1}", activityId, userid)) { }
    }
}
