using ERP.Core.Interfaces;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.ProductionManager;
using ERP.Core.ViewModels.Base;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels.ProductionManager
{
    /// <summary>
    /// The production manager: the production order rows that still have produced pallets to
    /// unload, each opening its own unloading screen, and the checked ones going to the screen that
    /// closes their production and sales rows and unloads them.
    /// </summary>
    public class ProductionManagerViewModel : BaseViewModel
    {
        private ObservableCollection<ProductionOrderRowManagement> _items;
        private bool _onlyOpenRows = true;
        private bool _onlyClosedProductionOrderRows;
        private bool _onlyClosedSalesOrderRows;
        private DelegateCommand _refreshCommand;
        private DelegateCommand _manageCommand;
        private DelegateCommand _closeProdSalesCommand;

        public ProductionManagerViewModel() : base(false)
        {
            _ = LoadItems();
        }

        public ObservableCollection<ProductionOrderRowManagement> Items
        {
            get { return _items ?? (_items = new ObservableCollection<ProductionOrderRowManagement>()); }
        }

        /// <summary>
        /// Rows whose production or sales row is still open.
        /// </summary>
        public bool OnlyOpenRows
        {
            get { return _onlyOpenRows; }
            set { _onlyOpenRows = value; NotifyPropertyChanged(nameof(OnlyOpenRows)); _ = LoadItems(); }
        }

        public bool OnlyClosedProductionOrderRows
        {
            get { return _onlyClosedProductionOrderRows; }
            set { _onlyClosedProductionOrderRows = value; NotifyPropertyChanged(nameof(OnlyClosedProductionOrderRows)); _ = LoadItems(); }
        }

        public bool OnlyClosedSalesOrderRows
        {
            get { return _onlyClosedSalesOrderRows; }
            set { _onlyClosedSalesOrderRows = value; NotifyPropertyChanged(nameof(OnlyClosedSalesOrderRows)); _ = LoadItems(); }
        }

        public DelegateCommand RefreshCommand
        {
            get { return _refreshCommand ?? (_refreshCommand = new DelegateCommand(param => LoadItems())); }
        }

        /// <summary>
        /// Opens the unloading screen of the row given as parameter.
        /// </summary>
        public DelegateCommand ManageCommand
        {
            get
            {
                return _manageCommand ?? (_manageCommand = new DelegateCommand(param =>
                {
                    if (param is ProductionOrderRowManagement item)
                    {
                        WindowsManager.OpenWindow(new Child(new ProductionOrderRowProductionManager(item.ProductionOrderRow.Id)), "Views.MainWindow.Menu.Items.ProductionManager.Text", () => LoadItems());
                    }
                }));
            }
        }

        /// <summary>
        /// Opens the closing of the checked rows; the list reloads once it is closed.
        /// </summary>
        public DelegateCommand CloseProdSalesCommand
        {
            get
            {
                return _closeProdSalesCommand ?? (_closeProdSalesCommand = new DelegateCommand(param =>
                {
                    var checkedRows = Items.Where(x => x.IsChecked).ToList();
                    WindowsManager.OpenWindow(new Child(new ProductionManagerCloseProdSales(checkedRows)), "Views.MainWindow.Menu.Items.ProductionManager.Text", () => LoadItems());
                }));
            }
        }

        /// <summary>
        /// Reads the rows with pallets neither ghost-produced nor unloaded yet, with the closing of
        /// the sales row of the same order and row number.
        /// </summary>
        public async Task LoadItems()
        {
            IsLoading = true;
            var onlyOpenRows = OnlyOpenRows;
            var onlyClosedProductionOrderRows = OnlyClosedProductionOrderRows;
            var onlyClosedSalesOrderRows = OnlyClosedSalesOrderRows;
            var salesOrderRows = DbContext.SalesOrderRows;

            var rows = await Task.Run(() => DbContext.ProductionOrderRows
                .Where(x => !x.IsDeleted)
                .Where(x => x.Pallets.Any(p => !p.IsDeleted && !p.IsGhostProduced && !p.HasBeenDownloaded))
                .Where(x => !onlyClosedProductionOrderRows || x.IsClosed)
                .Select(x => new
                {
                    Row = x,
                    IsSalesClose = salesOrderRows.Where(s => s.SalesOrderId == x.ProductionOrderId && s.RowNumber == x.RowNumber && !s.IsDeleted).Select(s => (bool?)s.IsClosed).FirstOrDefault()
                })
                .ToList());

            Items.Clear();
            foreach (var row in rows
                .Where(x => !onlyClosedSalesOrderRows || x.IsSalesClose == true)
                .Where(x => !onlyOpenRows || !x.Row.IsClosed || x.IsSalesClose == false))
            {
                Items.Add(new ProductionOrderRowManagement(row.Row, row.IsSalesClose));
            }

            IsLoading = false;
        }
    }
}
