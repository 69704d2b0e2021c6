/*
 * Supplies display values for a product transaction row: order names, customer and supplier
 * references, paper type code, monetary amount, dates, pallet count and discount, plus UI state
 * properties that raise change notifications. Most database-backed getters open their own
 * short-lived ErpDatabaseContainer on the selected connection string, query with AsNoTracking, and
 * dispose the context before returning, so every read of such a property runs fresh queries.
 * OrderFullName goes through the lazily cached DeliveryModel. OrderCustomerReferenceString hands
 * its loaded delivery or charge to _getOrderCustomerReference, which builds the final text.
 */
using ERP.Core.Components;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Entity;
using ERP.Core.ViewModels;
using System.Windows;

namespace ERP.Core.Models
{
    public partial class ProductTransactionRowModel : BaseModel<ProductTransactionRow, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Built on first read and cached in _deliveryModel. When DeliveryId is null or zero it
        /// returns null and leaves the cache empty, so a later read tries again.
        /// </summary>
        public DeliveryModel DeliveryModel
        {
            get
            {
                if (_deliveryModel == null)
                {
                    using (ErpDatabaseContainer context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Loads the Delivery navigation only when it is missing and an id exists;
                        // the loaded entity stays attached to Entity after the context is
                        // disposed.
                        if (Entity.Delivery == null && !Entity.DeliveryId.IsNullOrZero())
                        {
                            Entity.Delivery = context.Deliveries.Where(x => x.Id == Entity.DeliveryId).FirstOrDefault();
                        }
                        if (!Entity.DeliveryId.IsNullOrZero())
                        {
                            _deliveryModel = new DeliveryModel(Entity.Delivery);
                        }
                    }
                }

                return _deliveryModel;
            }
        }

        public string OrderFullName
        {
            get
            {
                if (!Entity.DeliveryId.IsNullOrZero())
                {
                    // DeliveryModel is null if DeliveryId is zero, so a zero id is treated here
                    // as no delivery.
                    return DeliveryModel.DeliveriesFullName;
                }
                else if (Entity.ChargeId != null)
                {
                    // RowNumber is zero-based, so it is shown plus one, and null or empty parts
                    // are dropped before joining. Example: DocumentNumber " SO-12 " with RowNumber
                    // 0 gives "SO-12.1"; a null DocumentNumber gives just "1".
                    return string.Join(".", new[]
                        {
                                Entity.Charge.SalesOrderRow.Order.DocumentNumber?.Trim(),
                                (Entity.Charge.SalesOrderRow.RowNumber + 1).ToString()?.Trim()
                        }.Where(component => component is not null and not ""));
                }

                // Reached when the row has neither a delivery nor a charge.
                return "";
            }
        }

        /// <summary>
        /// A delivery takes precedence over a charge; each source is queried with the Order
        /// includes that _getOrderCustomerReference reads on its header fallback.
        /// </summary>
        public string OrderCustomerReferenceString
        {
            get
            {
                using (ErpDatabaseContainer context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var delivery = context.Deliveries.Include("SalesOrderRow.Order").Include("ProductionOrderRow.Order").Where(x => x.Id == Entity.DeliveryId).AsNoTracking().FirstOrDefault();
                    if(delivery is not null)
                    {
                        if(delivery.SalesOrderRow is not null)
                            return _getOrderCustomerReference(salesOrderRow: delivery.SalesOrderRow, customerReference: delivery.CustomerReference, customerReferenceRow: delivery.CustomerReferenceRow, customerRefereceDate: delivery.CustomerReferenceDate);
                        else if(delivery.ProductionOrderRow is not null)
                            return _getOrderCustomerReference(productionOrderRow: delivery.ProductionOrderRow, customerReference: delivery.CustomerReference, customerReferenceRow: delivery.CustomerReferenceRow, customerRefereceDate: delivery.CustomerReferenceDate);
                    }

                    // Reached when no delivery is found, or the delivery has neither a sales nor a
                    // production order row; the charge's SalesOrderRow may be null, in which case
                    // only the charge's own reference fields can produce text.
                    var charge = context.Charges.Include("SalesOrderRow").Include("SalesOrderRow.Order").Where(x => x.Id == Entity.ChargeId).AsNoTracking().FirstOrDefault();
                    if(charge is not null)
                    {
                        return _getOrderCustomerReference(salesOrderRow: charge.SalesOrderRow, customerReference: charge.CustomerReference, customerReferenceRow: charge.CustomerReferenceRow, customerRefereceDate: charge.CustomerReferenceDate);
                    }
                }

                return string.Empty;
            }
        }

        public string FirstProductSupplierReference
        {
            get
            {
                using (ErpDatabaseContainer context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Deleted products are excluded, so a deleted product yields an empty string.
                    var product = context.Products.Include(x => x.ProductGroup).Include(x => x.ProductSupplierReferences).FirstOrDefault(x => !x.IsDeleted && x.Id == Entity.ProductId);

                    if (product != null)
                    {
                        var productSupplierReferences = product.ProductSupplierReferences.Where(x => !x.IsDeleted);
                        // Returns the Reference of the first non-deleted supplier reference in the
                        // order the query returns them; that value itself may be null.
                        if (productSupplierReferences.FirstOrDefault() != null)
                        {
                            //dá preferencia a primeira referência, mesmo sendo a referência padrão vem por ultima nessa busca
                            string result = productSupplierReferences.Select(x => x.Reference).FirstOrDefault();
                            return result;
                        }
                    }
                    return string.Empty;
                }
            }
        }   
    
        /// <summary>
        /// Reference fields passed directly (from the delivery or charge) win over anything on the
        /// order rows: if any of the three is set, the result is built only from them. Otherwise
        /// the row's own CustomerReference is used, falling back to its order header's, then the
        /// row number and date are appended. Callers pass only one of the two row kinds.
        /// </summary>
        private string _getOrderCustomerReference(SalesOrderRow salesOrderRow = null, ProductionOrderRow productionOrderRow = null, string customerReference = null, int? customerReferenceRow = null, DateTime? customerRefereceDate = null)
        {
            var orderCustomerReference = string.Empty;

            if(customerReference is not null || customerReferenceRow.HasValue || customerRefereceDate.HasValue)
            {
                // A null customerReference with a row number still yields text, because
                // concatenating null adds nothing: reference null and row 3 gives " / 3".
                orderCustomerReference = customerReference;
                if(customerReferenceRow.HasValue)
                    orderCustomerReference += " / " + customerReferenceRow.ToString();

                if(customerRefereceDate.HasValue)
                    orderCustomerReference += string.Format(" - {0:dd/MM/yyyy}", customerRefereceDate);
                
                return orderCustomerReference;
            }

            if(salesOrderRow is not null)
            {
                if(salesOrderRow.CustomerReference is not null)
                    orderCustomerReference = salesOrderRow.CustomerReference;
                else if(salesOrderRow.Order.CustomerReference is not null)
                    orderCustomerReference = salesOrderRow.Order.CustomerReference;

                if(salesOrderRow.CustomerReferenceRow.HasValue)
                    orderCustomerReference += " / " + salesOrderRow.CustomerReferenceRow.ToString();

                if(salesOrderRow.CustomerReferenceDate.HasValue)
                    orderCustomerReference += string.Format(" - {0:dd/MM/yyyy}", salesOrderRow.CustomerReferenceDate);   
            }

            if(productionOrderRow is not null)
            {
                if(productionOrderRow.CustomerReference is not null)
                    orderCustomerReference = productionOrderRow.CustomerReference;
                else if(productionOrderRow.Order.CustomerReference is not null)
                    orderCustomerReference = productionOrderRow.Order.CustomerReference;

                if(productionOrderRow.CustomerReferenceRow.HasValue)
                    orderCustomerReference += " / " + productionOrderRow.CustomerReferenceRow.ToString();

                if(productionOrderRow.CustomerReferenceDate.HasValue)
                    orderCustomerReference += string.Format(" - {0:dd/MM/yyyy}", productionOrderRow.CustomerReferenceDate);   
            }

            return orderCustomerReference;
        }

        public string ProductCustomerReference
        {
            get
            {
                // Both ids must be non-null and non-zero; otherwise no query runs and an empty
                // string is returned.
                if(!MathExtensions.IsNullOrZero(Entity.ProductId) && !MathExtensions.IsNullOrZero(Entity.ProductTransactionId))
                {
                    using (ErpDatabaseContainer context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        ((DbContext)context).Configuration.LazyLoadingEnabled = false;
                        // First() throws if the product or transaction row is missing; with lazy
                        // loading off only the included ProductCustomerReferences collection is
                        // populated.
                        var product = context.Products.Include( x => x.ProductCustomerReferences ).Where(x => x.Id == Entity.ProductId).AsNoTracking().First();
                        var productTransaction = context.ProductTransactions.Where(x => x.Id == Entity.ProductTransactionId).AsNoTracking().First();

                        //Busca a customerReference do cliente registrado na ProductTransaction.CustomerId
                        if(!productTransaction.CustomerId.IsNullOrZero() && product.ProductCustomerReferences.Any(x => !x.IsDeleted && x.CustomerId == productTransaction.CustomerId))
                        {
                            return product.ProductCustomerReferences.Where(x => !x.IsDeleted && x.CustomerId == Entity.ProductTransaction.CustomerId).First().Reference;
                        }
                        //Caso contrário, busca a customerReference do primeiro cliente registrado
                        else if(product.ProductCustomerReferences.Any(x => !x.IsDeleted))
                        {
                            // Reference of the first non-deleted entry in the loaded collection,
                            // whichever customer it belongs to.
                            return product.ProductCustomerReferences.Where(x => !x.IsDeleted).First().Reference;
                        }
                    }
                }

                return string.Empty;
            }
        }

        public string PaperTypeCode
        {
            get
            {
                using (ErpDatabaseContainer context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Keyed on ReportProductModel's entity id rather than this row's ProductId;
                    // the first non-deleted range wins, and PaperType is included so its Code can
                    // be read after disposal.
                    var paperTypeProductRange = context.PaperTypeProductRanges.Include(x => x.PaperType).Where(x => !x.IsDeleted && x.ProductId == ReportProductModel.Entity.Id).FirstOrDefault();

                    if(paperTypeProductRange is not null)
                        return paperTypeProductRange.PaperType.Code;
                    else
                        return string.Empty;
                }
            }
        }

        /// <summary>
        /// Empty when the navigation is null; otherwise the text comes from
        /// ProductionOrderRowModel.FullName.
        /// </summary>
        public string ProductionOrderRowFullName => Entity.ProductionOrderRow == null ? string.Empty : ProductionOrderRowModel.FullName;

        /// <summary>
        /// Same rule as above for the purchase order row.
        /// </summary>
        public string PurchaseOrderRowFullName => Entity.PurchaseOrderRow == null ? string.Empty : PurchaseOrderRowModel.FullName;
        /// <summary>
        /// Backing store for IsView.
        /// </summary>
        bool _isView { get; set; }

        /// <summary>
        /// Setters here and below raise PropertyChanged on every assignment, including when the
        /// value does not change.
        /// </summary>
        public bool IsView
        {
            get => _isView;
            set
            {
                _isView = value;
                NotifyPropertyChanged("IsView");
            }
        }

        public bool IsPalletsListVisible
        {
            get => _isPalletsListVisible;
            set
            {
                _isPalletsListVisible = value;
                NotifyPropertyChanged("IsPalletsListVisible");
            }
        }

        public bool IsPalletsListIconsModeSelected
        {
            get => _isPalletsListIconsModeSelected;
            set
            {
                _isPalletsListIconsModeSelected = value;
                NotifyPropertyChanged("IsPalletsListIconsModeSelected");
            }
        }

        /// <summary>
        /// Backing store for IconBottonBackgroundColor; the colour values are kept as strings.
        /// </summary>
        string _iconBottonBackgroundColor { get; set; }

        public string IconBottonBackgroundColor
        {
            get => _iconBottonBackgroundColor;
            set
            {
                _iconBottonBackgroundColor = value;
                NotifyPropertyChanged("IconBottonBackgroundColor");
            }
        }

        string _iconBottonForegroundColor { get; set; }

        public string IconBottonForegroundColor
        {
            get => _iconBottonForegroundColor;
            set
            {
                _iconBottonForegroundColor = value;
                NotifyPropertyChanged("IconBottonForegroundColor");
            }
        }

        string _listBottonBackgroundColor { get; set; }

        public string ListBottonBackgroundColor
        {
            get => _listBottonBackgroundColor;
            set
            {
                _listBottonBackgroundColor = value;
                NotifyPropertyChanged("ListBottonBackgroundColor");
            }
        }

        string _listBottonForegroundColor { get; set; }

        public string ListBottonForegroundColor
        {
            get => _listBottonForegroundColor;
            set
            {
                _listBottonForegroundColor = value;
                NotifyPropertyChanged("ListBottonForegroundColor");
            }
        }

        public bool IsMainQuantityAutoUpdated
        {
            get => _isMainQuantityAutoUpdated;
            set
            {
                _isMainQuantityAutoUpdated = value;
                NotifyPropertyChanged("IsMainQuantityAutoUpdated");
            }
        }

        /// <summary>
        /// Three cases by transaction type. Deposit outbound: each non-deleted pallet contributes
        /// its share of the inbound row's amount. Deposit inbound (unless
        /// CustomizedCode.IsPapelera()): the same, measured against the inbound row's linked row.
        /// Anything else delegates to ProductValueUtilsViewModel.GetRowAmount with the open
        /// context.
        /// </summary>
        public decimal ProductValueRowAmount
        {
            get {
                using (ErpDatabaseContainer context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    ((DbContext)context).Configuration.LazyLoadingEnabled = false;
                    // First load brings only the transaction type, enough to choose the case; the
                    // pallet graph is fetched separately below because lazy loading is off.
                    var rows = context.ProductTransactionRows.Include("ProductTransaction.TransactionType").Where(x => x.Id == Entity.Id).AsNoTracking().First();
                    if(rows.ProductTransaction.TransactionType.AccountTypeId == DynaTransactionTypeModel.DepositAccountTypeId && rows.ProductTransaction.TransactionType.TreatmentId == DynaTransactionTypeModel.OutboundTreatmentId)
                    {
                        decimal totalVAlueRowAmount = default;
                        rows = context.ProductTransactionRows.Include("ProductTransactionRowPallets.Pallet.InboundProductTransactionRow.ProductTransaction").Where(x => x.Id == Entity.Id).AsNoTracking().First();
                        foreach (var pallet in rows.ProductTransactionRowPallets.Where(x => !x.IsDeleted).Select(x => x.Pallet))
                        {
                            // Example: pallet Quantity 40 of an inbound MainQuantity 100, inbound
                            // row amount 250, adds 40/100 × 250 = 100; the sum is rounded to two
                            // decimals.
                            totalVAlueRowAmount += ((pallet.Quantity/pallet.InboundProductTransactionRow.MainQuantity) * ProductValueUtilsViewModel.GetRowAmount(pallet.InboundProductTransactionRow));
                        }

                        return Math.Round(totalVAlueRowAmount, 2);
                    }
                    else if(rows.ProductTransaction.TransactionType.AccountTypeId == DynaTransactionTypeModel.DepositAccountTypeId && rows.ProductTransaction.TransactionType.TreatmentId == DynaTransactionTypeModel.InboundTreatmentId && !CustomizedCode.IsPapelera())
                    {
                        decimal totalVAlueRowAmount = default;
                        rows = context.ProductTransactionRows.Include("ProductTransactionRowPallets.Pallet.InboundProductTransactionRow.LinkedProductTransactionRow.ProductTransaction").Where(x => x.Id == Entity.Id).AsNoTracking().First();
                        foreach (var pallet in rows.ProductTransactionRowPallets.Where(x => !x.IsDeleted).Select(x => x.Pallet))
                        {
                            // Pallets whose inbound row has no linked row contribute nothing to
                            // the total.
                            if (!pallet.InboundProductTransactionRow.LinkedProductTransactionRowId.IsNullOrZero())
                                totalVAlueRowAmount += ((pallet.Quantity/pallet.InboundProductTransactionRow.LinkedProductTransactionRow.MainQuantity) * ProductValueUtilsViewModel.GetRowAmount(pallet.InboundProductTransactionRow.LinkedProductTransactionRow));
                        }

                        return Math.Round(totalVAlueRowAmount, 2);
                    }
                    else
                        return ProductValueUtilsViewModel.GetRowAmount(rows, context);
                }
            }
        }

        public DateTime ProductValuesDocumentDate
        {
            get
            {
                using (ErpDatabaseContainer context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    ((DbContext)context).Configuration.LazyLoadingEnabled = false;
                    var rows = context.ProductTransactionRows.Include(x => x.ProductTransaction).Where(x => x.Id == Entity.Id).AsNoTracking().First();
                    // IssueDate takes priority; DocumentDate is the fallback.
                    return rows.ProductTransaction.IssueDate.HasValue ? rows.ProductTransaction.IssueDate.Value : rows.ProductTransaction.DocumentDate;
                }
            }
        }

        public DateTime ProductStocksDocumentDate
        {
            get
            {
                using (ErpDatabaseContainer context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var rows = context.ProductTransactionRows.Include(x => x.ProductTransaction).Where(x => x.Id == Entity.Id).AsNoTracking().First();
                    // When the DepositInformations.ShouldUseTransportDateTime setting is true and
                    // a transport date exists, it replaces the issue/document date choice below.
                    bool shouldUseTransportDateTime = AppSettings.GetValue<bool>("DepositInformations.ShouldUseTransportDateTime");
                    if(shouldUseTransportDateTime)
                    {
                        if(rows.ProductTransaction.TransportDateTime.HasValue)
                            return rows.ProductTransaction.TransportDateTime.Value;
                    }

                    return rows.ProductTransaction.IssueDate.HasValue ? rows.ProductTransaction.IssueDate.Value : rows.ProductTransaction.DocumentDate;
                }
            }
        }

        public int? ModelUdcNumber
        {
            get
            {
                using ErpDatabaseContainer context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                // Counts non-deleted pallet links for this row in the database.
                var pallets = context.ProductTransactionRowPallets.Where(x => x.ProductTransactionRowId == Entity.Id && x.IsDeleted == false).AsNoTracking().Count();
                // The live count replaces the stored value only when UDCs are handled and the two
                // differ: stored 5 with 3 pallets gives 3; otherwise UdcNumber is returned as
                // stored.
                if (Entity.UdcNumber != pallets && IsUdcHandled)
                {
                    return pallets;
                }
                else
                {
                    return Entity.UdcNumber;
                }
            }
        }

        /// <summary>
        /// Each read recomputes and overwrites _discountValue. The discount base is the invoice
        /// quantity times the per-unit price after ValuePerUnitDiscount. Discount1 is taken from
        /// that base, and Discount2 is taken from what remains after Discount1, so the two compound
        /// rather than add.
        /// </summary>
        public decimal? DiscountValue
        {
            get
            {
                _discountValue = 0m;
                // If InvoiceQuantity or InvoiceValuePerUnit is null the base is null, and any
                // applied percentage then makes the result null; with no discounts set the result
                // stays 0.
                decimal? rowAmount = Entity.InvoiceQuantity * (Entity.InvoiceValuePerUnit - Entity.ValuePerUnitDiscount.GetValueOrDefault());
                decimal? discountedRowAmount = rowAmount;

                if (Entity.Discount1.HasValue && Entity.Discount1 != 0)
                {
                    _discountValue = rowAmount / 100 * Entity.Discount1;
                    discountedRowAmount = rowAmount - rowAmount / 100 * Entity.Discount1;
                }

                if (Entity.Discount2.HasValue && Entity.Discount2 != 0)
                {
                    // Example: quantity 10, price 20, unit discount 2 gives base 180; Discount1 10
                    // takes 18 and leaves 162; Discount2 5 adds 8.1, for 26.1. With only Discount2
                    // at 5, it applies to the full 180 and gives 9.
                    _discountValue = _discountValue + discountedRowAmount / 100 * Entity.Discount2;
                }

                return _discountValue;
            }
        }
      }
}
