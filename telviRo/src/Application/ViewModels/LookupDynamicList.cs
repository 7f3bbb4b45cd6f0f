/*
 * Keeps lookup collections by name and exposes each one as a dynamic property: reading an unknown
 * name returns null, the first assignment of a name stores it and registers a property through the
 * base class, and later assignments replace the stored collection and raise a change notification
 * for that name.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Dynamic;
using telviRo.Domain;
using telviRo.Framework.Dynamic.Models;

namespace telviRo.Application.ViewModels
{
    /// <summary>
    /// To store/lookup the LookupValues
    /// </summary>
    public class LookupDynamicList : DynamicModelBase
    {
        private Dictionary<string, ObservableCollection<object>> lookupDictionary = new Dictionary<string, ObservableCollection<object>>();

        /// <summary>
        ///  Gets or sets Lookupvalues Dynamically as object
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public new ObservableCollection<object> this[string index]
        {
            get
            {
                if (lookupDictionary.ContainsKey(index))
                {
                    return lookupDictionary[index];
                }

                return null;
            }
            set
            {
                if (!lookupDictionary.ContainsKey(index))
                {
                    this.lookupDictionary.Add(index, value);
                    // The getter reads the dictionary on each call, so later replacements are
                    // seen; setting through the property goes back through this indexer, and a
                    // value that is not an ObservableCollection<object> is stored as null.
                    this.Property(index, typeof(ObservableCollection<LookupValue>), () => { return lookupDictionary[index]; }, s => this[index] = s as ObservableCollection<object>);
                }
                else
                {
                    this.lookupDictionary[index] = value;
                    // The property was registered on the first assignment, so only a notification
                    // is raised here.
                    RaisePropertyChangedEvent(index);
                }
            }
        }
    }
}
