using System;

namespace ERP.Database.Views
{
    /// <summary>
    /// A rebate in the list, with its customer's name.
    /// </summary>
    public class RebateItem : BaseViewItem
    {
        public override int Id { get; set; }
        public string CustomerName1 { get; set; }
    }
}
