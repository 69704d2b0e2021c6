using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using ERP.Database.Views;
using ERP.Domain;

namespace ERP.Core.ViewModels.BomSalesCatalogRowLotsRecap
{
    /// <summary>
    /// Recap of the sales catalog's quantity lots (price by quantity) for a bill's product and
    /// customer, as the bill recap shows them.
    /// </summary>
    public class BomSalesCatalogRowLotsRecapViewModel : Base.BaseViewModel
    {
        private ObservableCollection<SalesCatalogRowLotItem> _modelsList;

        public ObservableCollection<SalesCatalogRowLotItem> ModelsList
        {
            get { return _modelsList; }
            set
            {
                _modelsList = value;
                NotifyPropertyChanged("ModelsList");
            }
        }

        /// <summary>
        /// Loads the lots of the catalog rows of the product for the customer, by catalog row and
        /// quantity; none when either is missing.
        /// </summary>
        public BomSalesCatalogRowLotsRecapViewModel(int? productId, int? customerId)
            : base(true)
        {
            if (productId == null || customerId == null)
            {
                _modelsList = new ObservableCollection<SalesCatalogRowLotItem>();
                return;
            }

            using (var viewsDb = new ViewsDbContext(DatabaseContextManager.ConnectionStringsManager.SelectedViewsConnectionString))
            {
                _modelsList = new ObservableCollection<SalesCatalogRowLotItem>(viewsDb.SalesCatalogRowLotsEditableList
                    .Include(x => x.SalesCatalogRowItem)
                    .Where(x => x.SalesCatalogRowItem.ProductId == productId && x.SalesCatalogRowItem.CustomerId == customerId)
                    .OrderBy(x => x.SalesCatalogRowId).ThenBy(x => x.Quantity)
                    .AsNoTracking()
                    .ToList());
            }
        }
    }
}
