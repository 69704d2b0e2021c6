/*
 * Declares, inside the partial transaction-row model, a private sealed holder class with one
 * decimal pallet quantity.
 */
using System.ComponentModel.DataAnnotations;

namespace ERP.Core.Models
{
    public partial class ProductTransactionRowModel : ERP.Domain.BaseModel<ERP.Database.ProductTransactionRow, ERP.Database.IGenericTable<ERP.Database.ITableField>>
    {
        #region Entity Reference

        private sealed class old
        {
            /// <summary>
            /// Defaults to zero until assigned, and accepts any decimal value.
            /// </summary>
            public decimal palletQuantity;

        }

        #endregion
    }
}
