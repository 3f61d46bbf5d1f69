/*
 * Caches, per entity type, the movies or users that a page of activity responses needs. Each id is
 * loaded through the supplied function only the first time it is asked for.
 */
using System;
using System.Collections.Generic;

namespace Common.Core.Activities.BulkLoaders
{
    public enum ActivityEntityType
    {
        Movie,
        User
    }

    public interface IActivitiesBulkLoader
    {
        ActivityEntityType Type { get; }

        object GetEntityItem(string id);
    }

    /// <summary>
    /// Loads each entity of a page of activities once, and hands it by id to every builder that asks.
    /// </summary>
    public class ActivitiesBulkLoader : IActivitiesBulkLoader
    {
        private readonly Func<string, object> _load;
        private readonly Dictionary<string, object> _entities = new Dictionary<string, object>();

        public ActivitiesBulkLoader(ActivityEntityType type, Func<string, object> load)
        {
            Type = type;
            _load = load;
        }

        public ActivityEntityType Type { get; }

        public object GetEntityItem(string id)
        {
            object entity;
            // A null result is stored too, so an id that loads nothing is not loaded again. A null
            // id makes the dictionary throw ArgumentNullException.
            if (!_entities.TryGetValue(id, out entity))
            {
                entity = _load(id);
                _entities[id] = entity;
            }

            return entity;
        }
    }
}
