using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class AttachmentTypeLinkingRule : BaseEntity
    {
        private string _linkedEntityName;
        private int? _attachmentTypeId;

        public string LinkedEntityName
        {
            get { return _linkedEntityName; }
            set { SetProperty(ref _linkedEntityName, value, nameof(LinkedEntityName)); }
        }

        public int? AttachmentTypeId
        {
            get { return _attachmentTypeId; }
            set { SetProperty(ref _attachmentTypeId, value, nameof(AttachmentTypeId)); }
        }

        public virtual AttachmentType AttachmentType { get; set; }
    }
}
