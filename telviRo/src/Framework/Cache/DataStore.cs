using System;
using System.Collections.Concurrent;

namespace telviRo.Framework.Cache
{
    /// <summary>
    /// Process-wide cache of data read from the database (lookups, users). Entries are kept by
    /// name, or by their type when no name is given, until Clear is called.
    /// </summary>
    public class DataStore
    {
        #region Data members
        private static readonly DataStore current = new DataStore();

        /// <summary>
        /// Lookups are filled from several threads at once, so the entries are held in a
        /// concurrent dictionary.
        /// </summary>
        private readonly ConcurrentDictionary<string, object> entries = new ConcurrentDictionary<string, object>();
        #endregion

        #region Properties
        /// <summary>
        /// The one store of the application.
        /// </summary>
        public static DataStore Current
        {
            get { return current; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Keeps the value under the name, replacing what the name held before.
        /// </summary>
        public void AddIntoCacheByName(object value, string name)
        {
            this.entries[name] = value;
        }

        /// <summary>
        /// Returns the value kept under the name, or null when there is none.
        /// </summary>
        public object GetObjectFromCache(string name)
        {
            object value;
            return this.entries.TryGetValue(name, out value) ? value : null;
        }

        /// <summary>
        /// Keeps the value under its type, replacing the value of that type kept before.
        /// </summary>
        public void AddIntoCache<T>(T value)
        {
            this.AddIntoCacheByName(value, KeyOf(typeof(T)));
        }

        /// <summary>
        /// Returns the value kept under type T, or the default of T when there is none.
        /// </summary>
        public T GetObjectFromCache<T>()
        {
            object value = this.GetObjectFromCache(KeyOf(typeof(T)));
            return value is T ? (T)value : default(T);
        }

        /// <summary>
        /// Drops every entry, so the next reads go to the database again.
        /// </summary>
        public void Clear()
        {
            this.entries.Clear();
        }

        /// <summary>
        /// Type keys cannot clash with the lower-case lookup names used by the gateways.
        /// </summary>
        private static string KeyOf(Type type)
        {
            return "type:" + type.AssemblyQualifiedName;
        }
        #endregion
    }
}
