/*
 * Wraps one property definition for component-model binding. The descriptor's name is taken from
 * the definition once, at construction, and every other answer is read from the definition each
 * time it is asked.
 */
using System;
using System.ComponentModel;

namespace telviRo.Framework.Dynamic.Models
{
    /// <summary>
    /// Exposes a run-time property to data binding. Reads go to the definition's getter; writes go
    /// through the model, so a change notice follows each write.
    /// </summary>
    internal class DynamicPropertyDescriptor : PropertyDescriptor
    {
        private readonly IPropertyDefinition definition;

        /// <summary>
        /// Passes no attributes to the base. The definition must not be null, because its Name is
        /// read before the body runs.
        /// </summary>
        public DynamicPropertyDescriptor(IPropertyDefinition definition)
            : base(definition.Name, null)
        {
            this.definition = definition;
        }

        public override Type ComponentType
        {
            get { return this.definition.Model.GetType(); }
        }

        public override bool IsReadOnly
        {
            // This depends only on whether a setter exists, although SetValue below never calls
            // that setter.
            get { return this.definition.Setter == null; }
        }

        public override Type PropertyType
        {
            // A definition with no type is exposed as object, so binding still has a type.
            get { return this.definition.PropertyType ?? typeof(object); }
        }

        public override object GetValue(object component)
        {
            return this.definition.Getter(component);
        }

        /// <summary>
        /// The component must be a DynamicModelBase, or this cast throws.
        /// </summary>
        public override void SetValue(object component, object value)
        {
            ((DynamicModelBase)component).SetValue(this.Name, value);
        }

        /// <summary>
        /// Resetting is not supported, so ResetValue does nothing.
        /// </summary>
        public override bool CanResetValue(object component)
        {
            return false;
        }

        public override void ResetValue(object component)
        {
        }

        public override bool ShouldSerializeValue(object component)
        {
            return false;
        }
    }
}
