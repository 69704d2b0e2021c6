/*
 * Lists inventory records, sorting ready ones first and then by status, and opens child windows to
 * add, edit, view or undock the list. The filter view model is built lazily around BuildList, so
 * filtering and the window callbacks both lead back to rebuilding the same list.
 */
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.WMSInventories;
using ERP.Core.ViewModels.BomsViews;
using ERP.Database.Views;
using System.Collections.Generic;
using System.Windows;

namespace ERP.Core.ViewModels.WMSInventories
{
    public class InventoriesViewListViewModel : BaseViewListViewModel<InventoryItem>
    {
        #region Private fields
        public InventoriesViewFilterViewModel _inventoriesViewFilterViewModel;
        #endregion
        #region Public properties
        /// <summary>
        /// Created on first access and reused after that, so every caller shares one filter
        /// instance. BuildList is handed to it so the filter can rebuild the list itself.
        /// </summary>
        public override BaseViewFilterViewModel<InventoryItem> FilterViewModel
        {
            get
            {
                if(_inventoriesViewFilterViewModel == null)
                {
                    _inventoriesViewFilterViewModel = new InventoriesViewFilterViewModel(BuildList);
                }
                return _inventoriesViewFilterViewModel;
            }
        }

        /// <summary>
        /// A new list is returned on every access, so a caller that changes it does not change the
        /// defaults.
        /// </summary>
        public override List<string> DefaultIncludes => new List<string>()
        {
            { "InventoryReadItems" }
        };
        #endregion

        #region Constructors
        public InventoriesViewListViewModel()
        {
            // Order matters here: rows are sorted by IsReady descending, and Status ascending only
            // breaks ties among rows with the same IsReady value.
            DefaultOrderExpressions.Add(new OrderExpression("IsReady", OrderMode.DESC));
            DefaultOrderExpressions.Add(new OrderExpression("Status", OrderMode.ASC));

            // A constructor can't await, so the rebuild task is discarded and the list fills in
            // when it completes.
            _ = BuildList();
        }
        #endregion

        #region Public methods
        public override async void Add(object param)
        {
            Child window = new Child(new WMSInventoryAdd()) { WindowStartupLocation = WindowStartupLocation.CenterScreen, WindowState = WindowState.Normal };
            WindowsManager.OpenWindow(window, "Views.MainWindow.Menu.Items.Inventories.Text", async () => { await BuildList(); });
        }

        public override void Edit(InventoryItem inventoryItem)
        {
            // Edit and View open the same window for the record's Id, titled with its
            // InventoryType, and pass a callback that rebuilds the list through BuildList.
            Child child = new Child(new WMSInventory(inventoryItem.Id)) { WindowState = WindowState.Maximized, SizeToContent = SizeToContent.Manual };
            WindowsManager.OpenWindow(child, inventoryItem.InventoryType, async () => { await BuildList(); });
        }

        public override void View(InventoryItem inventoryItem)
        {
            Child child = new Child(new WMSInventory(inventoryItem.Id)) { WindowState = WindowState.Maximized, SizeToContent = SizeToContent.Manual };
            WindowsManager.OpenWindow(child, inventoryItem.InventoryType, async () => { await BuildList(); });


        }

        public override void Undock(object param)
        {
            // The undocked copy is a new InventoriesViewList in its own maximized window, and no
            // rebuild callback is passed.
            WindowsManager.OpenWindow(new Child(ContentPresenterTemplate.BuildContentPresenterTemplate(new InventoriesViewList())) { WindowState = WindowState.Maximized, SizeToContent = SizeToContent.Manual }, "Views.MainWindow.Menu.Items.Inventories.Text");
        }
        #endregion
    }
}
