/*
 * Holds a product category's code, description and budget; a null budget is distinct from zero.
 */
using System;

namespace ERP.Database.Views
{
    public class ProductCategoryBudgetItem : BaseViewItem
    {
        public override int Id { get; set; }
        public string Code { get; set; }
        public string Description { get; set; }
        public decimal? Budget { get; set; }
    }
}
