/*
 * Describes one table as plain data: names, a description, a resource key, an optional deletion
 * mode id, a virtualized flag and a live collection of its field descriptions. Scalar setters
 * store through BaseEntity.SetProperty, and the field collection is created in the constructor, so
 * fields can be added to a new table at once.
 */
using System.Collections.Generic;
using System;
using System.Collections.ObjectModel;

namespace ERP.Database.Authentication
{
    /// <summary>
    /// A table known to the sign-in database, with its fields and deletion mode.
    /// </summary>
    public class AuthenticationTable : BaseEntity, IGenericTable<AuthenticationTableField>
    {
        private string _entityName;
        private string _name;
        private string _description;
        private string _nameResourceKey;
        /// <summary>
        /// Nullable, so a table may have no deletion mode; a new instance starts with null, not 0.
        /// </summary>
        private int? _deletionModeId;
        private bool _isVirtualized;

        public AuthenticationTable()
        {
            TableFields = new ObservableCollection<AuthenticationTableField>();
        }

        public string EntityName
        {
            get { return _entityName; }
            set { SetProperty(ref _entityName, value); }
        }

        public string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, value); }
        }

        public string Description
        {
            get { return _description; }
            set { SetProperty(ref _description, value); }
        }

        public string NameResourceKey
        {
            get { return _nameResourceKey; }
            set { SetProperty(ref _nameResourceKey, value); }
        }

        public int? DeletionModeId
        {
            get { return _deletionModeId; }
            set { SetProperty(ref _deletionModeId, value); }
        }

        public bool IsVirtualized
        {
            get { return _isVirtualized; }
            set { SetProperty(ref _isVirtualized, value); }
        }

        public virtual ObservableCollection<AuthenticationTableField> TableFields { get; set; }

        /// <summary>
        /// Explicit interface member: code that holds the table only as IGenericTable sees the same
        /// live collection typed as IEnumerable, so it can read but not add through this view, and
        /// a null TableFields comes back as null.
        /// </summary>
        IEnumerable<AuthenticationTableField> IGenericTable<AuthenticationTableField>.TableFields => TableFields;
    }
}
