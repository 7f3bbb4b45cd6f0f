using System.Collections.Generic;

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
    }
}
