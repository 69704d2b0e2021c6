using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class LinkType : BaseEntity
    {
        private string _creditNote;

        public string CreditNote
        {
            get { return _creditNote; }
            set { SetProperty(ref _creditNote, value, nameof(CreditNote)); }
        }
    }
}
