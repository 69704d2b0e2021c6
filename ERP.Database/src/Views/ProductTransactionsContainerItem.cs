/*
 * Carries only the identifier, through the Id override of BaseViewItem.
 */
using System;

namespace ERP.Database.Views
{
    public class ProductTransactionsContainerItem : BaseViewItem
    {
        public override int Id { get; set; }
    }
}
