using System;

namespace ERP.Database.Views
{
    /// <summary>
    /// Row of a database view, with the columns its callers use.
    /// </summary>
    public class IncidentItem : BaseViewItem
    {
        public override int Id { get; set; }
    }
}
