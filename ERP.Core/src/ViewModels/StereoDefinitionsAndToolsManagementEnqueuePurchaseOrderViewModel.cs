/*
 * Turns a set of unavailable stereo definitions and tools into purchasing work against a purchase
 * order the user picks from a search list. After the window loads, the search filter is preset
 * with a default supplier and a default purchase-order reason when these can be worked out. The
 * enqueue command is enabled once an order id is set, and it is re-checked on each validation
 * tick. Running it creates either one purchase request per row, when any active purchase
 * validation rule exists, or new rows appended to the chosen order. In both cases the window
 * closes and the results open for editing.
 */
#region

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.Components;
using static ERP.Domain.DatabaseContextManager;
using ERP.Domain.Utilities.MathExtensions;
using ERP.Core.ViewModels.PurchaseOrders;
using ERP.Core.Interfaces;
using static ERP.Core.ViewModels.StereoDefinitionsAndToolsManagementViewModel;
using ERP.Core.Models;
using System.Data.Entity;

#endregion

namespace ERP.Core.ViewModels;

public class StereoDefinitionsAndToolsManagementEnqueuePurchaseOrderViewModel : BaseViewModel
{
    #region Constructors

    public StereoDefinitionsAndToolsManagementEnqueuePurchaseOrderViewModel(ObservableCollection<UnavailableStereoDefinitionAndTool> unavailableStereoDefinitionAndTools) : base(true)
    {
        // The caller's collection instance is kept as is, so changes made by the caller show here.
        PurchaseOrderRows = unavailableStereoDefinitionAndTools;
    }

    #endregion

    #region Properties, Indexers

    #region Commands

    private DelegateCommand _enqueuePurchaseOrderCommand;

    /// <summary>
    /// The command starts EnqueuePurchaseOrder without awaiting it, and its enabled state comes
    /// from CanEnqueuePurchaseOrder.
    /// </summary>
    public DelegateCommand EnqueuePurchaseOrderCommand =>
        _enqueuePurchaseOrderCommand ??= new DelegateCommand(
            param => { _ = EnqueuePurchaseOrder(); },
            param => CanEnqueuePurchaseOrder());

    #endregion

    private ObservableCollection<UnavailableStereoDefinitionAndTool> _purchaseOrderRows;

    public ObservableCollection<UnavailableStereoDefinitionAndTool> PurchaseOrderRows
    {
        get
        {
            // The getter never returns null; an empty collection is created on demand.
            return _purchaseOrderRows ??= new ObservableCollection<UnavailableStereoDefinitionAndTool>();
        }
        set
        {
            _purchaseOrderRows = value;
            NotifyPropertyChanged(nameof(PurchaseOrderRows));
        }
    }

    private PurchaseOrdersSearchListViewModel _purchaseOrdersSearchListViewModel;

    /// <summary>
    /// This stays null until OnAfterWindowLoaded creates it.
    /// </summary>
    public PurchaseOrdersSearchListViewModel PurchaseOrdersSearchListViewModel => _purchaseOrdersSearchListViewModel;

    private int _purchaseOrderId;
    public int PurchaseOrderId
    {
        get => _purchaseOrderId;
        set
        {
            _purchaseOrderId = value;
            NotifyPropertyChanged(nameof(PurchaseOrderId));
        }
    }

    private bool disposedValue;

    #endregion

    #region Methods

    #region Commands Execute

    public override void OnAfterWindowLoaded()
    {
        var defaultPurchaseOrderReason = AppSettings.GetValue<string>(
            "ManufacturingInformations.StereoDefinitionsAndToolsManagementDefaultPurchaseOrderReason");

        var defaultSupplierId = 0;
        var defaultPurchaseOrderReasonId = 0;

        using (var db = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
        {
            if (PurchaseOrderRows.Any())
            {
                // The first row's product alone picks the candidate supplier.
                var firstRowProductId = PurchaseOrderRows.First().Id;

                if (!MathExtensions.IsNullOrZero(firstRowProductId))
                {
                    // This takes the supplier of whichever non-deleted reference for that product
                    // is returned first; 0 means none was found.
                    var supplierReferencesSupplierId = db.ProductSupplierReferences.Where(x => x.ProductId == firstRowProductId && !x.IsDeleted).Select(x => x.SupplierId).FirstOrDefault();

                    if (!MathExtensions.IsNullOrZero(supplierReferencesSupplierId))
                    {
                        var productIds = PurchaseOrderRows.Select(x => x.Id).ToList();

                        // The check covers every non-deleted reference of every row's product. For
                        // example, product A with supplier 7 and product B with suppliers 7 and 9
                        // gives false, so no default is set. Products without references do not
                        // affect the result.
                        var areAllSame = db.ProductSupplierReferences
                            .Where(x => productIds.Contains(x.ProductId) && !x.IsDeleted)
                            .All(x => x.SupplierId == supplierReferencesSupplierId);

                        if (areAllSame)
                        {
                            defaultSupplierId = supplierReferencesSupplierId;
                        }
                    }
                }
            }

            if (!string.IsNullOrEmpty(defaultPurchaseOrderReason))
            {
                // The reason code from the settings becomes an id, which stays 0 when no active
                // reason has that code.
                defaultPurchaseOrderReasonId = db.PurchaseOrderReasons
                    .Where(x => x.Code == defaultPurchaseOrderReason && !x.IsDeleted)
                    .Select(x => x.Id)
                    .FirstOrDefault();
            }
        }

        _purchaseOrdersSearchListViewModel = new PurchaseOrdersSearchListViewModel(0, Window);

        // The filter is touched only when at least one default was found, and each default is
        // applied on its own.
        if (!(MathExtensions.IsNullOrZero(defaultSupplierId) && MathExtensions.IsNullOrZero(defaultPurchaseOrderReasonId)))
        {
            if (!MathExtensions.IsNullOrZero(defaultSupplierId))
            {
                ((_purchaseOrdersSearchListViewModel.FilterViewModel as PurchaseOrdersFilterViewModel).FilterModel as PurchaseOrderFilterModel).SupplierId = defaultSupplierId;
            }

            if (!MathExtensions.IsNullOrZero(defaultPurchaseOrderReasonId))
            {
                ((_purchaseOrdersSearchListViewModel.FilterViewModel as PurchaseOrdersFilterViewModel).FilterModel as PurchaseOrderFilterModel).PurchaseOrderReasonId = defaultPurchaseOrderReasonId;
            }
        }

        // The property has no setter, so the view is told here that the newly created list is
        // available.
        NotifyPropertyChanged(nameof(PurchaseOrdersSearchListViewModel));

        base.OnAfterWindowLoaded();
    }

    public override Task OnValidationTickElapsed()
    {
        // Setting PurchaseOrderId raises no CanExecuteChanged, so the command's state is refreshed
        // on each tick instead.
        EnqueuePurchaseOrderCommand.RaiseCanExecuteChanged();
        return base.OnValidationTickElapsed();
    }

    public bool CanEnqueuePurchaseOrder()
    {
        // The command stays disabled until an order has been chosen.
        if (MathExtensions.IsNullOrZero(PurchaseOrderId))
        {
            return false;
        }

        return PurchaseOrderRows.All(x =>
        {
            var valuePerUnit = x.ValuePerUnit;
            var deliveryDate = x.DeliveryDate;

            return true;
        });
    }

    public async Task EnqueuePurchaseOrder()
    {
        using (ErpDatabaseContainer db = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
        {
            // FirstAsync throws if no order with that id exists. The order's rows are included for
            // the numbering further down.
            PurchaseOrder purchaseOrderEntity = await db.PurchaseOrders.Include(x => x.PurchaseOrderRows).Where(x => x.Id == PurchaseOrderId).FirstAsync();

            // Any active validation rule sends the rows to purchase requests instead of adding
            // them to the order directly.
            if (db.PurchaseValidationRules.Any(x => !x.IsDeleted))
            {
                var generatedIds = new List<int>();
                string sessionHash = null;

                // A single row leaves the hash null. With several rows, every request gets the
                // same value, built from the user id (0 without a session), a hash of the current
                // time and the order's supplier.
                if (PurchaseOrderRows.Count > 1)
                {
                    int hashCode = (SessionHandler.CurrentSession?.UserId ?? 0) + DateTime.Now.GetHashCode() + purchaseOrderEntity.SupplierId;
                    hashCode = hashCode.GetHashCode();

                    sessionHash = hashCode.ToString();
                }

                foreach (UnavailableStereoDefinitionAndTool row in PurchaseOrderRows)
                {
                    // In this branch the row model only supplies the units, quantities and values
                    // copied into the request, and it is never added to the context.
                    using (PurchaseOrderRowModel purchaseOrderRow = new PurchaseOrderRowModel(new PurchaseOrderRow()))
                    {
                        purchaseOrderRow.Entity.PurchaseOrderId = PurchaseOrderId;
                        purchaseOrderRow.ProductId = row.Id;
                        purchaseOrderRow.Entity.DeliveryDate = row.DeliveryDate;
                        purchaseOrderRow.MainQuantity = 1;
                        // The invoice unit and quantity are copied after ProductId and
                        // MainQuantity are assigned, so they take whatever alternative values
                        // those assignments leave.
                        purchaseOrderRow.Entity.InvoiceMeasureUnitId = purchaseOrderRow.Entity.AlternativeMeasureUnitId;
                        purchaseOrderRow.Entity.InvoiceQuantity = purchaseOrderRow.Entity.AlternativeQuantity;
                        purchaseOrderRow.ValuePerUnit = row.ValuePerUnit;
                        purchaseOrderRow.Entity.CostCenterId = row.CostCenterId;

                        // Header fields come from the chosen order and line fields come from the
                        // prepared row. The status comes from a settings id.
                        var purchaseRequestEntity = new PurchaseRequest
                        {
                            ApplicantUserId = SessionHandler.CurrentSession?.UserId ?? 0,
                            SupplierId = purchaseOrderEntity.SupplierId,
                            DepositId = purchaseOrderEntity.DepositId,
                            DeliveryDate = purchaseOrderRow.Entity.DeliveryDate,
                            PaymentMethodId = purchaseOrderEntity.PaymentMethodId,
                            TransportTypeId = purchaseOrderEntity.TransportTypeId,
                            CarriageTypeId = purchaseOrderEntity.CarriageTypeId,
                            DeadlineId = purchaseOrderEntity.DeadlineId,
                            CurrencyId = purchaseOrderEntity.CurrencyId,
                            ExchangeRateValue = purchaseOrderEntity.ExchangeRateValue,
                            PurchaseOrderReasonId = purchaseOrderEntity.PurchaseOrderReasonId,
                            ProductId = purchaseOrderRow.Entity.ProductId,
                            MainMeasureUnitId = purchaseOrderRow.MainMeasureUnitId,
                            MainQuantity = purchaseOrderRow.MainQuantity,
                            InvoiceMeasureUnitId = purchaseOrderRow.AlternativeMeasureUnitId,
                            InvoiceQuantity = purchaseOrderRow.AlternativeQuantity,
                            ValuePerUnit = purchaseOrderRow.ValuePerUnit,
                            InvoiceValuePerUnit = purchaseOrderRow.InvoiceValuePerUnit,
                            SessionHash = sessionHash,
                            StatusId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.RequirementsStatus:RequestMade"),
                            CostCenterId = purchaseOrderRow.Entity.CostCenterId
                        };

                        using (PurchaseRequestModel purchaseRequestModel = new PurchaseRequestModel(purchaseRequestEntity))
                        {
                            // The request is saved through the shared context, and a null result
                            // is skipped.
                            PurchaseRequest savedPurchaseRequest = purchaseRequestModel.Save(db);

                            if (savedPurchaseRequest != null)
                            {
                                generatedIds.Add(savedPurchaseRequest.Id);
                            }
                        }
                    }
                }

                foreach (var id in generatedIds)
                {
                    // Each saved request is opened for editing after all rows are processed.
                    ViewModels.PurchaseRequestsView.PurchaseRequestsViewListViewModel.Edit(id, false);
                }

                Window.Close();

                return;
            }

            // Numbering continues after the highest non-deleted row number. For example, rows 1, 2
            // and 4 make the new rows start at 5, and an order with no rows starts at 1.
            int newRowNumber = purchaseOrderEntity.PurchaseOrderRows.Where(x => !x.IsDeleted).Select(x => x.RowNumber).DefaultIfEmpty(0).Max() + 1;
            foreach (var row in PurchaseOrderRows)
            {
                PurchaseOrderRowModel purchaseOrderRow = new PurchaseOrderRowModel(new PurchaseOrderRow());
                purchaseOrderRow.Entity.PurchaseOrderId = purchaseOrderEntity.Id;
                purchaseOrderRow.Entity.PurchaseOrder = purchaseOrderEntity;
                purchaseOrderRow.Entity.RowNumber = newRowNumber;
                purchaseOrderRow.ProductId = row.Id;
                purchaseOrderRow.Entity.DeliveryDate = row.DeliveryDate;
                purchaseOrderRow.MainQuantity = 1;
                purchaseOrderRow.Entity.InvoiceMeasureUnitId = purchaseOrderRow.Entity.AlternativeMeasureUnitId;
                purchaseOrderRow.Entity.InvoiceQuantity = purchaseOrderRow.Entity.AlternativeQuantity;
                purchaseOrderRow.ValuePerUnit = row.ValuePerUnit;
                purchaseOrderRow.Entity.CostCenterId = row.CostCenterId;

                // Each arrival's original date is set from its shipping date before saving.
                foreach (var arrival in purchaseOrderRow.Entity.Arrivals)
                {
                    arrival.OriginalDate = arrival.ShippingDate;
                }

                // The entity is attached to this context first, then saved through the model with
                // the same context.
                db.PurchaseOrderRows.Add(purchaseOrderRow.Entity);

                purchaseOrderRow.Save(db);

                newRowNumber++;
            }

            // The dialog closes before the order editor opens with the order's current state.
            Window.Close();

            PurchaseOrdersEditableListViewModel.Edit(PurchaseOrderId, purchaseOrderEntity.StateId, null);
        }
    }

    #endregion

    /// <summary>
    /// The base class is disposed first, and disposedValue makes repeated calls do nothing further.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);

        if (!disposedValue)
        {
            if (disposing)
            {
                _enqueuePurchaseOrderCommand = null;
                _purchaseOrderRows = null;
                PurchaseOrdersSearchListViewModel.Dispose();
                _purchaseOrdersSearchListViewModel = null;
            }

            disposedValue = true;
        }
    }
    #endregion
}
