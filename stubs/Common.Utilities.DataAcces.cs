// Stand-in for the database behind the providers, which is not at hand: an in-memory document store of
// the process. Callers put users and movies into it; the providers read them back by id.
using System.Collections.Concurrent;

namespace Common.Utilities.DataAcces
{
    public static class DocumentStore
    {
        private static readonly ConcurrentDictionary<string, object> Documents = new ConcurrentDictionary<string, object>();

        public static void Save<T>(string id, T document) where T : class
        {
            Documents[GetKey<T>(id)] = document;
        }

        public static T Find<T>(string id) where T : class
        {
            object document;
            return Documents.TryGetValue(GetKey<T>(id), out document) ? (T)document : null;
        }

        private static string GetKey<T>(string id)
        {
            return string.Format("{0}/{1}", typeof(T).Name, id);
        }
    }
}
