using System;

namespace ERP.Database.Views
{
    /// <summary>
    /// Row of a database view, with the columns its callers use.
    /// </summary>
    public class PrototypeActionItem : BaseViewItem
    {
        public override int Id { get; set; }
        public int PrototypeId { get; set; }
        public DateTime? WorkStart { get; set; }
    }
}
