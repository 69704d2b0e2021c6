using System;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations.Schema;

namespace ERP.Database
{
    /// <summary>
    /// A kind of attachment: its base folder, the entity it belongs to, and read, write and print rights.
    /// </summary>
    public class AttachmentType : BaseEntity
    {
        private string _absoluteBasePath;
        private bool _defaultIsPrintable;
        private string _entityName;
        private string _name;
        private bool _isReadable;
        private bool _isWriteable;

        public AttachmentType()
        {
            AttachmentTypeLinkingRules = new ObservableCollection<AttachmentTypeLinkingRule>();
        }

        public string AbsoluteBasePath
        {
            get { return _absoluteBasePath; }
            set { SetProperty(ref _absoluteBasePath, value); }
        }

        public bool DefaultIsPrintable
        {
            get { return _defaultIsPrintable; }
            set { SetProperty(ref _defaultIsPrintable, value); }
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

        public bool IsReadable
        {
            get { return _isReadable; }
            set { SetProperty(ref _isReadable, value); }
        }

        public bool IsWriteable
        {
            get { return _isWriteable; }
            set { SetProperty(ref _isWriteable, value); }
        }

        /// <summary>
        /// The Windows account the list screen shows the read and write flags for (not stored).
        /// </summary>
        [NotMapped]
        public string CustomWindowsUsername { get; set; }

        public virtual ObservableCollection<AttachmentTypeLinkingRule> AttachmentTypeLinkingRules { get; set; }
    }
}
