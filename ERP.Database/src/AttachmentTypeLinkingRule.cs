using System;

namespace ERP.Database
{
    /// <summary>
    /// Names an entity whose attachments of a type are shown linked to another record.
    /// </summary>
    public class AttachmentTypeLinkingRule : BaseEntity
    {
        private string _linkedEntityName;
        private int? _attachmentTypeId;

        public string LinkedEntityName
        {
            get { return _linkedEntityName; }
            set { SetProperty(ref _linkedEntityName, value); }
        }

        public int? AttachmentTypeId
        {
            get { return _attachmentTypeId; }
            set { SetProperty(ref _attachmentTypeId, value); }
        }

        public virtual AttachmentType AttachmentType { get; set; }
    }
}
