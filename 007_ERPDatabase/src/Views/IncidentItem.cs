using System;

namespace ERP.Database.Views
{
    public class IncidentItem : BaseViewItem
    {
        public override int Id { get; set; }
    }
}
