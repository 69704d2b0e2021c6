using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace ERP.Database
{
    /// <summary>
    /// The value of one additional field for one record.
    /// </summary>
    public class AdditionalField : BaseEntity
    {
        private int _additionalFieldDefinitionId;
        private BaseEntity _entityObject;
        private int _recordId;
        private string _value;

        public int AdditionalFieldDefinitionId
        {
            get { return _additionalFieldDefinitionId; }
            set { SetProperty(ref _additionalFieldDefinitionId, value); }
        }

        /// <summary>
        /// The entity in memory the field belongs to, for rows not stored yet; not a column.
        /// </summary>
        [NotMapped]
        public BaseEntity EntityObject
        {
            get { return _entityObject; }
            set { SetProperty(ref _entityObject, value); }
        }

        public int RecordId
        {
            get { return _recordId; }
            set { SetProperty(ref _recordId, value); }
        }

        public string Value
        {
            get { return _value; }
            set { SetProperty(ref _value, value); }
        }

        public virtual AdditionalFieldDefinition AdditionalFieldDefinition { get; set; }
    }
}
