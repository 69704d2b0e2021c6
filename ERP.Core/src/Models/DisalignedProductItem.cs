using ERP.Database;
using ERP.Core.ViewModels.Base;
using System.Data.Entity;
using static ERP.Domain.DatabaseContextManager;
using System;
using System.Linq;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Core.Models
{
    /// <summary>
    /// One stock movement row whose quantities don't line up, shown with its date, holder, deposit,
    /// pallet quantities and order row. Every property reads the row through ProductTransactionRow,
    /// which is loaded on first use.
    /// </summary>
    public class DisalignedProductItem : BaseViewModel
    {
        #region Model Properties

        /// <summary>
        /// Product Transaction Row identifier
        /// </summary>
        public int ProductTransactionRowId { get; set; }

        #endregion

        #region Properties

        /// <summary>
        /// Product Transaction Row
        /// </summary>
        private ProductTransactionRow _productTransactionRow;
        public ProductTransactionRow ProductTransactionRow
        {
            get
            {
                // Loaded once per item, with every navigation the other properties read, so they
                // can use it after the context is disposed. A navigation left out of these
                // includes is not loaded. First throws if the id does not exist.
                if (_productTransactionRow == null)
                {
                    using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                    {
                        _productTransactionRow = dbContext.ProductTransactionRows
                            .Include("ProductTransaction.TransactionType")
                            .Include("ProductTransaction.Customer")
                            .Include("ProductTransaction.Supplier")
                            .Include("ProductTransaction.Machine")
                            .Include("ProductTransaction.HolderDeposit")
                            .Include("ProductTransaction.Deposit")
                            .Include("ProductionOrderRow.Order")
                            .Include("Delivery.SalesOrderRow.Order.ProductionOrderRows.Order")
                            .Include("Delivery.ProductionOrderRow.Order")
                            .Where(x => x.Id == ProductTransactionRowId)
                            .AsNoTracking()
                            .First();
                    }
                }
                return _productTransactionRow;
            }
        }

        /// <summary>
        /// Query date
        /// </summary>
        public DateTime MovementDate
        {
            get
            {
                // The issue date takes precedence; the document date is used only when no issue
                // date was set.
                if (ProductTransactionRow.ProductTransaction.IssueDate == null)
                {
                    return ProductTransactionRow.ProductTransaction.DocumentDate;
                }
                return ProductTransactionRow.ProductTransaction.IssueDate.Value;
            }
        }

        /// <summary>
        /// Indicates if this row is a load.
        /// </summary>
        public bool IsLoad
        {
            get
            {
                // Inbound rows are always loads. Transformation rows are loads only for a main
                // quantity of zero or more, so the negative side of a transformation is not a
                // load.
                return ProductTransactionRow.ProductTransaction.TransactionType.TreatmentId == DynaTransactionTypeModel.InboundTreatmentId
                    || (ProductTransactionRow.ProductTransaction.TransactionType.TreatmentId == DynaTransactionTypeModel.TransformationTreatmentId
                    && ProductTransactionRow.MainQuantity >= 0);
            }
        }

        /// <summary>
        /// Holder of the transaction.
        /// </summary>
        public string Holder
        {
            // The account type decides which related record names the holder. Any type other than
            // deposit, customer or supplier falls through to the machine.
            get
            {
                // Deposit Account Type has been selected.
                if (ProductTransactionRow.ProductTransaction.TransactionType.AccountTypeId == DynaTransactionTypeModel.DepositAccountTypeId)
                {
                    // Switch account depending if Treatment is Inbound.
                    // N.B. In an Inbound transaction, the Deposit field unit is assigned to the HolderDeposit field.
                    // This is because the HolderDeposit field is chosen to indicate the origin of the product instead of the (current) holder.
                    if (ProductTransactionRow.ProductTransaction.TransactionType.TreatmentId == DynaTransactionTypeModel.InboundTreatmentId)
                    {
                        return ProductTransactionRow.ProductTransaction.HolderDeposit.Description;
                    }
                    return ProductTransactionRow.ProductTransaction.Deposit.Description;
                }
                // Customer Account Type has been selected.
                else if (ProductTransactionRow.ProductTransaction.TransactionType.AccountTypeId == DynaTransactionTypeModel.CustomerAccountTypeId)
                {
                    return ProductTransactionRow.ProductTransaction.Customer.Name1;
                }
                // Supplier Account Type has been selected.
                else if (ProductTransactionRow.ProductTransaction.TransactionType.AccountTypeId == DynaTransactionTypeModel.SupplierAccountTypeId)
                {
                    return ProductTransactionRow.ProductTransaction.Supplier.Name1;
                }
                // Machine Account Type has been selected.
                return ProductTransactionRow.ProductTransaction.Machine.Description;
            }
        }

        /// <summary>
        /// Deposit on which the transaction has been executed.
        /// </summary>
        public string Deposit
        {
            get
            {
                // For an outbound deposit movement the holder deposit is shown; every other case
                // shows Deposit.
                if (ProductTransactionRow.ProductTransaction.TransactionType.AccountTypeId == DynaTransactionTypeModel.DepositAccountTypeId
                    && ProductTransactionRow.ProductTransaction.TransactionType.TreatmentId == DynaTransactionTypeModel.OutboundTreatmentId)
                {
                    return ProductTransactionRow.ProductTransaction.HolderDeposit.Description;
                }

                return ProductTransactionRow.ProductTransaction.Deposit.Description;
            }
        }

        /// <summary>
        /// The transaction row's Deposit Id.
        /// </summary>
        public int DepositId
        {
            get { return ProductTransactionRow.ProductTransaction.DepositId; }
        }

        /// <summary>
        /// Indicates if the row transaction Deposit is UDC Handled.
        /// </summary>
        public bool IsDepositUDCHandled
        {
            get
            {
                // Queries the deposit on each read. Both the deposit and the transaction type must
                // be UDC handled. First throws if the deposit row is missing.
                using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                {
                    return dbContext.Deposits.First(x => x.Id == ProductTransactionRow.ProductTransaction.DepositId).IsUdcHandled
                        && ProductTransactionRow.ProductTransaction.TransactionType.IsUdcHandled;
                }
            }
        }

        /// <summary>
        /// The transaction row's Holder Deposit Id
        /// </summary>
        public int? HolderDepositId
        {
            get { return ProductTransactionRow.ProductTransaction.HolderDepositId; }
        }

        /// <summary>
        /// Indicates if the row transaction Holder Deposit is UDC Handled.
        /// </summary>
        public bool? IsHolderDepositUDCHandled
        {
            get
            {
                // No holder deposit (null or 0) gives null, meaning not applicable rather than
                // false.
                if (HolderDepositId.IsNullOrZero())
                {
                    return null;
                }
                using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                {
                    return dbContext.Deposits.First(x => x.Id == ProductTransactionRow.ProductTransaction.HolderDepositId).IsUdcHandled
                        && ProductTransactionRow.ProductTransaction.TransactionType.IsUdcHandled;
                }
            }
        }

        /// <summary>
        /// Indicates if this row is a load to the Holder Deposit.
        /// </summary>
        public bool? IsLoadHolderDeposit
        {
            get
            {
                if (HolderDepositId.IsNullOrZero())
                {
                    return null;
                }
                // True for every treatment except inbound, where the holder deposit names the
                // product's origin.
                return ProductTransactionRow.ProductTransaction.TransactionType.TreatmentId != DynaTransactionTypeModel.InboundTreatmentId;
            }
        }

        /// <summary>
        /// Unit Pallet Quantity of Sum of Pallet rows.
        /// </summary>
        public decimal UDCQuantity
        {
            get
            {
                // Zero when pallets are not handled for the deposit; otherwise the sum of
                // non-deleted pallet rows.
                if (!IsDepositUDCHandled)
                {
                    return 0;
                }

                using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                {
                    // The Any check returns zero for a row with no pallets, instead of running Sum
                    // over an empty set. In Entity Framework that Sum gives a null SQL result,
                    // which cannot become a non-nullable decimal.
                    if (!dbContext.ProductTransactionRowPallets.Any(x => x.ProductTransactionRowId == this.ProductTransactionRow.Id && !x.IsDeleted))
                    {
                        return decimal.Zero;
                    }
                    return dbContext.ProductTransactionRowPallets.Where(x => x.ProductTransactionRowId == this.ProductTransactionRow.Id && !x.IsDeleted).Sum(x => x.Quantity);
                }
            }
        }

        /// <summary>
        /// Holder UDC Quantity
        /// </summary>
        public decimal HolderUDCQuantity
        {
            get
            {
                // Both null (no holder deposit) and false give zero.
                if (IsHolderDepositUDCHandled != true)
                {
                    return 0;
                }

                using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                {
                    // Same pallet rows and sum as UDCQuantity; only the handling check differs.
                    if (!dbContext.ProductTransactionRowPallets.Any(x => x.ProductTransactionRowId == this.ProductTransactionRow.Id && !x.IsDeleted))
                    {
                        return decimal.Zero;
                    }
                    return dbContext.ProductTransactionRowPallets.Where(x => x.ProductTransactionRowId == this.ProductTransactionRow.Id && !x.IsDeleted).Sum(x => x.Quantity);
                }
            }
        }

        /// <summary>
        /// Production order number.
        /// </summary>
        public string OrderRowString
        {
            get
            {
                // The order reference is shown as document number, a dot, then the zero-based row
                // number plus one. Row 0 of order 120 reads "120.1".
                if (!ProductTransactionRow.ProductionOrderRowId.IsNullOrZero())
                {
                    return ProductTransactionRow.ProductionOrderRow.Order.DocumentNumber + "." + (ProductTransactionRow.ProductionOrderRow.RowNumber + 1).ToString();
                }
                else if (!ProductTransactionRow.DeliveryId.IsNullOrZero())
                {
                    // NOTE: In theory this should only fire if it is a production order.
                    if (ProductTransactionRow.Delivery.ProductionOrderRow != null)
                    {
                        return ProductTransactionRow.Delivery.ProductionOrderRow.Order.DocumentNumber + "." + (ProductTransactionRow.Delivery.ProductionOrderRow.RowNumber + 1).ToString();
                    }
                    else
                    {
                        // A locked sales order is shown through its production order row with the
                        // same row number. With no match, the result falls through to an empty
                        // string.
                        if (ProductTransactionRow.Delivery.SalesOrderRow.Order.IsLocked)
                        {
                            ProductionOrderRow productionOrderRowFound = ProductTransactionRow.Delivery.SalesOrderRow.Order.ProductionOrderRows.FirstOrDefault(x => x.RowNumber == ProductTransactionRow.Delivery.SalesOrderRow.RowNumber);
                            if (productionOrderRowFound != null)
                            {
                                return productionOrderRowFound.Order.DocumentNumber + "." + (productionOrderRowFound.RowNumber + 1).ToString();
                            }
                        }
                        else
                        {
                            return ProductTransactionRow.Delivery.SalesOrderRow.Order.DocumentNumber + "." + (ProductTransactionRow.Delivery.SalesOrderRow.RowNumber + 1).ToString();
                        }
                    }
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Indicates if the production order is configured and the customer sales order is not locked with the production order.
        /// </summary>
        public bool ProductionOrderOnly
        {
            get
            {
                // True only for a production order row whose order is not locked with a sales
                // order.
                return !ProductTransactionRow.ProductionOrderRowId.IsNullOrZero() && ProductTransactionRow.ProductionOrderRow.Order.IsLocked == false;
            }
        }

        /// <summary>
        /// Indicates if the delivery is for a sales order and the production order is not locked with the sales order.
        /// </summary>
        public bool ShippingOrderOnly
        {
            get
            {
                // SalesOrderRow is checked for null first, because deliveries for production
                // orders have none.
                return !ProductTransactionRow.DeliveryId.IsNullOrZero() && ProductTransactionRow.Delivery.SalesOrderRow != null && ProductTransactionRow.Delivery.SalesOrderRow.Order.IsLocked == false;
            }
        }

        #endregion

        #region Constructor

        public DisalignedProductItem(int productTransactionRowId) : base(true)
        {
            this.ProductTransactionRowId = productTransactionRowId;
        }

        #endregion Constructor
    }
}
