using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class AdditionalFieldDefinition : BaseEntity
    {
        private string _fieldType;
        private int _sequence;
        private int _tableId;

        public string FieldType
        {
            get { return _fieldType; }
            set { SetProperty(ref _fieldType, value, nameof(FieldType)); }
        }

        public int Sequence
        {
            get { return _sequence; }
            set { SetProperty(ref _sequence, value, nameof(Sequence)); }
        }

        public int TableId
        {
            get { return _tableId; }
            set { SetProperty(ref _tableId, value, nameof(TableId)); }
        }

        public virtual Table Table { get; set; }
    }
}
