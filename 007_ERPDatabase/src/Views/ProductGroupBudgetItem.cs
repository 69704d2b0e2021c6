using System;

namespace ERP.Database.Views
{
    public class ProductGroupBudgetItem : BaseViewItem
    {
        public override int Id { get; set; }
    }
}
