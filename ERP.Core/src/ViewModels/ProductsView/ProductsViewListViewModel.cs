/*
 * Backs the products list screen: it restricts rows to the user's product groups, offers bulk
 * selection and label printing for the selected rows, and routes add, edit and view requests to a
 * window that fits the product's kind. The constructor adds the group filter before the first
 * BuildList, so even the first load is filtered. Add types map to the string keys that
 * GetAddWindow switches on. Edit and view pick their window by reading the product's group
 * material type and treatment from the database. A periodic validation tick re-evaluates whether
 * label printing is available.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using ERP.Core.Helpers;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.UserControls;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Products;
using ERP.Core.UserControls.ProductsView;
using ERP.Core.ViewModels.BomsViews;
using ERP.Core.ViewModels.ProductsView;
using ERP.Database;
using ERP.Database.Views;
using MahApps.Metro.Controls;
using MaterialDesignThemes.Wpf;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Components.Exporter;
using ERP.Domain.Components.NotificationAlert;
using ERP.Domain.ComboBoxItems;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities.MathExtensions;
using ZetaLongPaths;
using Resources = ERP.Core.Properties.Resources;

namespace ERP.Core.ViewModels.ProductsView
{
    public class ProductsViewListViewModel : BaseViewListViewModel<ProductItem>
    {
        #region EditableListSelectableActions
        /// <summary>
        /// Created on first read with this view model passed in, so the actions control works
        /// against this list's items; the setter swaps it out and raises a change notification.
        /// </summary>
        private UserControl _editableListSelectableActions;
        public sealed override UserControl EditableListSelectableActions
        {
            get
            {
                if (_editableListSelectableActions == null)
                {
                    _editableListSelectableActions = new UserControls.Products.ProductsEditableListSelectableActions(this);
                }
                return _editableListSelectableActions;
            }
            set
            {
                _editableListSelectableActions = value;
                NotifyPropertyChanged("EditableListSelectableActions");
            }
        }
        #endregion

        #region PrintSelectedProductLabelCommand

        private DelegateCommand _printSelectedProductLabelCommand;
        public DelegateCommand PrintSelectedProductLabelCommand
        {
            get {
                // Built once and cached; the command parameter is cast to int? so a non-integer
                // parameter behaves like no id and falls back to the selected rows.
                return _printSelectedProductLabelCommand ?? (_printSelectedProductLabelCommand = new DelegateCommand(param =>
                {
                    PrintSelectedProductLabel(param as int?);

                }, param => CanPrintSelectedProductLabel(param as int?)));
            }
        }

        #endregion

        /// <summary>
        /// Printing needs an explicit id or at least one checked row, and also needs the template's
        /// Body.xml to exist under the client PDF templates folder. Because that file can appear or
        /// vanish at any time, the result is re-queried on every validation tick.
        /// </summary>
        public bool CanPrintSelectedProductLabel(int? id)
        {
            return (id.HasValue || ItemsCollection.Any(x => x.IsSelected)) && ZlpIOHelper.FileExists(DynaAssetsManager.GetClientPdfTemplatesPath() + @"\InboundProductTransaction_NoUDC\Model\Body.xml");
        }
        public async void PrintSelectedProductLabel(int? id)
        {
            // A given id prints only that product, e.g. id 7 gives [7]; when id is null or zero
            // (as IsNullOrZero reports), every checked row's id is gathered instead.
            List<int> selectedProductsIds = (id.IsNullOrZero()) ? ItemsCollection.Where(x => x.IsSelected).Select(x => x.Id).ToList() : new List<int> { id.Value };
            await ExportHelper.ExportInboundProductTransaction_NoUDC(selectedProductsIds);
        }

        public ProductsViewFilterViewModel _productsViewFilterViewModel;
        public sealed override BaseViewFilterViewModel<ProductItem> FilterViewModel
        {
            get
            {
                // ReSharper disable once ConvertIfStatementToNullCoalescingExpression
                if (_productsViewFilterViewModel == null)
                {
                    // Created lazily and handed BuildList as a delegate, so the filter view model
                    // holds a way back into this list.
                    _productsViewFilterViewModel = new ProductsViewFilterViewModel(BuildList);
                }

                return _productsViewFilterViewModel;
            }
        }

        public ProductsViewListViewModel()
        {
            // We display only user's accessible Product groups specified for user
            List<int> userProductGroups = AuthenticationHelper.GetUserProductGroups();
            // An empty group list adds no restriction, so such a user sees every product;
            // otherwise only products whose ProductGroupId is in the captured list pass.
            if (userProductGroups.Any())
            {
                DefaultWhereExpressions.Add(entity => userProductGroups.Contains(entity.ProductGroupId));
            }

            this.BaseViewExportViewModel = new ProductsViewExportViewModel(this.ItemsCollection);

            // Runs after the default where expression and export view model are set, so the first
            // load already applies the group restriction.
            this.BuildList();
        }

        #region SelectAll
        private bool _selectAll;
        public bool SelectAll
        {
            get { return _selectAll; }
            set
            {
                // Checking or clearing the header box writes IsSelected on every loaded item.
                // ItemsCollection is then notified as well, so bindings on the rows refresh.
                _selectAll = value;
                foreach (ProductItem viewItem in ItemsCollection)
                {
                    viewItem.IsSelected = _selectAll;
                }
                NotifyPropertyChanged("ItemsCollection");
                NotifyPropertyChanged("SelectAll");
            }
        }
        #endregion

        #region AddTypes
        private List<AddType> _addTypes;
        public sealed override List<AddType> AddTypes
        {
            get {
                // Each entry's second argument is the key that Add forwards to GetAddWindow, so
                // those strings must match the switch cases there.
                return _addTypes ?? (_addTypes = new List<AddType>
                {
                    new AddType(App.Resources.GetByKey("Products.ProductAdd.Title.Label"), "GenericAdd", PackIconKind.PalletBox),
                    new AddType(App.Resources.GetByKey("StereoDefinitions.StereoDefinitionAdd.Title.Label"), "StereoDefinitionAdd", (PackIconKind)4165),
                    new AddType(App.Resources.GetByKey("Tools.ToolAdd.Title.Label"), "ToolAdd", PackIconKind.Tools),
                    new AddType(App.Resources.GetByKey("ProductSheetDetails.ProductSheetDetailsAdd.Title.Label"), "ProductSheetDetailAdd", (PackIconKind)5825),

                });
            }
        }
        #endregion
        #region Add
        public override async void Add(object param)
        {
            // The main window is passed along so the printing-mode prompt in GetAddWindow has an
            // owner.
            MetroWindow currentWindow = Application.Current.MainWindow as MetroWindow;

            SolmelioWindow addWindow = await GetAddWindow(currentWindow, param);

            // The title key is the generic product add title whatever add type was chosen.
            WindowsManager.OpenWindow(addWindow, "Products.ProductAdd.Title.Label");
        }
        public static async Task<SolmelioWindow> GetAddWindow(MetroWindow currentWindow, object param)
        {
            SolmelioWindow addWindow;
            // Any key not matched below, including an unexpected parameter, opens the generic
            // product-with-catalogs add window.
            switch (param.ToString())
            {
                case "GenericAdd":
                    addWindow = new AddWindow(new ProductWithCatalogsAdd(null, new ProductModel(new Database.Product())));
                    break;
                case "StereoDefinitionAdd":
                    int productPrintingMode = 0; // Neutral
                    using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Only machines that are not deleted and that have both printing and
                        // painting units set decide the default printing mode.
                        var allStereoDefinitions = dbContext.Machines
                                .Where(x => !x.IsDeleted && x.PrintingUnits != null && x.PaintingUnits != null)
                                .ToList();

                        // A mode is chosen without asking only when at least one machine qualifies
                        // and all of them share that mode; for example, all machines in mode 1
                        // give 1. A mix such as 0 and 2, or no qualifying machine at all, falls
                        // through to the prompt.
                        if (allStereoDefinitions.Any() && allStereoDefinitions.All(x => x.PrintingMode == 2))
                        {
                            productPrintingMode = 2; // Impression
                        }
                        else if (allStereoDefinitions.Any() && allStereoDefinitions.All(x => x.PrintingMode == 1))
                        {
                            productPrintingMode = 1; // Reverse
                        }
                        else if (allStereoDefinitions.Any() && allStereoDefinitions.All(x => x.PrintingMode == 0))
                        {
                            productPrintingMode = 0; // Neutral
                        }
                        else if (allStereoDefinitions.Any() && allStereoDefinitions.All(x => x.PrintingMode == 3))
                        {
                            productPrintingMode = 3;
                        }
                        else
                        {
                            // Awaited while the database context is still open; the user's answer
                            // becomes the mode passed to the stereo definition add control.
                            productPrintingMode = await DialogsManager.PromptPrintingModeDialog(currentWindow);
                        }

                    }
                    addWindow = new AddWindow(new StereoDefinitionProductAdd(null, new ProductModel(new Database.Product()), productPrintingMode));
                    break;

                case "ToolAdd":
                    addWindow = new AddWindow(new ToolProductAdd(null, new ProductModel(new Database.Product())));
                    break;

                case "ProductSheetDetailAdd":
                    addWindow = new AddWindow(new ProductSheetDetailProductAdd(null, new ProductModel(new Database.Product())));
                    break;
                default:
                    addWindow = new AddWindow(new ProductWithCatalogsAdd(null, new ProductModel(new Database.Product())));
                    break;
            }
            // Every add window opens maximized with manual sizing, so its content does not size
            // it.
            addWindow.WindowState = WindowState.Maximized;
            addWindow.SizeToContent = SizeToContent.Manual;

            return addWindow;
        }
        #endregion

        #region Edit
        public override void Edit(ProductItem ProductItem)
        {
            WindowsManager.OpenWindow(GetEditWindow(ProductItem.Id), "Products.ProductEdit.Title.Label");
        }
        public static SolmelioWindow GetEditWindow(int id)
        {
            // The three product type ids and the stock treatment id from settings decide which
            // edit control opens; GetViewWindow repeats the same checks.
            int clicheProductTypeId = ProductGroupProductTypes.Cliche;
            int cutterProductTypeId = ProductGroupProductTypes.Cutter;
            int corrugatedSheetProductTypeId = ProductGroupProductTypes.CorrugatedSheet;
            int stockTreatmentId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupTreatments:Stock");
            // Loading selected Product
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // The id must match an existing product with a group and material, because the
                // branches below read through them without null checks.
                Product selectedProduct = dbContext.Products.Include("ProductGroup.Material").Where(x => x.Id == id).FirstOrDefault();
                SolmelioWindow editWindow;
                // Checks run in order: cutter opens the tool control and cliche opens the stereo
                // definition control. A corrugated sheet opens the sheet detail control only when
                // its group's treatment is stock; otherwise it falls to the catalogs control.
                if (selectedProduct.ProductGroup.Material.ProductTypeId == cutterProductTypeId)
                {
                    editWindow = new EditWindow(new ToolProductEdit(null, id, true));

                }
                else if (selectedProduct.ProductGroup.Material.ProductTypeId == clicheProductTypeId)
                {
                    editWindow = new EditWindow(new StereoDefinitionProductEdit(null, id, true));
                }
                else if (selectedProduct.ProductGroup.Material.ProductTypeId == corrugatedSheetProductTypeId && selectedProduct.ProductGroup.TreatmentId == stockTreatmentId)
                {
                    editWindow = new EditWindow(new ProductSheetDetailProductEdit(null, id));
                }
                else
                {
                    editWindow = new EditWindow(new ProductWithCatalogsEdit(null, id));
                }

                editWindow.WindowState = WindowState.Maximized;
                editWindow.SizeToContent = SizeToContent.Manual;

                return editWindow;
            }
        }
        #endregion

        #region View
        public override void View(ProductItem ProductItem)
        {
            WindowsManager.OpenWindow(GetViewWindow(ProductItem.Id), "Products.ProductView.Title.Label");
        }
        public static SolmelioWindow GetViewWindow(int id)
        {
            int clicheProductTypeId = ProductGroupProductTypes.Cliche;
            int cutterProductTypeId = ProductGroupProductTypes.Cutter;
            int corrugatedSheetProductTypeId = ProductGroupProductTypes.CorrugatedSheet;
            int stockTreatmentId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupTreatments:Stock");
            // Loading selected Product
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                Product selectedProduct = dbContext.Products.Include("ProductGroup.Material").Include("ProductGroup").Where(x => x.Id == id).FirstOrDefault();
                SolmelioWindow viewWindow;
                if (selectedProduct.ProductGroup.Material.ProductTypeId == cutterProductTypeId)
                {
                    // View reuses the same edit controls as GetEditWindow but hosts them in a
                    // ViewWindow; the branch order and conditions match GetEditWindow.
                    viewWindow = new ViewWindow(new ToolProductEdit(null, id, true));

                }
                else if (selectedProduct.ProductGroup.Material.ProductTypeId == clicheProductTypeId)
                {
                    viewWindow = new ViewWindow(new StereoDefinitionProductEdit(null, id, true));
                }
                else if (selectedProduct.ProductGroup.Material.ProductTypeId == corrugatedSheetProductTypeId && selectedProduct.ProductGroup.TreatmentId == stockTreatmentId)
                {
                    viewWindow = new ViewWindow(new ProductSheetDetailProductEdit(null,id));
                }
                else
                {
                    viewWindow = new ViewWindow(new ProductWithCatalogsEdit(null, id));
                }
                viewWindow.WindowState = WindowState.Maximized;
                viewWindow.SizeToContent = SizeToContent.Manual;

                return viewWindow;
            }
        }
        #endregion

        #region Undock
        public override void Undock(object param)
        {
            // Opens a separate maximized child window that holds a new ProductsViewList, so the
            // undocked list has its own view model rather than sharing this one.
            WindowsManager.OpenWindow(
                    new Child(ContentPresenterTemplate.BuildContentPresenterTemplate(new ProductsViewList()))
                    {
                        WindowState = WindowState.Maximized,
                        SizeToContent = SizeToContent.Manual
                    },
                    "Views.MainWindow.Menu.Items.Products.Text"
                );
        }
        #endregion

        #region Delete
        public override bool Delete(int id)
        {
            // The product model is loaded and deleted through this view model's shared DbContext
            // and disposed after the call; the bool from ProductModel.Delete is returned
            // unchanged.
            using (ProductModel product = new ProductModel(id, DbContext))
            {
                return product.Delete(DbContext);
            }
        }
        #endregion

        public static ErpDatabaseContainer GetDbContext(SolmelioWindow addWindow)
        {
            // The window's DataContext must be a ProductAddViewModel; any other DataContext makes
            // the cast yield null and the member access throw.
            return (addWindow.DataContext as ProductAddViewModel).DbContext;
        }

        #region OpenEditWindow
        private static SolmelioWindow _getEditWindow(int productId)
        {
            // Unlike GetEditWindow, this always opens the product-with-catalogs edit control,
            // whatever the product's type.
            SolmelioWindow editWindow = new EditWindow(new ProductWithCatalogsEdit(null, productId));

            editWindow.WindowState = WindowState.Maximized;
            editWindow.SizeToContent = SizeToContent.Manual;

            return editWindow;
        }
        public static void OpenEditWindow(int productId, Action onClosed = null, System.ComponentModel.CancelEventHandler willCloseEvent = null)
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // Permissions are looked up for the two product list controls; a null result is
                // treated as no restriction.
                SensibleUserMenuItem sensibleUserMenuItem = SensibleMenuItemHelper.GetSensibleUserMenuItem(new List<string>() { "ERP.Core.UserControls.Products.ProductsEditableList", "ERP.Core.UserControls.ProductsView.ProductsViewList" });
                if (sensibleUserMenuItem == null || sensibleUserMenuItem.CanEdit)
                {
                    // The close callback and closing handler are passed through to WindowsManager,
                    // so callers can react when the edit window closes.
                    WindowsManager.OpenWindow(_getEditWindow(productId), "Products.ProductEdit.Title.Label", onClosed, willCloseEvent);
                }
                else
                {
                    // When the user lacks edit rights, an error notification is shown and no
                    // window opens.
                    NotificationAlertManager.Send(Resources.Default_Messages_Warning_Label, Resources.ApplicationFunctionalities_Action_CannotExecute_Text, Notification.Wpf.NotificationType.Error, "");
                }
            }
        }
        #endregion
        
        public override Task OnValidationTickElapsed()
        {
            // Re-queries the print command so its button follows row selection and the template
            // file's presence, then continues with the base tick.
            PrintSelectedProductLabelCommand.RaiseCanExecuteChanged();
            return base.OnValidationTickElapsed();
        }
    }
}
