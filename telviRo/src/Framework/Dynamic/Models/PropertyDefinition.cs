using System;
using System.ComponentModel;

namespace telviRo.Framework.Dynamic.Models
{
    /// <summary>
    /// One run-time property of a dynamic model. Once sealed, its name, type and accessors can no
    /// longer be changed.
    /// </summary>
    internal class PropertyDefinition : IPropertyDefinition
    {
        #region Data members
        private string name;
        private Type propertyType;
        private Func<object, object> getter;
        private Action<object, object> setter;
        private bool isSealed;
        #endregion

        #region Constructors
        public PropertyDefinition(IDynamicModel model)
        {
            this.Model = model;
        }
        #endregion

        #region IPropertyDefinition Members
        public IDynamicModel Model { get; private set; }

        public string Name
        {
            get { return this.name; }
            set { this.ThrowIfSealed(); this.name = value; }
        }

        public Type PropertyType
        {
            get { return this.propertyType; }
            set { this.ThrowIfSealed(); this.propertyType = value; }
        }

        /// <summary>
        /// Reads the value; the argument is the model.
        /// </summary>
        public Func<object, object> Getter
        {
            get { return this.getter; }
            set { this.ThrowIfSealed(); this.getter = value; }
        }

        /// <summary>
        /// Writes the value; the arguments are the model and the new value. Null for a read-only
        /// property.
        /// </summary>
        public Action<object, object> Setter
        {
            get { return this.setter; }
            set { this.ThrowIfSealed(); this.setter = value; }
        }

        public PropertyDescriptor Descriptor { get; private set; }

        public Func<string> Validate { get; set; }

        /// <summary>
        /// Fixes the definition and builds the descriptor that data binding uses.
        /// </summary>
        public void Seal()
        {
            if (this.isSealed)
            {
                return;
            }
            this.isSealed = true;
            this.Descriptor = new DynamicPropertyDescriptor(this);
        }
        #endregion

        #region Methods
        private void ThrowIfSealed()
        {
            if (this.isSealed)
            {
                throw new InvalidOperationException(string.Format("The definition of property '{0}' is sealed.", this.name));
            }
        }
        #endregion
    }
}
