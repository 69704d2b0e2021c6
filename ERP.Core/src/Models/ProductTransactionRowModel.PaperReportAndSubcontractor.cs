/*
 * Extends the product transaction row model with display strings, notifying state properties,
 * database lookups and a static builder for advance-invoice rows. The price strings, owner texts
 * and subcontractor texts open a new database context on the selected connection string on each
 * read, query by the row's ids, and dispose the context before returning, so nothing is cached
 * between reads. The settable properties store a backing field and then raise
 * NotifyPropertyChanged with the property name, so bound views refresh. The paper-report
 * properties hold per-row data for multi-row paper reports, and the values of
 * PaperReportHolderCode and PaperReportPaperType decide whether a row counts as a total row or a
 * standard row. The builder may first clone and save the earliest delivery of a sales order row,
 * then copies product and order data into a new row and sets its quantity and price according to
 * the advance-invoice type.
 */
using ERP.Core.Helpers;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;
using MaterialDesignThemes.Wpf;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Linq;
using System.Windows;

namespace ERP.Core.Models
{
    public partial class ProductTransactionRowModel : BaseModel<ProductTransactionRow, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Formats ValuePerUnit with as many decimals as the product group's PriceDecimalsNumber,
        /// scaling it first when the price-management setting is nonzero.
        /// </summary>
        public string ValuePerUnitString
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Include fetches the ProductGroup in the same query so its decimal count is
                    // available. First throws if no product has this ProductId.
                    var items = dbContext.Products.Include(x => x.ProductGroup).Where(x => x.Id == Entity.ProductId).AsNoTracking().First();
                    // A zero value from this setting means no scaling. Any other value multiplies
                    // the price before formatting.
                    var displaySettingPriceMultiplier = AppSettings.GetValue<int>("ManufacturingInformations.PriceManagement");
                    // The cast to int? lets the IsNullOrZero extension be used on the plain int
                    // setting value.
                    if (!((int?)displaySettingPriceMultiplier).IsNullOrZero())
                    {
                        // The format is built at run time, so a PriceDecimalsNumber of 3 gives
                        // "{0:N3}". Example: ValuePerUnit 0.0125 with multiplier 1000 and 2
                        // decimals gives 12.50, with culture-dependent separators.
                        return string.Format(
                            format: "{0:N" + items.ProductGroup.PriceDecimalsNumber + "}",
                            Entity.ValuePerUnit * displaySettingPriceMultiplier
                        );
                    }

                    // Reached only when the setting is zero. The price is then shown unscaled with
                    // the same decimal count.
                    return string.Format(
                            format: "{0:N" + items.ProductGroup.PriceDecimalsNumber + "}",
                            Entity.ValuePerUnit
                        );
                }

            }
        }

        /// <summary>
        /// Same lookup, scaling and formatting as ValuePerUnitString, applied to
        /// InvoiceValuePerUnit instead.
        /// </summary>
        public string InvoiceValuePerUnitString
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var items = dbContext.Products.Include(x => x.ProductGroup).Where(x => x.Id == Entity.ProductId).AsNoTracking().First();
                    var displaySettingPriceMultiplier = AppSettings.GetValue<int>("ManufacturingInformations.PriceManagement");
                    if (!((int?)displaySettingPriceMultiplier).IsNullOrZero())
                    {
                        return string.Format(
                            format: "{0:N" + items.ProductGroup.PriceDecimalsNumber + "}",
                            Entity.InvoiceValuePerUnit * displaySettingPriceMultiplier
                        );
                    }

                    return string.Format(
                            format: "{0:N" + items.ProductGroup.PriceDecimalsNumber + "}",
                            Entity.InvoiceValuePerUnit
                        );
                    
                }

            }
        }

        /// <summary>
        /// Shows both discounts as percentages with two decimals, or nothing when there is no
        /// discount.
        /// </summary>
        public string DiscountString
        {
            get
            {

                // The empty string appears only when both discounts are zero. If either one is
                // set, both are printed, so 10 and 0 give "10.00% + 0.00%".
                if (Entity.Discount1 == decimal.Zero && Entity.Discount2 == decimal.Zero)
                {
                    return "";
                }

                return string.Format("{0:N2}% + {1:N2}%", Entity.Discount1, Entity.Discount2);

            }
        }

        public string SalesOrderRowDocumentRow
        {
            // RowNumber is zero-based, so row 0 of a document is shown with the suffix ".1". The
            // chain Charge, SalesOrderRow, Order must be loaded and non-null.
            get { return Entity.Charge.SalesOrderRow.Order.DocumentNumber + "." + (Entity.Charge.SalesOrderRow.RowNumber + 1).ToString(); }
        }
        /// <summary>
        /// The four stock figures below are plain holders filled by callers. Setting one raises a
        /// change notification but does not recompute the others.
        /// </summary>
        public decimal StartingStockValueExistence
        {
            get
            {
                return _startingStockValueExistence;
            }
            set
            {
                _startingStockValueExistence = value;

                NotifyPropertyChanged("StartingStockValueExistence");
            }
        }

        public decimal LoadValue
        {
            get
            {
                return _loadValue;
            }
            set
            {
                _loadValue = value;

                NotifyPropertyChanged("LoadValue");
            }
        }

        public decimal UnloadValue
        {
            get
            {
                return _unloadValue;
            }
            set
            {
                _unloadValue = value;

                NotifyPropertyChanged("UnloadValue");
            }
        }

        public decimal CurrentStockValueExistence
        {
            get
            {
                return _currentStockValueExistence;
            }
            set
            {
                _currentStockValueExistence = value;

                NotifyPropertyChanged("CurrentStockValueExistence");
            }
        }

        /// <summary>
        /// The read-only and visibility flags only store a value and notify. They do not change the
        /// entity.
        /// </summary>
        public bool IsSalesOrderReadOnly
        {
            get => _isSalesOrderReadOnly;
            set
            {
                _isSalesOrderReadOnly = value;
                NotifyPropertyChanged("IsSalesOrderReadOnly");
            }
        }

        public bool IsSalesOrderVisible
        {
            get => _isSalesOrderVisible;
            set
            {
                _isSalesOrderVisible = value;
                NotifyPropertyChanged("IsSalesOrderVisible");
            }
        }

        public bool IsPurchaseOrderReadOnly
        {
            get => _isPurchaseOrderReadOnly;
            set
            {
                _isPurchaseOrderReadOnly = value;
                NotifyPropertyChanged("IsPurchaseOrderReadOnly");
            }
        }

        public bool IsPurchaseOrderVisible
        {
            get => _isPurchaseOrderVisible;
            set
            {
                _isPurchaseOrderVisible = value;
                NotifyPropertyChanged("IsPurchaseOrderVisible");
            }
        }
        public bool IsProductionOrderReadOnly
        {
            get
            {
                return _isProductionOrderReadOnly;
            }
            set
            {
                _isProductionOrderReadOnly = value;

                NotifyPropertyChanged("IsProductionOrderReadOnly");
            }
        }

        /// <summary>
        /// Wraps the row's transaction type in a TransactionTypeModel on first read and returns
        /// that same instance afterwards. A later change to the entity's TransactionType is not
        /// reflected.
        /// </summary>
        public TransactionTypeModel ChildTransactionTypeModel
        {
            get
            {
                if (_childTransactionTypeModel == null)
                {
                    _childTransactionTypeModel = new TransactionTypeModel(Entity.ProductTransaction.TransactionType);
                }
                return _childTransactionTypeModel;
            }
        }

        /// <summary>
        ///     Necessario per la gestione delle righe dei report accompagnatorie delle carte (multiriga).
        /// </summary>
        public PaperType PaperReportPaperType
        {
            // The paper type also decides, together with PaperReportHolderCode, whether the row is
            // treated as a total row or a standard row.
            get
            {
                return _paperReportPaperType;
            }
            set
            {
                _paperReportPaperType = value;
                NotifyPropertyChanged("PaperReportPaperType");
            }
        }

        /// <summary>
        ///     Necessario per la gestione delle righe dei report accompagnatorie delle carte (multiriga).
        /// </summary>
        public string PaperReportHolderCode
        {
            get
            {
                return _paperReportHolderCode;
            }
            set
            {
                _paperReportHolderCode = value;
                NotifyPropertyChanged("PaperReportHolderCode");
            }
        }

        /// <summary>
        ///     Necessario per la gestione delle righe dei report accompagnatorie delle carte (multiriga).
        /// </summary>
        public string PaperReportHolderDescription
        {
            get
            {
                return _paperReportHolderDescription;
            }
            set
            {
                _paperReportHolderDescription = value;
                NotifyPropertyChanged("PaperReportHolderDescription");
            }
        }

        /// <summary>
        ///     Necessario per la gestione delle righe dei report accompagnatorie delle carte (multiriga).
        /// </summary>
        public KeyValuePair<decimal, int>[] PaperReportsQuantityAndUdcNumber
        {
            get
            {
                // On first read a 30-slot array is created. Each slot holds the default pair of 0
                // and 0 until filled. The setter may store an array of any length, and storing
                // null brings back the lazy 30-slot array on the next read.
                if (_paperReportsQuantityAndUdcNumber == null)
                {
                    _paperReportsQuantityAndUdcNumber = new KeyValuePair<decimal, int>[30];
                }

                return _paperReportsQuantityAndUdcNumber;
            }
            set
            {
                _paperReportsQuantityAndUdcNumber = value;
                NotifyPropertyChanged("PaperReportsQuantityAndUdcNumber");
            }
        }

        /// <summary>
        ///     Necessario per la gestione delle righe dei report accompagnatorie delle carte (multiriga).
        /// </summary>
        public KeyValuePair<decimal, int> PaperReportRowTotal
        {
            get
            {
                // Plain stored pair. It is not computed from PaperReportsQuantityAndUdcNumber.
                return _paperReportRowTotal;
            }
            set
            {
                _paperReportRowTotal = value;
                NotifyPropertyChanged("PaperReportRowTotal");
            }
        }

        /// <summary>
        ///     Necessario per la gestione delle righe dei report accompagnatorie delle carte (multiriga).
        /// </summary>
        public bool PaperReportIsRowTotal
        {
            get
            {
                // A total row has a paper type but no holder code. When PaperReportPaperType is
                // null, both this flag and PaperReportIsRowStandard are false.
                return string.IsNullOrEmpty(PaperReportHolderCode) && PaperReportPaperType != null;
            }
        }

        /// <summary>
        ///     Necessario per la gestione delle righe dei report accompagnatorie delle carte (multiriga).
        /// </summary>
        public bool PaperReportIsRowStandard
        {
            get
            {
                // The complement of PaperReportIsRowTotal for rows that have a paper type: a
                // holder code is present.
                return !string.IsNullOrEmpty(PaperReportHolderCode) && PaperReportPaperType != null;
            }
        }

        public decimal TotalExpense
        {
            get
            {
                // Per-unit expense after exchange, multiplied by the invoice quantity. A null
                // quantity counts as 0. Example: 2.50 per unit × 40 gives 100.00.
                return ProductTransactionHelpers.GetExchangedExpensePerUnit(Entity) * Entity.InvoiceQuantity.GetValueOrDefault();
            }
        }
        public Deposit ProductTransactionDeposit
        {
            get
            {
                // Returns the deposit of the parent transaction, detached from the context, or
                // null when it is missing or marked deleted.
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var item = dbContext.Deposits
                    .Where(x => x.Id == Entity.ProductTransaction.DepositId && !x.IsDeleted).AsNoTracking().FirstOrDefault();
                    return item;
                }
            }
        }
        public Supplier ProductTransactionSupplier
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {

                    // Returns the supplier of the parent transaction, detached, or null when it is
                    // missing or marked deleted.
                    var item = dbContext.Suppliers
                    .Where(x => x.Id == Entity.ProductTransaction.SupplierId && !x.IsDeleted).AsNoTracking().FirstOrDefault();
                    return item;
                }
                
            }
        }
        public string SupplierModelFullName
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Unlike the other lookups, this query tracks the product. It is used only to
                    // build a ProductModel.
                    var product = dbContext.Products.Where(X => X.Id == Entity.ProductId).FirstOrDefault();
                    if(product != null)
                    {
                        var productModel = new ProductModel(product);
                        var supplierFullName = productModel.FirstSupplierModel;
                        // Without a first supplier on the product, execution falls through to the
                        // empty string.
                        if(supplierFullName != null)
                        {
                            return productModel.FirstSupplierModel.FullName;
                        }
                    }
                }
                return string.Empty;
            }
        }
        public Customer ProductTransactionCustomer
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {

                    // Returns the customer of the parent transaction, detached, or null when it is
                    // missing or marked deleted.
                    var item = dbContext.Customers
                    .Where(x => x.Id == Entity.ProductTransaction.CustomerId && !x.IsDeleted).AsNoTracking().FirstOrDefault();
                    return item;
                }
                
            }
        }
        public Machine ProductTransactionMachine
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {

                    // Returns the machine of the parent transaction, detached, or null when it is
                    // missing or marked deleted.
                    var item = dbContext.Machines
                    .Where(x => x.Id == Entity.ProductTransaction.MachineId && !x.IsDeleted).AsNoTracking().FirstOrDefault();
                    return item;
                }
                
            }
        }
        public string Owner
        {
            get
            {
                // Only the first true flag is used, checked in the order customer, supplier,
                // machine. The lookup property is read twice, once for the null check and once for
                // the name, and each read runs its own query.
                if (IsCustomerRelated)
                {
                    if (ProductTransactionCustomer != null)
                    {
                        return ProductTransactionCustomer.Name1;
                    }
                }
                else if (IsSupplierRelated)
                {
                    if (ProductTransactionSupplier != null)
                    {
                        return ProductTransactionSupplier.Name1;
                    }
                }
                else if (IsMachineRelated)
                {
                    if (ProductTransactionMachine != null)
                    {
                        return ProductTransactionMachine.Description;
                    }
                }

                // Also returned when the chosen related record is missing or deleted.
                return string.Empty;
            }
        }

        public bool IsTrasformationSubcontractor
        {
            // True when the transaction type's subcontractor treatment equals
            // SubcontractorProductionId, whatever the sign of the quantity.
            get{ return Entity.ProductTransaction.TransactionType.SubcontractorTreatmentId == SubcontractorProductionId; }
        }

        public List<WasteQuantity> SubcontractorWasteQuantities
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Loads every waste row linked to this row's Id into a new list each time the
                    // property is read.
                    return dbContext.WasteQuantities.Where(x=>x.ProductTransactionRowId == Entity.Id).ToList();
                }
            }
        }

        public string SubcontractorSupplierName
        {
            get 
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // A null or zero SupplierId yields the empty string without querying.
                    if (!Entity.ProductTransaction.SupplierId.IsNullOrZero())
                    {
                        var supplier = dbContext.Suppliers.Where(x => x.Id == Entity.ProductTransaction.SupplierId).AsNoTracking().FirstOrDefault();
                        return supplier.Name1;
                    }

                    return string.Empty;
                }
            }
        }

        public string SubcontractorJobFullName
        {
            get
            {
                // Delegates to ProductionOrderRowModel and gives an empty string when the row has
                // no production order row model.
                if (ProductionOrderRowModel != null)
                {
                    return ProductionOrderRowModel.JobFullName;
                }

                return string.Empty;
            }
        }

        public string SubcontractorCustomerFullName
        {
            get
            {
                if (ProductionOrderRowModel != null)
                {
                    return ProductionOrderRowModel.CustomerFullName;
                }

                return string.Empty;
            }
        }

        public string SubcontractorTransactionTypeDescription
        {
            get 
            {
                // Guards both the transaction and its type, so a partly loaded row still yields a
                // string.
                if (Entity.ProductTransaction != null && Entity.ProductTransaction.TransactionType != null)
                {
                    return Entity.ProductTransaction.TransactionType.Description;
                }
                return string.Empty;
            }
        }

        public string SubcontractorSupplierFullName
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Joins supplier Code and Name1 with one space. The empty and zero rules match
                    // SubcontractorSupplierName.
                    if (!Entity.ProductTransaction.SupplierId.IsNullOrZero())
                    {
                        var supplier = dbContext.Suppliers.Where(x => x.Id == Entity.ProductTransaction.SupplierId).AsNoTracking().FirstOrDefault();
                        return supplier.Code + " " + supplier.Name1;
                    }

                    return string.Empty;
                }
            }
        }

        public string SubcontractorMainMeasureUnitDescription
        {
            get
            {
                // Empty when the row has no main measure unit loaded.
                if (Entity.MainMeasureUnit != null)
                {
                    return Entity.MainMeasureUnit.Description;
                }
                return string.Empty;
            }
        }

        public decimal SubcontractorWasteQuantity 
        {
            get 
            {
                // Each read of SubcontractorWasteQuantities queries again, so the count and the
                // sum run separate queries. With no waste rows the result is zero.
                if (SubcontractorWasteQuantities.Count > 0)
                {
                    return SubcontractorWasteQuantities.Sum(x => x.Quantity);
                }

                return Decimal.Zero; 
            }
        }

        /// <summary>
        /// Load and unload are told apart only by the transaction type's SubcontractorTreatmentId.
        /// </summary>
        public bool IsSubcontractorLoad { get { return Entity.ProductTransaction.TransactionType.SubcontractorTreatmentId == SubcontractorLoadId; } }

        public bool IsSubcontractorUnload { get { return Entity.ProductTransaction.TransactionType.SubcontractorTreatmentId == SubcontractorUnloadId; } }

        /// <summary>
        /// The sign of MainQuantity splits production rows. A quantity of exactly zero is neither
        /// positive nor negative.
        /// </summary>
        public bool IsPositiveTrasformationSubcontractor { get { return Entity.ProductTransaction.TransactionType.SubcontractorTreatmentId == SubcontractorProductionId && Entity.MainQuantity > decimal.Zero; } }

        public bool IsNegativeTrasformationSubcontractor { get { return Entity.ProductTransaction.TransactionType.SubcontractorTreatmentId == SubcontractorProductionId && Entity.MainQuantity < decimal.Zero; } }

        /// <summary>
        /// Builds an unsaved ProductTransactionRow for an advance invoice from a sales order row,
        /// using the caller's context. Only the cloned delivery, if any, is saved here.
        /// </summary>
        public static ProductTransactionRow BuildAdvanceInvoiceProductTransactionRowFromSalesOrderRow(ProductTransaction productTransaction, SalesOrderRowModel salesOrderRowModel, ErpDatabaseContainer dbContext)
        {
            // obtain single product
            var product = dbContext.Products.Where(x => x.Id == salesOrderRowModel.Entity.ProductId && !x.IsDeleted).First();
            // The database is queried only when the row's Deliveries navigation has items. The
            // earliest non-deleted delivery by ShippingDate is taken, untracked, so it can be
            // re-added as a new record.
            var deliveries = salesOrderRowModel.Entity.Deliveries.Any()
                ? dbContext.Deliveries
                    .Where(x => !x.IsDeleted && x.SalesOrderRowId == salesOrderRowModel.Entity.Id)
                    .OrderBy(x => x.ShippingDate).AsNoTracking()
                    .FirstOrDefault()
                : null;
            int? deliveryId = null;
            if (deliveries != null)
                {
                // clone delivery
                deliveries.Id = 0;

                // Because the loaded delivery is untracked and its Id was reset to 0, adding it
                // makes the context insert a new delivery row instead of updating the original.
                var deliveryModel = new DeliveryModel(deliveries);
                dbContext.Deliveries.Add(deliveryModel.Entity);
                // This save runs before the transaction row exists and commits the copy through
                // the caller's context, even if a later step fails.
                int rowsAffected = dbContext.SaveChanges(); // save delivery

                // The id is kept once the copy is written. Otherwise DeliveryId stays empty.
                if (rowsAffected > 0)
                {
                    deliveryId = deliveryModel.Entity.Id;
                }
            }

            // Main, alternative and invoice measure units all take the sales order row's unit.
            // Null product dimensions become 0, and ConaiPriceDate keeps only the date part of
            // now.
            var pt = new ProductTransactionRow 
            {
                ProductTransaction = productTransaction,
                IsClosed = false,
                ProductId = product.Id,
                Description1 = product.Description1,
                Description2 = product.Description2,
                Description3 = product.Description3,
                Dimension1 = product.Dimension1 ?? 0,
                Dimension2 = product.Dimension2 ?? 0,
                Dimension3 = product.Dimension3 ?? 0,
                MainMeasureUnitId = salesOrderRowModel.Entity.MeasureUnitId,
                AlternativeMeasureUnitId = salesOrderRowModel.Entity.MeasureUnitId,
                InvoiceMeasureUnitId = salesOrderRowModel.Entity.MeasureUnitId,
                UdcNumber = 0,
                Discount1 = salesOrderRowModel.Entity.Discount1,
                Discount2 = salesOrderRowModel.Entity.Discount2,
                ValuePerUnitDiscount = salesOrderRowModel.Entity.PriceDiscount,
                Grammage = product.Grammage,
                IsDeleted = false,
                ProductCategoryId = product.ProductCategoryId,
                DeliveryId = deliveryId,
                IsPalletMovement = false,
                CreationDate = DateTime.Now,
                ConaiPriceDate = DateTime.Now.Date,
                ConaiId = product.ConaiId,
                ConaiWeight = product.ConaiWeight,
                VatId = product.VatId
            };


            decimal quantityToInvoice = 0;
            decimal salesPrice = 0;
            // The advance-invoice type of the sales order row selects how the quantity and the
            // unit price are derived. Any other type invoices the full order quantity at the order
            // price.
            if (salesOrderRowModel.Entity.AdvanceInvoiceTypeId == SalesOrderRowModel.OnProductionAdvanceInvoiceTypeId)
            {
                // Example: 1000 produced minus 150 held in quality deposits gives 850 to invoice.
                quantityToInvoice = salesOrderRowModel.ProducedQuantityFromFunction - salesOrderRowModel.QualityDepositsStockQuantity; // get production produced quantity - quality deposits quantity
                salesPrice = salesOrderRowModel.Entity.Price;
            }
            else if (salesOrderRowModel.Entity.AdvanceInvoiceTypeId == SalesOrderRowModel.TrayAssemblyAssembledOutboundAdvanceInvoiceTypeId)
            {
                // Subtracts what was already advance-invoiced. Example: 500 subcontracted minus
                // 200 already invoiced gives 300.
                quantityToInvoice = salesOrderRowModel.SubcontractorQuantityFromFunction - salesOrderRowModel.AdvaceInvoicedQuantity;
                // The helper receives the partly built row, so this must run after the initializer
                // has set ProductId and ProductTransaction.
                salesPrice = TrayAssemblyHelper.GetSalesPrice(dbContext, pt);
            }
            else if (salesOrderRowModel.Entity.AdvanceInvoiceTypeId == SalesOrderRowModel.TrayAssemblyNotAssembledOutboundAdvanceInvoiceTypeId)
            {
                quantityToInvoice = salesOrderRowModel.SubcontractorQuantityFromFunction - salesOrderRowModel.AdvaceInvoicedQuantity;
                var salesPriceTrayAssemblyOnly = TrayAssemblyHelper.GetSalesPrice(dbContext, pt);
                // The assembly price is looked up by subcontractor supplier, customer, product
                // code and the transaction's IssueDate, falling back to DocumentDate when
                // IssueDate is null.
                var assemblyPrice = TrayAssemblyHelper.GetAssemblyPrice(dbContext, salesOrderRowModel.SubcontractorSupplierId, pt.ProductTransaction.CustomerId, product.Code, pt.ProductTransaction.IssueDate ?? pt.ProductTransaction.DocumentDate, true);
                // The assembly part is removed from the tray price. Example: 12.00 − 3.50 gives
                // 8.50 per unit.
                salesPrice = salesPriceTrayAssemblyOnly - assemblyPrice;
            }
            else
            {
                quantityToInvoice = salesOrderRowModel.Entity.Quantity;
                salesPrice = salesOrderRowModel.Entity.Price;
            }

            // The same quantity goes into the main, alternative and invoice fields, which matches
            // the single measure unit set for all three. The same price goes into both value
            // fields.
            pt.MainQuantity =  quantityToInvoice;
            pt.AlternativeQuantity = quantityToInvoice;
            pt.InvoiceQuantity = quantityToInvoice;
            pt.ValuePerUnit = salesPrice;
            pt.InvoiceValuePerUnit = salesPrice;
            
            return pt;
        }

    }
}
