using ERP.Core.Models;
using ERP.Database;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace ERP.Core.ViewModels.DynamicFields
{
    /// <summary>
    /// Binds each TableField to the same-named public property of Entity; values entered on a field
    /// are converted and written straight back to that property.
    /// </summary>
    public class DynamicFieldsViewModel
    {
        private int _separatorCount;
        private string _separator;
        private bool _isReadOnly;
        public string Prefix { get; set; }
        public string Suffix { get; set; }
        /// <summary>
        /// Gets the string to be used as separator while separators remain; each read decrements the remaining separator count by 1
        /// </summary>
        public string Separator
        {
            get
            {
                // Once the remaining count reaches zero or below, reads return null, so with N
                // elements only the first N-1 reads yield a separator; for 3 elements reads give
                // separator, separator, null, null.
                String value = _separatorCount > 0 ? _separator : null;
                // The count keeps decrementing on every read, even past zero, so a read made only
                // for inspection or debugging also uses up a separator.
                _separatorCount--;
                return value;
            }
        }
        public object Entity { get; set; }
        public bool IsReadOnly
        {
            get
            {
                return _isReadOnly;
            }
            set
            {
                _isReadOnly = value;
            }
        }
        public Dictionary<string, TableFieldModel> DynamicFields { get; set; }
        /// <summary>
        /// Duplicate element names make ToDictionary throw, and an element whose Name has no
        /// matching public property on entity makes GetProperty return null and the loop below
        /// throw.
        /// </summary>
        public DynamicFieldsViewModel(object entity, TableField[] elements, string prefix, string separator, string suffix, bool isReadOnly, object applicationFunctionality = null)
        {
            Entity = entity;
            Prefix = prefix;
            Suffix = suffix;
            _separator = separator;
            //At the start the separator is on the left for each property so the Count will be the actual number of elements - 1, trailing separatores are not taken into account
            _separatorCount = Math.Max(elements.Length - 1, 0);
            IsReadOnly = isReadOnly;
            //Dictionary with the 'Name' property used as key and a view model that contains fields needed for view binding
            DynamicFields = elements.ToDictionary(e => e.Name, e => new TableFieldModel(e));
            foreach (var keyValuePair in DynamicFields)
            {
                // The property is looked up by the TableField's Name on the runtime type of
                // entity, so the dictionary key and the bound property name are the same string.
                PropertyInfo property = entity.GetType().GetProperty(keyValuePair.Value.Entity.Name);
                //When the viewmodel for the current property gets it's value onPropertyChangeEvent fires data is set back to the related member field
                keyValuePair.Value.Value = property.GetValue(entity);
                // The handler is attached only after the initial Value is assigned, so loading the
                // current value does not write it back to the entity.
                keyValuePair.Value.PropertyChanged += OnDinamicFieldPropertyChanged;
            }
        }
        /// <summary>
        /// Called on property change, this binds each field of the generic entity of type "TableField" to the corresponding field of the generic type entity in which the control is invoked
        /// </summary>
        /// <param name="target">The property that triggered the event</param>
        /// <param name="args">The args of the propertychanged event</param>
        public void OnDinamicFieldPropertyChanged(object target, System.ComponentModel.PropertyChangedEventArgs args)
        {
            // target & toBind are supposed to be the same object, target gets passed from the event trigger
            TableFieldModel property = target as TableFieldModel;

            // Only changes to Value are written back; any other notification from the field model
            // is ignored.
            if (args.PropertyName == nameof(property.Value))
            {
                // 'TableField' is the description of a class's property with all relative informations
                // set the value of the dinamically created property
                string name = property.Entity.Name;
                // the entity the fields are bound to
                Type type = this.Entity.GetType();
                // 'PropertyInfo' is used to set the value of the relative entity's instance property
                PropertyInfo boundTo = type.GetProperty(name);
                // I'm converting the value I get from the view to the property's type
                Type propertyType = boundTo.PropertyType;
                // A value already of the property's type is set as it is; any other raw value is
                // handed to the converter unchanged, and a null, an empty or an unparsable value
                // usually makes ConvertFrom throw and drops into the catch below.
                object convertedSourceValue = property.Value;
                try
                {
                    //Convert the value through the type converter of the property's type
                    System.ComponentModel.TypeConverter typeConverter = System.ComponentModel.TypeDescriptor.GetConverter(propertyType);
                    var endValue = propertyType.IsInstanceOfType(convertedSourceValue) ? convertedSourceValue : typeConverter.ConvertFrom(convertedSourceValue);
                    // A conversion or assignment failure never leaves the previous value in place:
                    // the catch overwrites it with null or the type's default.
                    boundTo.SetValue(this.Entity, endValue);
                }
                catch (Exception ex)
                {
                    //Probably invalid cast to the given type set it to null or default
                    Console.WriteLine(ex);

                    //here i set the entity's property to null if the corresponding field allows it
                    if (property.Entity.isNullable == true)
                    {
                        //If the type is nullable then set the value to null
                        boundTo.SetValue(this.Entity, null);
                    }
                    else
                    {
                        //if not set it to the default
                        boundTo.SetValue(this.Entity, propertyType.IsValueType ? Activator.CreateInstance(propertyType) : null);
                    }
                }
            }
        }
    }
}
