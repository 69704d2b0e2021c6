using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class ClosingCode : BaseEntity
    {
        private string _code;
        private string _description;
        private int _resultId;

        public string Code
        {
            get { return _code; }
            set { SetProperty(ref _code, value, nameof(Code)); }
        }

        public string Description
        {
            get { return _description; }
            set { SetProperty(ref _description, value, nameof(Description)); }
        }

        public int ResultId
        {
            get { return _resultId; }
            set { SetProperty(ref _resultId, value, nameof(ResultId)); }
        }

        public virtual ComboBoxItem ResultIdComboBoxItem { get; set; }
    }
}
