/*
 * Pairs a text code and description with a required ResultId, whose related object is typed as a
 * combo box item.
 */
using System;

namespace ERP.Database
{
    /// <summary>
    /// A code that closes a quote row, with the result it gives.
    /// </summary>
    public class ClosingCode : BaseEntity
    {
        private string _code;
        private string _description;
        /// <summary>
        /// Non-nullable, so every closing code has a result id; a new instance holds 0 here.
        /// </summary>
        private int _resultId;

        public string Code
        {
            get { return _code; }
            set { SetProperty(ref _code, value); }
        }

        public string Description
        {
            get { return _description; }
            set { SetProperty(ref _description, value); }
        }

        public int ResultId
        {
            get { return _resultId; }
            set { SetProperty(ref _resultId, value); }
        }

        /// <summary>
        /// Navigation object for ResultId; it is not kept in step with the id by this class.
        /// </summary>
        public virtual ComboBoxItem ResultIdComboBoxItem { get; set; }
    }
}
