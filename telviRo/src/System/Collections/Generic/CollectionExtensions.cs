#region References

using System.Collections;
using System.Collections.Generic;
using System.Linq;
using telviRo.Validations;

#endregion

namespace System.Collections.Generic
{
    /// <summary>
    /// Defines the <see cref="CollectionExtensions" />
    /// </summary>
    public static class CollectionExtensions
    {
        #region Fields

        /// <summary>
        /// Defines the collectionLock
        /// </summary>
        private static object collectionLock = new object();

        #endregion

        #region Public Methods

        /// <summary>
        /// The ForEach
        /// </summary>
        /// <param name="collection">The collection<see cref="IEnumerable{T}"/></param>
        /// <param name="action">The action<see cref="Action{T}"/></param>
        /// <typeparam name="T"></typeparam>
        public static void ForEach<T>(this IEnumerable<T> collection, Action<T> action)
        {
            // The action must not be null, but a null collection is allowed and does nothing.
            Guard.ArgumentNotNull(action, "action");

            if (collection != null)
            {
                foreach (var item in collection)
                {
                    action(item);
                }
            }
        }

        /// <summary>
        /// Extend IList<> to add collection of objects
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="collection"></param>
        /// <param name="items"></param>
        public static void AddRange<T>(this ICollection<T> collection, IEnumerable<T> items)
        {
            // A single static lock covers every collection, so all concurrent AddRange calls in
            // the process run one at a time, even on unrelated collections.
            lock (collectionLock)
            {
                foreach (T item in items)
                {
                    // Items already present, checked with Contains, are skipped, so this works as
                    // a union and not an append. Each Contains check is linear on a list.
                    if (!collection.Contains(item))
                    {
                        collection.Add(item);
                    }
                }
            }// End of lock
        }


        /// <summary>
        /// Extend IList<> to add collection of objects
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="collection"></param>
        /// <param name="items"></param>
        public static void AddRangeWithoutLock<T>(this ICollection<T> collection, IEnumerable<T> items)
        {
            // This is the same union rule as AddRange but without the shared lock, so the caller
            // must make sure no other thread touches the collection.
            foreach (T item in items)
            {
                if (!collection.Contains(item))
                {
                    collection.Add(item);
                }
            }

        }

        /// <summary>
        /// The IndexOf
        /// </summary>
        /// <param name="collection">The collection<see cref="IEnumerable{T}"/></param>
        /// <param name="test">The test<see cref="Predicate{T}"/></param>
        /// <typeparam name="T"></typeparam>
        /// <returns>The <see cref="int"/></returns>
        public static int IndexOf<T>(this IEnumerable<T> collection, Predicate<T> test)
        {
            // This returns the zero-based position of the first match, or -1 if nothing matches;
            // enumeration stops at the first match.
            int i = 0;

            foreach (var item in collection)
            {
                if (test(item))
                {
                    return i;
                }

                i++;
            }

            return -1;
        }

        /// <summary>
        /// The Join
        /// </summary>
        /// <param name="list">The list<see cref="IEnumerable{string}"/></param>
        /// <param name="separator">The separator<see cref="string"/></param>
        /// <returns>The <see cref="string"/></returns>
        public static string Join(this IEnumerable<string> list, string separator)
        {
            // ToArray is needed because string.Join on .NET 4.0 takes an array of strings.
            return string.Join(separator, list.ToArray());
        }
        #endregion
    }
}
