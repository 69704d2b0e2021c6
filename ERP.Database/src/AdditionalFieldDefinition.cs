/*
 * Entity describing an extra field attached to the table given by TableId. Its properties set
 * through the base class's SetProperty. PurgeGroup is the only behaviour: it rewrites Group in
 * place by removing a prefix.
 */
using System;

namespace ERP.Database
{
    /// <summary>
    /// An extra field defined on a table: name, type, group, default value, affixes and order.
    /// </summary>
    public class AdditionalFieldDefinition : BaseEntity
    {
        private string _fieldType;
        private int _sequence;
        private int _tableId;
        private string _defaultValue;
        private string _description;
        private string _group;
        private bool _isRequired;
        private string _name;
        private string _prefix;
        private bool _shouldSync;
        private string _suffix;
        private int? _comboBoxId;

        public string FieldType
        {
            get { return _fieldType; }
            set { SetProperty(ref _fieldType, value); }
        }

        public int Sequence
        {
            get { return _sequence; }
            set { SetProperty(ref _sequence, value); }
        }

        public int TableId
        {
            get { return _tableId; }
            set { SetProperty(ref _tableId, value); }
        }

        public string DefaultValue
        {
            get { return _defaultValue; }
            set { SetProperty(ref _defaultValue, value); }
        }

        public string Description
        {
            get { return _description; }
            set { SetProperty(ref _description, value); }
        }

        public string Group
        {
            get { return _group; }
            set { SetProperty(ref _group, value); }
        }

        public bool IsRequired
        {
            get { return _isRequired; }
            set { SetProperty(ref _isRequired, value); }
        }

        public string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, value); }
        }

        public string Prefix
        {
            get { return _prefix; }
            set { SetProperty(ref _prefix, value); }
        }

        public bool ShouldSync
        {
            get { return _shouldSync; }
            set { SetProperty(ref _shouldSync, value); }
        }

        public string Suffix
        {
            get { return _suffix; }
            set { SetProperty(ref _suffix, value); }
        }

        /// <summary>
        /// Nullable: only some fields point at a ComboBox, which is reached through the navigation
        /// of the same name.
        /// </summary>
        public int? ComboBoxId
        {
            get { return _comboBoxId; }
            set { SetProperty(ref _comboBoxId, value); }
        }

        /// <summary>
        /// Takes a custom prefix (e.g. "Pack@") out of the group, so that the group is shown
        /// without it.
        /// </summary>
        public void PurgeGroup(string prefix)
        {
            // Replace removes every occurrence, not only a leading one; with "Pack@", "Pack@Sizes"
            // becomes "Sizes". A null Group is left alone, but a null prefix throws
            // ArgumentNullException and an empty one throws ArgumentException. The result is
            // written back through the Group setter.
            if (Group != null)
                Group = Group.Replace(prefix, string.Empty);
        }

        public virtual Table Table { get; set; }
        public virtual ComboBox ComboBox { get; set; }
    }
}
