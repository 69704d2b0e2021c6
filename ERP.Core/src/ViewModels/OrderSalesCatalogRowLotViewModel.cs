using ERP.Core.Models;
using ERP.Database;
using System;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Confirms the catalog lot an order row's price was written to: the lot's price and quantity
    /// are edited in the order's own context, and saving stores them there.
    /// </summary>
    public class OrderSalesCatalogRowLotViewModel : BaseAddViewModel<SalesCatalogRowLotModel, SalesCatalogRowLot>
    {
        public OrderSalesCatalogRowLotViewModel(SalesCatalogRowLotModel model, ErpDatabaseContainer dbContext)
        {
            DbContext = dbContext;
            Model = model;
        }

        public bool IsLoaded => Model?.Entity != null;

        public DateTime? EffectiveDate => Model.Entity.SalesCatalogRow?.EffectiveDate;

        public DateTime? ExpirationDate => Model.Entity.SalesCatalogRow?.ExpirationDate;

        public decimal? Price
        {
            get => Model.Entity.Price;
            set
            {
                Model.Entity.Price = value;
                NotifyPropertyChanged();
            }
        }

        public decimal? Quantity
        {
            get => Model.Entity.Quantity;
            set
            {
                Model.Entity.Quantity = value;
                NotifyPropertyChanged();
            }
        }

        public override async Task<bool> SaveAsync()
        {
            await DbContext.SaveChangesAsync();
            return true;
        }

        public override async Task CancelAsync()
        {
        }
    }
}
