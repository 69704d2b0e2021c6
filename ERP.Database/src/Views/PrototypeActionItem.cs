using System;

namespace ERP.Database.Views
{
    /// <summary>
    /// A work session on a prototype in the list, from its start.
    /// </summary>
    public class PrototypeActionItem : BaseViewItem
    {
        public override int Id { get; set; }
        public int PrototypeId { get; set; }
        public DateTime? WorkStart { get; set; }
    }
}
