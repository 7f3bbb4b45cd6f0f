using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace telviRo.Framework.Dynamic.Models
{
    /// <summary>
    /// Model whose properties are added and removed at run time instead of declared.
    /// </summary>
    public interface IDynamicModel
    {
        void AddProperty(IPropertyDefinition propertyDefinition);

        void RemoveProperty(IPropertyDefinition propertyDefinition);

        IEnumerable<IPropertyDefinition> Properties { get; }

        /// <summary>
        /// Lets definitions raise change notices for their own property by name.
        /// </summary>
        void RaisePropertyChangedEvent(string propertyName);

        /// <summary>
        /// Adds a property whose value comes from getter and is written through setter.
        /// </summary>
        void Property(string name, Type propertyType, Func<object> getter, Action<object> setter);

        /// <summary>
        /// Adds a property, named after the lookup, whose value is the lookup list.
        /// </summary>
        void AddLookupsProperty(string name, ObservableCollection<object> lookup);
    }
}
