using System;

namespace ERP.Database.Views
{
    public class ProductCategoryBudgetItem : BaseViewItem
    {
        public override int Id { get; set; }
    }
}
