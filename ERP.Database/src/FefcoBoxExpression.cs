/*
 * Pairs an expression string with the field it targets and a Sequence value. The expression text
 * is only stored, never evaluated, in this class.
 */
using System;

namespace ERP.Database
{
    /// <summary>
    /// An expression that computes one field of a FEFCO box.
    /// </summary>
    public class FefcoBoxExpression : BaseEntity
    {
        private string _expression;
        /// <summary>
        /// FefcoBoxId is nullable here, so an expression may exist with no box, and no navigation
        /// back to FefcoBox is declared.
        /// </summary>
        private int? _fefcoBoxId;
        private int? _fieldPathId;
        /// <summary>
        /// FieldPathId and FieldPathIdComboBoxItemId are separate fields. FieldPathIdComboBoxItem
        /// is linked to neither of them by code here.
        /// </summary>
        private int? _fieldPathIdComboBoxItemId;
        private int _sequence;

        public string Expression
        {
            get { return _expression; }
            set { SetProperty(ref _expression, value); }
        }

        public int? FefcoBoxId
        {
            get { return _fefcoBoxId; }
            set { SetProperty(ref _fefcoBoxId, value); }
        }

        public int? FieldPathId
        {
            get { return _fieldPathId; }
            set { SetProperty(ref _fieldPathId, value); }
        }

        public int? FieldPathIdComboBoxItemId
        {
            get { return _fieldPathIdComboBoxItemId; }
            set { SetProperty(ref _fieldPathIdComboBoxItemId, value); }
        }

        public int Sequence
        {
            get { return _sequence; }
            set { SetProperty(ref _sequence, value); }
        }

        public virtual ComboBoxItem FieldPathIdComboBoxItem { get; set; }
    }
}
