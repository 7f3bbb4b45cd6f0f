using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using telviRo.Data.Repositories;

namespace telviRo.Framework.Dynamic.Models
{
    /// <summary>
    /// Model whose properties are added at run time. Data binding sees the added properties
    /// through the type descriptor, and every write through SetValue raises PropertyChanged.
    /// A property added under a name that is already taken replaces the earlier one.
    /// </summary>
    public abstract class DynamicModelBase : IDynamicModel, ISelfDescribing, ICustomTypeDescriptor, INotifyPropertyChanged
    {
        #region Data members
        /// <summary>
        /// Properties in the order they were added. Lookups are added from several threads at
        /// once, so every access goes through the lock.
        /// </summary>
        private readonly List<IPropertyDefinition> properties = new List<IPropertyDefinition>();
        private readonly object syncRoot = new object();
        private bool isTypeDescriptionSealed;
        #endregion

        #region Events
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region Properties
        /// <summary>
        /// The properties added so far.
        /// </summary>
        public IEnumerable<IPropertyDefinition> Properties
        {
            get
            {
                lock (this.syncRoot)
                {
                    return this.properties.ToArray();
                }
            }
        }

        /// <summary>
        /// Reads or writes a property by name. Writing raises PropertyChanged for it.
        /// </summary>
        public object this[string name]
        {
            get { return this.GetValue<object>(name); }
            set { this.SetValue(name, value); }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Adds a property whose value comes from getter and is written through setter; a null
        /// setter makes it read-only.
        /// </summary>
        public void Property(string name, Type propertyType, Func<object> getter, Action<object> setter)
        {
            var definition = new PropertyDefinition(this)
            {
                Name = name,
                PropertyType = propertyType,
                Getter = model => getter(),
                Setter = setter == null ? (Action<object, object>)null : (model, value) => setter(value)
            };
            definition.Seal();
            this.AddProperty(definition);
        }

        /// <summary>
        /// Adds a read-only property of type T.
        /// </summary>
        public void Property<T>(string name, Func<T> getter)
        {
            this.Property(name, typeof(T), () => getter(), null);
        }

        /// <summary>
        /// Adds a property of type T; a null written value reaches the setter as default(T).
        /// </summary>
        public void Property<T>(string name, Func<T> getter, Action<T> setter)
        {
            this.Property(name, typeof(T), () => getter(), value => setter(value == null ? default(T) : (T)value));
        }

        /// <summary>
        /// Returns the value of the named property; the default of T for a property not added
        /// (yet), e.g. a table not loaded, which callers test for null.
        /// </summary>
        public T GetValue<T>(string name)
        {
            IPropertyDefinition definition;
            lock (this.syncRoot)
            {
                definition = this.properties.FirstOrDefault(p => p.Name == name);
            }
            return definition == null ? default(T) : (T)definition.Getter(this);
        }

        /// <summary>
        /// Writes the named property and raises PropertyChanged for it. An unknown name throws
        /// KeyNotFoundException; a read-only property throws InvalidOperationException.
        /// </summary>
        public void SetValue(string name, object value)
        {
            var definition = this.Find(name);
            if (definition.Setter == null)
            {
                throw new InvalidOperationException(string.Format("Property '{0}' is read-only.", name));
            }
            definition.Setter(this, value);
            this.RaisePropertyChangedEvent(name);
        }

        public void SetValue<T>(string name, T value)
        {
            this.SetValue(name, (object)value);
        }

        /// <summary>
        /// Adds a property, named after the table, whose value is a model of the row's columns.
        /// </summary>
        public void AddTableProperty(string name, TableRow row)
        {
            var table = new TableDynamicModel(row);
            this.Property(name, typeof(DynamicModel), () => table, null);
        }

        /// <summary>
        /// Adds a property, named after the lookup, whose value is the lookup list; setting it
        /// replaces the list (e.g. with a filtered copy).
        /// </summary>
        public void AddLookupsProperty(string name, ObservableCollection<object> lookup)
        {
            var current = lookup;
            this.Property(name, typeof(ObservableCollection<object>), () => current, value => current = (ObservableCollection<object>)value);
        }

        /// <summary>
        /// Adds the lookup property with the items copied into an object list, as other lookups
        /// are read (e.g. a list of MultiSelectionTable rows).
        /// </summary>
        public void AddLookupsProperty(string name, IEnumerable<object> lookup)
        {
            this.AddLookupsProperty(name, new ObservableCollection<object>(lookup));
        }

        /// <summary>
        /// Adds the lookup property to the given model.
        /// </summary>
        public void AddLookupsProperty(IDynamicModel model, string name, ObservableCollection<object> lookup)
        {
            model.AddLookupsProperty(name, lookup);
        }

        private IPropertyDefinition Find(string name)
        {
            lock (this.syncRoot)
            {
                var definition = this.properties.FirstOrDefault(p => p.Name == name);
                if (definition == null)
                {
                    throw new KeyNotFoundException(string.Format("The model has no property '{0}'.", name));
                }
                return definition;
            }
        }
        #endregion

        #region IDynamicModel Members
        /// <summary>
        /// Adds the property, replacing one of the same name, and raises PropertyChanged for it so
        /// bindings read the new property.
        /// </summary>
        public void AddProperty(IPropertyDefinition propertyDefinition)
        {
            lock (this.syncRoot)
            {
                this.ThrowIfTypeDescriptionSealed();
                this.properties.RemoveAll(p => p.Name == propertyDefinition.Name);
                this.properties.Add(propertyDefinition);
            }
            this.RaisePropertyChangedEvent(propertyDefinition.Name);
        }

        public void RemoveProperty(IPropertyDefinition propertyDefinition)
        {
            lock (this.syncRoot)
            {
                this.ThrowIfTypeDescriptionSealed();
                this.properties.Remove(propertyDefinition);
            }
            this.RaisePropertyChangedEvent(propertyDefinition.Name);
        }

        public void RaisePropertyChangedEvent(string propertyName)
        {
            var handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        #region ISelfDescribing Members
        /// <summary>
        /// After this, properties can no longer be added or removed.
        /// </summary>
        public void SealTypeDescription()
        {
            lock (this.syncRoot)
            {
                this.isTypeDescriptionSealed = true;
            }
        }

        IEnumerable<PropertyDescriptor> ISelfDescribing.Properties
        {
            get { return this.Properties.Select(p => p.Descriptor); }
        }

        private void ThrowIfTypeDescriptionSealed()
        {
            if (this.isTypeDescriptionSealed)
            {
                throw new InvalidOperationException("The properties of this model are sealed.");
            }
        }
        #endregion

        #region ICustomTypeDescriptor Members
        /// <summary>
        /// The run-time properties are what data binding sees; the rest of the description is the
        /// type's own.
        /// </summary>
        PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties()
        {
            return new ModelTypeDescriptor(this).GetProperties();
        }

        PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties(Attribute[] attributes)
        {
            return new ModelTypeDescriptor(this).GetProperties();
        }

        AttributeCollection ICustomTypeDescriptor.GetAttributes()
        {
            return TypeDescriptor.GetAttributes(this, true);
        }

        string ICustomTypeDescriptor.GetClassName()
        {
            return TypeDescriptor.GetClassName(this, true);
        }

        string ICustomTypeDescriptor.GetComponentName()
        {
            return TypeDescriptor.GetComponentName(this, true);
        }

        TypeConverter ICustomTypeDescriptor.GetConverter()
        {
            return TypeDescriptor.GetConverter(this, true);
        }

        EventDescriptor ICustomTypeDescriptor.GetDefaultEvent()
        {
            return TypeDescriptor.GetDefaultEvent(this, true);
        }

        PropertyDescriptor ICustomTypeDescriptor.GetDefaultProperty()
        {
            return TypeDescriptor.GetDefaultProperty(this, true);
        }

        object ICustomTypeDescriptor.GetEditor(Type editorBaseType)
        {
            return TypeDescriptor.GetEditor(this, editorBaseType, true);
        }

        EventDescriptorCollection ICustomTypeDescriptor.GetEvents()
        {
            return TypeDescriptor.GetEvents(this, true);
        }

        EventDescriptorCollection ICustomTypeDescriptor.GetEvents(Attribute[] attributes)
        {
            return TypeDescriptor.GetEvents(this, attributes, true);
        }

        object ICustomTypeDescriptor.GetPropertyOwner(PropertyDescriptor pd)
        {
            return this;
        }
        #endregion
    }
}
