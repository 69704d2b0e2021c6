using System;

namespace ERP.Database.Views
{
    /// <summary>
    /// Row of a database view, with the columns its callers use.
    /// </summary>
    public class MonthlyValueItem : BaseViewItem
    {
        public override int Id { get; set; }
        public int? Month { get; set; }
        public int? ProductCategoryId { get; set; }
        public int? ProductGroupId { get; set; }
        public int? ProductId { get; set; }
        public int? Year { get; set; }
    }
}
