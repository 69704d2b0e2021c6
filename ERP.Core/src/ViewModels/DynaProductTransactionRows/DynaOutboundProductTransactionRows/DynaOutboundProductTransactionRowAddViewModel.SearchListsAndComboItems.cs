/*
 * Supplies the lookup data behind the outbound transaction row add form, and keeps the form's
 * state consistent when a purchase or production order row is picked. Search list view models and
 * combo dictionaries are built on first access and cached in backing fields. The filter conditions
 * a search list receives depend on the transaction type, customer and holder deposit as they stand
 * at that first access. Each combo lists only non-deleted records, keyed by Id. The two row-id
 * setters write into Model, reload the product group, measure units and pallets, and raise change
 * notifications so that bound quantities and visibility flags re-read.
 */
namespace ERP.Core.ViewModels.DynaProductTransactionRows.DynaOutboundProductTransactionRows;

using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Database;
using ERP.Core.Models;
using ERP.Core.ViewModels.BomsViews;
using ERP.Core.ViewModels.ConaiCodifications;
using ERP.Core.ViewModels.ProductionOrderRows;
using ERP.Core.ViewModels.PurchaseOrderRows;
using ERP.Core.ViewModels.QuoteRows;
using ERP.Core.ViewModels.Products;
using ERP.Core.ViewModels.SalesOrderRows;
using ERP.Domain;
using ERP.Domain.Components.NotificationAlert;
using ERP.Domain.Utilities;
using ERP.Domain.Utilities.MathExtensions;
using ERP.Core.Interfaces;

public partial class DynaOutboundProductTransactionRowAddViewModel : BaseAddViewModel<DynaOutboundProductTransactionRowModel,
    ProductTransactionRow>
{
    #region ViewModels   
    /// <summary>
    /// Created once. Later changes to the customer or holder deposit do not add or remove filter
    /// conditions from the cached instance.
    /// </summary>
    public ProductionOrderRowDeliveriesSearchListViewModel ProductionOrderRowDeliveriesSearchListViewModel
    {
        get
        {
            if (_productionOrderRowDeliveriesSearchListViewModel == null)
            {
                _productionOrderRowDeliveriesSearchListViewModel =
                    new ProductionOrderRowDeliveriesSearchListViewModel(Window);

                if (!Model.OutboundProductTransactionModel.TransactionTypeModel.Entity.IsLinkedProductTransactionRowAvailable)
                {
                    // Applies when the transaction type does not allow linked rows. A delivery
                    // qualifies if it has no transaction type or the same type as this row's
                    // transaction. It must also be either the delivery already set on this row or
                    // have no non-deleted product transaction rows. So other rows cannot reuse a
                    // delivery, but the current one stays selectable.
                    _productionOrderRowDeliveriesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => (x.TransactionTypeId == null ||
                                                                                                                              (x.TransactionTypeId != null &&
                                                                                                                                x.TransactionTypeId == (Model.Entity.ProductTransaction != null ? (int?)Model.Entity.ProductTransaction.TransactionTypeId : null))) &&
                                                                                                                             (x.Id == Model.Entity.DeliveryId ||
                                                                                                                              !x.ProductTransactionRows.Any(xx => !xx.IsDeleted)));
                }

                // With a non-zero customer, a delivery must come from that customer's production
                // order and go to a destination registered to that customer and not deleted.
                if (Model.Entity.ProductTransaction != null && !Model.Entity.ProductTransaction.CustomerId.IsNullOrZero())
                {
                    _productionOrderRowDeliveriesSearchListViewModel.Paginator.QueryBuilder.WhereExpressions.Add(
                        x => x.ProductionOrderRow.Order.CustomerId == (Model.Entity.ProductTransaction.CustomerId ?? 0));

                    _productionOrderRowDeliveriesSearchListViewModel.Paginator.QueryBuilder.WhereExpressions.Add(
                        x => x.Destination.CustomerDestinations.Any(x => x.CustomerId == (Model.Entity.ProductTransaction.CustomerId ?? 0) && x.IsDeleted == false));
                }

                if (Model.Entity.ProductTransaction != null && !Model.Entity.ProductTransaction.HolderDepositId.IsNullOrZero())
                {
                    // The deposit condition is added only for a supplier account type, but the
                    // production order row condition below is added for any account type whenever
                    // a holder deposit is set.
                    if (Model.IsAccountTypeIdSupplier)
                    {
                        _productionOrderRowDeliveriesSearchListViewModel.Paginator.QueryBuilder.WhereExpressions.Add(
                            x => x.DepositId == (Model.Entity.ProductTransaction.HolderDepositId ?? 0));
                    }

                    // With no production order row chosen, the `?? 0` makes the comparison against
                    // 0.
                    _productionOrderRowDeliveriesSearchListViewModel.Paginator.QueryBuilder.WhereExpressions.Add(
                        x => x.ProductionOrderRowId == (Model.Entity.ProductionOrderRowId ?? 0));
                }
            }

            return _productionOrderRowDeliveriesSearchListViewModel;
        }
    }

    public SalesOrderRowsDynaSearchListViewModel SalesOrderRowsSearchListViewModel
    {
        get
        {
            if (_salesOrderRowsSearchListViewModel == null)
            {
                _salesOrderRowsSearchListViewModel = new SalesOrderRowsDynaSearchListViewModel(Window);
                _salesOrderRowsSearchListViewModel.DefaultWhereExpressions.Add(x => x.IsClosed == false);
                // Read once when the list is created; GetValueOrDefault turns a missing customer
                // into 0.
                var customerId = Model.OutboundProductTransactionModel.Entity.CustomerId.GetValueOrDefault();
                // For advance invoice transaction types only rows of the captured customer pass.
                // For other types the first operand is true and the customer is ignored. The type
                // flag is read through Model inside the expression, not captured as a value.
                _salesOrderRowsSearchListViewModel.DefaultWhereExpressions.Add(x => !Model.OutboundProductTransactionModel.TransactionTypeModel.Entity.IsAdvanceInvoiceDocument || (Model.OutboundProductTransactionModel.TransactionTypeModel.Entity.IsAdvanceInvoiceDocument && x.CustomerId == customerId));
            }

            return _salesOrderRowsSearchListViewModel;
        }
    }
    public QuoteRowsDynaSearchListViewModel QuoteRowsSearchListViewModel
    {
        get
        {
            if (_quoteRowsSearchListViewModel == null)
            {
                _quoteRowsSearchListViewModel = new QuoteRowsDynaSearchListViewModel(Window);
                _quoteRowsSearchListViewModel.DefaultWhereExpressions.Add(x => x.IsClosed == false);
                // The customer filter is added only when a non-zero customer exists at first
                // access. Otherwise quote rows of every customer are listed, as long as they are
                // open.
                if (!Model.OutboundProductTransactionModel.Entity.CustomerId.IsNullOrZero())
                {
                    _quoteRowsSearchListViewModel.DefaultWhereExpressions.Add(
                        x => x.CustomerId == Model.OutboundProductTransactionModel.Entity.CustomerId);
                }
                // Orders by date ascending, then revision descending so the newest revision comes
                // first within a date, then quote id and row number to keep rows of one quote
                // together and in sequence.
                _quoteRowsSearchListViewModel.DefaultOrderExpressions.Add(new OrderExpression("QuoteDate", OrderMode.ASC));
                _quoteRowsSearchListViewModel.DefaultOrderExpressions.Add(new OrderExpression("RevisionNumber", OrderMode.DESC));
                _quoteRowsSearchListViewModel.DefaultOrderExpressions.Add(new OrderExpression("QuoteId", OrderMode.ASC));
                _quoteRowsSearchListViewModel.DefaultOrderExpressions.Add(new OrderExpression("RowNumber", OrderMode.ASC));
            }

            return _quoteRowsSearchListViewModel;
        }
    }
    #endregion
    #region Combos

    /// <summary>
    /// Display text is "Code - Description". The CertificationModel is disposed when the block
    /// ends, after ToDictionary has materialised the results.
    /// </summary>
    public Dictionary<int, string> CertificationComboItems
    {
        get
        {
            if (_certificationComboItems == null)
            {
                using var model = new CertificationModel();

                _certificationComboItems = model
                    .GetEntities(x => !x.IsDeleted)
                    .Select(x => new KeyValuePair<int, string>(x.Id, x.Code + " - " + x.Description))
                    .ToDictionary(x => x.Key, x => x.Value);
            }
            return _certificationComboItems;
        }
    }
    /// <summary>
    /// Same build as the certification combo, over non-deleted declarations.
    /// </summary>
    public Dictionary<int, string> DeclarationComboItems
    {
        get
        {
            if (_declarationComboItems == null)
            {
                using var model = new DeclarationModel();

                _declarationComboItems = model
                    .GetEntities(x => !x.IsDeleted)
                    .Select(x => new KeyValuePair<int, string>(x.Id, x.Code + " - " + x.Description))
                    .ToDictionary(x => x.Key, x => x.Value);
            }
            return _declarationComboItems;
        }
    }
    public Dictionary<int, string> MeasureUnitComboItems
    {
        get
        {
            if (_measureUnitComboItems == null)
            {
                using var model = new MeasureUnitModel();

                // If either measure unit is missing, every non-deleted unit is offered. A null
                // code shows as an empty string.
                if (Model.Entity.MainMeasureUnitId.IsNullOrZero() || Model.Entity.AlternativeMeasureUnitId.IsNullOrZero())
                {
                    _measureUnitComboItems = model
                    .GetEntities(x => !x.IsDeleted)
                    .Select(x => new KeyValuePair<int, string>(x.Id, x.Code ?? ""))
                    .ToDictionary(x => x.Key, x => x.Value);
                }

                // This condition is the exact complement of the one above, so only one assignment
                // runs. Example: main 3 and alternative 7 give a dictionary with only units 3 and
                // 7. Main 3 and alternative null give all units.
                if (!Model.Entity.MainMeasureUnitId.IsNullOrZero() && !Model.Entity.AlternativeMeasureUnitId.IsNullOrZero())
                {
                    _measureUnitComboItems = model
                    .GetEntities(x => !x.IsDeleted && (x.Id == Model.Entity.MainMeasureUnitId || x.Id == Model.Entity.AlternativeMeasureUnitId))
                    .Select(x => new KeyValuePair<int, string>(x.Id, x.Code ?? ""))
                    .ToDictionary(x => x.Key, x => x.Value);
                }
            }

            return _measureUnitComboItems;
        }
    }
    /// <summary>
    /// Same rules as MeasureUnitComboItems but cached separately, so the two combos do not share
    /// one dictionary instance.
    /// </summary>
    public Dictionary<int, string> InvoiceMeasureUnitComboItems
    {
        get
        {
            if (_invoiceMeasureUnitComboItems == null)
            {
                using var model = new MeasureUnitModel();

                if (Model.Entity.MainMeasureUnitId.IsNullOrZero() || Model.Entity.AlternativeMeasureUnitId.IsNullOrZero())
                {
                    _invoiceMeasureUnitComboItems = model
                    .GetEntities(x => !x.IsDeleted)
                    .Select(x => new KeyValuePair<int, string>(x.Id, x.Code ?? ""))
                    .ToDictionary(x => x.Key, x => x.Value);
                }

                if (!Model.Entity.MainMeasureUnitId.IsNullOrZero() && !Model.Entity.AlternativeMeasureUnitId.IsNullOrZero())
                {
                    _invoiceMeasureUnitComboItems = model
                    .GetEntities(x => !x.IsDeleted && (x.Id == Model.Entity.MainMeasureUnitId || x.Id == Model.Entity.AlternativeMeasureUnitId))
                    .Select(x => new KeyValuePair<int, string>(x.Id, x.Code ?? ""))
                    .ToDictionary(x => x.Key, x => x.Value);
                }
            }

            return _invoiceMeasureUnitComboItems;
        }
    }
    /// <summary>
    /// Same build as the certification combo, over non-deleted VAT records.
    /// </summary>
    public Dictionary<int, string> VatComboItems
    {
        get
        {
            if (_vatComboItems == null)
            {
                using var model = new VatModel();

                _vatComboItems = model
                    .GetEntities(x => !x.IsDeleted)
                    .Select(x => new KeyValuePair<int, string>(x.Id, x.Code + " - " + x.Description))
                    .ToDictionary(x => x.Key, x => x.Value);
            }

            return _vatComboItems;
        }
    }
    /// <summary>
    /// Same build as the certification combo, over non-deleted CONAI codifications.
    /// </summary>
    public Dictionary<int, string> ConaiCodificationComboItems
    {
        get
        {
            if (_conaiCodificationComboItems == null)
            {
                using var model = new ConaiCodificationModel();

                _conaiCodificationComboItems = model
                    .GetEntities(x => !x.IsDeleted)
                    .Select(x => new KeyValuePair<int, string>(x.Id, x.Code + " - " + x.Description))
                    .ToDictionary(x => x.Key, x => x.Value);
            }

            return _conaiCodificationComboItems;
        }
    }

    public Dictionary<int, string> SystemStatusComboItems
    {
        get
        {
            if (_systemStatusComboItems == null)
            {
                using var model = new SystemStatusModel();

                // Unlike the other combos, statuses marked available are excluded as well as
                // deleted ones.
                _systemStatusComboItems = model
                    .GetEntities(x => !x.IsDeleted && !x.IsAvailable)
                    .Select(x => new KeyValuePair<int, string>(x.Id, x.Code + " - " + x.Description))
                    .ToDictionary(x => x.Key, x => x.Value);
            }
            return _systemStatusComboItems;
        }
    }

    #endregion
    #region Variables

    /// <summary>
    /// Raises the change notification on every set, even when the value is unchanged.
    /// </summary>
    public bool IsSystemStatusVisible
    {
        get => _isSystemStatusVisible;
        set
        {
            _isSystemStatusVisible = value;

            NotifyPropertyChanged(nameof(IsSystemStatusVisible));
        }
    }

    #endregion

    /// <summary>
    /// There is no equality check here, unlike ProductionOrderRowId. Assigning the same id again
    /// repeats the lookup, pallet load and notifications.
    /// </summary>
    public int? PurchaseOrderRowId {
        get => Model.PurchaseOrderRowId;
        set
        {
            // Clears the product group before storing a real id, so a stale group is not kept
            // while the new one is read.
            if (!value.IsNullOrZero())
            {
                ProductGroupId = null;
            }

            Model.PurchaseOrderRowId = value;

            if (!Model.PurchaseOrderRowId.IsNullOrZero())
            {
                using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Takes the group from the product of the current entity. First throws if no
                    // product with that id exists.
                    ProductGroupId = db.Products.First(x => x.Id == Model.Entity.ProductId).ProductGroupId;
                    // For transaction types that reference production orders, the purchase order
                    // row's production order row is carried over when it exists in the database.
                    if (Model.OutboundProductTransactionModel.TransactionTypeModel.Entity.IsProductionOrderReference)
                    {
                        if (db.ProductionOrderRows.Where(x => x.Id == Model.PurchaseOrderRow.ProductionOrderRowId).Any())
                        {
                            // Writes the entity field directly rather than this class's
                            // ProductionOrderRowId property. That setter's linked-row selection
                            // and note alerts do not run from here.
                            Model.Entity.ProductionOrderRowId = db.ProductionOrderRows.Where(x => x.Id == Model.PurchaseOrderRow.ProductionOrderRowId).FirstOrDefault()?.Id;

                            ProductionOrderRowsSearchListViewModel.SetSelectedModel(ProductionOrderRowId.Value);

                        }
                    }
                }

                // Both run only for a non-zero id. Clearing the purchase order row leaves
                // visibility and measure units as they were.
                UpdateSystemStatusVisibility(Model.ProductId);
                UpdateMeasureUnits();
            }
            // These steps run even when the id was cleared, so pallets and the quantity bindings
            // follow the new value.
            LoadPallets();
            NotifyPropertyChanged(nameof(PurchaseOrderRowId));
            NotifyPropertyChanged(nameof(MainQuantity));
            NotifyPropertyChanged(nameof(AlternativeQuantity));
            RefreshProductGroupsProductCategoriesViewModel();
        }
    }

    public int? ProductionOrderRowId {
        get => Model.ProductionOrderRowId;
        set
        {
            // Everything inside runs only on a real change. Reassigning the current id does
            // nothing except refresh the related-products command.
            if (Model.ProductionOrderRowId != value)
            {
                if (!value.IsNullOrZero())
                {
                    // As with PurchaseOrderRowId, the group is cleared first and then re-read from
                    // the product once the new id is stored.
                    ProductGroupId = null;
                }

                Model.ProductionOrderRowId = value;

                if (!Model.ProductionOrderRowId.IsNullOrZero())
                {
                    using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        ProductGroupId = db.Products.First(x => x.Id == Model.Entity.ProductId).ProductGroupId;
                    }

                    UpdateSystemStatusVisibility(Model.ProductId);
                    UpdateMeasureUnits();

                    // For types with linked rows, either select the id from _getLinkedRowId or,
                    // with no id, re-run the linked rows list filter.
                    if (Model.OutboundProductTransactionModel.TransactionTypeModel.Entity
                        .IsLinkedProductTransactionRowAvailable)
                    {
                        var selectedLinkedRowId = _getLinkedRowId();
                        if (selectedLinkedRowId.HasValue)
                        {
                            LinkedProductTransactionRowsSearchListViewModel.SetSelectedModel(
                                selectedLinkedRowId.Value);
                        }
                        else
                        {
                            LinkedProductTransactionRowsSearchListViewModel.Filter(true);
                        }
                    }
                }

                LoadPallets();
                NotifyPropertyChanged(nameof(ProductionOrderRowId));
                // ProductCurrentStock is raised on Model rather than on this view model, since the
                // stock figure is exposed there.
                Model.NotifyPropertyChanged(nameof(Model.ProductCurrentStock));
                NotifyPropertyChanged(nameof(MainQuantity));
                NotifyPropertyChanged(nameof(AlternativeQuantity));
                // The delivery field's visibility depends on the production order row, so its
                // binding is told to re-read.
                NotifyPropertyChanged(nameof(IsProductionOrderRowDeliveryIdVisible));
                RefreshProductGroupsProductCategoriesViewModel();

                // The ids of the inherited notes from GetInheritedNotes(false) are sent twice,
                // once under the "ProductionOrderRow" key and once under "Product", both to
                // "WindowArea".
                NotificationAlertManager.SendMany(Model.GetInheritedNotes(false).Select(x => x.Id).ToList(),
                    Model.EntityName, "ProductionOrderRow", "WindowArea");

                NotificationAlertManager.SendMany(Model.GetInheritedNotes(false).Select(x => x.Id).ToList(),
                    Model.EntityName, "Product", "WindowArea");
            }

            // Outside the change check, so the command's can-execute state is re-queried on every
            // assignment.
            ProductionOrderRowRelatedProductsCommand.RaiseCanExecuteChanged();
        }
    }
}
