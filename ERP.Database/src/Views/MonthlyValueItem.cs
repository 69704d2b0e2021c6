using System;

namespace ERP.Database.Views
{
    /// <summary>
    /// A monthly stock value of a product in the list: year, month, product, group and category.
    /// </summary>
    public class MonthlyValueItem : BaseViewItem
    {
        public override int Id { get; set; }
        public int Month { get; set; }
        public int? ProductCategoryId { get; set; }
        public int? ProductGroupId { get; set; }
        public int? ProductId { get; set; }
        public string ProductCode { get; set; }
        public string Description { get; set; }
        public int Year { get; set; }
    }
}
