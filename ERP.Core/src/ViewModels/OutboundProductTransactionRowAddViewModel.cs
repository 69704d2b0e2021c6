/*
 * Drives the dialog that adds one outbound product transaction row. The constructor zeroes the
 * row's quantities and prices and then hooks one handler to both the row model and its entity.
 * That handler fills the row from a chosen purchase order row, production order row, delivery,
 * product or linked product, and converts quantities and prices between the main, alternative and
 * invoice units. The matching properties each query a short-lived database context, and together
 * they gate CanSave. SaveAsync does its work for a new row on the shared App.DatabaseContext and
 * saves it twice, because pallet SSCCs can only be built from Ids the first save generates.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using ERP.Core.Components;
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Database;
using ERP.Domain.Components;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities.MathExtensions;
using Component = ERP.Domain.Components.Utility;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Domain;

#endregion

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// The row is edited in a dialog and is added to the source editable list only when SaveAsync
    /// succeeds for a new row. The search lists and editable lists exposed below are created on
    /// first read, and most keep that instance for the dialog's lifetime.
    /// </summary>
    public class OutboundProductTransactionRowAddViewModel : BaseAddViewModel<ProductTransactionRowModel, ProductTransactionRow>
    {
        /// <summary>
        /// Backs IsInvoiceQuantityAligned. While it is true, edits to the main or alternative
        /// quantity are copied into InvoiceQuantity by the conversion block.
        /// </summary>
        private bool _isInvoiceQuantityAligned;
        /// <summary>
        /// Backs IsInvoiceValuePerUnitAligned. While it is true, edits to the main or alternative
        /// price are copied into InvoiceValuePerUnit.
        /// </summary>
        private bool _isInvoiceValuePerUnitAligned;

        /// <summary>
        /// Backs OrderAlertFlag. CheckSalesOrderRow and CheckPurchaseOrderRow set it when the row's
        /// order terms differ from the transaction's, and CanSave refuses to save while it is true.
        /// </summary>
        private bool _orderAltertFlag { get; set; }
        /// <summary>
        /// Holds the first mismatch message found by CheckSalesOrderRow. An empty string means no
        /// mismatch was found.
        /// </summary>
        private string _orderAltertTooltip;
        /// <summary>
        /// Backs IsProductionOrderRowsSearchListEnabled, which the purchase order row branch of the
        /// change handler sets from the transaction type.
        /// </summary>
        private bool _isProductionOrderRowsSearchListEnabled;
        private CertificationsEditableListViewModel _certificationsEditableListViewModel;

        /// <summary>
        /// This is read from the application settings on every get, so a change to the setting
        /// takes effect at the next binding refresh.
        /// </summary>
        public int PriceDecimalsNumber => AppSettings.GetValue<int>("ManufacturingInformations.DefaultPriceDecimalsNumber");
        private DynaDepositsEditableListViewModel _depositsEditableListViewModel { get; set; }

        /// <summary>
        /// Reentrancy guard for the conversion block at the end of OnModelOrEntityPropertyChanged.
        /// It is true only while that block runs.
        /// </summary>
        private bool Flag { get; set; }
        /// <summary>
        /// Cache for ProductGroupComboItems. It is filled on the first read and never rebuilt, so
        /// groups added later do not appear until a new view model is created.
        /// </summary>
        private Dictionary<int, string> _productGroupComboItems;
        /// <summary>
        /// The same collection instance is kept and edited in place by InvoiceMeasureUnits, so a
        /// bound ComboBox never has to rebind.
        /// </summary>
        public ObservableCollection<MeasureUnit> _invoiceMeasureUnits;
        private DelegateCommand _showPalletsListCommand;
        private DelegateCommand _selectPalletsViewModeCommand;

        #region Shortcuts

        /// <summary>
        /// UpdateIsInvoiceQuantityAligned recomputes this after every quantity, unit or price
        /// change, and the MainQuantity and AlternativeQuantity branches of the conversion block
        /// read it.
        /// </summary>
        public bool IsInvoiceQuantityAligned
        {
            get { return _isInvoiceQuantityAligned; }
            set
            {
                _isInvoiceQuantityAligned = value;
                NotifyPropertyChanged(nameof(IsInvoiceQuantityAligned));
            }
        }

        /// <summary>
        /// UpdateIsInvoiceValuePerUnitAligned recomputes this, and the ValuePerUnit and
        /// AlternativeValuePerUnit branches of the conversion block read it.
        /// </summary>
        public bool IsInvoiceValuePerUnitAligned
        {
            get { return _isInvoiceValuePerUnitAligned; }
            set
            {
                _isInvoiceValuePerUnitAligned = value;
                NotifyPropertyChanged(nameof(IsInvoiceValuePerUnitAligned));
            }
        }

        /// <summary>
        /// CanSave blocks saving while this is true. It is cleared only when the next
        /// CheckSalesOrderRow or CheckPurchaseOrderRow comparison finds no mismatch.
        /// </summary>
        public bool OrderAlertFlag
        {
            get { return _orderAltertFlag; }
            set
            {
                _orderAltertFlag = value;
                NotifyPropertyChanged(nameof(OrderAlertFlag));
            }
        }
        /// <summary>
        /// CheckSalesOrderRow raises this property's own name after it finishes setting the text,
        /// so the tooltip binding still refreshes.
        /// </summary>
        public string OrderAltertTooltip
        {
            get { return _orderAltertTooltip; }
            set
            {
                _orderAltertTooltip = value;
                // This raises OrderAlertFlag rather than the tooltip's own name, so the view is
                // not told about tooltip changes through this setter.
                NotifyPropertyChanged(nameof(OrderAlertFlag));
            }
        }

        /// <summary>
        /// The alternative quantity column is shown, at width 125, only when both units are set and
        /// they differ.
        /// </summary>
        public string AlternativeQuantityColumnWidth
        {
            get
            {
                // For example, main unit 3 with alternative unit 5 gives "125". Main 3 with
                // alternative 3, or either unit still 0, gives "0", which hides the column.
                if (Model.Entity.MainMeasureUnitId != Model.Entity.AlternativeMeasureUnitId &&
                    Model.Entity.AlternativeMeasureUnitId != 0 && Model.Entity.MainMeasureUnitId != 0)
                {
                    return "125";
                }

                return "0";
            }
        }

        /// <summary>
        /// When this is false, the production order search list is disabled, because the production
        /// order row was taken from the purchase order row.
        /// </summary>
        public bool IsProductionOrderRowsSearchListEnabled
        {
            get { return _isProductionOrderRowsSearchListEnabled; }
            set
            {
                _isProductionOrderRowsSearchListEnabled = value;
                NotifyPropertyChanged(nameof(IsProductionOrderRowsSearchListEnabled));
            }
        }

        /// <summary>
        /// Created on first read and never replaced, since there is no setter.
        /// </summary>
        public CertificationsEditableListViewModel CertificationsEditableListViewModel
        {
            get
            {
                if (_certificationsEditableListViewModel == null)
                {
                    _certificationsEditableListViewModel = new CertificationsEditableListViewModel();
                }

                return _certificationsEditableListViewModel;
            }
        }

        /// <summary>
        /// Created on first read. The setter replaces the instance and notifies, so the view
        /// rebinds to the new list.
        /// </summary>
        public DynaDepositsEditableListViewModel DepositsEditableListViewModel
        {

            get
            {
                if (_depositsEditableListViewModel == null)
                {
                    _depositsEditableListViewModel = new DynaDepositsEditableListViewModel();
                }

                return _depositsEditableListViewModel;
            }
            set
            {
                _depositsEditableListViewModel = value;
                NotifyPropertyChanged(nameof(DepositsEditableListViewModel));
            }
        }

        /// <summary>
        /// Built once from the non-deleted product groups, keyed by group Id, with each value shown
        /// as "code - description". The ProductGroupModel used for the query is disposed as soon as
        /// the dictionary is built.
        /// </summary>
        public Dictionary<int, string> ProductGroupComboItems
        {
            get
            {
                if (_productGroupComboItems == null)
                {
                    using (var productGroupModel = new ProductGroupModel())
                    {
                        _productGroupComboItems = productGroupModel
                            .GetEntities(x => !x.IsDeleted)
                            .Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Description })
                            .ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _productGroupComboItems;
            }
        }

        private ProductCategoriesEditableListViewModel _productCategoriesEditableListViewModel { get; set; }

        /// <summary>
        /// Created on first read. The setter replaces the instance and notifies the view.
        /// </summary>
        public ProductCategoriesEditableListViewModel ProductCategoriesEditableListViewModel
        {
            get
            {
                if (_productCategoriesEditableListViewModel == null)
                {
                    _productCategoriesEditableListViewModel = new ProductCategoriesEditableListViewModel();
                }

                return _productCategoriesEditableListViewModel;
            }
            set
            {
                _productCategoriesEditableListViewModel = value;
                NotifyPropertyChanged(nameof(ProductCategoriesEditableListViewModel));
            }
        }

        private MeasureUnitsEditableListViewModel _measureUnitsEditableListViewModel { get; set; }

        /// <summary>
        /// The product and delivery branches of the change handler replace this with a new list
        /// restricted to the row's two units. The setter's notification makes the view bind to the
        /// new list.
        /// </summary>
        public MeasureUnitsEditableListViewModel MeasureUnitsEditableListViewModel
        {
            get
            {
                if (_measureUnitsEditableListViewModel == null)
                {
                    _measureUnitsEditableListViewModel = new MeasureUnitsEditableListViewModel();
                }

                return _measureUnitsEditableListViewModel;
            }
            set
            {
                _measureUnitsEditableListViewModel = value;
                NotifyPropertyChanged(nameof(MeasureUnitsEditableListViewModel));
            }
        }

        private VatsEditableListViewModel _vatsEditableListViewModel { get; set; }

        /// <summary>
        /// Created on first read. The setter replaces the instance and notifies the view.
        /// </summary>
        public VatsEditableListViewModel VatsEditableListViewModel
        {
            get
            {
                if (_vatsEditableListViewModel == null)
                {
                    _vatsEditableListViewModel = new VatsEditableListViewModel();
                }

                return _vatsEditableListViewModel;
            }
            set
            {
                _vatsEditableListViewModel = value;
                NotifyPropertyChanged(nameof(VatsEditableListViewModel));
            }
        }

        private ConaiCodificationsEditableListViewModel _conaiCodificationsEditableListViewModel { get; set; }

        /// <summary>
        /// Created on first read. The setter replaces the instance and notifies the view.
        /// </summary>
        public ConaiCodificationsEditableListViewModel ConaiCodificationsEditableListViewModel
        {
            get
            {
                if (_conaiCodificationsEditableListViewModel == null)
                {
                    _conaiCodificationsEditableListViewModel = new ConaiCodificationsEditableListViewModel();
                }

                return _conaiCodificationsEditableListViewModel;
            }
            set
            {
                _conaiCodificationsEditableListViewModel = value;
                NotifyPropertyChanged(nameof(ConaiCodificationsEditableListViewModel));
            }
        }

        /// <summary>
        /// This rebuilds the list in place so the bound ComboBox keeps the same collection. It adds
        /// the main and alternative units, drops units no longer on the row, and collapses two
        /// entries sharing the same code into one.
        /// </summary>
        public ObservableCollection<MeasureUnit> InvoiceMeasureUnits
        {
            get
            {
                // The collection is created once. Every later read reuses it, so items already
                // bound stay in place.
                if (_invoiceMeasureUnits == null)
                {
                    _invoiceMeasureUnits = new ObservableCollection<MeasureUnit>();
                }
                // Each read of this property opens its own database context and queries the units
                // again. The view should not read it in a tight loop.
                using (var databaseContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Lazy loading is turned off because only scalar unit fields are needed and
                    // the context is disposed right after.
                    databaseContext.Configuration.LazyLoadingEnabled = false;
                    if (Model.Entity.MainMeasureUnitId != 0)
                    {
                        // First throws when the row names a unit Id that does not exist. An Id of
                        // 0 is skipped by the surrounding check.
                        var mainMeasureUnit = databaseContext.MeasureUnits.AsNoTracking().Where(x => x.Id == Model.Entity.MainMeasureUnitId).First();
                        // A unit is added only when no unit with the same code is already in the
                        // list. Duplicates are detected by code, not by Id.
                        if (!_invoiceMeasureUnits.Select(x => x.Code).Contains(mainMeasureUnit.Code))
                        {
                            _invoiceMeasureUnits.Add(mainMeasureUnit);
                        }
                    }
                    if (Model.Entity.AlternativeMeasureUnitId != 0)
                    {
                        var alternativeMeasureUnit = databaseContext.MeasureUnits.AsNoTracking().Where(x => x.Id == Model.Entity.AlternativeMeasureUnitId).First();
                        if (!_invoiceMeasureUnits.Select(x => x.Code).Contains(alternativeMeasureUnit.Code))
                        {
                            _invoiceMeasureUnits.Add(alternativeMeasureUnit);
                        }
                    }
                }

                // The loop walks backwards so that RemoveAt does not shift the items that have not
                // been visited yet.
                for (int i = _invoiceMeasureUnits.Count() - 1; i >= 0; i--)
                {
                    if (_invoiceMeasureUnits[i].Id != Model.Entity.MainMeasureUnitId &&
                        _invoiceMeasureUnits[i].Id != Model.Entity.AlternativeMeasureUnitId)
                    {
                        _invoiceMeasureUnits.RemoveAt(i);
                    }
                }

                // This collapse handles two remaining entries that share a code. The second entry
                // is dropped and the first is kept.
                if (_invoiceMeasureUnits.Count == 2 &&
                    _invoiceMeasureUnits[0].Code == _invoiceMeasureUnits[1].Code)
                {
                    _invoiceMeasureUnits.RemoveAt(1);
                }
                // The column width is derived from the same two unit Ids, so it is refreshed
                // whenever this list is rebuilt.
                NotifyPropertyChanged(nameof(AlternativeQuantityColumnWidth));
                return _invoiceMeasureUnits;
            }
        }

        /// <summary>
        /// This check applies the customer's order admission rule against the first row already
        /// saved in the transaction. With no rules, or no saved row yet, every delivery matches.
        /// With a saved row that has no delivery, any delivery is rejected.
        /// </summary>
        public bool IsDeliveryMatching
        {
            get
            {
                // The rule applies only when the row has a delivery and the model is customer
                // related. In every other case the delivery matches.
                if (Model.Entity.Delivery != null && Model.IsCustomerRelated)
                {
                    // The rule Ids come from the application settings. A customer whose admission
                    // rule is the configured no-rules Id skips every check below.
                    if (Model.Entity.ProductTransaction?.Customer?.OrderAdmissionId
                        != AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.OrderAdmissionRules:NoRules"))
                    {
                        // Here the first saved row is the first row whose IsNew is false. Its
                        // delivery is the reference that every later delivery is compared with.
                        if (Model.Entity.ProductTransaction?.ProductTransactionRows?
                            .FirstOrDefault(x => !x.IsNew)?.Delivery != null)
                        {
                            // Under the same-order rule, the new delivery must belong to the same
                            // sales order as the reference delivery. For example, sales orders 40
                            // and 41 fail the check.
                            if (Model.Entity.ProductTransaction.Customer.OrderAdmissionId
                                == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.OrderAdmissionRules:SameOrder"))
                            {
                                if (Model.Entity.ProductTransaction?.ProductTransactionRows?
                                    .FirstOrDefault(x => !x.IsNew)?.Delivery.SalesOrderRow.SalesOrderId
                                    != Model.Entity.Delivery.SalesOrderRow.SalesOrderId)
                                {
                                    return false;
                                }
                            }
                            else if (Model.Entity.ProductTransaction.Customer.OrderAdmissionId
                                     == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.OrderAdmissionRules:SameCustomerReference"))
                            {
                                // The reference to compare is taken from the first non-empty of
                                // three sources: the delivery's own reference, then the sales
                                // order row's, then the order's.
                                var handlerOutboundDeliveryClassCustomerReference = Model.Entity.ProductTransaction?.ProductTransactionRows?
                                    .FirstOrDefault(x => !x.IsNew)?.Delivery.CustomerReference != ""
                                    ? Model.Entity.ProductTransaction?.ProductTransactionRows?
                                        .FirstOrDefault(x => !x.IsNew)?.Delivery.CustomerReference
                                    : Model.Entity.ProductTransaction?.ProductTransactionRows?
                                          .FirstOrDefault(x => !x.IsNew)?.Delivery.SalesOrderRow.CustomerReference != ""
                                        ? Model.Entity.ProductTransaction?.ProductTransactionRows?
                                            .FirstOrDefault(x => !x.IsNew)?.Delivery.SalesOrderRow.CustomerReference
                                        : Model.Entity.ProductTransaction?.ProductTransactionRows?
                                              .FirstOrDefault(x => !x.IsNew)?.Delivery.SalesOrderRow.Order.CustomerReference != ""
                                            ? Model.Entity.ProductTransaction?.ProductTransactionRows?
                                                .FirstOrDefault(x => !x.IsNew)?.Delivery.SalesOrderRow.Order.CustomerReference
                                            : "";
                                // The delivery is rejected only when none of its three references
                                // equals the chosen reference. For example, a reference "A" on the
                                // delivery's order passes even if the delivery's own reference is
                                // empty.
                                if (Model.Entity.Delivery.CustomerReference != handlerOutboundDeliveryClassCustomerReference &&
                                    Model.Entity.Delivery.SalesOrderRow.CustomerReference != handlerOutboundDeliveryClassCustomerReference &&
                                    Model.Entity.Delivery.SalesOrderRow.Order.CustomerReference != handlerOutboundDeliveryClassCustomerReference)
                                {
                                    return false;
                                }
                            }
                        }
                        else if (Model.Entity.ProductTransaction?.ProductTransactionRows?
                                 .FirstOrDefault(x => !x.IsNew) != null)
                        {
                            return false;
                        }
                    }
                }

                return true;
            }
        }

        /// <summary>
        /// The customer is loaded fresh on each read. The text explains the admission rule that
        /// IsDeliveryMatching applies.
        /// </summary>
        public string NotDeliveryMatchingTooltip
        {
            get
            {
                Customer customer = null;
                // Without a customer Id, no lookup is made and the tooltip is empty.
                if (!Model.Entity.ProductTransaction.CustomerId.IsNullOrZero())
                {
                    using (var databaseContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        customer = databaseContext.Customers.AsNoTracking().FirstOrDefault(x => x.Id == Model.Entity.ProductTransaction.CustomerId);
                    }
                }

                if (customer != null
                    && customer.OrderAdmissionId
                    == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.OrderAdmissionRules:SameOrder"))
                {
                    // The general alert label is used as a format string, and the rule-specific
                    // label is inserted as its argument.
                    return string.Format(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.DeliveryAlert.Label"),
                        App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.DeliveryAlertSameOrder.Label"));
                }
                else if (customer != null
                         && customer.OrderAdmissionId
                         == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.OrderAdmissionRules:SameCustomerReference"))
                {
                    return string.Format(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.DeliveryAlert.Label"),
                        App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.DeliveryAlertSameCustomerReference.Label"));
                }
                else
                {
                    // Customers under any other rule, or with no customer, get an empty tooltip.
                    return "";
                }
            }
        }

        /// <summary>
        /// A row matches when the product's first non-deleted BOM and the first saved row's BOM
        /// either both have type 1 or neither does.
        /// </summary>
        public bool IsBomProductMatching
        {
            get
            {
                // The transaction is read again from the database on every get, so rows saved by
                // another path are taken into account.
                using (var databaseContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    databaseContext.Configuration.LazyLoadingEnabled = false;
                    // First throws when no transaction with that Id is stored. The three includes
                    // load each row's product and BOMs, because lazy loading is off.
                    var productTransaction = databaseContext.ProductTransactions
                        .Include(nameof(ProductTransaction.ProductTransactionRows))
                        .Include($"{nameof(ProductTransaction.ProductTransactionRows)}.{nameof(ProductTransactionRow.Product)}")
                        .Include($"{nameof(ProductTransaction.ProductTransactionRows)}.{nameof(ProductTransactionRow.Product)}.{nameof(ProductTransactionRow.Product.Boms)}")
                        .AsNoTracking().First(x => x.Id == Model.Entity.ProductTransactionId);
                    // The check is skipped, and so passes, until the transaction has a saved row
                    // (Id not 0 and not deleted) and this row has a product.
                    if (productTransaction.ProductTransactionRows.Any(x => x.Id != 0 && !x.IsDeleted) && Model.Entity.ProductId != 0)
                    {
                        // Only the first non-deleted BOM of each product is compared. Any other
                        // BOMs do not affect the result.
                        var productTransactionBom = productTransaction.ProductTransactionRows.First(x => x.Id != 0 && !x.IsDeleted).Product.Boms.FirstOrDefault(xx => !xx.IsDeleted);
                        var handlerProductBom = databaseContext.Products.Include(nameof(Product.Boms)).AsNoTracking().First(x => x.Id == Model.Entity.ProductId).Boms.FirstOrDefault(xx => !xx.IsDeleted);

                        // This is the first of two symmetric checks. For example, a first row with
                        // a sheet BOM and a new product with no BOM returns false, while two
                        // products that both lack a sheet BOM pass.
                        if (productTransactionBom != null && productTransactionBom.Type == (int)BomType.SHEET)
                        {
                            if (handlerProductBom == null || (handlerProductBom != null && handlerProductBom.Type != (int)BomType.SHEET))
                            {
                                return false;
                            }
                        }

                        // The mirror case: a sheet product cannot be added after a first row whose
                        // product is not a sheet.
                        if (handlerProductBom != null && handlerProductBom.Type == (int)BomType.SHEET)
                        {
                            if (productTransactionBom == null || (productTransactionBom != null && productTransactionBom.Type != (int)BomType.SHEET))
                            {
                                return false;
                            }
                        }
                    }
                }

                return true;
            }
        }

        /// <summary>
        /// Both entities are read on every get from a short-lived context. A row with no delivery,
        /// or a delivery with no transaction type, always matches.
        /// </summary>
        public bool IsDeliveryTransactionTypeMatching
        {
            get
            {
                Delivery delivery;
                ProductTransaction productTransaction;
                using (var databaseContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    databaseContext.Configuration.LazyLoadingEnabled = false;
                    delivery = databaseContext.Deliveries.AsNoTracking().FirstOrDefault(x => x.Id == Model.Entity.DeliveryId);
                    // First throws when the transaction is not stored, and this happens even when
                    // the row has no delivery.
                    productTransaction = databaseContext.ProductTransactions.AsNoTracking().First(x => x.Id == Model.Entity.ProductTransactionId);
                }
                if (delivery != null && delivery.TransactionTypeId != null)
                {
                    // For example, a delivery with transaction type 4 matches only a transaction
                    // of type 4.
                    if (productTransaction.TransactionTypeId == delivery.TransactionTypeId)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }

                return true;
            }
        }

        /// <summary>
        /// A delivery's destination must equal the transaction's destination once the transaction
        /// has saved rows. With no saved rows, any destination is accepted.
        /// </summary>
        public bool IsDeliveryDestintionMatching
        {
            get
            {
                Delivery delivery;
                ProductTransaction productTransaction;
                using (var databaseContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    databaseContext.Configuration.LazyLoadingEnabled = false;
                    delivery = databaseContext.Deliveries.Where(x => x.Id == Model.Entity.DeliveryId).AsNoTracking().FirstOrDefault();
                    // The rows are included because lazy loading is off and the Any checks below
                    // need them.
                    productTransaction = databaseContext.ProductTransactions.Where(x => x.Id == Model.Entity.ProductTransactionId).Include(x => x.ProductTransactionRows).AsNoTracking().First();
                }

                if (delivery != null)
                {
                    // Here "saved" means not new and not deleted. This differs slightly from the
                    // Id-based test in IsBomProductMatching.
                    if (productTransaction.ProductTransactionRows.Any(x => !x.IsNew && !x.IsDeleted))
                    {
                        if (delivery != null)
                        {
                            if (productTransaction.ProductTransactionRows.Any(x => !x.IsNew && !x.IsDeleted))
                            {
                                // For example, transaction destination 7 and delivery destination
                                // 9 return false. When both are null, they compare equal and the
                                // check passes.
                                return productTransaction.DestinationId
                                       == delivery.DestinationId;
                            }
                        }

                        return false;
                    }
                }

                return true;
            }
        }

        #endregion Shortcuts

        /// <summary>
        /// The dialog is closed on the UI thread before the rollback starts, so the user is not
        /// kept waiting while entries are reverted.
        /// </summary>
        public override async Task CancelAsync()
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                CloseDialog();
            });

            // Cancel rolls back every pending change in the shared application context, not only
            // those for this row. Modified entries get their original values back, added entries
            // are detached, and deleted entries are restored.
            ICollection<DbEntityEntry> dbEntityEntries = App.DatabaseContext.ChangeTracker.Entries().Where(x => x.State != EntityState.Unchanged).ToList();
            foreach (var dbEntityEntryItem in dbEntityEntries)
            {
                switch (dbEntityEntryItem.State)
                {
                    case EntityState.Modified:
                        // The original values are copied back before the state changes. The entry
                        // ends Unchanged and holds the values it had when it was loaded.
                        dbEntityEntryItem.CurrentValues.SetValues(dbEntityEntryItem.OriginalValues);
                        dbEntityEntryItem.State = EntityState.Unchanged;
                        continue;

                    case EntityState.Added:
                        // Detaching an added entry removes it from the context, so the next
                        // SaveChanges does not insert it.
                        dbEntityEntryItem.State = EntityState.Detached;
                        continue;

                    case EntityState.Deleted:
                        {
                            // A deleted entry is returned to Unchanged, which restores it without
                            // touching its values.
                            dbEntityEntryItem.State = EntityState.Unchanged;
                            continue;
                        }
                }
            }
            (SourceEditableListViewModel as ProductTransactionRowsEditableListViewModel).Model.IsAdding = false;
        }

        public override bool CanSave()
        {
            // The certification warning is refreshed each time the command system polls CanSave.
            Model.NotifyPropertyChanged(nameof(Model.CertificationWarning));

            // Each matching property opens its own database context. A single CanSave call can
            // therefore run several queries, and the failure branch runs them again.
            if (Model.Validate() && !OrderAlertFlag
                                 && IsDeliveryDestintionMatching
                                 && IsBomProductMatching
                                 && IsDeliveryMatching
                                 && IsDeliveryTransactionTypeMatching
                                 && Model.IsCategoryMatchingTransactionType)
            {
                if (Model.IsUdcHandled)
                {
                    // For pallet-handled (UDC) rows, saving is allowed only when the pallets
                    // selected add up exactly to the main quantity.
                    return Model.TotalPalletQuantity == Model.Entity.MainQuantity;
                }
                // Rows that are not pallet-handled need no quantity check beyond validation and
                // the matching rules.
                return true;
            }
            else
            {
                // Each failing check raises its own notification here, so the view can show the
                // matching alert.
                if (!IsDeliveryDestintionMatching)
                {
                    NotifyPropertyChanged(nameof(IsDeliveryDestintionMatching));
                }
                if (!IsBomProductMatching)
                {
                    NotifyPropertyChanged(nameof(IsBomProductMatching));
                }
                if (!IsDeliveryMatching)
                {
                    NotifyPropertyChanged(nameof(IsDeliveryMatching));
                }
                if (!IsDeliveryTransactionTypeMatching)
                {
                    NotifyPropertyChanged(nameof(IsDeliveryTransactionTypeMatching));
                }
                if (!Model.IsCategoryMatchingTransactionType)
                {
                    Model.NotifyPropertyChanged(nameof(Model.IsCategoryMatchingTransactionType));
                }
                return false;
            }
        }

        /// <summary>
        /// Only new rows take the full path, which covers pallets, charges, numbering, follow-up
        /// deliveries and two saves. An existing row is saved as is.
        /// </summary>
        public override async Task<bool> SaveAsync()
        {
            // This value is never changed, so each charge row below receives an invoice quantity
            // of 1.
            var row = 1;
            // Any exception from the steps below reaches the catch block, which restores the
            // events and list flags and shows the error message.
            try
            {
                // Existing rows skip every side effect and only flush the shared context.
                if (Model.Entity.IsNew)
                {
                    // The wait cursor stays until either the success path or the catch block
                    // clears it.
                    Mouse.OverrideCursor = Cursors.Wait;
                    (SourceEditableListViewModel as ProductTransactionRowsEditableListViewModel).IsSavingRow = true;
                    (SourceEditableListViewModel as ProductTransactionRowsEditableListViewModel).AddCommand.RaiseCanExecuteChanged();
                    // The dialog is closed before any database work starts, and the catch block
                    // does not reopen it.
                    Application.Current.Dispatcher.Invoke(() => { CloseDialog(); });

                    // The unchecked new pallet rows are captured before the list is pruned below,
                    // because only this captured list can still name the entities to remove from
                    // the context.
                    var outboundProductTransactionRowPalletForRemovalList = new List<ProductTransactionRowPalletModel>(Model.OutboundProductTransactionRowPalletsEditableListViewModel.ModelsList.Where(
                        x => !x.IsChecked
                        && x.Entity.IsNew));
                    // A linked production order row takes this row's closed state. Its navigation
                    // is loaded from the shared context when it is missing, and First throws if
                    // the Id no longer exists.
                    if (Model.Entity.ProductionOrderRowId != null)
                    {
                        if (Model.Entity.ProductionOrderRow == null)
                        {
                            Model.Entity.ProductionOrderRow =
                                App.DatabaseContext.ProductionOrderRows.Where(x => x.Id == Model.Entity.ProductionOrderRowId).First();
                        }

                        Model.Entity.ProductionOrderRow.IsClosed = Model.Entity.IsClosed;
                    }

                    // The delivery is loaded the same way when it is missing, so that its sales
                    // order row and destination can be updated in the shared context.
                    if (Model.Entity.DeliveryId != null)
                    {
                        if (Model.Entity.Delivery == null)
                        {
                            Model.Entity.Delivery = App.DatabaseContext.Deliveries.Where(x => x.Id == Model.Entity.DeliveryId).First();
                        }

                        // The transaction's destination is aligned with the delivery's
                        // destination, consistent with IsDeliveryDestintionMatching.
                        if (Model.Entity.ProductTransaction.DestinationId !=
                            Model.Entity.Delivery.DestinationId)
                        {
                            Model.Entity.ProductTransaction.DestinationId = Model.Entity.Delivery.DestinationId;
                        }

                        // The sales order row's closed state follows this row, so closing the row
                        // closes the order line.
                        Model.Entity.Delivery.SalesOrderRow.IsClosed = Model.Entity.IsClosed;
                    }

                    // ToList takes a snapshot first, so removing items does not modify the
                    // sequence being enumerated. After this loop, only checked pallets are left in
                    // the list.
                    foreach (var outboundProductTransactionRowPallet in Model.OutboundProductTransactionRowPalletsEditableListViewModel.ModelsList.Where(x => !x.IsChecked).ToList())
                    {
                        Model.OutboundProductTransactionRowPalletsEditableListViewModel.ModelsList.Remove(outboundProductTransactionRowPallet);
                    }

                    // Failures while removing these pallets are swallowed, so a pallet not tracked
                    // by the context does not abort the save.
                    try
                    {
                        App.DatabaseContext.ProductTransactionRowPallets.RemoveRange(
                            outboundProductTransactionRowPalletForRemovalList.Select(x => x.Entity));
                    }
                    catch { }

                    // In a transfer, each selected pallet is moved into the holder deposit.
                    // Otherwise the pallets are only bound to this row as its outbound row.
                    if (Model.IsTransfer)
                    {
                        // The holder deposit is read without tracking, only to find its default
                        // inbound location.
                        var holderDeposit = App.DatabaseContext.Deposits.Include(nameof(Deposit.DefaultInboundLocation)).AsNoTracking().
                            FirstOrDefault(x => x.Id == Model.Entity.ProductTransaction.HolderDepositId);
                        int depositLocationId = 0;
                        DepositLocation defaultDepositLocation = null;
                        // With no default inbound location, the first non-deleted location of the
                        // holder deposit is used. First throws if the deposit has none.
                        if (holderDeposit.DefaultInboundLocationId.IsNullOrZero())
                        {
                            defaultDepositLocation = App.DatabaseContext.DepositLocations.First(x => x.DepositId == holderDeposit.Id && !x.IsDeleted);
                            depositLocationId = defaultDepositLocation.Id;
                        }
                        else
                        {
                            // For example, a default inbound location of 12 places every
                            // transferred pallet in location 12.
                            depositLocationId = holderDeposit.DefaultInboundLocationId.GetValueOrDefault();
                            defaultDepositLocation = App.DatabaseContext.DepositLocations.First(x => x.Id == depositLocationId);
                        }

                        // When the source deposit is UDC-handled, transferred pallets are left
                        // without an outbound row and are not marked as downloaded. Otherwise they
                        // are bound to this row.
                        int? outboundProductTransactionRowId = !App.DatabaseContext.Deposits.First(x => x.Id == Model.Entity.ProductTransaction.DepositId).IsUdcHandled
                            ? (int?)Model.Entity.Id
                            : null;
                        // The same UDC test as the line above chooses the navigation value, so the
                        // Id and the navigation agree.
                        ProductTransactionRow outboundProductTransactionRow = App.DatabaseContext.Deposits.First(x => x.Id == Model.Entity.ProductTransaction.DepositId).IsUdcHandled
                            ? null
                            : Model.Entity;
                        // At this point the list holds only checked pallets, so every pallet that
                        // remains receives the new location.
                        foreach (var outboundPallet in Model.OutboundProductTransactionRowPalletsEditableListViewModel.ModelsList)
                        {
                            // HasBeenDownloaded is the inverse of the source deposit's UDC flag.
                            // The deposit is queried once per pallet.
                            outboundPallet.Entity.Pallet.HasBeenDownloaded = !App.DatabaseContext.Deposits.First(x => x.Id == Model.Entity.ProductTransaction.DepositId).IsUdcHandled;
                            outboundPallet.Entity.Pallet.DepositLocation = defaultDepositLocation;
                            outboundPallet.Entity.Pallet.DepositLocationId = depositLocationId;
                            outboundPallet.Entity.Pallet.OutboundProductTransactionRow = outboundProductTransactionRow;
                            outboundPallet.Entity.Pallet.OutboundProductTransactionRowId = outboundProductTransactionRowId;
                        }
                    }
                    else
                    {
                        // For a new row, the Id is still 0 here. Setting the navigation as well
                        // lets Entity Framework fill in the foreign key when the row is inserted.
                        foreach (var outboundPallet in Model.OutboundProductTransactionRowPalletsEditableListViewModel.ModelsList)
                        {
                            outboundPallet.Entity.Pallet.OutboundProductTransactionRow = Model.Entity;
                            outboundPallet.Entity.Pallet.OutboundProductTransactionRowId = Model.Entity.Id;
                        }
                    }

                    // The row is added to the list before the charge rows, so it is numbered ahead
                    // of them.
                    SourceEditableListViewModel.ModelsList.Add(Model);

                    if (Model.Entity.DeliveryId != null)
                    {
                        // The pallet product type Id comes from the settings. Only charges whose
                        // product material has this type are turned into rows.
                        int productTypeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupProductTypes:Pallet");
                        // An advance charge becomes a row only when it is not deleted, not yet
                        // closed and has the transaction's type.
                        foreach (var advancePayment in Model.Entity.Delivery.SalesOrderRow.Charges.Where(x => !x.IsDeleted && x.IsAdvance && !x.IsClosed
                                     && x.TransactionTypeId == Model.Entity.ProductTransaction.TransactionTypeId && x.Product.ProductGroup.Material.ProductTypeId == productTypeId))
                        {
                            // BuildRow creates the charge row from the transaction and the charge.
                            // Main and alternative quantities are then fixed at one unit.
                            var chargeRow = new ProductTransactionRowModel(ChargeModel.BuildRow(Model.Entity.ProductTransaction, advancePayment, App.DatabaseContext));
                            chargeRow.Entity.MainQuantity = 1;
                            chargeRow.Entity.AlternativeQuantity = 1;
                            // The invoice quantity of a charge row takes the value of row, which
                            // is always 1 here.
                            chargeRow.Entity.InvoiceQuantity = row;
                            // The charge is closed together with the row, so it is billed only
                            // once.
                            advancePayment.IsClosed = Model.Entity.IsClosed;

                            // The charge row is added to both the shared context and the visible
                            // list, so it is saved with this row and renumbered below.
                            App.DatabaseContext.ProductTransactionRows.Add(chargeRow.Entity);
                            SourceEditableListViewModel.ModelsList.Add(chargeRow);
                        }

                        Model.Entity.Delivery.SalesOrderRow.IsClosed = Model.Entity.IsClosed;
                    }

                    // Row numbers are reassigned from 0 in list order, which now includes this row
                    // and any charge rows added above.
                    int i = 0;
                    foreach (var rowModel in SourceEditableListViewModel.ModelsList)
                    {
                        rowModel.Entity.RowNumber = i;
                        i += 1;
                    }

                    // Null discounts are zeroed before saving, so the stored discounts are numbers
                    // and not nulls.
                    Model.SetDiscountsToZeroIfNull();
                    // The pallet list is shown again for when this row is next displayed.
                    Model.IsPalletsListVisible = true;

                    // When the row ships part of a delivery, any quantity the sales order row
                    // still lacks becomes a new delivery.
                    if (!Model.Entity.DeliveryId.IsNullOrZero())
                    {
                        Delivery delivery = App.DatabaseContext.Deliveries.Where(x => x.Id == Model.Entity.DeliveryId).First();
                        // The deliveries and their rows are included, so the delivered total below
                        // can be summed in memory.
                        var salesOrderRow = App.DatabaseContext.SalesOrderRows.Where(x => x.Id == delivery.SalesOrderRowId).Include(nameof(SalesOrderRow.Deliveries)).Include($"{nameof(SalesOrderRow.Deliveries)}.{nameof(Delivery.ProductTransactionRows)}").First();
                        var salesOrderRowModel = new SalesOrderRowModel(salesOrderRow);
                        // The delivered total sums the main quantities of non-deleted rows across
                        // all non-deleted deliveries of the sales order row. It runs after this
                        // row has been added to the context, so this row's quantity is included
                        // once saved.
                        var deliveredTotalQuantity = salesOrderRow.Deliveries.Where(x => !x.IsDeleted).Select(x => x.ProductTransactionRows.Where(y => !y.IsDeleted).Select(k => k.MainQuantity).DefaultIfEmpty().Sum()).DefaultIfEmpty().Sum();

                        // The missing quantity is measured against the produced quantity or the
                        // ordered quantity, depending on the sales order row's settings. For
                        // example, 100 ordered minus 60 delivered leaves 40 on a follow-up
                        // delivery.
                        var missingQuantity = salesOrderRowModel.ShouldUseProducedQuantity
                            ? salesOrderRowModel.ProducedQuantity - deliveredTotalQuantity
                            : salesOrderRowModel.Entity.Quantity - deliveredTotalQuantity;

                        // For example, with 40 missing and the row not closed, a follow-up
                        // delivery is created. A closed row, or 0 or less missing, creates none.
                        if (missingQuantity > 0 && !Model.Entity.IsClosed)
                        {
                            // The follow-up delivery is saved on a separate context immediately,
                            // so it is persisted even if the later save of the main context fails.
                            using (var databaseContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                            {
                                // The new delivery copies the original delivery's references,
                                // dates, destination, plant, deposit and type. Convert.ToInt32
                                // rounds half to even, so 40.5 missing becomes 40 and 41.5 becomes
                                // 42.
                                var handlerDelivery = new Delivery()
                                {
                                    CustomerReference = delivery.CustomerReference,
                                    CustomerReferenceRow = delivery.CustomerReferenceRow,
                                    CustomerReferenceDate = delivery.CustomerReferenceDate,
                                    DeliveryModeId = delivery.DeliveryModeId,
                                    ShippingQuantity = Convert.ToInt32(missingQuantity),
                                    Sequence = delivery.Sequence,
                                    SalesOrderRowId = delivery.SalesOrderRowId,
                                    ShippingDate = delivery.ShippingDate,
                                    OriginalDate = delivery.OriginalDate,
                                    DestinationId = delivery.DestinationId,
                                    ProductionOrderRowId = delivery.ProductionOrderRowId,
                                    PlantId = delivery.PlantId,
                                    DepositId = delivery.DepositId,
                                    TransactionTypeId = delivery.TransactionTypeId
                                };
                                // In this customisation the remainder is the delivery's shipping
                                // quantity minus this row's main quantity. No delivery is created
                                // when that remainder is 0.
                                if (CustomizedCode.IsWELVIVIO())
                                {
                                    handlerDelivery.ShippingQuantity = Convert.ToInt32(delivery.ShippingQuantity - Model.Entity.MainQuantity);
                                }

                                // Without the customisation, every follow-up delivery built here
                                // is saved. With it, the delivery is saved only when the remainder
                                // is not 0.
                                if (!CustomizedCode.IsWELVIVIO() || (CustomizedCode.IsWELVIVIO() && !((int?)handlerDelivery.ShippingQuantity).IsNullOrZero()))
                                {
                                    databaseContext.Deliveries.Add(handlerDelivery);
                                    databaseContext.SaveChanges();
                                }
                            }
                        }
                    }

                    // Change events are unhooked before saving, so values written during and after
                    // the save do not set off unit conversion.
                    Model.UnsetPropertyChangedEvents();
                    // The first save inserts the row, the pallets and the charge rows, and so
                    // assigns the database Ids that the steps below use.
                    App.DatabaseContext.SaveChanges();

                    // The UDC number is copied from the model after the first save, and the second
                    // save persists it.
                    if (Model.IsUdcHandled)
                    {
                        Model.Entity.UdcNumber = Model.ModelUdcNumber.GetValueOrDefault();
                    }

                    // Transformation pallets that have no inbound row yet are bound to this row,
                    // which now has a real Id. ToList snapshots the list before the entities
                    // change.
                    foreach (var transformationPallet in Model.TransformationProductTransactionRowPalletsEditableListViewModel.ModelsList.Where(
                        x => x.Entity.Pallet != null && !x.Entity.Pallet.InboundProductTransactionRowId.HasValue).ToList())
                    {
                        transformationPallet.Entity.Pallet.InboundProductTransactionRow = Model.Entity;
                        transformationPallet.Entity.Pallet.InboundProductTransactionRowId = Model.Entity.Id;
                    }

                    // Pallets with an empty SSCC get one built from their Id. This only works
                    // after the first SaveChanges, because the database assigns the Ids.
                    foreach (var pallet in App.DatabaseContext.Pallets.Where(x => x.Sscc == ""))
                    {
                        // The barcode is set to the same value as the SSCC.
                        pallet.Sscc = Component.BuildSscc(pallet.Id);
                        pallet.Barcode = pallet.Sscc;
                    }

                    // The second save persists the SSCCs, the UDC number and the transformation
                    // pallet links that need the row's Id.
                    await App.DatabaseContext.SaveChangesAsync();

                    // The change events removed before the save are restored, so edits after
                    // saving convert units again.
                    Model.SetPropertyChangedEvents();
                    (SourceEditableListViewModel as ProductTransactionRowsEditableListViewModel).Model.IsAdding = false;
                    (SourceEditableListViewModel as ProductTransactionRowsEditableListViewModel).IsSavingRow = false;
                    (SourceEditableListViewModel as ProductTransactionRowsEditableListViewModel).AddCommand.RaiseCanExecuteChanged();
                    // The success message is queued on the UI thread, because SaveAsync can resume
                    // on another thread after the await.
                    Application.Current.Dispatcher.Invoke(() => { MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey("Default.Messages.SaveSuccess.Snackbar", "")); });
                    Mouse.OverrideCursor = null;
                    return true;
                }
                else
                {
                    // Edits to an existing row are already tracked by the shared context, so
                    // saving it is enough.
                    await App.DatabaseContext.SaveChangesAsync();
                    return true;
                }
            }
            catch (Exception e)
            {
                // The error is written to the console only. The model's events and the list's
                // saving flag are restored, but IsAdding is left as it was.
                Console.WriteLine(e);
                Model.SetPropertyChangedEvents();
                (SourceEditableListViewModel as ProductTransactionRowsEditableListViewModel).IsSavingRow = false;
                (SourceEditableListViewModel as ProductTransactionRowsEditableListViewModel).AddCommand.RaiseCanExecuteChanged();
                Application.Current.Dispatcher.Invoke(() =>
                {
                    MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", ""));
                });
                Mouse.OverrideCursor = null;
                return false;
            }
        }

        /// <summary>
        /// Opens a modal notes window over this dialog. It works on the shared context's note
        /// usages and notes, so the notes are saved with the context.
        /// </summary>
        public override void OpenNotes()
        {
            var notesViewModel = new NotesViewModel<ProductTransactionRow, ProductTransactionRowModel>(
                App.DatabaseContext.NoteUsages, App.DatabaseContext.Notes, Model);
            var notesWindow = new NotesWindow(notesViewModel);

            WindowsManager.OpenWindowDialog(notesWindow, Window, App.Resources.GetByKey("Default.Tooltips.Notes.Text"));
        }

        #region Commands

        /// <summary>
        /// Created on first use. It toggles the pallet list through ShowPalletsList.
        /// </summary>
        public DelegateCommand ShowPalletsListCommand
        {
            get
            {
                return _showPalletsListCommand ??
                       (_showPalletsListCommand = new DelegateCommand(param =>
                       {
                           ShowPalletsList();
                       }));
            }
        }

        /// <summary>
        /// Created on first use. The command parameter selects the view mode by text.
        /// </summary>
        public DelegateCommand SelectPalletsViewModeCommand
        {
            get
            {
                return _selectPalletsViewModeCommand ??
                       (_selectPalletsViewModeCommand = new DelegateCommand(param =>
                       {
                           SelectPalletsViewMode(param);
                       }));
            }
        }

        private int? _productGroupId;
        /// <summary>
        /// Choosing a group that differs from the selected product's group clears the product. The
        /// text filter is saved and restored around the reset, so the search keeps what the user
        /// typed.
        /// </summary>
        public int? ProductGroupId
        {
            get { return _productGroupId; }
            set
            {
                // The new value is stored before the check, because the search list's filter
                // lambda reads ProductGroupId when Filter runs.
                _productGroupId = value;
                if (ProductsSearchListViewModel.SelectedModel != null && _productGroupId.HasValue && _productGroupId != ProductsSearchListViewModel.SelectedModel.Entity.ProductGroupId)
                {
                    var handlerFilterString = ProductsSearchListViewModel.FilterViewModel.MixedFilterString;
                    // Clearing the selection also clears the row's product. The selection handler
                    // ignores a null model, so the group is not overwritten.
                    ProductsSearchListViewModel.SelectedModel = null;
                    Model.Entity.ProductId = 0;
                    ProductsSearchListViewModel.FilterViewModel.MixedFilterString = handlerFilterString;
                    // The refilter now uses the new group through the default where expression.
                    ProductsSearchListViewModel.Filter(true);
                }

                NotifyPropertyChanged(nameof(ProductGroupId));
            }
        }

        private ProductsSearchListViewModel _productsSearchListViewModel;

        /// <summary>
        /// Created on first read with the row's current product preselected.
        /// </summary>
        public ProductsSearchListViewModel ProductsSearchListViewModel
        {
            get
            {
                if (_productsSearchListViewModel == null)
                {
                    // The search list's Window is the dialog's window, so its popups are owned by
                    // it.
                    _productsSearchListViewModel = new ProductsSearchListViewModel(Model.Entity.ProductId, Window);
                    // A null or 0 group means no group filter. The lambda reads ProductGroupId
                    // each time it is evaluated, so a later group change takes effect.
                    _productsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x =>
                        ProductGroupId == 0 || ProductGroupId == null || x.ProductGroupId == ProductGroupId);
                    // Selecting a product copies its group into ProductGroupId. That group equals
                    // the product's own group, so the setter does not clear the product.
                    _productsSearchListViewModel.OnSelectedModelChanged += productModel =>
                    {
                        if (productModel != null)
                        {
                            ProductGroupId = productModel.Entity.ProductGroupId;
                        }
                    };
                }

                return _productsSearchListViewModel;
            }
        }

        /// <summary>
        /// The product cannot be changed once pallets, a purchase order row or a delivery are
        /// linked, because those links supply the product.
        /// </summary>
        public bool IsProductsSearchListReadOnly
        {
            get
            {
                if (!Model.AreThereRelatedPallets && !Model.Entity.PurchaseOrderRowId.HasValue && !Model.Entity.DeliveryId.HasValue)
                {
                    return false;
                }

                return true;
            }
        }

        private ProductsSearchListViewModel _linkedProductsSearchListViewModel;

        /// <summary>
        /// Created on first read with the linked product, or 0 when there is none, preselected. The
        /// setter replaces the list and notifies the view.
        /// </summary>
        public ProductsSearchListViewModel LinkedProductsSearchListViewModel
        {
            get
            {
                if (_linkedProductsSearchListViewModel == null)
                {
                    _linkedProductsSearchListViewModel = new ProductsSearchListViewModel(Model.Entity.LinkedProductId.GetValueOrDefault(), Window);

                    // Changing the group in the filter refilters this list through the handler
                    // below.
                    _linkedProductsSearchListViewModel.FilterViewModel.FilterModel.Entity.PropertyChanged += _onLinkedProductPropertyChanged;
                }

                return _linkedProductsSearchListViewModel;
            }
            set { _linkedProductsSearchListViewModel = value; NotifyPropertyChanged(nameof(LinkedProductsSearchListViewModel)); }
        }

        /// <summary>
        /// Only group changes trigger a refilter. Other filter fields are ignored here.
        /// </summary>
        private void _onLinkedProductPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(Product.ProductGroupId))
            {
                LinkedProductsSearchListViewModel.Filter();
            }
        }

        private PurchaseOrderRowsSearchListViewModel _purchaseOrderRowsSearchListViewModel;
        /// <summary>
        /// Created on first read. The filter starts preset to the transaction's supplier, or 0 when
        /// there is none.
        /// </summary>
        public PurchaseOrderRowsSearchListViewModel PurchaseOrderRowsSearchListViewModel
        {
            get
            {
                if (_purchaseOrderRowsSearchListViewModel == null)
                {
                    _purchaseOrderRowsSearchListViewModel = new PurchaseOrderRowsSearchListViewModel(Window);
                    _purchaseOrderRowsSearchListViewModel.FilterViewModel.FilterModel.Entity.PurchaseOrder = new PurchaseOrder { SupplierId = Model.Entity.ProductTransaction.SupplierId.GetValueOrDefault() };
                    // IsClosed != true keeps rows whose closed flag is false or null, and hides
                    // only rows marked as closed.
                    _purchaseOrderRowsSearchListViewModel.Paginator.QueryBuilder.WhereExpressions.Add(x => x.IsClosed != true);
                }

                return _purchaseOrderRowsSearchListViewModel;
            }
        }

        /// <summary>
        /// Returns true only when both the payment method and the deadline of the purchase order
        /// equal those of the transaction. Any single difference returns false.
        /// </summary>
        public bool PurchaseOrderRowPaymentMethodAlert
        {
            get
            {
                if (Model.Entity.PurchaseOrderRow.PurchaseOrder.PaymentMethodId == Model.Entity.ProductTransaction.PaymentMethodId
                    && Model.Entity.PurchaseOrderRow.PurchaseOrder.DeadlineId == Model.Entity.ProductTransaction.DeadlineId)
                {
                    return true;
                }

                return false;
            }
        }

        private ProductionOrderRowsSearchListViewModel _productionOrderRowsSearchListViewModel;
        /// <summary>
        /// Created on first read. When the stored transaction has a customer, only production order
        /// rows of that customer's orders are offered.
        /// </summary>
        public ProductionOrderRowsSearchListViewModel ProductionOrderRowsSearchListViewModel
        {
            get
            {
                if (_productionOrderRowsSearchListViewModel == null)
                {
                    _productionOrderRowsSearchListViewModel = new ProductionOrderRowsSearchListViewModel(Window);
                    using (var databaseContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // The transaction is read from a short-lived context. Its customer Id is
                        // captured in the filter when this list is created, and is not read again
                        // later.
                        var productTransaction = databaseContext.ProductTransactions.Where(x => x.Id == Model.Entity.ProductTransactionId).AsNoTracking().FirstOrDefault();
                        if (productTransaction != null && !productTransaction.CustomerId.IsNullOrZero())
                        {
                            _productionOrderRowsSearchListViewModel.Paginator.QueryBuilder.WhereExpressions.Add(
                                x => x.Order.CustomerId == (productTransaction.CustomerId ?? 0));
                        }
                    }
                }

                return _productionOrderRowsSearchListViewModel;
            }
        }

        private DeliveriesSearchListViewModel _deliveriesSearchListViewModel;

        public DeliveriesSearchListViewModel DeliveriesSearchListViewModel
        {
            get
            {
                if (_deliveriesSearchListViewModel == null)
                {
                    _deliveriesSearchListViewModel = new DeliveriesSearchListViewModel(Window);
                    // Offered deliveries must have no transaction type or the transaction's own
                    // type. Apart from the row's current delivery, they must also be on an open
                    // sales order row and have no live transaction rows.
                    _deliveriesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(
                        x =>
                            (x.TransactionTypeId == null || (x.TransactionTypeId != null && x.TransactionTypeId == Model.Entity.ProductTransaction.TransactionTypeId))
                            && (x.Id == Model.Entity.DeliveryId ||
                                (!x.SalesOrderRow.IsClosed && !x.ProductTransactionRows.Any(xx => !xx.IsDeleted))));
                    // The customer filter is added on top of the default expression only when the
                    // stored transaction has a customer.
                    using (var databaseContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        var productTransaction = databaseContext.ProductTransactions.Where(x => x.Id == Model.Entity.ProductTransactionId).AsNoTracking().FirstOrDefault();
                        if (productTransaction != null && !productTransaction.CustomerId.IsNullOrZero())
                        {
                            // The customer Id is captured once, when the list is created. A later
                            // change of customer on the transaction does not update this filter.
                            _deliveriesSearchListViewModel.Paginator.QueryBuilder.WhereExpressions.Add(x => x.SalesOrderRow.Order.CustomerId == (productTransaction.CustomerId ?? 0));
                        }
                    }
                }

                return _deliveriesSearchListViewModel;
            }

            set
            {
                _deliveriesSearchListViewModel = value;
                NotifyPropertyChanged(nameof(DeliveriesSearchListViewModel));
            }
        }

        #endregion Commands

        /// <summary>
        /// Quantities and prices are zeroed before the handler is attached, so these writes do not
        /// trigger any conversion.
        /// </summary>
        public OutboundProductTransactionRowAddViewModel(IEditableListViewModel<ProductTransactionRowModel, ProductTransactionRow> editableListViewModel, ProductTransactionRowModel entityModel)
            : base(editableListViewModel, entityModel)
        {
            Model.Entity.MainQuantity = 0;
            Model.Entity.ValuePerUnit = 0;
            Model.Entity.AlternativeQuantity = 0;
            Model.AlternativeValuePerUnit = 0;
            Model.Entity.InvoiceQuantity = 0;
            Model.Entity.InvoiceValuePerUnit = 0;
            // The creation date is stamped with the local time when the dialog opens, not when the
            // row is saved.
            Model.Entity.CreationDate = DateTime.Now;

            // The handler is attached to both the model and the entity, because some watched
            // values, such as AlternativeValuePerUnit and AreThereRelatedPallets, live on the
            // model.
            Model.PropertyChanged += OnModelOrEntityPropertyChanged;
            Model.Entity.PropertyChanged += OnModelOrEntityPropertyChanged;

            // The model's own change events are set up after the handler is attached and the
            // fields are zeroed.
            Model.SetPropertyChangedEvents();
            Model.SetDiscountsToZeroIfNull();
            // The alignment flags start from the zeroed values, so the invoice fields follow the
            // first quantity and price edits.
            UpdateIsInvoiceQuantityAligned();
            UpdateIsInvoiceValuePerUnitAligned();

            // The pallet list starts in icon mode.
            Model.IsPalletsListIconsModeSelected = true;
        }

        /// <summary>
        /// Dispatches on the changed property name through independent branches. Lookups from
        /// linked records come first, and the unit conversion block runs last for every event that
        /// reaches it.
        /// </summary>
        private void OnModelOrEntityPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A purchase order row fills product, descriptions, dimensions, units, quantities,
            // prices and discounts from the row the user picked.
            if (e.PropertyName == nameof(Model.Entity.PurchaseOrderRowId))
            {
                if (!Model.Entity.PurchaseOrderRowId.IsNullOrZero())
                {
                    PurchaseOrderRow handlerPurchaseOrderRow;
                    using (var databaseContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // FirstOrDefault can return null, and the next lines read it without a
                        // null check.
                        handlerPurchaseOrderRow = databaseContext.PurchaseOrderRows.Where(x => x.Id == Model.Entity.PurchaseOrderRowId).AsNoTracking().Include(x => x.ProductionOrderRow).FirstOrDefault();
                    }

                    // The production order search list is enabled according to the transaction
                    // type, unless the purchase order row already names a production order row.
                    IsProductionOrderRowsSearchListEnabled = (SourceEditableListViewModel as ProductTransactionRowsEditableListViewModel).TransactionTypeModel.Entity.IsProductionOrderReference;
                    if (handlerPurchaseOrderRow.ProductionOrderRowId != null && handlerPurchaseOrderRow.ProductionOrderRowId != 0)
                    {
                        // Setting the production order row Id re-enters this handler through the
                        // production order row branch.
                        Model.Entity.ProductionOrderRowId = handlerPurchaseOrderRow.ProductionOrderRowId;
                        IsProductionOrderRowsSearchListEnabled = false;
                    }

                    ((ProductFilterModel)ProductsSearchListViewModel.FilterViewModel.FilterModel).ProductGroupId = null;
                    // ProductId is set before and again after SetSelectedModel. Selecting the
                    // model raises OnSelectedModelChanged, which sets ProductGroupId, and the
                    // ProductGroupId setter can reset ProductId to 0 when the group differs. The
                    // second assignment restores the purchase order row's product.
                    Model.Entity.ProductId = handlerPurchaseOrderRow.ProductId;
                    ProductsSearchListViewModel.SetSelectedModel(Model.Entity.ProductId);
                    Model.Entity.ProductId = handlerPurchaseOrderRow.ProductId;
                    // Certification, descriptions and dimensions are copied after the product, so
                    // they override what the product branch copied from the product.
                    Model.Entity.CertificationId = handlerPurchaseOrderRow.CertificationId;
                    Model.Entity.Description1 = handlerPurchaseOrderRow.Description1;
                    Model.Entity.Description2 = handlerPurchaseOrderRow.Description2;
                    Model.Entity.Description3 = handlerPurchaseOrderRow.Description3;
                    Model.Entity.Dimension1 = handlerPurchaseOrderRow.Dimension1;
                    Model.Entity.Dimension2 = handlerPurchaseOrderRow.Dimension2;
                    Model.Entity.Dimension3 = handlerPurchaseOrderRow.Dimension3;

                    // The handler is detached while measure units, quantities and prices are
                    // copied from the purchase order row. Otherwise each assignment would trigger
                    // unit conversion and overwrite the values just copied. It is reattached
                    // before the discounts are set.
                    Model.PropertyChanged -= OnModelOrEntityPropertyChanged;
                    Model.Entity.PropertyChanged -= OnModelOrEntityPropertyChanged;

                    Model.Entity.MainMeasureUnitId = handlerPurchaseOrderRow.MainMeasureUnitId;
                    Model.Entity.MainQuantity = handlerPurchaseOrderRow.MainQuantity;
                    Model.Entity.ValuePerUnit = handlerPurchaseOrderRow.ValuePerUnit;
                    Model.Entity.AlternativeMeasureUnitId = handlerPurchaseOrderRow.AlternativeMeasureUnitId;
                    Model.Entity.AlternativeQuantity = handlerPurchaseOrderRow.AlternativeQuantity;
                    // The alternative price is derived so the row total stays the same in both
                    // units. For example, 10 units at 3.00 with an alternative quantity of 20
                    // gives 10 × 3.00 / 20 = 1.50. When the alternative quantity is 0 the result
                    // is 0 instead of a division by zero.
                    Model.AlternativeValuePerUnit = Model.Entity.AlternativeQuantity != 0 ? (Model.Entity.ValuePerUnit * Model.Entity.MainQuantity) / Model.Entity.AlternativeQuantity : 0;
                    Model.Entity.InvoiceMeasureUnitId = handlerPurchaseOrderRow.InvoiceMeasureUnitId;
                    Model.Entity.InvoiceValuePerUnit = handlerPurchaseOrderRow.InvoiceValuePerUnit;
                    Model.Entity.InvoiceQuantity = handlerPurchaseOrderRow.InvoiceQuantity;

                    Model.PropertyChanged += OnModelOrEntityPropertyChanged;
                    Model.Entity.PropertyChanged += OnModelOrEntityPropertyChanged;
                    // Discount changes are not handled by the conversion block, so they are set
                    // after the handler is reattached.
                    Model.Entity.Discount1 = handlerPurchaseOrderRow.Discount1;
                    Model.Entity.Discount2 = handlerPurchaseOrderRow.Discount2;
                    // Raising "Entity" refreshes every binding on the row's entity at once.
                    Model.NotifyPropertyChanged("Entity");
                    // Alignment is recomputed here, because the conversion block did not run while
                    // the handler was detached.
                    UpdateIsInvoiceQuantityAligned();
                    UpdateIsInvoiceValuePerUnitAligned();
                }

                // The product list becomes read-only once a purchase order row is linked.
                NotifyPropertyChanged(nameof(IsProductsSearchListReadOnly));
            }

            // A production order row supplies the product and the discounts.
            if (e.PropertyName == nameof(Model.Entity.ProductionOrderRowId))
            {
                if (!Model.Entity.ProductionOrderRowId.IsNullOrZero())
                {
                    ProductionOrderRow handlerProductionOrderRow;
                    using (var databaseContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // The row is read from a short-lived context without AsNoTracking. The
                        // context is disposed right after the read.
                        handlerProductionOrderRow = databaseContext.ProductionOrderRows.Where(x => x.Id == Model.Entity.ProductionOrderRowId).FirstOrDefault();
                    }

                    // Clearing the group first removes the group filter, so the product can be
                    // selected whatever its group. The setter does nothing further with null.
                    ProductGroupId = null;
                    // Assigning ProductId raises the product branch of this handler, which reloads
                    // the product's data and zeroes the quantity and price.
                    Model.Entity.ProductId = handlerProductionOrderRow.ProductId;
                    ProductsSearchListViewModel.SetSelectedModel(Model.Entity.ProductId);
                    Model.Entity.Discount1 = handlerProductionOrderRow.Discount1;
                    Model.Entity.Discount2 = handlerProductionOrderRow.Discount2;
                    Model.NotifyPropertyChanged("Entity");
                }
            }

            // A delivery supplies the notes, product, descriptions, destination, certification,
            // quantity, price and units, and then checks the sales order terms.
            if (e.PropertyName == nameof(Model.Entity.DeliveryId))
            {
                if (!Model.Entity.DeliveryId.IsNullOrZero())
                {
                    Delivery handlerDelivery;
                    using (var databaseContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        databaseContext.Configuration.LazyLoadingEnabled = false;
                        // The sales order row is included because lazy loading is off and its
                        // product, price and unit are read below.
                        handlerDelivery = databaseContext.Deliveries.Where(x => x.Id == Model.Entity.DeliveryId).Include(nameof(Delivery.SalesOrderRow)).AsNoTracking().FirstOrDefault();
                    }

                    // Notes are copied before the product is set. The product branch does not
                    // touch notes.
                    GetNotesFromDelivery(handlerDelivery);
                    ProductGroupId = null;
                    // Setting the product triggers the product branch, which zeroes the quantity
                    // and price. The delivery's quantity and price are therefore written after it,
                    // and reversing that order would lose them.
                    Model.Entity.ProductId = handlerDelivery.SalesOrderRow.ProductId;
                    ProductsSearchListViewModel.SetSelectedModel(Model.Entity.ProductId);
                    SalesCatalogRow handlerSalesCatalogRow;
                    decimal handlerPrice = SalesCatalogRowHelper.GetSalesCatalogRowLotPrice(
                        Model.Entity.ProductTransaction.CustomerId.GetValueOrDefault(),
                        Model.Entity.ProductTransaction.DestinationId,
                        Model.Entity.ProductTransaction.CurrencyId.GetValueOrDefault(),
                        Model.Entity.ProductId,
                        handlerDelivery.ShippingQuantity,
                        out handlerSalesCatalogRow,
                        Model.Entity.ProductTransaction.DocumentDate,
                        Model.Entity.ProductTransaction.DocumentDate);
                    // When the catalog lookup returns a row, its three descriptions override the
                    // ones copied from the product.
                    if (handlerSalesCatalogRow != null)
                    {
                        Model.Entity.Description1 = handlerSalesCatalogRow.Description1;
                        Model.Entity.Description2 = handlerSalesCatalogRow.Description2;
                        Model.Entity.Description3 = handlerSalesCatalogRow.Description3;
                    }

                    // The transaction destination is moved to the delivery's destination only when
                    // no other row's delivery points elsewhere. The destination must also be
                    // registered for the customer; if it is not, First throws.
                    if (!handlerDelivery.DestinationId.IsNullOrZero() && handlerDelivery.DestinationId != Model.Entity.ProductTransaction.DestinationId && Model.Entity.ProductTransaction != null && !Model.Entity.ProductTransaction.ProductTransactionRows.Any(x => x.Delivery != null && x.Delivery.DestinationId != handlerDelivery.DestinationId))
                    {
                        CustomerDestination handlerCustomerDestination;
                        using (var databaseContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                        {
                            var handlerProductTransaction = databaseContext.ProductTransactions.Where(x => x.Id == Model.Entity.ProductTransactionId).AsNoTracking().
                                First();
                            // A transaction with no customer uses customer Id 0 in the destination
                            // lookup.
                            var customerId = handlerProductTransaction == null ? 0 : handlerProductTransaction.CustomerId ?? 0;
                            handlerCustomerDestination = databaseContext.CustomersDestinations.Where(x => !x.IsDeleted && x.CustomerId == customerId && x.DestinationId == handlerDelivery.DestinationId).AsNoTracking().First();
                        }

                        // The destination is moved only when the customer destination record has a
                        // non-zero Id.
                        if (!((int?)handlerCustomerDestination.Id).IsNullOrZero())
                        {
                            Model.Entity.ProductTransaction.DestinationId = handlerDelivery.DestinationId;
                        }
                    }

                    // The certification comes from the sales order row and replaces the one copied
                    // from the product.
                    Model.Entity.CertificationId = handlerDelivery.SalesOrderRow.CertificationId;
                    // This assignment re-enters the handler. Flag is clear, so the conversion
                    // block recomputes the alternative quantity from it.
                    Model.Entity.MainQuantity = handlerDelivery.ShippingQuantity;
                    // A delivery price of 0 or null falls back to the sales order row's price.
                    Model.Entity.ValuePerUnit = handlerDelivery.Price == 0 || handlerDelivery.Price == null ? handlerDelivery.SalesOrderRow.Price : handlerDelivery.Price;
                    // When the sales order row's unit is neither of the row's units, it replaces
                    // the alternative unit, and the unit list is rebuilt to offer only the two
                    // units.
                    if (handlerDelivery.SalesOrderRow.MeasureUnitId != Model.Entity.MainMeasureUnitId && handlerDelivery.SalesOrderRow.MeasureUnitId != Model.Entity.AlternativeMeasureUnitId)
                    {
                        Model.Entity.AlternativeMeasureUnitId = handlerDelivery.SalesOrderRow.MeasureUnitId;
                        MeasureUnitsEditableListViewModel = new MeasureUnitsEditableListViewModel();
                        MeasureUnitsEditableListViewModel.Paginator.QueryBuilder.WhereExpressions.Add(x => x.Id == Model.Entity.MainMeasureUnitId || x.Id == Model.Entity.AlternativeMeasureUnitId);
                        MeasureUnitsEditableListViewModel.BuildListAsync(MeasureUnitsEditableListViewModel.ModelBuilder);
                    }
                    // The invoice is expressed in the sales order row's unit, or in the main unit
                    // when that unit is 0.
                    Model.Entity.InvoiceMeasureUnitId = ((int?)handlerDelivery.SalesOrderRow.MeasureUnitId).IsNullOrZero() ? Model.Entity.MainMeasureUnitId : handlerDelivery.SalesOrderRow.MeasureUnitId;

                    // The sales order row's terms are copied onto the transaction or compared with
                    // it, as CheckSalesOrderRow describes.
                    CheckSalesOrderRow(handlerDelivery);
                    Model.NotifyPropertyChanged("Entity");
                    // Both matching checks depend on the delivery, so they are refreshed for the
                    // view.
                    NotifyPropertyChanged(nameof(IsDeliveryMatching));
                    NotifyPropertyChanged(nameof(IsDeliveryTransactionTypeMatching));
                    UpdateIsInvoiceQuantityAligned();
                    UpdateIsInvoiceValuePerUnitAligned();
                }

                // Reading InvoiceMeasureUnits rebuilds the list, so this notification makes the
                // view pick up units changed by the delivery.
                NotifyPropertyChanged(nameof(InvoiceMeasureUnits));
                NotifyPropertyChanged(nameof(IsProductsSearchListReadOnly));
            }

            // A product choice reloads the product and copies its descriptive, tax and unit data
            // onto the row. A ProductId of 0 leaves the row unchanged.
            if (e.PropertyName == nameof(Model.Entity.ProductId))
            {
                if (Model.Entity.ProductId != 0)
                {
                    // The product is loaded into the shared context together with its group.
                    // FirstOrDefault returns null when the Id is unknown, and the next lines read
                    // it without a check.
                    Model.Entity.Product = App.DatabaseContext.Products.Include(x => x.ProductGroup).Where(x => x.Id == Model.Entity.ProductId).FirstOrDefault();
                    MeasureUnitsEditableListViewModel = new MeasureUnitsEditableListViewModel();
                    // The unit list filter reads the product's units when the query runs, so it
                    // offers only the product's two units.
                    MeasureUnitsEditableListViewModel.Paginator.QueryBuilder.WhereExpressions.Add(x => x.Id == Model.Entity.Product.MainMeasureUnitId || x.Id == Model.Entity.Product.AlternativeMeasureUnitId);
                    MeasureUnitsEditableListViewModel.BuildListAsync(MeasureUnitsEditableListViewModel.ModelBuilder);
                    Model.Entity.CertificationId = Model.Entity.Product.CertificationId;
                    Model.Entity.Description2 = Model.Entity.Product.Description2;
                    Model.Entity.Description1 = Model.Entity.Product.Description1;
                    Model.Entity.Description3 = Model.Entity.Product.Description3;
                    // Null dimensions and grammage become 0 on the row.
                    Model.Entity.Dimension1 = Model.Entity.Product.Dimension1 ?? 0;
                    Model.Entity.Dimension2 = Model.Entity.Product.Dimension2 ?? 0;
                    Model.Entity.Dimension3 = Model.Entity.Product.Dimension3 ?? 0;
                    // Each unit assignment can re-enter the conversion block, which recomputes the
                    // alternative quantity and the prices from the current values.
                    Model.Entity.MainMeasureUnitId = Model.Entity.Product.MainMeasureUnitId;
                    Model.Entity.AlternativeMeasureUnitId = Model.Entity.Product.AlternativeMeasureUnitId;
                    Model.Entity.Grammage = Model.Entity.Product.Grammage ?? 0;
                    Model.Entity.ProductCategory = Model.Entity.Product.ProductCategory;
                    Model.Entity.ProductCategoryId = Model.Entity.Product.ProductCategoryId;
                    Model.Entity.VatId = Model.Entity.Product.VatId;
                    Model.Entity.ConaiId = Model.Entity.Product.ConaiId;
                    Model.Entity.ConaiWeight = Model.Entity.Product.ConaiWeight;
                    Model.Entity.CertificationId = Model.Entity.Product.CertificationId;
                    // Quantity and price are reset, so values from the previous product do not
                    // carry over.
                    Model.Entity.MainQuantity = 0;
                    Model.Entity.ValuePerUnit = 0;
                    // An invoice unit is preset only when the product's two units are the same.
                    // Otherwise it stays null until the user picks one.
                    Model.Entity.InvoiceMeasureUnitId = Model.Entity.MainMeasureUnitId == Model.Entity.AlternativeMeasureUnitId ? Model.Entity.MainMeasureUnitId : default(int?);
                    // For example, when both units are 3, the invoice unit is 3 with quantity 0
                    // and price 0. When the units differ, the invoice unit, quantity and price are
                    // all null.
                    Model.Entity.InvoiceQuantity = Model.Entity.InvoiceMeasureUnitId != null ? 0 : default(decimal?);
                    Model.Entity.InvoiceValuePerUnit = Model.Entity.InvoiceMeasureUnitId != null ? 0 : default(decimal?);

                    // The BOM check depends on the product, so it is refreshed now.
                    NotifyPropertyChanged(nameof(IsBomProductMatching));
                    // UpdateProduct receives the outbound pallet list, so the pallets are updated
                    // for the new product.
                    Model.UpdateProduct(Model.OutboundProductTransactionRowPalletsEditableListViewModel, true);

                    Model.NotifyPropertyChanged(nameof(Model.IsUdcHandled));
                    Model.NotifyPropertyChanged("Entity");
                }
            }

            // A linked product supplies the CONAI data and moves the linked search filter to that
            // product's group.
            if (e.PropertyName == nameof(Model.Entity.LinkedProductId))
            {
                if (!Model.Entity.LinkedProductId.IsNullOrZero())
                {
                    Product handlerLinkedProduct;
                    using (var databaseContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        handlerLinkedProduct = databaseContext.Products.AsNoTracking().FirstOrDefault(x => x.Id == Model.Entity.LinkedProductId);
                    }

                    Model.Entity.ConaiId = handlerLinkedProduct.ConaiId;
                    Model.Entity.ConaiWeight = handlerLinkedProduct.ConaiWeight;
                    // The handler is removed while the group is set and then added back, so this
                    // programmatic change does not refilter the list.
                    if (LinkedProductsSearchListViewModel.FilterViewModel.FilterModel.Entity.ProductGroupId != handlerLinkedProduct.ProductGroupId)
                    {
                        LinkedProductsSearchListViewModel.FilterViewModel.FilterModel.Entity.PropertyChanged -= _onLinkedProductPropertyChanged;
                        LinkedProductsSearchListViewModel.FilterViewModel.FilterModel.Entity.ProductGroupId = handlerLinkedProduct.ProductGroupId;
                        LinkedProductsSearchListViewModel.FilterViewModel.FilterModel.Entity.PropertyChanged += _onLinkedProductPropertyChanged;
                    }

                    Model.NotifyPropertyChanged("Entity");
                }
            }

            // Toggling the closed flag on a row with a delivery can select all of its pallets.
            if (e.PropertyName == nameof(Model.Entity.IsClosed))
            {
                if (!Model.Entity.DeliveryId.IsNullOrZero())
                {
                    Delivery handlerDelivery;
                    using (var databaseContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        databaseContext.Configuration.LazyLoadingEnabled = false;
                        // The order is included because its locked state is read below.
                        // FirstOrDefault can return null, and the next check reads it.
                        handlerDelivery = databaseContext.Deliveries.Where(x => x.Id == Model.Entity.DeliveryId).Include(x => x.SalesOrderRow)
                            .Include(x => x.SalesOrderRow.Order).AsNoTracking().FirstOrDefault();
                    }

                    // A locked order, or a null lock state, selects all pallets when the closed
                    // flag changes.
                    if (handlerDelivery.SalesOrderRow.Order.IsLocked != false)
                    {
                        Model.OutboundProductTransactionRowPalletsEditableListViewModel.SelectAllPallets();
                    }
                }
            }

            // The product filter's group binding is nudged, and the read-only state of the product
            // list is refreshed.
            if (e.PropertyName == nameof(Model.AreThereRelatedPallets))
            {
                // Raising ProductGroup on the filter entity makes bindings on the group re-read
                // it.
                ProductsSearchListViewModel.FilterViewModel.FilterModel.Entity.NotifyPropertyChanged(nameof(Product.ProductGroup));
                NotifyPropertyChanged(nameof(IsProductsSearchListReadOnly));
            }

            // Changing the category can change whether it fits the transaction type, which CanSave
            // checks.
            if (e.PropertyName == nameof(Model.Entity.ProductCategoryId))
            {
                Model.NotifyPropertyChanged(nameof(Model.IsCategoryMatchingTransactionType));
            }

            // Reentrancy guard: each branch below writes other quantity or price properties, which
            // raise PropertyChanged back into this handler. Flag makes those nested calls skip the
            // conversion block, so only the property the user edited drives the recalculation.
            // Flag must be reset at the end of the block, or every later conversion is silently
            // skipped.
            if (!Flag)
            {
                Flag = true;
                // Exactly one branch runs per event. Each branch writes other properties, whose
                // events the guard above turns away.
                if (e.PropertyName == nameof(Model.Entity.MainQuantity))
                {
                    // The alternative quantity is recomputed from the main quantity through the
                    // product's conversion, using dimensions and grammage, and rounded to 2
                    // decimals. The invoice quantity follows only while it was still aligned with
                    // the unit it is expressed in.
                    Model.Entity.AlternativeQuantity = Math.Round(MeasureUnitModel.ConvertTo(
                        Model.Entity.ProductId,
                        Model.Entity.MainMeasureUnitId,
                        Model.Entity.AlternativeMeasureUnitId,
                        Model.Entity.Dimension1,
                        Model.Entity.Dimension2,
                        Model.Entity.Grammage.GetValueOrDefault(),
                        Model.Entity.MainQuantity,
                        0), 2);
                    if (IsInvoiceQuantityAligned)
                    {
                        // When there is no invoice unit yet, the invoice quantity is left
                        // unchanged.
                        if (Model.Entity.InvoiceMeasureUnitId != null)
                        {
                            Model.Entity.InvoiceQuantity =
                                Model.Entity.InvoiceMeasureUnitId == Model.Entity.MainMeasureUnitId
                                    ? Model.Entity.MainQuantity
                                    : Model.Entity.AlternativeQuantity;
                        }
                    }
                }
                else if (e.PropertyName == nameof(Model.Entity.MainMeasureUnitId))
                {
                    Model.Entity.AlternativeQuantity = Math.Round(MeasureUnitModel.ConvertTo(
                        Model.Entity.ProductId,
                        Model.Entity.MainMeasureUnitId,
                        Model.Entity.AlternativeMeasureUnitId,
                        Model.Entity.Dimension1,
                        Model.Entity.Dimension2,
                        Model.Entity.Grammage.GetValueOrDefault(),
                        Model.Entity.MainQuantity,
                        0), 2);
                    // This keeps MainQuantity × ValuePerUnit equal to AlternativeQuantity ×
                    // AlternativeValuePerUnit, rounded to 7 decimals. For example, 4 × 2.50 / 8
                    // gives 1.25.
                    Model.AlternativeValuePerUnit = Model.Entity.AlternativeQuantity != 0 ? Math.Round(((Model.Entity.ValuePerUnit ?? 0) * Model.Entity.MainQuantity) / Model.Entity.AlternativeQuantity, 7) : 0;
                    // The invoice unit list depends on the main unit, so it is rebuilt.
                    NotifyPropertyChanged(nameof(InvoiceMeasureUnits));
                    // When the two units become the same, the invoice takes the main unit,
                    // quantity and price.
                    if (Model.Entity.MainMeasureUnitId == Model.Entity.AlternativeMeasureUnitId)
                    {
                        Model.Entity.InvoiceMeasureUnitId = Model.Entity.MainMeasureUnitId;
                        Model.Entity.InvoiceQuantity = Model.Entity.MainQuantity;
                        Model.Entity.InvoiceValuePerUnit = Model.Entity.ValuePerUnit;
                    }
                    else if (Model.Entity.MainMeasureUnitId != Model.Entity.AlternativeMeasureUnitId)
                    {
                        // When the invoice unit is the alternative one, it takes the recomputed
                        // alternative quantity and price. An invoice unit equal to the new main
                        // unit is left as it was.
                        if (Model.Entity.AlternativeMeasureUnitId == Model.Entity.InvoiceMeasureUnitId)
                        {
                            Model.Entity.InvoiceQuantity = Model.Entity.AlternativeQuantity;
                            Model.Entity.InvoiceValuePerUnit = Model.AlternativeValuePerUnit;
                        }
                    }
                }
                else if (e.PropertyName == nameof(Model.Entity.ValuePerUnit))
                {
                    // With an alternative quantity of 0 the alternative price becomes 0. A null
                    // main price counts as 0.
                    Model.AlternativeValuePerUnit = Model.Entity.AlternativeQuantity != 0 ? Math.Round(((Model.Entity.ValuePerUnit ?? 0) * Model.Entity.MainQuantity) / Model.Entity.AlternativeQuantity, 7) : 0;
                    if (IsInvoiceValuePerUnitAligned)
                    {
                        if (Model.Entity.InvoiceMeasureUnitId != null)
                        {
                            // The invoice price follows whichever unit the invoice is expressed
                            // in.
                            Model.Entity.InvoiceValuePerUnit = Model.Entity.InvoiceMeasureUnitId == Model.Entity.MainMeasureUnitId ? Model.Entity.ValuePerUnit : Model.AlternativeValuePerUnit;
                        }
                    }
                }
                else if (e.PropertyName == nameof(Model.Entity.AlternativeQuantity))
                {
                    // This is the inverse conversion, from the alternative unit back to the main
                    // unit, with the same 2-decimal rounding.
                    Model.Entity.MainQuantity = Math.Round(MeasureUnitModel.ConvertTo(
                        Model.Entity.ProductId,
                        Model.Entity.AlternativeMeasureUnitId,
                        Model.Entity.MainMeasureUnitId,
                        Model.Entity.Dimension1,
                        Model.Entity.Dimension2,
                        Model.Entity.Grammage.GetValueOrDefault(),
                        Model.Entity.AlternativeQuantity,
                        0), 2);
                    if (IsInvoiceQuantityAligned)
                    {
                        if (Model.Entity.InvoiceMeasureUnitId != null)
                        {
                            Model.Entity.InvoiceQuantity =
                                Model.Entity.InvoiceMeasureUnitId == Model.Entity.MainMeasureUnitId
                                    ? Model.Entity.MainQuantity
                                    : Model.Entity.AlternativeQuantity;
                        }
                    }
                }
                else if (e.PropertyName == nameof(Model.Entity.AlternativeMeasureUnitId))
                {
                    Model.Entity.MainQuantity = Math.Round(MeasureUnitModel.ConvertTo(
                        Model.Entity.ProductId,
                        Model.Entity.AlternativeMeasureUnitId,
                        Model.Entity.MainMeasureUnitId,
                        Model.Entity.Dimension1,
                        Model.Entity.Dimension2,
                        Model.Entity.Grammage.GetValueOrDefault(),
                        Model.Entity.AlternativeQuantity,
                        0), 2);
                    // This is the reverse of the main-to-alternative price conversion.
                    // ValuePerUnit is set to AlternativeValuePerUnit × AlternativeQuantity /
                    // MainQuantity, so the row total is kept when the alternative unit changes. It
                    // yields 0 when MainQuantity is 0.
                    Model.Entity.ValuePerUnit = Model.Entity.MainQuantity != 0 ? Math.Round((Model.AlternativeValuePerUnit ?? 0) * Model.Entity.AlternativeQuantity / Model.Entity.MainQuantity, 7) : 0;
                    // The invoice unit list depends on the alternative unit, so it is rebuilt.
                    NotifyPropertyChanged(nameof(InvoiceMeasureUnits));
                    if (Model.Entity.MainMeasureUnitId == Model.Entity.AlternativeMeasureUnitId)
                    {
                        Model.Entity.InvoiceMeasureUnitId = Model.Entity.MainMeasureUnitId;
                        Model.Entity.InvoiceQuantity = Model.Entity.MainQuantity;
                        Model.Entity.InvoiceValuePerUnit = Model.Entity.ValuePerUnit;
                    }
                    else if (Model.Entity.MainMeasureUnitId != Model.Entity.AlternativeMeasureUnitId)
                    {
                        // When the invoice unit is the main one, it takes the recomputed main
                        // quantity and price.
                        if (Model.Entity.MainMeasureUnitId == Model.Entity.InvoiceMeasureUnitId)
                        {
                            Model.Entity.InvoiceQuantity = Model.Entity.MainQuantity;
                            Model.Entity.InvoiceValuePerUnit = Model.Entity.ValuePerUnit;
                        }
                    }
                }
                else if (e.PropertyName == nameof(Model.AlternativeValuePerUnit))
                {
                    // For example, 1.25 × 8 / 4 gives 2.50. With a main quantity of 0 the main
                    // price becomes 0.
                    Model.Entity.ValuePerUnit = Model.Entity.MainQuantity != 0 ? Math.Round((Model.AlternativeValuePerUnit ?? 0) * Model.Entity.AlternativeQuantity / Model.Entity.MainQuantity, 7) : 0;
                    if (IsInvoiceValuePerUnitAligned)
                    {
                        if (Model.Entity.InvoiceMeasureUnitId != null)
                        {
                            Model.Entity.InvoiceValuePerUnit = Model.Entity.InvoiceMeasureUnitId == Model.Entity.MainMeasureUnitId ? Model.Entity.ValuePerUnit : Model.AlternativeValuePerUnit;
                        }
                    }
                }
                else if (e.PropertyName == nameof(Model.Entity.InvoiceMeasureUnitId))
                {
                    // The alternative unit is tested first. When the main and alternative units
                    // are the same, the alternative values are copied, and they equal the main
                    // values anyway.
                    if (Model.Entity.InvoiceMeasureUnitId == Model.Entity.AlternativeMeasureUnitId)
                    {
                        Model.Entity.InvoiceQuantity = Model.Entity.AlternativeQuantity;
                        Model.Entity.InvoiceValuePerUnit = Model.AlternativeValuePerUnit;
                    }
                    else if (Model.Entity.InvoiceMeasureUnitId == Model.Entity.MainMeasureUnitId)
                    {
                        Model.Entity.InvoiceQuantity = Model.Entity.MainQuantity;
                        Model.Entity.InvoiceValuePerUnit = Model.Entity.ValuePerUnit;
                    }
                }

                // Alignment is re-evaluated after any quantity, price or unit change. A manual
                // edit of an invoice value therefore clears the aligned flag, and later main or
                // alternative edits stop overwriting it.
                if (e.PropertyName == nameof(Model.Entity.MainQuantity) ||
                    e.PropertyName == nameof(Model.Entity.MainMeasureUnitId) ||
                    e.PropertyName == nameof(Model.Entity.ValuePerUnit) ||
                    e.PropertyName == nameof(Model.Entity.AlternativeQuantity) ||
                    e.PropertyName == nameof(Model.Entity.AlternativeMeasureUnitId) ||
                    e.PropertyName == nameof(Model.AlternativeValuePerUnit) ||
                    e.PropertyName == nameof(Model.Entity.InvoiceQuantity) ||
                    e.PropertyName == nameof(Model.Entity.InvoiceMeasureUnitId) ||
                    e.PropertyName == nameof(Model.Entity.InvoiceValuePerUnit))
                {
                    UpdateIsInvoiceQuantityAligned();
                    UpdateIsInvoiceValuePerUnitAligned();
                }

                Flag = false;
            }
        }

        /// <summary>
        /// A row counts as aligned when its invoice quantity equals the quantity in the invoice
        /// unit, or when the invoice quantity is null. If the invoice unit is null, or matches
        /// neither unit, the flag keeps its previous value.
        /// </summary>
        private void UpdateIsInvoiceQuantityAligned()
        {
            if (Model.Entity.InvoiceMeasureUnitId != null)
            {
                if (Model.Entity.InvoiceMeasureUnitId == Model.Entity.MainMeasureUnitId)
                {
                    // For example, an invoice quantity of 10 with a main quantity of 10 gives
                    // true. An invoice quantity of 12 gives false, so later main quantity edits
                    // stop overwriting it.
                    IsInvoiceQuantityAligned = Model.Entity.InvoiceQuantity != null ? Model.Entity.InvoiceQuantity == Model.Entity.MainQuantity : true;
                }
                else if (Model.Entity.InvoiceMeasureUnitId == Model.Entity.AlternativeMeasureUnitId)
                {
                    IsInvoiceQuantityAligned = Model.Entity.InvoiceQuantity != null ? Model.Entity.InvoiceQuantity == Model.Entity.AlternativeQuantity : true;
                }
            }
        }

        /// <summary>
        /// This is the same rule as the quantity alignment, applied to the per-unit prices.
        /// </summary>
        public void UpdateIsInvoiceValuePerUnitAligned()
        {
            if (Model.Entity.InvoiceMeasureUnitId != null)
            {
                if (Model.Entity.InvoiceMeasureUnitId == Model.Entity.MainMeasureUnitId)
                {
                    // For example, an invoice price of 2.50 with a main price of 2.50 stays
                    // aligned. An invoice price typed as 2.40 does not.
                    IsInvoiceValuePerUnitAligned = Model.Entity.InvoiceValuePerUnit != null ?
                        Model.Entity.InvoiceValuePerUnit == Model.Entity.ValuePerUnit
                        : true;
                }
                else if (Model.Entity.InvoiceMeasureUnitId == Model.Entity.AlternativeMeasureUnitId)
                {
                    IsInvoiceValuePerUnitAligned = Model.Entity.InvoiceValuePerUnit != null ? Model.Entity.InvoiceValuePerUnit == Model.AlternativeValuePerUnit : true;
                }
            }
        }

        /// <summary>
        /// Toggles the pallet list. The main quantity is set to update itself from the pallets only
        /// when it already equals their total.
        /// </summary>
        private void ShowPalletsList()
        {
            Model.IsPalletsListVisible = !Model.IsPalletsListVisible;
            // For example, a main quantity of 50 with pallets totalling 50 turns auto-update on. A
            // main quantity of 48 turns it off.
            if (Model.Entity.MainQuantity == Model.TotalPalletQuantity)
            {
                Model.IsMainQuantityAutoUpdated = true;
            }
            else
            {
                Model.IsMainQuantityAutoUpdated = false;
            }
        }

        /// <summary>
        /// Only the texts "Icon" and "List" change the mode, and any other value is ignored. A null
        /// parameter throws on ToString.
        /// </summary>
        private void SelectPalletsViewMode(object param)
        {
            if (param.ToString() == "Icon")
            {
                Model.IsPalletsListIconsModeSelected = true;
            }
            else if (param.ToString() == "List")
            {
                Model.IsPalletsListIconsModeSelected = false;
            }
        }

        public ProductTransactionRowModel GetChargeProductTransactionRowModel(Charge charge)
        {
            var productTransactionRow = new ProductTransactionRow
            {
            };
            return new ProductTransactionRowModel(productTransactionRow);
        }

        /// <summary>
        /// Notes are matched between the delivery's entity and this row's entity by usage name.
        /// </summary>
        public void GetNotesFromDelivery(Delivery delivery)
        {
            // Delivery notes are copied one per usage, and only where a usage with the same name
            // exists for this row's entity. Usages with no match are skipped.
            using (var databaseContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            using (var deliveryModel = new DeliveryModel(delivery))
                foreach (var noteUsageId in deliveryModel.Notes.Select(x => x.UsageId).Distinct())
                {
                    // First throws when a usage Id on a delivery note no longer exists in the
                    // database.
                    var noteUsageName = databaseContext.NoteUsages.Where(x => x.Id == noteUsageId).Select(x => x.Name).First();
                    var noteUsage = databaseContext.NoteUsages.FirstOrDefault(x => x.EntityName == Model.Table.EntityName
                                                                                   && x.Name == noteUsageName 
                                                                                   && !x.IsDeleted);
                    if (noteUsage != null)
                    {
                        // Only the first note of each usage is copied. It is added through the
                        // shared context, so it is saved together with the row.
                        Model.AddNote(App.DatabaseContext, NoteModel.Build(deliveryModel.Notes.Where(x => x.UsageId == noteUsageId).First().Text, noteUsage.Id));
                    }
                }
        }

        public void CheckPurchaseOrderRow(PurchaseOrderRow purchaseOrderRow)
        {
            if (purchaseOrderRow != null)
            {
                // This works like CheckSalesOrderRow for purchase orders, but any mismatch simply
                // sets the alert flag, with no tooltip.
                if (!Model.Entity.ProductTransaction.ProductTransactionRows.Any(x => x.PurchaseOrderRowId != null && !x.IsDeleted))
                {
                    Model.Entity.ProductTransaction.CarriageTypeId = purchaseOrderRow.PurchaseOrder.CarriageTypeId;
                    Model.Entity.ProductTransaction.TransportTypeId = purchaseOrderRow.PurchaseOrder.TransportTypeId;
                    Model.Entity.ProductTransaction.PaymentMethodId = purchaseOrderRow.PurchaseOrder.PaymentMethodId;
                    Model.Entity.ProductTransaction.DeadlineId = purchaseOrderRow.PurchaseOrder.DeadlineId;
                    Model.Entity.ProductTransaction.CurrencyId = purchaseOrderRow.PurchaseOrder.CurrencyId;
                    Model.Entity.ProductTransaction.SalesAgentId = purchaseOrderRow.PurchaseOrder.Supplier.SalesAgentId;
                    Model.Entity.ProductTransaction.ExchangeRateValue = purchaseOrderRow.PurchaseOrder.ExchangeRateValue;
                    Model.Entity.ProductTransaction.Discount1 = purchaseOrderRow.PurchaseOrder.Discount1;
                    Model.Entity.ProductTransaction.Discount2 = purchaseOrderRow.PurchaseOrder.Discount2;
                    Model.Entity.Discount1 = purchaseOrderRow.Discount1;
                    Model.Entity.Discount2 = purchaseOrderRow.Discount2;
                }
                else if (Model.Entity.ProductTransaction.ProductTransactionRows.Any(x => x.PurchaseOrderRowId != null && !x.IsDeleted))
                {
                    // Later rows take their own row discounts, but leave the transaction's terms
                    // unchanged.
                    Model.Entity.Discount1 = purchaseOrderRow.Discount1;
                    Model.Entity.Discount2 = purchaseOrderRow.Discount2;

                    // For example, when only the currency differs, the flag becomes true. When all
                    // nine terms match, it becomes false.
                    OrderAlertFlag = !(Model.Entity.ProductTransaction.CarriageTypeId == purchaseOrderRow.PurchaseOrder.CarriageTypeId &&
                       Model.Entity.ProductTransaction.TransportTypeId == purchaseOrderRow.PurchaseOrder.TransportTypeId &&
                       Model.Entity.ProductTransaction.PaymentMethodId == purchaseOrderRow.PurchaseOrder.PaymentMethodId &&
                       Model.Entity.ProductTransaction.DeadlineId == purchaseOrderRow.PurchaseOrder.DeadlineId &&
                       Model.Entity.ProductTransaction.CurrencyId == purchaseOrderRow.PurchaseOrder.CurrencyId &&
                       Model.Entity.ProductTransaction.SalesAgentId == purchaseOrderRow.PurchaseOrder.Supplier.SalesAgentId &&
                       Model.Entity.ProductTransaction.ExchangeRateValue == purchaseOrderRow.PurchaseOrder.ExchangeRateValue &&
                       Model.Entity.ProductTransaction.Discount1 == purchaseOrderRow.PurchaseOrder.Discount1 &&
                       Model.Entity.ProductTransaction.Discount2 == purchaseOrderRow.PurchaseOrder.Discount2);
                }
            }
        }

        public void CheckSalesOrderRow(Delivery delivery)
        {
            if (delivery != null)
            {
                // The sales order row is read from the delivery's navigation, so the delivery must
                // have been loaded with it.
                var handlerSalesOrderRow = delivery.SalesOrderRow;
                // The first row linked to a delivery copies the sales order row's terms onto the
                // transaction. Later rows only compare against those terms; the first mismatch
                // found becomes the tooltip and raises OrderAlertFlag, which blocks saving.
                if (!Model.Entity.ProductTransaction.ProductTransactionRows.Any(x => x.DeliveryId != null && !x.IsDeleted))
                {
                    Model.Entity.ProductTransaction.CarriageTypeId = handlerSalesOrderRow.CarriageTypeId;
                    Model.Entity.ProductTransaction.TransportTypeId = handlerSalesOrderRow.TransportTypeId;
                    Model.Entity.ProductTransaction.PaymentMethodId = handlerSalesOrderRow.PaymentMethodId;
                    Model.Entity.ProductTransaction.DeadlineId = handlerSalesOrderRow.DeadlineId;
                    Model.Entity.ProductTransaction.CurrencyId = handlerSalesOrderRow.CurrencyId;
                    Model.Entity.ProductTransaction.SalesAgentId = handlerSalesOrderRow.SalesAgentId;
                    Model.Entity.ProductTransaction.ExchangeRateValue = handlerSalesOrderRow.ExchangeRateValue;
                    Model.Entity.ProductTransaction.Discount1 = handlerSalesOrderRow.Discount1;
                    Model.Entity.ProductTransaction.Discount2 = handlerSalesOrderRow.Discount2;
                    // The row discounts come from the sales order row's own row discounts, not
                    // from its order-level discounts.
                    Model.Entity.Discount1 = handlerSalesOrderRow.RowDiscount1;
                    Model.Entity.Discount2 = handlerSalesOrderRow.RowDiscount2;
                }
                else if (Model.Entity.ProductTransaction.ProductTransactionRows.Any(x => x.DeliveryId != null && !x.IsDeleted))
                {
                    // Later rows take only the row discounts and then compare the terms.
                    Model.Entity.Discount1 = handlerSalesOrderRow.RowDiscount1;
                    Model.Entity.Discount2 = handlerSalesOrderRow.RowDiscount2;

                    // The tooltip is cleared first, so a mismatch found by an earlier check does
                    // not remain.
                    OrderAltertTooltip = string.Empty;
                    if (Model.Entity.ProductTransaction.CarriageTypeId != handlerSalesOrderRow.CarriageTypeId)
                    {
                        OrderAltertTooltip = App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.TransactionCarriageTypeAlert.Label");
                    }
                    else if (Model.Entity.ProductTransaction.TransportTypeId != handlerSalesOrderRow.TransportTypeId)
                    {
                        // A transport type mismatch blocks only when this setting parses as true.
                        // Convert.ToBoolean throws on text it cannot parse.
                        var isDeliveryTransportTypeBlocking = AppSettings.GetValue<string>("DepositInformations.OutboundIsDeliveryTransportTypeBlocking");
                        // For example, "true" blocks, while "false" leaves the tooltip empty and
                        // lets the later checks run.
                        bool isTransportTypeCodeBlocking = Convert.ToBoolean(isDeliveryTransportTypeBlocking);
                        if (isTransportTypeCodeBlocking)
                        {
                            OrderAltertTooltip = App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.TransactionTransportTypeAlert.Label");
                        }
                    }
                    else if (Model.Entity.ProductTransaction.PaymentMethodId != handlerSalesOrderRow.PaymentMethodId)
                    {
                        OrderAltertTooltip = App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.TransactionPaymentMethodAlert.Label");
                    }
                    else if (Model.Entity.ProductTransaction.DeadlineId != handlerSalesOrderRow.DeadlineId)
                    {
                        OrderAltertTooltip = App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.TransactionDeadlineAlert.Label");
                    }
                    else if (Model.Entity.ProductTransaction.CurrencyId != handlerSalesOrderRow.CurrencyId)
                    {
                        OrderAltertTooltip = App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.TransactionCurrencyAlert.Label");
                    }
                    else if (Model.Entity.ProductTransaction.SalesAgentId != handlerSalesOrderRow.SalesAgentId)
                    {
                        OrderAltertTooltip = App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.TransactionSalesAgentAlert.Label");
                    }
                    else if (Model.Entity.ProductTransaction.ExchangeRateValue != handlerSalesOrderRow.ExchangeRateValue)
                    {
                        OrderAltertTooltip = App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.TransactionExchangeRateValueAlert.Label");
                    }
                    else if (Model.Entity.ProductTransaction.Discount1 != handlerSalesOrderRow.Discount1 ||
                             Model.Entity.ProductTransaction.Discount2 != handlerSalesOrderRow.Discount2)
                    {
                        OrderAltertTooltip = App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.TransactionDiscountAlert.Label");
                    }

                    // For example, when only the currency differs, the tooltip shows the currency
                    // alert and the flag becomes true. When no term differs, the tooltip stays
                    // empty and the flag becomes false.
                    OrderAlertFlag = !string.IsNullOrEmpty(OrderAltertTooltip);
                    NotifyPropertyChanged(nameof(OrderAltertTooltip));
                }
            }
        }
    }
}
