/*
 * Backs one production order row in the order recap with commands that open windows for routing
 * status, produced pallets, consumed pallets and corrugator finals, plus derived data for binding.
 * Each command is created on first access and pairs an action with a check; the first three checks
 * need a loaded model and a non-guest session, while the finals check needs the Jalvovik_BI
 * database and an Employee user. The product group list passed to the constructor is shared by the
 * consumed-pallet filter and the combination count, and an empty list means no restriction.
 * RouteMachines is rebuilt on every read, while the database-existence flag and the combination
 * count are kept once they hold a value.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Serialization;
using ERP.Database;
using ERP.Database.Authentication;
using ERP.Core.Models;
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using System.Threading.Tasks;
using ERP.Core.UserControls.Pallets;
using ERP.Core.ViewModels.Orders;
using ERP.Domain.Components;
using ERP.Core.UserControls.ProductionOrderRowRoutingStatus;
using ERP.Core.UserControls.ProductionOrderRowFinals;
using ERP.Domain;

namespace ERP.Core.ViewModels.OrderRecap.OrderRecapItems
{
    public class OrderStatusOrderItemViewModel : BaseOrderRecapItemViewModel<ProductionOrderRowModel, ProductionOrderRow>
    {
        #region Attributes
        private DelegateCommand _viewStatusCommand;
        private DelegateCommand _viewPalletsCommand;
        private DelegateCommand _viewConsumedPalletsCommand;
        private DelegateCommand _checkAndLoadCombinationsCommand;

        /// <summary>
        /// Product group ids the user is limited to; the filters below treat an empty list as every
        /// group allowed.
        /// </summary>
        private List<int> _userProductGroups;

        /// <summary>
        /// Cache for the existence lookup; null until HasJalvovik_BI first stores a value.
        /// </summary>
        private bool? _hasJalvovik_BI;
        /// <summary>
        /// Cache for CombinationsTotalNumber; it stays null while the user's groups exclude the
        /// row's product, so the group check runs again on later reads.
        /// </summary>
        private int? _combinationsTotalNumber;
        #endregion

        #region Properties
        public override bool IsVisible { get => true; set { } }

        public override bool IsActive { get => true; set { } }

        public DelegateCommand ViewStatusCommand { get { if (_viewStatusCommand == null) _viewStatusCommand = new DelegateCommand(param => ViewStatus(), param => CanViewStatus()); return _viewStatusCommand; } }

        public DelegateCommand ViewPalletsCommand { get { if (_viewPalletsCommand == null) _viewPalletsCommand = new DelegateCommand(param => ViewPallets(), param => CanViewPallets()); return _viewPalletsCommand; } }

        public DelegateCommand ViewConsumedPalletsCommand { get { if (_viewConsumedPalletsCommand == null) _viewConsumedPalletsCommand = new DelegateCommand(param => ViewConsumedPallets(), param => CanViewConsumedPallets()); return _viewConsumedPalletsCommand; } }

        public DelegateCommand CheckAndLoadCombinationsCommand { get { if (_checkAndLoadCombinationsCommand == null) _checkAndLoadCombinationsCommand = new DelegateCommand(param => CheckAndLoadCombinations(), param => CanCheckAndLoadCombinations()); return _checkAndLoadCombinationsCommand; } }

        /// <summary>
        /// Maps each distinct route value to one machine slot per distinct sequence, taken from the
        /// row's routing statuses and rebuilt on every read.
        /// </summary>
        public Dictionary<int, List<Machine>> RouteMachines
        {
            get
            {
                if (Model == null) return new Dictionary<int, List<Machine>>();

                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var distinctRoutes = Model.ProductionOrderRowRoutingStatusModels.Select(x => x.Entity.RouteValue).Distinct().ToList();
                    // Sequences are gathered across all routes, so every route's list has the same
                    // length and order, which is first-appearance order and not sorted.
                    var distinctSequences = Model.ProductionOrderRowRoutingStatusModels.Select(x => x.Entity.Sequence).Distinct().ToList();
                    var machinesPerRouteAndSequence = new Dictionary<int, List<Machine>>();

                    foreach (var route in distinctRoutes)
                    {
                        var machinesPerSequence = new List<Machine>();

                        foreach (var sequence in distinctSequences)
                        {
                            // Takes the first machine for this route and sequence, or null when
                            // the route has no status there; with routes 1 and 2 and sequences 10
                            // and 20, where route 2 lacks sequence 20, route 2 maps to [machine,
                            // null].
                            var machines = Model.ProductionOrderRowRoutingStatusModels
                                                .Where(x => x.Entity.Sequence == sequence && x.Entity.RouteValue == route)
                                                .Select(x => x.Entity.Machine).FirstOrDefault();

                            machinesPerSequence.Add(machines);
                        }

                        machinesPerRouteAndSequence.Add(route, machinesPerSequence);
                    }

                    return machinesPerRouteAndSequence;
                }
            }
        }

        public bool? HasJalvovik_BI
        {
            get
            {
                // The lookup runs only while no value is stored, so once it yields a result the
                // check is not repeated for this item.
                if (_hasJalvovik_BI.HasValue == false) _hasJalvovik_BI = DbContext.GetIfDBExists("Jalvovik_BI");
                return _hasJalvovik_BI;
            }
        }

        public int? CombinationsTotalNumber
        {
            get
            {
                if (_combinationsTotalNumber.HasValue == false)
                {
                    using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Counts only when the user has no group limits or the row's product group
                        // is one of theirs; otherwise the property returns null.
                        if (_userProductGroups.Any(x => x == Model.Product.ProductGroupId) || !_userProductGroups.Any())
                        {
                            // The procedure key joins order and row numbers with a dot, so order
                            // 1234 row 5 is looked up as 1234.5.
                            var resultProcudureCombinations = dbContext.GetStoredProductionOrderCorrugatorFinals(Model.OrderNumber + "." + Model.RowNumber);
                            // Counts distinct combination heights, not rows: heights 100, 100 and
                            // 120 give 2, and an empty result is cached as 0.
                            _combinationsTotalNumber = resultProcudureCombinations.Select(x => x.CombinationHeight).Distinct().Count();
                        }
                    }
                }

                return _combinationsTotalNumber;
            }
        }
        #endregion

        #region Constructor
        public OrderStatusOrderItemViewModel(ProductionOrderRowModel model, List<int> userProductGroups) : base(model)
        {
            // The list is kept as given and read by every filter; Any on a null list throws, so
            // callers must pass a list, possibly empty.
            _userProductGroups = userProductGroups;
        }
        #endregion

        #region Inherited Methods
        private bool CanViewStatus()
        {
            // Enabled only with a loaded model that has at least one routing status and a
            // non-guest session.
            return Model != null && Model.ProductionOrderRowRoutingStatusModels.Any() && !SessionHandler.IsUserGuest;
        }

        private void ViewStatus()
        {
            // A row without an order gets an empty document number, so the title then ends with
            // the label and a space.
            var documentNumber = Model.Entity.Order?.DocumentNumber ?? string.Empty;
            var viewModel = new ProductionOrderRowRoutingStatusViewModel(Model);

            var window = new Child(new ProductionOrderRowRoutingStatusViewList { DataContext = viewModel })
            {
                ShowMaxRestoreButton = false,
                WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen,
                WindowState = WindowState.Normal,
            };

            // Opens modally over this item's window, titled with the routing status label followed
            // by the document number.
            WindowsManager.OpenWindowDialog(window, Window, Properties.Resources.Views_MainWindow_Menu_Items_ProductionOrderRowRoutingStatus_Text + " " + documentNumber);
        }

        private bool CanViewPallets()
        {
            return Model != null && Model.PalletStatusModels.Any() && !SessionHandler.IsUserGuest;
        }

        private void ViewPallets()
        {
            ProductionOrderRowPalletsViewModel.OpenWindow(Model.Entity.Id);
        }

        private bool CanViewConsumedPallets()
        {
            return Model != null && Model.ConsumedPalletModels.Any() && !SessionHandler.IsUserGuest;
        }

        private void ViewConsumedPallets()
        {
            // Same group rule as the combination count: with no groups every consumed pallet is
            // shown, otherwise only pallets whose product group is listed.
            var pellets = Model.ConsumedPalletModels.Where(x => _userProductGroups.Any() ? _userProductGroups.Contains(x.Product.ProductGroupId) : true);
            var viewModel = new PalletStatusViewModel(pellets, true);

            var window = new Child(new PalletStatusViewList { DataContext = viewModel });
            window.SetStaticDimensions(1450, 850);
            window.ShowMaxRestoreButton = false;
            window.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
            window.WindowState = WindowState.Normal;

            WindowsManager.OpenWindowDialog(window, Window, Properties.Resources.Views_MainWindow_Menu_Items_Pallets_Text ?? "");
        }

        public override bool CanOpen(ProductionOrderRowModel productionOrderRow)
        {
            return base.CanOpen(productionOrderRow);
        }

        public override void OpenCommand(ProductionOrderRowModel productionOrderRow)
        {
            base.OpenCommand(productionOrderRow);
        }

        /// <summary>
        /// Needs the Jalvovik_BI database to exist and an Employee session; the first check forces
        /// the cached existence lookup.
        /// </summary>
        public bool CanCheckAndLoadCombinations()
        {
            if (!HasJalvovik_BI.HasValue) return false;
            if (!HasJalvovik_BI.Value) return false;

            // Any session user type other than Employee, including none, disables the command.
            var userType = SessionHandler.GetUserType();
            return userType != null && userType is Employee;
        }

        public async Task CheckAndLoadCombinations()
        {
            // The finals control is built from the row entity's id and shown non-modally and
            // maximized, with manual sizing so the content does not resize the window.
            var orderCorrugatorFinalsWindow = new Child(new ERP.Core.UserControls.ProductionOrderRowFinals.ProductionOrderRowFinals(Model.Entity.Id))
            {
                WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen,
                WindowState = WindowState.Maximized,
                SizeToContent = SizeToContent.Manual
            };

            // The title argument is passed as this literal string.
            WindowsManager.OpenWindow(orderCorrugatorFinalsWindow, "BomCorrugatorHistory.BomCorrugatorHistory.Label");
        }
        #endregion
    }
}
