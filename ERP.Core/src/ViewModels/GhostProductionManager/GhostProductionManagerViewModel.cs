/*
 * Lists the production order rows, not deleted, that hold at least one non-deleted ghost-produced
 * pallet, and opens a child window per row to manage them. Loading starts from the constructor
 * without being awaited, runs again from the refresh command, and runs once more when a managing
 * window closes. Each load runs its query on a worker thread through the base class's DbContext,
 * then refills the same collection the view is bound to.
 */
using ERP.Core.Interfaces;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.GhostProductionManager;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels.GhostProductionManager
{
    /// <summary>
    /// The ghost production manager: the production order rows that hold ghost-produced pallets,
    /// each opening the screen that feeds, materializes and unloads them.
    /// </summary>
    public class GhostProductionManagerViewModel : BaseViewModel
    {
        private ObservableCollection<ProductionOrderRow> _productionOrderRows;
        private DelegateCommand _refreshCommand;
        private DelegateCommand _manageCommand;

        public GhostProductionManagerViewModel() : base(false)
        {
            // The task is discarded, so the constructor returns before any rows arrive and the
            // list starts out empty.
            _ = LoadProductionOrderRows();
        }

        public ObservableCollection<ProductionOrderRow> ProductionOrderRows
        {
            // The collection is created on first read and never replaced, so bindings stay on one
            // instance across reloads.
            get { return _productionOrderRows ?? (_productionOrderRows = new ObservableCollection<ProductionOrderRow>()); }
        }

        public DelegateCommand RefreshCommand
        {
            get { return _refreshCommand ?? (_refreshCommand = new DelegateCommand(param => LoadProductionOrderRows())); }
        }

        /// <summary>
        /// Opens the ghost production of the row given as parameter; the list reloads once it is closed.
        /// </summary>
        public DelegateCommand ManageCommand
        {
            get
            {
                return _manageCommand ?? (_manageCommand = new DelegateCommand(param =>
                {
                    if (param is ProductionOrderRow row)
                    {
                        // A parameter that is not a ProductionOrderRow is ignored. The managing
                        // screen receives only the row's id.
                        WindowsManager.OpenWindow(new Child(new ProductionOrderRowGhostProductionManager(row.Id)), "Views.MainWindow.Menu.Items.GhostProductionManager.Text", () => LoadProductionOrderRows());
                    }
                }));
            }
        }

        public async Task LoadProductionOrderRows()
        {
            IsLoading = true;
            // ToList inside Task.Run makes the query execute off the calling thread. The clear and
            // refill come after the await, back on the caller's context, where the bound
            // collection lives.
            var rows = await Task.Run(() => DbContext.ProductionOrderRows
                .Where(x => !x.IsDeleted)
                .Where(x => x.Pallets.Any(p => !p.IsDeleted && p.IsGhostProduced))
                .ToList());

            // The existing collection is cleared and refilled rather than replaced, so the view
            // keeps the instance it is bound to.
            ProductionOrderRows.Clear();
            foreach (var row in rows)
            {
                ProductionOrderRows.Add(row);
            }
            IsLoading = false;
        }
    }
}
