/*
 * Static actions behind the product stock view: opening a product's detail window, and opening the
 * pallet list filtered to one product. OpenProduct first looks up the product's type. Finished
 * goods open their bill of materials, and any other product goes through _openEditWindow. That
 * method picks an edit or read-only window from the user's menu rights, and _getProductUserControl
 * picks the editor control from the product type and the group's treatment. The Can* methods
 * return false for null or zero ids.
 */
using System;
using System.Windows;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Windows.Controls;


using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.PurchaseOrderRows;
using ERP.Core.UserControls.Pallets;
using ERP.Core.ViewModels.BomsViews;
using ERP.Core.ViewModels.Products;
using ERP.Database;
using ERP.Domain.ComboBoxItems;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities.MathExtensions;
using ERP.Domain.Components;
using ERP.Domain.Components.NotificationAlert;
using ERP.Core.UserControls.ProductsView;
using ERP.Core.UserControls.Products;
using ERP.Core.ViewModels.Boms;

using NotificationType = Notification.Wpf.NotificationType;



namespace ERP.Core.ViewModels.ProductStocks
{
    public static class ProductStockViewWindowActionsViewModel
    {
        public static bool CanOpenProduct(int? productId)
        {
            return !productId.IsNullOrZero();
        }

        public static void OpenProduct(int productId, ErpDatabaseContainer dbContext)
        {
            // Reads the type id through ProductGroup.Material. DefaultIfEmpty(0) makes an unknown
            // product yield 0 instead of throwing, which sends it to the else branch unless
            // FinishedGood is itself 0.
            if(dbContext.Products.Where(x => x.Id == productId).Select(x => x.ProductGroup.Material.ProductTypeId).DefaultIfEmpty(0).First() == ProductGroupProductTypes.FinishedGood)
            {
                // Takes the first non-deleted BOM of the product; when there is none, no window
                // opens and no message is shown.
                var bom = dbContext.Boms.Where(x => !x.IsDeleted && x.ProductId == productId).FirstOrDefault();

                if (bom != null)
                {
                    BomsViewListViewModel.OpenEditWindow(bom.Id, bom.Type);
                }
            }
            else
            {
                // Repeats the id check for callers that skip CanOpenProduct, so an id of 0 does
                // nothing.
                if(!new int?(productId).IsNullOrZero())
                {
                    if (_openEditWindow(productId, dbContext, out DynaWindow window, out string resxKey))
                    {
                        WindowsManager.OpenWindow(window, resxKey);
                    }
                }
            }
        }

        /// <summary>
        /// Decides which window to build from the user's rights on the product list menu items, and
        /// returns it together with the resource key of its title. A false result means an error
        /// notification was sent and both outputs keep their empty defaults.
        /// </summary>
        public static bool _openEditWindow(int productId, ErpDatabaseContainer dbContext, out DynaWindow window, out string resxKey)
        {
            // Out parameters must be assigned on every path, including the refused one.
            window = null;
            resxKey = "";

            SensibleUserMenuItem item = SensibleMenuItemHelper.GetSensibleUserMenuItem(new List<string> { "ERP.Core.UserControls.Products.ProductsEditableList", "ERP.Core.UserControls.ProductsView.ProductsViewList" });


            // A null item, meaning no rights record was returned, is treated like edit rights.
            // CanEdit takes precedence over CanView when both are set.
            if (item == null || item.CanEdit)
            {
                window = new EditWindow(_getProductUserControl(productId, dbContext))
                {
                    WindowState = WindowState.Maximized,
                    SizeToContent = SizeToContent.Manual
                };

                resxKey = "Products.ProductEdit.Title.Label";

                return true;
            }
            else if(item != null && item.CanView)
            {
                window = new ViewWindow(_getProductUserControl(productId, dbContext))
                {
                    WindowState = WindowState.Maximized,
                    SizeToContent = SizeToContent.Manual
                };

                resxKey = "Products.ProductView.Title.Label";

                return true;
            }
            else
            {
                NotificationAlertManager.Send(Resources.Default_Messages_Warning_Label, Resources.ApplicationFunctionalities_Action_CannotExecute_Text, NotificationType.Error, "");

                return false;
            }
        }

        /// <summary>
        /// Picks the editor control for the product, and the order of tests matters. Cutter and
        /// cliche types are tested first. A corrugated sheet uses the sheet detail editor only when
        /// its group's TreatmentId equals the configured stock treatment id. Every other product,
        /// including corrugated sheets with another treatment, gets the catalog editor.
        /// </summary>
        private static UserControl _getProductUserControl(int productId, ErpDatabaseContainer dbContext)
        {
            int clicheProductTypeId = ProductGroupProductTypes.Cliche;
            int cutterProductTypeId = ProductGroupProductTypes.Cutter;
            int corrugatedSheetProductTypeId = ProductGroupProductTypes.CorrugatedSheet;
            int stockTreatmentId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupTreatments:Stock");

            // Loads only the product group with its Material, without tracking; First throws if
            // the id matches no product.
            var data = dbContext.Products
                .Where(x => x.Id == productId)
                .Select(x => x.ProductGroup)
                .Include("Material")
                .AsNoTracking()
                .First();

            if (data.Material.ProductTypeId == cutterProductTypeId)
            {
                return new ToolProductEdit(null, productId, true);
            }
            else if (data.Material.ProductTypeId == clicheProductTypeId)
            {
                return new StereoDefinitionProductEdit(null, productId, true);
            }
            else if (data.Material.ProductTypeId == corrugatedSheetProductTypeId && data.TreatmentId == stockTreatmentId)
            {
                return new ProductSheetDetailProductEdit(null, productId);
            }
            else
            {
                return new ProductWithCatalogsEdit(null, productId);
            }
        }

        
        public static bool CanOpenPalletsList(int? productId)
        {
            return !productId.IsNullOrZero();
        }

        public static void OpenPalletsList(int productId, string title = "Views.MainWindow.Menu.Items.Pallets.Text")
        {
            // The product condition is added to the paginator's query builder before Filter runs,
            // so that Filter loads only this product's pallets.
            PalletsViewList view = new PalletsViewList();
            (view.DataContext as PalletsEditableListViewModel).Paginator.QueryBuilder.WhereExpressions
                .Add(x => x.ProductId == productId);
            (view.DataContext as PalletsEditableListViewModel).Filter();

            WindowsManager.OpenWindow(
                   new Child(ContentPresenterTemplate.BuildContentPresenterTemplate(view))
                   {
                       WindowState = WindowState.Maximized,
                       SizeToContent = SizeToContent.Manual
                   }, title);
        }
    }
}
