using System;
using System.Linq;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Core.Models
{
    public partial class ProductTransactionRowModel
    {
        private string _foregroundColor;

        /// <summary>
        /// The colour the row's window writes the row in.
        /// </summary>
        public string ForegroundColor
        {
            get => _foregroundColor;
            set
            {
                _foregroundColor = value;
                NotifyPropertyChanged(nameof(ForegroundColor));
            }
        }

        /// <summary>
        /// The load/unload mode may be switched until a pallet of the row comes from or goes into a
        /// split, as the transformation row screens lock it.
        /// </summary>
        public bool CanEditMode => !Entity.ProductTransactionRowPallets.Any(x => !x.IsDeleted && x.Pallet != null
            && (x.Pallet.FatherPalletId != null || x.Pallet.ChildrenPallets.Any(c => !c.IsDeleted)));

        /// <summary>
        /// The row's quantity at the price of the order it is moved for: the delivery's price, else
        /// its sales order row's, else the price of the production order's sales row of the same product.
        /// </summary>
        public decimal TransferAmount
        {
            get
            {
                decimal? price = null;
                if (!Entity.DeliveryId.IsNullOrZero())
                {
                    Delivery delivery = Delivery;
                    price = delivery?.Price ?? delivery?.SalesOrderRow?.Price;
                }
                else if (!Entity.ProductionOrderRowId.IsNullOrZero())
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        price = dbContext.ProductionOrderRows
                            .Where(x => x.Id == Entity.ProductionOrderRowId)
                            .SelectMany(x => x.Order.SalesOrderRows)
                            .Where(x => !x.IsDeleted && x.ProductId == Entity.ProductId)
                            .Select(x => (decimal?)x.Price)
                            .FirstOrDefault();
                    }
                }

                return Math.Abs(Entity.MainQuantity) * price.GetValueOrDefault();
            }
        }
    }
}
