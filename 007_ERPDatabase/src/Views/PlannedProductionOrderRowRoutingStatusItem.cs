using System;

namespace ERP.Database.Views
{
    public class PlannedProductionOrderRowRoutingStatusItem : BaseViewItem
    {
        public override int Id { get; set; }
    }
}
