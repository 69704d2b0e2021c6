using System;

namespace ERP.Database
{
    /// <summary>
    /// A reason for a credit note, with its code and description.
    /// </summary>
    public class CreditNoteReason : BaseEntity
    {
        private string _code;
        private string _description;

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
    }
}
