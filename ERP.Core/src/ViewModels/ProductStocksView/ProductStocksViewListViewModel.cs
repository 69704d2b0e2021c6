/*
 * Backs the product stock list. When the user has product groups, construction limits the rows to
 * those groups and then loads the list. Edit and View both open the product's stock window. Export
 * sends a sorted copy of the loaded rows to the export dialog. Adding is disabled. The filter
 * model is created lazily with BuildList as its refresh callback.
 */
using System.Collections.ObjectModel;
using System.Linq;
using ERP.Core.Helpers;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.ProductStocks;
using ERP.Core.UserControls.ProductStocksView;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.BomsViews;
using ERP.Database.Views;

namespace ERP.Core.ViewModels.ProductStocksView
{
    public class ProductStocksViewListViewModel : BaseViewListViewModel<ProductItem>
    {
        /// <summary>
        /// Filled on the first read of FilterViewModel.
        /// </summary>
        public ProductStocksViewFilterViewModel _productStocksViewFilterViewModel = null;

        public override BaseViewFilterViewModel<ProductItem> FilterViewModel =>
            _productStocksViewFilterViewModel ??=
                new ProductStocksViewFilterViewModel(BuildList);

        /// <summary>
        /// The where expression has to be added before BuildList so that even the first load
        /// respects the user's product groups.
        /// </summary>
        public ProductStocksViewListViewModel()
        {
            var userProductGroups = AuthenticationHelper.GetUserProductGroups();
            // An empty group list adds no restriction, so the user sees products from every group.
            if (userProductGroups.Any())
            {
                DefaultWhereExpressions.Add(entity => userProductGroups.Contains(entity.ProductGroupId));
            }

            BuildList();
        }

        public override bool CanAdd(object param)
        {
            return false;
        }

        public override void Add(object param)
        {
        }

        public override void Edit(ProductItem viewItem)
        {
            // Opens a separate maximized window for the product's Id. The title is the localized
            // menu text followed by the product code.
            var window = new Child(new ProductStockView(viewItem.Id))
            {
                WindowState = System.Windows.WindowState.Maximized, SizeToContent = System.Windows.SizeToContent.Manual
            };
            WindowsManager.OpenWindow(window, App.Resources.GetByKey("Views.MainWindow.Menu.Items.ProductStocks.Text") + " - " + viewItem.ProductCode);
        }

        public override void View(ProductItem viewItem)
        {
            // Viewing and editing open the same window.
            Edit(viewItem);
        }

        public override void Export()
        {
            // The export gets a new collection ordered by Id, highest first, so the dialog does
            // not work on the list's own collection.
            var productStocksViewExportViewModel =
                new ProductStocksViewExportViewModel(new ObservableCollection<ProductItem>(ItemsCollection
                    .OrderByDescending(x => x.Id).ToList()));
            // PageLimit is set to the number of loaded rows.
            productStocksViewExportViewModel.PageLimit = ItemsCollection.Count();

            var exportWindow = new BaseViewExportWindow(productStocksViewExportViewModel);
            WindowsManager.OpenWindowDialog(exportWindow, Window, "EXPORT EXCEL");
        }

        public override void Undock(object param)
        {
            // Opens a new maximized window hosting a fresh ProductStocksViewList, which builds its
            // own view model.
            WindowsManager.OpenWindow(
                new Child(ContentPresenterTemplate.BuildContentPresenterTemplate(new ProductStocksViewList()))
                {
                    WindowState = System.Windows.WindowState.Maximized,
                    SizeToContent = System.Windows.SizeToContent.Manual
                }, "Views.MainWindow.Menu.Items.ProductStocks.Text");
        }
    }
}
