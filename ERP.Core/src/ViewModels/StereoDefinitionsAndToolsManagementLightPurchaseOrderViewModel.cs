/*
 * Drives a dialog that turns a list of unavailable stereo definitions and tools into purchasing
 * documents. The lazily built PurchaseOrderModel is filled with defaults from settings and the
 * database: a deposit, a reason, and a supplier when all rows share one. CreatePurchaseOrder takes
 * one of two paths. If any active purchase validation rule exists, it saves one purchase request
 * per row and opens each for editing. Otherwise it saves a purchase order with numbered rows and
 * opens that order. The validation tick keeps the create command's enabled state current.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.PurchaseRequestsView;
using ERP.Database;
using ERP.Domain.Components;
using static ERP.Domain.DatabaseContextManager;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Core.ViewModels
{
    public class StereoDefinitionsAndToolsManagementLightPurchaseOrderViewModel : BaseViewModel
    {
        private DelegateCommand _createPurchaseOrderCommand;
        /// <summary>
        /// Created on first use. Execute starts CreatePurchaseOrder, and can-execute asks
        /// CanCreatePurchaseOrder, which OnValidationTickElapsed re-queries on every tick.
        /// </summary>
        public DelegateCommand CreatePurchaseOrderCommand =>
            _createPurchaseOrderCommand ??= new DelegateCommand(
                param => this.CreatePurchaseOrder(),
                param => this.CanCreatePurchaseOrder());

        private ObservableCollection<StereoDefinitionsAndToolsManagementViewModel.UnavailableStereoDefinitionAndTool>
            _purchaseOrderRows;

        public ObservableCollection<StereoDefinitionsAndToolsManagementViewModel.UnavailableStereoDefinitionAndTool>
            PurchaseOrderRows
        {
            // Never returns null: if no collection was set, or null was assigned, the first read
            // stores a new empty one.
            get => _purchaseOrderRows ??=
                new ObservableCollection<StereoDefinitionsAndToolsManagementViewModel.
                    UnavailableStereoDefinitionAndTool>();
            set
            {
                _purchaseOrderRows = value;
                NotifyPropertyChanged(nameof(PurchaseOrderRows));
            }
        }

        private PurchaseOrderModel _purchaseOrderModel;

        public PurchaseOrderModel PurchaseOrderModel
        {
            get
            {
                // Built once, on first read, and it reads PurchaseOrderRows. The supplier default
                // therefore reflects the rows present at that moment, and later changes to the
                // rows do not update it.
                if (_purchaseOrderModel == null)
                {
                    _purchaseOrderModel = new PurchaseOrderModel(new PurchaseOrder());

                    _purchaseOrderModel.InitializeProperties(false);

                    var defaultPurchaseOrderReason =
                        AppSettings.GetValue<string>(
                            "ManufacturingInformations.StereoDefinitionsAndToolsManagementDefaultPurchaseOrderReason");
                    var defaultPurchaseOrderDepositCode =
                        AppSettings.GetValue<string>("DepositInformations.PurchaseOrdersDepositCode");



                    // One context serves all three lookups and is disposed when this
                    // initialization block ends.
                    using var databaseContext = new ErpDatabaseContainer(ConnectionStringsManager.
                        SelectedConnectionString);
                    // An empty code, or a code that matches no deleted-free deposit, leaves
                    // DepositId as the model set it.
                    if (!string.IsNullOrEmpty(defaultPurchaseOrderDepositCode))
                    {

                        var depositId = databaseContext.Deposits.Where(x => x.Code == defaultPurchaseOrderDepositCode && !x.IsDeleted).FirstOrDefault();

                        if (depositId != null)
                        {
                            _purchaseOrderModel.DepositId = depositId.Id;
                        }


                    }

                    // The first row's Id is used as a product id to find the first active supplier
                    // reference. That supplier is applied only if every active reference for every
                    // row's product points to it. Example: rows for products 5 and 7, where
                    // product 5 gives supplier 3. If product 7 also references supplier 4, no
                    // supplier is set. A product with no active reference adds nothing to the
                    // check.
                    if (this.PurchaseOrderRows.Any())
                    {
                        var firstRowProductId = this.PurchaseOrderRows.First().Id;

                        if (!MathExtensions.IsNullOrZero(firstRowProductId))
                        {
                            var supplierId = databaseContext.ProductSupplierReferences
                                .Where(x => x.ProductId == firstRowProductId && !x.IsDeleted).Select(x => x.SupplierId).FirstOrDefault();

                            if (!MathExtensions.IsNullOrZero(supplierId))
                            {
                                var productIds = this.PurchaseOrderRows.Select(x => x.Id).ToList();

                                var isAllRowsSameSupplier = databaseContext.ProductSupplierReferences.Where(x => productIds.Contains(x.ProductId)
                                && !x.IsDeleted).All(x => x.SupplierId == supplierId);

                                if (isAllRowsSameSupplier)
                                {
                                    _purchaseOrderModel.SupplierId = supplierId;
                                }
                            }
                        }
                    }

                    // Id is an int, so when no active reason has this code, FirstOrDefault yields
                    // 0 and PurchaseOrderReasonId becomes 0.
                    if (!string.IsNullOrEmpty(defaultPurchaseOrderReason))
                    {
                        _purchaseOrderModel.Entity.PurchaseOrderReasonId = databaseContext.PurchaseOrderReasons
                            .Where(x => x.Code == defaultPurchaseOrderReason && !x.IsDeleted)
                            .Select(x => x.Id).FirstOrDefault();
                    }

                }

                return _purchaseOrderModel;
            }
            set
            {
                _purchaseOrderModel = value;
                NotifyPropertyChanged(nameof(PurchaseOrderModel));
            }
        }

        private SuppliersSearchListViewModel _suppliersSearchListViewModel;

        /// <summary>
        /// Created on first access and tied to this view model's Window.
        /// </summary>
        public SuppliersSearchListViewModel SuppliersSearchListViewModel =>
            _suppliersSearchListViewModel ??= new SuppliersSearchListViewModel(this.Window);

        private Dictionary<int, string> _purchaseOrderReasonComboItems;

        /// <summary>
        /// Active reasons, keyed by Id with the description as the shown text. They are loaded once
        /// and cached for the life of the view model.
        /// </summary>
        public Dictionary<int, string> PurchaseOrderReasonComboItems
        {
            get
            {
                if (_purchaseOrderReasonComboItems == null)
                {
                    using var purchaseOrderReasonModel = new PurchaseOrderReasonModel();

                    _purchaseOrderReasonComboItems = purchaseOrderReasonModel
                        .GetEntities(x => !x.IsDeleted).Select(x =>
                            new
                            {
                                x.Id,
                                x.Description
                            })
                        .ToDictionary(x => x.Id, x => x.Description);
                }

                return _purchaseOrderReasonComboItems;
            }
        }

        private Dictionary<int, string> _depositsComboItems;

        /// <summary>
        /// Active deposits, cached after the first load. The shown text is the code and the
        /// description joined by " - ", for example "D1 - Main".
        /// </summary>
        public Dictionary<int, string> DepositsComboItems
        {
            get
            {
                if (_depositsComboItems == null)
                {
                    using var depositModel = new DepositModel();

                    _depositsComboItems = depositModel.GetEntities(x => !x.IsDeleted)
                        .Select(x =>
                            new
                            {
                                x.Id,
                                x.Code,
                                x.Description
                            })
                        .ToDictionary(x => x.Id, x => $"{x.Code} - {x.Description}");
                }

                return _depositsComboItems;
            }
        }

        private Dictionary<int, string> _costCentersComboItems;

        /// <summary>
        /// Same shape as the deposit items: the active cost centers, shown as "code - description"
        /// and loaded once.
        /// </summary>
        public Dictionary<int, string> CostCentersComboItems
        {
            get
            {
                if (_costCentersComboItems == null)
                {
                    using var costCenterModel = new CostCenterModel();

                    _costCentersComboItems = costCenterModel.GetEntities(x => !x.IsDeleted)
                        .Select(x =>
                            new
                            {
                                x.Id,
                                x.Code,
                                x.Description
                            })
                        .ToDictionary(x => x.Id, x => $"{x.Code} - {x.Description}");
                }

                return _costCentersComboItems;
            }
        }

        /// <summary>
        /// Guards the release block so that repeated Dispose calls release resources only once.
        /// </summary>
        private bool disposedValue;

        public StereoDefinitionsAndToolsManagementLightPurchaseOrderViewModel(
            ObservableCollection<StereoDefinitionsAndToolsManagementViewModel.UnavailableStereoDefinitionAndTool>
                unavailableStereoDefinitionAndTools) : base(true)
        {
            // Keeps the caller's collection instance, so rows added to or removed from it later
            // are seen here.
            this.PurchaseOrderRows = unavailableStereoDefinitionAndTools;
        }

        public override Task OnValidationTickElapsed()
        {
            // Re-queries CanCreatePurchaseOrder on each tick so the command follows the model's
            // current validity.
            CreatePurchaseOrderCommand.RaiseCanExecuteChanged();
            return base.OnValidationTickElapsed();
        }

        public bool CanCreatePurchaseOrder()
        {
            // The first call reads PurchaseOrderModel, which triggers its lazy build and database
            // lookups.
            if (!this.PurchaseOrderModel.Validate())
            {
                return false;
            }

            return this.PurchaseOrderRows.All(x => true);
        }

        /// <summary>
        /// Any exception from either path is caught and shown. In that case the window is not
        /// closed by this method.
        /// </summary>
        public async Task CreatePurchaseOrder()
        {
            try
            {
                using var databaseContext = new ErpDatabaseContainer(ConnectionStringsManager.
                   SelectedConnectionString);

                // The presence of any active validation rule switches from creating an order to
                // creating purchase requests.
                var hasPurchaseValidation = databaseContext.PurchaseValidationRules.Where(x => !x.IsDeleted).Any();

                if(hasPurchaseValidation)
                {
                    List<int> purchaseRequestIds = new List<int>();
                    string sessionHash = null;
                    // Only multi-row runs get a shared hash so their requests carry a common
                    // SessionHash; a single row leaves it null. The hash combines the user id, the
                    // current time's hash and the supplier id, so it differs between calls.
                    if (this.PurchaseOrderRows.Count > 1)
                    {
                        sessionHash = ((SessionHandler.CurrentSession?.UserId ?? 0) + DateTime.Now.GetHashCode() + this.PurchaseOrderModel.Entity.SupplierId).GetHashCode().ToString();
                    }

                    foreach (var purchaseOrderRow in this.PurchaseOrderRows)
                    {
                        // This row model is never saved. It only fills in row values that are
                        // copied into the request below.
                        using var purchaseOrderRowModel = new PurchaseOrderRowModel(new PurchaseOrderRow());

                        purchaseOrderRowModel.Entity.PurchaseOrder = PurchaseOrderModel.Entity;
                        purchaseOrderRowModel.ProductId = purchaseOrderRow.Id;
                        purchaseOrderRowModel.Entity.DeliveryDate = purchaseOrderRow.DeliveryDate;
                        // Each tool row is requested with a quantity of exactly 1.
                        purchaseOrderRowModel.MainQuantity = 1;
                        // Invoice unit and quantity are copied from the alternative ones after
                        // ProductId and MainQuantity are set, so they take whatever the row model
                        // holds at that point.
                        purchaseOrderRowModel.Entity.InvoiceMeasureUnitId = purchaseOrderRowModel.Entity.AlternativeMeasureUnitId;
                        purchaseOrderRowModel.Entity.InvoiceQuantity = purchaseOrderRowModel.Entity.AlternativeQuantity;
                        purchaseOrderRowModel.ValuePerUnit = purchaseOrderRow.ValuePerUnit;
                        purchaseOrderRowModel.Entity.CostCenterId = purchaseOrderRow.CostCenterId;

                        var item = new PurchaseRequest()
                        {
                            ApplicantUserId = this.PurchaseOrderModel.Entity.UserId.GetValueOrDefault(),
                            SupplierId = this.PurchaseOrderModel.Entity.SupplierId,
                            DepositId = this.PurchaseOrderModel.Entity.DepositId,
                            DeliveryDate = purchaseOrderRowModel.Entity.DeliveryDate,
                            PaymentMethodId = this.PurchaseOrderModel.Entity.PaymentMethodId,
                            TransportTypeId = this.PurchaseOrderModel.Entity.TransportTypeId,
                            CarriageTypeId = this.PurchaseOrderModel.Entity.CarriageTypeId,
                            DeadlineId = this.PurchaseOrderModel.Entity.DeadlineId,
                            CurrencyId = this.PurchaseOrderModel.Entity.CurrencyId,
                            ExchangeRateValue = this.PurchaseOrderModel.Entity.ExchangeRateValue,
                            PurchaseOrderReasonId = this.PurchaseOrderModel.Entity.PurchaseOrderReasonId,
                            ProductId = purchaseOrderRowModel.Entity.ProductId,
                            MainMeasureUnitId = purchaseOrderRowModel.MainMeasureUnitId,
                            MainQuantity = purchaseOrderRowModel.MainQuantity,
                            InvoiceMeasureUnitId = purchaseOrderRowModel.AlternativeMeasureUnitId,
                            InvoiceQuantity = purchaseOrderRowModel.AlternativeQuantity,
                            ValuePerUnit = purchaseOrderRowModel.ValuePerUnit,
                            InvoiceValuePerUnit = purchaseOrderRowModel.InvoiceValuePerUnit,
                            SessionHash = sessionHash,
                            StatusId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.RequirementsStatus:RequestMade"),
                            CostCenterId = purchaseOrderRowModel.Entity.CostCenterId
                        };
                        using var purchaseRequestModel = new PurchaseRequestModel(item);
                        // Saved through the shared context. A null result is skipped, so that
                        // request is neither collected nor opened.
                        var result = purchaseRequestModel.Save(databaseContext);

                        if (result != null)
                        {
                            purchaseRequestIds.Add(result.Id);
                        }
                    }

                    // Opens every saved request for editing. The dialog then closes, and the
                    // return keeps the order path from running.
                    foreach (var purchaseRequestId in purchaseRequestIds)
                    {
                        PurchaseRequestsViewListViewModel.Edit(purchaseRequestId);
                    }

                    this.Window.Close();
                    return;
                }
                // The order is added and saved before its rows, so Entity.Id is available to link
                // each row.
                databaseContext.PurchaseOrders.Add(this.PurchaseOrderModel.Entity);
                this.PurchaseOrderModel.Save(databaseContext);
                var purchaseOrderId = this.PurchaseOrderModel.Entity.Id;
                // The id and state are read now so they can be passed to the editor after the
                // window has closed.
                var stateId = this.PurchaseOrderModel.Entity.StateId;
                // Rows are numbered from 1 in collection order, so three rows become 1, 2 and 3.
                var rowNumber = 1;

                foreach (var purchaseOrderRow in this.PurchaseOrderRows)
                {
                    var purchaseOrderRowModel = new PurchaseOrderRowModel(new PurchaseOrderRow());

                    purchaseOrderRowModel.Entity.PurchaseOrderId = this.PurchaseOrderModel.Entity.Id;
                    purchaseOrderRowModel.Entity.PurchaseOrder = PurchaseOrderModel.Entity;
                    purchaseOrderRowModel.Entity.RowNumber = rowNumber;
                    purchaseOrderRowModel.ProductId = purchaseOrderRow.Id;
                    purchaseOrderRowModel.Entity.DeliveryDate = purchaseOrderRow.DeliveryDate;
                    purchaseOrderRowModel.MainQuantity = 1;
                    purchaseOrderRowModel.Entity.InvoiceMeasureUnitId = purchaseOrderRowModel.Entity.AlternativeMeasureUnitId;
                    purchaseOrderRowModel.Entity.InvoiceQuantity = purchaseOrderRowModel.Entity.AlternativeQuantity;
                    purchaseOrderRowModel.ValuePerUnit = purchaseOrderRow.ValuePerUnit;
                    purchaseOrderRowModel.Entity.CostCenterId = purchaseOrderRow.CostCenterId;

                    // Each arrival on the row starts with its original date equal to its shipping
                    // date.
                    foreach (var arrival in purchaseOrderRowModel.Entity.Arrivals)
                    {
                        arrival.OriginalDate = arrival.ShippingDate;
                    }

                    databaseContext.PurchaseOrderRows.Add(purchaseOrderRowModel.Entity);

                    purchaseOrderRowModel.Save(databaseContext);

                    rowNumber++;
                }

                this.Window.Close();
                // Opens the saved order for editing, using the id and state captured before the
                // window closed.
                PurchaseOrdersEditableListViewModel.Edit(purchaseOrderId, stateId, null);
            }
            catch (Exception exception)
            {
                await ExceptionHandler.ShowAsync(exception);
            }
        }



        protected override void Dispose(bool disposing)
        {
            // The base class is disposed first. Local resources are then released once, and only
            // on an explicit dispose.
            base.Dispose(disposing);

            if (!disposedValue)
            {
                if (disposing)
                {
                    _createPurchaseOrderCommand = null;
                    _purchaseOrderRows = null;
                    _purchaseOrderReasonComboItems = null;
                    _depositsComboItems = null;

                    // The model and the suppliers search are disposed and their fields cleared.
                    // The other cached items are simply dropped.
                    this.PurchaseOrderModel.Dispose();
                    _purchaseOrderModel = null;

                    this.SuppliersSearchListViewModel.Dispose();
                    _suppliersSearchListViewModel = null;
                }

                disposedValue = true;
            }
        }
    }
}
