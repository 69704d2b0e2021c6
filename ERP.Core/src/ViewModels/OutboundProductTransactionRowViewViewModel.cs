/*
 * Backs the editing view for one row of an outbound product transaction, wrapping a
 * ProductTransactionRowModel and its ProductTransactionRow entity. Each constructor sets
 * Model.IsConstructorRunning around CommonBuilderBehaviours. That method checks every pallet row
 * and then reads the transaction type's reference id. For the purchase order or sales order
 * reference ids in AppSettings, it copies header terms from the linked order row onto the parent
 * transaction, or sets OrderAltertFlag when they differ. The child list, search and command
 * objects are built lazily on first read, and several getters query App.DatabaseContext directly,
 * so reading them can hit the database.
 */
#region

using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain.Components;
using System;
using System.Collections.ObjectModel;
using System.Linq;

#endregion

namespace ERP.Core.ViewModels
{
  public class OutboundProductTransactionRowViewViewModel : BaseViewViewModel<ProductTransactionRowModel, ProductTransactionRow>
  {
    #region Fields

    /// <summary>
    /// Backing value for OrderAltertFlag, set only by CheckPurchaseOrderRow and CheckSalesOrderRow:
    /// true when the linked order's terms differ from those already on the transaction header.
    /// </summary>
    private bool _orderAltertFlag { get; set; }
    private bool _isSearchListEnabled { get; set; }
    private bool _isProductionOrderRowsSearchListEnabled;
    private DynaDepositsEditableListViewModel _depositsEditableListViewModel { get; set; }
    private ProductGroupsEditableListViewModel _productGroupsEditableListViewModel { get; set; }
    private MeasureUnitsEditableListViewModel _measureUnitsEditableListViewModel { get; set; }
    private TransactionTypeModel _transactionTypeModel { get; set; }
    /// <summary>
    /// Cache behind InvoiceMeasureUnits; the getter reconciles its contents with the entity's unit
    /// ids on every read rather than building it once.
    /// </summary>
    public ObservableCollection<MeasureUnit> _invoiceMeasureUnits;
    private DelegateCommand _setProductsFilterCommand;
    private DelegateCommand _showPalletsListCommand;
    private ProductsSearchListViewModel _productsSearchListViewModel;
    private ProductsSearchListViewModel _linkedProductsSearchListViewModel;
    private PurchaseOrderRowsSearchListViewModel _purchaseOrderRowsSearchListViewModel;
    private ProductionOrderRowsSearchListViewModel _productionOrderRowsSearchListViewModel;
    private DeliveriesSearchListViewModel _deliveriesSearchListViewModel;

    #endregion

    #region Properties

    public bool OrderAltertFlag
    {
      get { return _orderAltertFlag; }
      set
      {
        _orderAltertFlag = value;
        NotifyPropertyChanged("OrderAltertFlag");
      }
    }

    public bool IsSearchListEnabled
    {
      get { return _isSearchListEnabled; }
      set
      {
        _isSearchListEnabled = value;
        NotifyPropertyChanged("IsSearchListEnabled");
      }
    }

    public bool IsProductionOrderRowsSearchListEnabled
    {
      get { return _isProductionOrderRowsSearchListEnabled; }
      set
      {
        _isProductionOrderRowsSearchListEnabled = value;
        NotifyPropertyChanged("IsProductionOrderRowsSearchListEnabled");
      }
    }

    /// <summary>
    /// Built on first read with a false argument; the setter replaces the instance and raises a
    /// change notification so bindings pick up the new list.
    /// </summary>
    public DynaDepositsEditableListViewModel DepositsEditableListViewModel
    {
      get
      {
        if (_depositsEditableListViewModel == null)
        {
          _depositsEditableListViewModel = new DynaDepositsEditableListViewModel(false);
        }

        return _depositsEditableListViewModel;
      }
      set
      {
        _depositsEditableListViewModel = value;
        NotifyPropertyChanged("DepositsEditableListViewModel");
      }
    }

    public ProductGroupsEditableListViewModel ProductGroupsEditableListViewModel
    {
      get
      {
        if (_productGroupsEditableListViewModel == null)
        {
          _productGroupsEditableListViewModel = new ProductGroupsEditableListViewModel(false);
        }

        return _productGroupsEditableListViewModel;
      }
      set
      {
        _productGroupsEditableListViewModel = value;
        NotifyPropertyChanged("ProductGroupsEditableListViewModel");
      }
    }

    public MeasureUnitsEditableListViewModel MeasureUnitsEditableListViewModel
    {
      get
      {
        if (_measureUnitsEditableListViewModel == null)
        {
          _measureUnitsEditableListViewModel = new MeasureUnitsEditableListViewModel(false);
        }

        return _measureUnitsEditableListViewModel;
      }
      set
      {
        _measureUnitsEditableListViewModel = value;
        NotifyPropertyChanged("MeasureUnitsEditableListViewModel");
      }
    }

    /// <summary>
    /// Resolved lazily and cached. If the ProductTransaction navigation is not loaded it is fetched
    /// by ProductTransactionId and stored on the entity, then the TransactionType is loaded by its
    /// id. First() throws when either lookup finds no record.
    /// </summary>
    public TransactionTypeModel TransactionTypeModel
    {
      get
      {
        if (_transactionTypeModel == null)
        {
          if (Model.Entity.ProductTransaction == null)
          {
            Model.Entity.ProductTransaction = App.DatabaseContext.ProductTransactions.Where(x => x.Id == Model.Entity.ProductTransactionId).First();
          }

          _transactionTypeModel = new TransactionTypeModel(App.DatabaseContext.TransactionTypes.Where(x => x.Id == Model.Entity.ProductTransaction.TransactionTypeId).First());
        }

        return _transactionTypeModel;
      }
      set
      {
        _transactionTypeModel = value;
        NotifyPropertyChanged("TransactionTypeModel");
      }
    }

    /// <summary>
    /// Reconciles the cached list with the row's main and alternative measure units on every read,
    /// so bound combo boxes follow changes to either id. An id of 0 means no unit and is skipped.
    /// Example: main 3, alternative 0, cached [3, 7] gives [3].
    /// </summary>
    public ObservableCollection<MeasureUnit> InvoiceMeasureUnits
    {
      get
      {
        if (_invoiceMeasureUnits == null)
        {
          _invoiceMeasureUnits = new ObservableCollection<MeasureUnit>();
        }

        if (Model.Entity.MainMeasureUnitId != 0)
        {
          // Loaded from the database on each read; the Contains check then keeps the unit from
          // being added twice.
          MeasureUnit mainMeasureUnit = App.DatabaseContext.MeasureUnits.Where(x => x.Id == Model.Entity.MainMeasureUnitId).First();

          if (!_invoiceMeasureUnits.Contains(mainMeasureUnit))
          {
            _invoiceMeasureUnits.Add(mainMeasureUnit);
          }
        }

        if (Model.Entity.AlternativeMeasureUnitId != 0)
        {
          MeasureUnit alternativeMeasureUnit = App.DatabaseContext.MeasureUnits.Where(x => x.Id == Model.Entity.AlternativeMeasureUnitId).First();

          if (!_invoiceMeasureUnits.Contains(alternativeMeasureUnit))
          {
            _invoiceMeasureUnits.Add(alternativeMeasureUnit);
          }
        }

        // Drops any unit whose id is neither the main nor the alternative id. The i-- after
        // RemoveAt keeps the next item from being skipped: with [5, 3] and main 3, index 0 is
        // removed, i returns to 0 and then checks 3.
        for (int i = 0; i < _invoiceMeasureUnits.Count(); i++)
        {
          if (_invoiceMeasureUnits[i].Id != Model.Entity.MainMeasureUnitId && _invoiceMeasureUnits[i].Id != Model.Entity.AlternativeMeasureUnitId)
          {
            _invoiceMeasureUnits.RemoveAt(i);
            i--;
          }
        }

        // When exactly two units remain and their hash codes are equal, for example when the main
        // and alternative ids name the same unit, the second one is dropped so the unit is listed
        // once.
        if (_invoiceMeasureUnits.Count == 2 && _invoiceMeasureUnits[0].GetHashCode() == _invoiceMeasureUnits[1].GetHashCode())
        {
          _invoiceMeasureUnits.RemoveAt(1);
        }

        return _invoiceMeasureUnits;
      }
    }

    /// <summary>
    /// Created once; its execute and can-execute delegates forward to SetProductsFilter and
    /// CanSetProductsFilter below.
    /// </summary>
    public DelegateCommand SetProductsFilterCommand
    {
      get
      {
        if (_setProductsFilterCommand == null)
        {
          _setProductsFilterCommand = new DelegateCommand(
              param => SetProductsFilter(param),
              param => CanSetProductsFilter(param)
          );
        }

        return _setProductsFilterCommand;
      }
    }

    /// <summary>
    /// Created once with no can-execute predicate, so it is always enabled; it runs
    /// ShowPalletsList.
    /// </summary>
    public DelegateCommand ShowPalletsListCommand
    {
      get
      {
        if (_showPalletsListCommand == null)
        {
          _showPalletsListCommand = new DelegateCommand(
              param => ShowPalletsList()
          );
        }

        return _showPalletsListCommand;
      }
    }

    /// <summary>
    /// Seeded with the row's ProductId and the window when first read. It is cached, so later
    /// changes to ProductId do not re-seed it unless the setter replaces the instance.
    /// </summary>
    public ProductsSearchListViewModel ProductsSearchListViewModel
    {
      get
      {
        if (_productsSearchListViewModel == null)
        {
          _productsSearchListViewModel = new ProductsSearchListViewModel(Model.Entity.ProductId, Window);
        }

        return _productsSearchListViewModel;
      }
      set
      {
        _productsSearchListViewModel = value;
      }
    }
    /// <summary>
    /// LinkedProductId is nullable; GetValueOrDefault passes 0 when no linked product is set.
    /// </summary>
    public ProductsSearchListViewModel LinkedProductsSearchListViewModel
    {
      get
      {
        if (_linkedProductsSearchListViewModel == null)
        {
          _linkedProductsSearchListViewModel = new ProductsSearchListViewModel(Model.Entity.LinkedProductId.GetValueOrDefault(), Window);
        }

        return _linkedProductsSearchListViewModel;
      }
    }

    /// <summary>
    /// Seeded with the row's PurchaseOrderRowId, or 0 when it is null. The IsClosed where
    /// expression is added to the paginator's query builder only once, when the list is first
    /// created.
    /// </summary>
    public PurchaseOrderRowsSearchListViewModel PurchaseOrderRowsSearchListViewModel
    {
      get
      {
        if (_purchaseOrderRowsSearchListViewModel == null)
        {
          _purchaseOrderRowsSearchListViewModel = new PurchaseOrderRowsSearchListViewModel(Model.Entity.PurchaseOrderRowId.GetValueOrDefault(), Window);
          _purchaseOrderRowsSearchListViewModel.Paginator.QueryBuilder.WhereExpressions.Add(x => x.IsClosed != false);
        }

        return _purchaseOrderRowsSearchListViewModel;
      }
      set
      {
        _purchaseOrderRowsSearchListViewModel = value;
      }
    }

    /// <summary>
    /// True only when both the payment method and the deadline of the linked purchase order equal
    /// those on the transaction. It dereferences PurchaseOrderRow and PurchaseOrder without null
    /// checks, so it needs a row linked to a purchase order.
    /// </summary>
    public bool PurchaseOrderRowPaymentMethodAlert
    {
      get
      {
        if (Model.Entity.PurchaseOrderRow.PurchaseOrder.PaymentMethodId == Model.Entity.ProductTransaction.PaymentMethodId && Model.Entity.PurchaseOrderRow.PurchaseOrder.DeadlineId == Model.Entity.ProductTransaction.DeadlineId) { return true; }
        return false;
      }
    }

    /// <summary>
    /// Seeded with ProductionOrderRowId, or 0 when it is null, and cached after the first read.
    /// </summary>
    public ProductionOrderRowsSearchListViewModel ProductionOrderRowsSearchListViewModel
    {
      get
      {
        if (_productionOrderRowsSearchListViewModel == null)
        {
          _productionOrderRowsSearchListViewModel = new ProductionOrderRowsSearchListViewModel(Model.Entity.ProductionOrderRowId.GetValueOrDefault(), Window);
        }

        return _productionOrderRowsSearchListViewModel;
      }
    }

    /// <summary>
    /// Seeded with DeliveryId, or 0 when it is null, and cached after the first read.
    /// </summary>
    public DeliveriesSearchListViewModel DeliveriesSearchListViewModel
    {
      get
      {
        if (_deliveriesSearchListViewModel == null)
        {
          _deliveriesSearchListViewModel = new DeliveriesSearchListViewModel(Model.Entity.DeliveryId.GetValueOrDefault(), Window);
        }

        return _deliveriesSearchListViewModel;
      }
    }

    #endregion

    #region Constructors

    /// <summary>
    /// IsConstructorRunning is true for the whole of CommonBuilderBehaviours and reset afterwards.
    /// If that call throws, the flag is left true.
    /// </summary>
    public OutboundProductTransactionRowViewViewModel(BaseInnerEditableListViewModel<ProductTransactionRowModel, ProductTransactionRow> innerViewEditableListViewModel, ProductTransactionRowModel model) : base(innerViewEditableListViewModel, model)
    {
      Model.IsConstructorRunning = true;
      CommonBuilderBehaviours();
      Model.IsConstructorRunning = false;
    }

    /// <summary>
    /// Same setup as the other constructors, for a row opened from an editable list.
    /// </summary>
    public OutboundProductTransactionRowViewViewModel(IEditableListViewModel<ProductTransactionRowModel, ProductTransactionRow> editableListViewModel, ProductTransactionRowModel model) : base(editableListViewModel, model)
    {
      Model.IsConstructorRunning = true;
      CommonBuilderBehaviours();
      Model.IsConstructorRunning = false;
    }

    /// <summary>
    /// Same setup as the other constructors, for a row opened from a view-only list.
    /// </summary>
    public OutboundProductTransactionRowViewViewModel(IViewListViewModel<ProductTransactionRowModel, ProductTransactionRow> viewListViewModel, ProductTransactionRowModel model) : base(viewListViewModel, model)
    {
      Model.IsConstructorRunning = true;
      CommonBuilderBehaviours();

      Model.IsConstructorRunning = false;
    }

    /// <summary>
    /// Run by every constructor. It needs Model.Entity.ProductTransaction and its TransactionType
    /// loaded, because both are dereferenced without null checks.
    /// </summary>
    public void CommonBuilderBehaviours()
    {
      IsSearchListEnabled = true;

      // TotalPalletQuantity is raised here so bindings read the pallet total once the row is
      // loaded.
      Model.NotifyPropertyChanged("TotalPalletQuantity");

      // Marks every pallet row of the outbound pallets list as checked when the view opens.
      foreach (ProductTransactionRowPalletModel palletModel in Model.OutboundProductTransactionRowPalletsEditableListViewModel.ModelsList)
      {
        palletModel.IsChecked = true;
      }

      // The reference id is compared with two ids from AppSettings. When it matches neither, no
      // header terms are synced and OrderAltertFlag is left unchanged.
      if (Model.Entity.ProductTransaction.TransactionType.ReferenceId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeReferences:PurchaseOrder"))
      {
        CheckPurchaseOrderRow(Model.Entity.PurchaseOrderRow);
      }
      else if (Model.Entity.ProductTransaction.TransactionType.ReferenceId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeReferences:SalesOrder"))
      {
        // Delivery may be null; the null-conditional then passes null, and CheckSalesOrderRow does
        // nothing.
        CheckSalesOrderRow(Model.Entity.Delivery?.SalesOrderRow);
      }
    }

    #endregion

    #region Methods
    /// <summary>
    /// Toggles pallet list visibility. It then lets the main quantity follow the pallet total only
    /// if the two are equal at that moment. Example: MainQuantity 100 and TotalPalletQuantity 100
    /// give true; 90 and 100 give false.
    /// </summary>
    private void ShowPalletsList()
    {
      Model.IsPalletsListVisible = !Model.IsPalletsListVisible;

      if (Model.Entity.MainQuantity == Model.TotalPalletQuantity)
      {
        Model.IsMainQuantityAutoUpdated = true;
      }
      else
      {
        Model.IsMainQuantityAutoUpdated = false;
      }
    }

    private bool CanSetProductsFilter(object param)
    {
      return false;
    }

    private void SetProductsFilter(object param)
    {
      return;
    }

    /// <summary>
    /// The base close runs first. Visibility is then reset to true, so the next opening of this row
    /// shows the pallet list.
    /// </summary>
    public override void Close()
    {
      base.Close();
      Model.IsPalletsListVisible = true;
    }

    /// <summary>
    /// With a null row nothing happens. When no row of the transaction has a PurchaseOrderRowId
    /// yet, the purchase order's terms are copied onto the transaction header. Otherwise the nine
    /// terms are compared, and any difference sets OrderAltertFlag.
    /// </summary>
    public void CheckPurchaseOrderRow(PurchaseOrderRow purchaseOrderRow)
    {
      if (purchaseOrderRow != null)
      {
        if (Model.Entity.ProductTransaction.ProductTransactionRows.Where(x => x.PurchaseOrderRowId != null).Count() == 0)
        {
          // Both the navigation property and its id are assigned, so the entity and its foreign
          // key stay in step.
          Model.Entity.ProductTransaction.CarriageType = purchaseOrderRow.PurchaseOrder.CarriageType;
          Model.Entity.ProductTransaction.CarriageTypeId = purchaseOrderRow.PurchaseOrder.CarriageTypeId;
          Model.Entity.ProductTransaction.TransportType = purchaseOrderRow.PurchaseOrder.TransportType;
          Model.Entity.ProductTransaction.TransportTypeId = purchaseOrderRow.PurchaseOrder.TransportTypeId;
          Model.Entity.ProductTransaction.PaymentMethod = purchaseOrderRow.PurchaseOrder.PaymentMethod;
          Model.Entity.ProductTransaction.PaymentMethodId = purchaseOrderRow.PurchaseOrder.PaymentMethodId;
          Model.Entity.ProductTransaction.Deadline = purchaseOrderRow.PurchaseOrder.Deadline;
          Model.Entity.ProductTransaction.DeadlineId = purchaseOrderRow.PurchaseOrder.DeadlineId;
          Model.Entity.ProductTransaction.Currency = purchaseOrderRow.PurchaseOrder.Currency;
          Model.Entity.ProductTransaction.CurrencyId = purchaseOrderRow.PurchaseOrder.CurrencyId;
          // The sales agent comes from the purchase order's supplier, not from the order itself.
          Model.Entity.ProductTransaction.SalesAgent = purchaseOrderRow.PurchaseOrder.Supplier.SalesAgent;
          Model.Entity.ProductTransaction.SalesAgentId = purchaseOrderRow.PurchaseOrder.Supplier.SalesAgentId;
          // The exchange rate and the two discounts have no navigation property, so only the
          // values are copied.
          Model.Entity.ProductTransaction.ExchangeRateValue = purchaseOrderRow.PurchaseOrder.ExchangeRateValue;
          Model.Entity.ProductTransaction.Discount1 = purchaseOrderRow.PurchaseOrder.Discount1;
          Model.Entity.ProductTransaction.Discount2 = purchaseOrderRow.PurchaseOrder.Discount2;
        }
        else if (Model.Entity.ProductTransaction.ProductTransactionRows.Where(x => x.PurchaseOrderRowId != null && x.Id != purchaseOrderRow.Id).Count() > 0)
        {
          // Every term copied in the first branch must match. One differing value, for example a
          // Discount2 of 5 against 0, sets the flag to true.
          if (Model.Entity.ProductTransaction.CarriageTypeId == purchaseOrderRow.PurchaseOrder.CarriageTypeId
              && Model.Entity.ProductTransaction.TransportTypeId == purchaseOrderRow.PurchaseOrder.TransportTypeId
              && Model.Entity.ProductTransaction.PaymentMethodId == purchaseOrderRow.PurchaseOrder.PaymentMethodId
              && Model.Entity.ProductTransaction.DeadlineId == purchaseOrderRow.PurchaseOrder.DeadlineId
              && Model.Entity.ProductTransaction.CurrencyId == purchaseOrderRow.PurchaseOrder.CurrencyId
              && Model.Entity.ProductTransaction.SalesAgentId == purchaseOrderRow.PurchaseOrder.Supplier.SalesAgentId
              && Model.Entity.ProductTransaction.ExchangeRateValue == purchaseOrderRow.PurchaseOrder.ExchangeRateValue
              && Model.Entity.ProductTransaction.Discount1 == purchaseOrderRow.PurchaseOrder.Discount1
              && Model.Entity.ProductTransaction.Discount2 == purchaseOrderRow.PurchaseOrder.Discount2)
          {
            OrderAltertFlag = false;
          }
          else
          {

            OrderAltertFlag = true;
          }
        }
      }
    }

    /// <summary>
    /// Mirrors CheckPurchaseOrderRow for sales orders. The terms are read from the sales order row
    /// itself, and the sales agent from the order's customer. Rows are counted by DeliveryId
    /// instead of PurchaseOrderRowId.
    /// </summary>
    public void CheckSalesOrderRow(SalesOrderRow salesOrderRow)
    {
      if (salesOrderRow != null)
      {
        // No row of the transaction has a delivery yet, so this row's terms become the transaction
        // header terms.
        if (Model.Entity.ProductTransaction.ProductTransactionRows.Where(x => x.DeliveryId != null).Count() == 0)
        {
          Model.Entity.ProductTransaction.CarriageType = salesOrderRow.CarriageType;
          Model.Entity.ProductTransaction.CarriageTypeId = salesOrderRow.CarriageTypeId;
          Model.Entity.ProductTransaction.TransportType = salesOrderRow.TransportType;
          Model.Entity.ProductTransaction.TransportTypeId = salesOrderRow.TransportTypeId;
          Model.Entity.ProductTransaction.PaymentMethod = salesOrderRow.PaymentMethod;
          Model.Entity.ProductTransaction.PaymentMethodId = salesOrderRow.PaymentMethodId;
          Model.Entity.ProductTransaction.Deadline = salesOrderRow.Deadline;
          Model.Entity.ProductTransaction.DeadlineId = salesOrderRow.DeadlineId;
          Model.Entity.ProductTransaction.Currency = salesOrderRow.Currency;
          Model.Entity.ProductTransaction.CurrencyId = salesOrderRow.CurrencyId;
          // The sales agent is taken through Order.Customer, so the row's order and customer must
          // be loaded.
          Model.Entity.ProductTransaction.SalesAgent = salesOrderRow.Order.Customer.SalesAgent;
          Model.Entity.ProductTransaction.SalesAgentId = salesOrderRow.Order.Customer.SalesAgentId;
          Model.Entity.ProductTransaction.ExchangeRateValue = salesOrderRow.ExchangeRateValue;
          Model.Entity.ProductTransaction.Discount1 = salesOrderRow.Discount1;
          Model.Entity.ProductTransaction.Discount2 = salesOrderRow.Discount2;
        }
        else if (Model.Entity.ProductTransaction.ProductTransactionRows.Where(x => x.DeliveryId != null).Count() > 0)
        {
          // All nine terms must equal those on the header for the flag to clear; any single
          // difference raises it.
          if (Model.Entity.ProductTransaction.CarriageTypeId == salesOrderRow.CarriageTypeId
              && Model.Entity.ProductTransaction.TransportTypeId == salesOrderRow.TransportTypeId
              && Model.Entity.ProductTransaction.PaymentMethodId == salesOrderRow.PaymentMethodId
              && Model.Entity.ProductTransaction.DeadlineId == salesOrderRow.DeadlineId
              && Model.Entity.ProductTransaction.CurrencyId == salesOrderRow.CurrencyId
              && Model.Entity.ProductTransaction.SalesAgentId == salesOrderRow.Order.Customer.SalesAgentId
              && Model.Entity.ProductTransaction.ExchangeRateValue == salesOrderRow.ExchangeRateValue
              && Model.Entity.ProductTransaction.Discount1 == salesOrderRow.Discount1
              && Model.Entity.ProductTransaction.Discount2 == salesOrderRow.Discount2)
          {
            OrderAltertFlag = false;
          }
          else
          {

            OrderAltertFlag = true;
          }
        }
      }
    }
    #endregion
  }
}
