using System;

namespace ERP.Database.Views
{
    /// <summary>
    /// A rebate in the list: its customer, kind, validity and recurrence.
    /// </summary>
    public class RebateItem : BaseViewItem
    {
        public override int Id { get; set; }
        public string CustomerName1 { get; set; }
        public int? CustomerId { get; set; }
        public int Type { get; set; }
        public DateTime EffectiveDate { get; set; }
        public DateTime ExpirationDate { get; set; }
        public int? RecurringEffectivenessType { get; set; }
    }
}
