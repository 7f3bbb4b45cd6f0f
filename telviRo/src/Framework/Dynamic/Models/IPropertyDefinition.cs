/*
 * Describes one property of a dynamic model: its name and type, a getter and setter that take an
 * object instance, a validator that returns a string, and Seal.
 */
using System;
using System.ComponentModel;

namespace telviRo.Framework.Dynamic.Models
{
    public interface IPropertyDefinition
    {
        IDynamicModel Model { get; }

        string Name { get; set; }

        Type PropertyType { get; set; }

        Func<object, object> Getter { get; set; }

        Action<object, object> Setter { get; set; }

        PropertyDescriptor Descriptor { get; }

        Func<string> Validate { get; set; }

        void Seal();
    }
}
