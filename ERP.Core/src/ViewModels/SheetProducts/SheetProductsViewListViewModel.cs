/*
 * Lists sheet products. The filter view model receives BuildList as its callback, and the export
 * view model works on ItemsCollection, which the constructor sets up before the first BuildList.
 * Add, edit and view get their windows from ProductsViewListViewModel; edit and view pass the
 * row's Id.
 */
using System.Windows;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.ViewModels.BomsViews;
using ERP.Core.ViewModels.Products;
using ERP.Core.ViewModels.ProductsView;
using ERP.Database.Views;
using MahApps.Metro.Controls;

namespace ERP.Core.ViewModels.SheetProducts
{
    public class SheetProductsViewListViewModel : BaseViewListViewModel<SheetProductItem>
    {
        public SheetProductsViewFilterViewModel _sheetProductsViewFilterViewModel;
        public override BaseViewFilterViewModel<SheetProductItem> FilterViewModel
        {
            get
            {
                // Created on first read with BuildList as the callback the filter runs, then
                // reused.
                if (_sheetProductsViewFilterViewModel == null)
                    _sheetProductsViewFilterViewModel = new SheetProductsViewFilterViewModel(BuildList);
                return _sheetProductsViewFilterViewModel;
            }
        }

        public SheetProductsViewListViewModel()
        {
            BaseViewExportViewModel = new SheetProductsViewExportViewModel(ItemsCollection);
            BuildList();
        }

        public override async void Add(object param)
        {
            // The main window is cast with as, so one that is not a MetroWindow is passed as null.
            // Because the method is async void, exceptions here do not reach the caller.
            var addWindow = await ProductsView.ProductsViewListViewModel.GetAddWindow(Application.Current.MainWindow as MetroWindow, "ProductSheetDetailAdd");
            WindowsManager.OpenWindow(addWindow, "Products.ProductAdd.Title.Label");
        }

        public override void Edit(SheetProductItem viewItem)
        {
            var editWindow = ProductsView.ProductsViewListViewModel.GetEditWindow(viewItem.Id);
            WindowsManager.OpenWindow(editWindow, "Products.ProductEdit.Title.Label");
        }

        public override void View(SheetProductItem viewItem)
        {
            var viewWindow = ProductsView.ProductsViewListViewModel.GetViewWindow(viewItem.Id);
            WindowsManager.OpenWindow(viewWindow, "Products.ProductView.Title.Text");
        }

        public override void Export()
        {
            base.Export();
        }
    }
}
