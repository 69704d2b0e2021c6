using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class FefcoBoxExpression : BaseEntity
    {
        private string _expression;
        private int? _fefcoBoxId;
        private int? _fieldPathId;
        private int? _fieldPathIdComboBoxItemId;
        private int _sequence;

        public string Expression
        {
            get { return _expression; }
            set { SetProperty(ref _expression, value, nameof(Expression)); }
        }

        public int? FefcoBoxId
        {
            get { return _fefcoBoxId; }
            set { SetProperty(ref _fefcoBoxId, value, nameof(FefcoBoxId)); }
        }

        public int? FieldPathId
        {
            get { return _fieldPathId; }
            set { SetProperty(ref _fieldPathId, value, nameof(FieldPathId)); }
        }

        public int? FieldPathIdComboBoxItemId
        {
            get { return _fieldPathIdComboBoxItemId; }
            set { SetProperty(ref _fieldPathIdComboBoxItemId, value, nameof(FieldPathIdComboBoxItemId)); }
        }

        public int Sequence
        {
            get { return _sequence; }
            set { SetProperty(ref _sequence, value, nameof(Sequence)); }
        }

        public virtual ComboBoxItem FieldPathIdComboBoxItem { get; set; }
    }
}
