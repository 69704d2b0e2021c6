/*
 * Entity for a file attached to a record, with its name, extension, size, folder and type. Its
 * stored properties set through the base class's SetProperty. EntityObject is the exception: it is
 * marked NotMapped, so EF neither saves nor loads it.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace ERP.Database
{
    /// <summary>
    /// A file attached to a record: name, extension, size, folder, type and whether it is printed.
    /// </summary>
    public class Attachment : BaseEntity
    {
        private int _attachmentTypeId;
        private DateTime _creationDate;
        /// <summary>
        /// Nullable, unlike TableRecordId. It pairs by name with the in-memory EntityObject below.
        /// </summary>
        private int? _entityObjectId;
        private string _extension;
        private string _fileName;
        private bool _isPrintable;
        private string _name;
        private string _relativeFolderPath;
        private long _size;
        /// <summary>
        /// Non-nullable, so it reads as zero until a record id is assigned.
        /// </summary>
        private int _tableRecordId;

        public int AttachmentTypeId
        {
            get { return _attachmentTypeId; }
            set { SetProperty(ref _attachmentTypeId, value); }
        }

        public DateTime CreationDate
        {
            get { return _creationDate; }
            set { SetProperty(ref _creationDate, value); }
        }

        public int? EntityObjectId
        {
            get { return _entityObjectId; }
            set { SetProperty(ref _entityObjectId, value); }
        }

        public string Extension
        {
            get { return _extension; }
            set { SetProperty(ref _extension, value); }
        }

        public string FileName
        {
            get { return _fileName; }
            set { SetProperty(ref _fileName, value); }
        }

        public bool IsPrintable
        {
            get { return _isPrintable; }
            set { SetProperty(ref _isPrintable, value); }
        }

        public string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, value); }
        }

        /// <summary>
        /// Stored as a relative path; the base folder it is resolved against is not part of this
        /// class.
        /// </summary>
        public string RelativeFolderPath
        {
            get { return _relativeFolderPath; }
            set { SetProperty(ref _relativeFolderPath, value); }
        }

        public long Size
        {
            get { return _size; }
            set { SetProperty(ref _size, value); }
        }

        public int TableRecordId
        {
            get { return _tableRecordId; }
            set { SetProperty(ref _tableRecordId, value); }
        }

        public virtual AttachmentType AttachmentType { get; set; }

        /// <summary>
        /// The entity in memory the attachment belongs to, for a record not stored yet; not a
        /// column.
        /// </summary>
        [NotMapped]
        public BaseEntity EntityObject { get; set; }
    }
}
