/*
 * A read-only list of planned routing status items: adding and editing are switched off, and the
 * filter's callback rebuilds the list. Exports read the same items collection, and Undock opens
 * the list in a separate maximized window.
 */
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.PlannedProductionOrderRowRoutingStatus;
using ERP.Core.ViewModels.BomsViews;
using ERP.Database.Views;
using System;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels.PlannedProductionOrderRowRoutingStatus
{
    /// <summary>
    /// Read-only list of the planned machine steps of production order rows, with search, export and undock.
    /// </summary>
    public class PlannedProductionOrderRowRoutingStatusViewListViewModel : BaseViewListViewModel<PlannedProductionOrderRowRoutingStatusItem>
    {
        private PlannedProductionOrderRowRoutingStatusViewFilterViewModel _filterViewModel;

        /// <summary>
        /// Created on first access with BuildList as its callback, so running a search rebuilds the
        /// items.
        /// </summary>
        public override BaseViewFilterViewModel<PlannedProductionOrderRowRoutingStatusItem> FilterViewModel => _filterViewModel ??= new(BuildList);

        /// <summary>
        /// Selects and scrolls to the first shown row that matches.
        /// </summary>
        public Func<Func<PlannedProductionOrderRowRoutingStatusItem, bool>, Task> LookFor { get; set; }

        public PlannedProductionOrderRowRoutingStatusViewListViewModel(Func<Func<PlannedProductionOrderRowRoutingStatusItem, bool>, Task> lookFor)
        {
            LookFor = lookFor;
            // The export view model is handed ItemsCollection before BuildList runs.
            BaseViewExportViewModel = new PlannedProductionOrderRowRoutingStatusViewExportViewModel(ItemsCollection);
            // Started without waiting, so the constructor returns while the first build may still
            // be running.
            BuildList();
        }

        public override bool CanAdd(object param) => false;

        public override void Add(object param)
        { }

        public override bool CanEdit(PlannedProductionOrderRowRoutingStatusItem viewItem) => false;

        public override void Edit(PlannedProductionOrderRowRoutingStatusItem viewItem)
        { }

        public override void Undock(object param)
        {
            // Opens a new list control, wrapped by BuildContentPresenterTemplate, in a maximized
            // Child window with manual sizing.
            WindowsManager.OpenWindow(new Child(ContentPresenterTemplate.BuildContentPresenterTemplate(new PlannedProductionOrderRowRoutingStatusViewList())) { WindowState = WindowState.Maximized, SizeToContent = SizeToContent.Manual }, "Views.MainWindow.Menu.Items.ProductionOrderRowRoutingStatus.Text");
        }
    }
}
