/*
 * Exposes, for one outbound product transaction row, the records its foreign keys point to and
 * values derived from them, for binding and validation. Most getters open a short-lived
 * ErpDatabaseContainer on the selected connection string, run a no-tracking query keyed on a field
 * of Entity, and dispose the context before returning. Each read therefore reflects the database
 * at that moment, and the returned objects are detached. Some members keep a result in a backing
 * field once one is obtained: ProductionQuality, Item, OutboundProductTransactionModel,
 * IsUdcHandled, DecimalsNumber and PriceDecimalsNumber. Several values depend on
 * OutboundProductTransactionModel for the document date, the deposit and the transaction type.
 */
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using ERP.Database;
using ERP.Database.Views;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Core.Models
{
    public partial class DynaOutboundProductTransactionRowModel : BaseModel<ProductTransactionRow, IGenericTable<ITableField>>
    {
        #region LINKED ENTITIES

        // define one Entity property per de related property in the partial class
        public Product Product
        {
            // Returns null when ProductId is null or zero. Otherwise it loads the product together
            // with its ProductGroup and that group's Material in one query. FirstOrDefault yields
            // null when no product has that id. Nothing is cached, so every read opens a new
            // context and queries again.
            get
            {
                // If the Entity.Id isn't defined, then I must return null
                if (MathExtensions.IsNullOrZero(Entity.ProductId))
                    return null;

                using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return db.Products.Include("ProductGroup.Material").Where(x => x.Id == Entity.ProductId).AsNoTracking().FirstOrDefault();
                }
            }
        }


        public Product LinkedProduct
        {
            // Same lookup as Product, but keyed on LinkedProductId and also loading
            // ProductGroup.Material. The result is null when the id is null, zero or matches no
            // product.
            get
            {
                // If the Entity.Id isn't defined, then I must return null
                if (Entity.LinkedProductId.IsNullOrZero())
                    return null;

                using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return db.Products.Include("ProductGroup.Material").Where(x => x.Id == Entity.LinkedProductId).AsNoTracking().FirstOrDefault();
                }
            }
        }
        public ProductGroup ProductGroup
        {
            // Projects the group straight from the product row, so no product entity is
            // materialized. Unlike Product, this uses First, which throws
            // InvalidOperationException when ProductId is set but no product has it.
            get
            {
                // If the Entity.Id isn't defined, then I must return null
                if (MathExtensions.IsNullOrZero(Entity.ProductId))
                    return null;

                using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return db.Products.Where(x => x.Id == Entity.ProductId).Select(x => x.ProductGroup).AsNoTracking().First();
                }
            }
        }

        /// <summary>
        /// The model of the product's group, read afresh like ProductGroup; a group without values
        /// for a row without product.
        /// </summary>
        public ProductGroupModel ProductGroupModel => new ProductGroupModel(ProductGroup);

        /// <summary>
        /// Assigns the row-specific validator only when none is set yet, then runs the base
        /// validation with it. A validator assigned earlier is kept as it is.
        /// </summary>
        public override bool Validate()
        {
            Validator ??= new DynaOutboundProductTransactionRowValidator();

            return base.Validate();
        }
        public ProductCategory ProductCategory
        {
            // Null for a null or zero ProductCategoryId. Otherwise First throws when the id
            // matches no category.
            get
            {
                // If the Entity.Id isn't defined, then I must return null
                if (Entity.ProductCategoryId.IsNullOrZero())
                    return null;

                using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return db.ProductCategories.Where(x => x.Id == Entity.ProductCategoryId).AsNoTracking().First();
                }
            }
        }
        public MeasureUnit MainMeasureUnit
        {
            // MainMeasureUnit and AlternativeMeasureUnit read the same MeasureUnits set, each
            // keyed on its own id. Both use First, so an id with no row throws rather than
            // returning null.
            get
            {
                // If the Entity.Id isn't defined, then I must return null
                if (MathExtensions.IsNullOrZero(Entity.MainMeasureUnitId))
                    return null;

                using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return db.MeasureUnits.Where(x => x.Id == Entity.MainMeasureUnitId).AsNoTracking().First();
                }
            }
        }
        public MeasureUnit AlternativeMeasureUnit
        {
            // Kept apart from MainMeasureUnit because the alternative unit has its own id on the
            // row. A null or zero id gives null.
            get
            {
                // If the Entity.Id isn't defined, then I must return null
                if (MathExtensions.IsNullOrZero(Entity.AlternativeMeasureUnitId))
                    return null;

                using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return db.MeasureUnits.Where(x => x.Id == Entity.AlternativeMeasureUnitId).AsNoTracking().First();
                }
            }
        }
        public MeasureUnit InvoiceMeasureUnit
        {
            // Uses FirstOrDefault, so an invoice unit id with no row gives null, where the main
            // and alternative units would throw.
            get
            {
                // If the Entity.Id isn't defined, then I must return null
                if (Entity.InvoiceMeasureUnitId.IsNullOrZero())
                    return null;

                using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return db.MeasureUnits.Where(x => x.Id == Entity.InvoiceMeasureUnitId).AsNoTracking().FirstOrDefault();
                }
            }
        }
        public Certification Certification
        {
            // Null for a null or zero CertificationId; First throws for an id with no row.
            get
            {
                // If the Entity.Id isn't defined, then I must return null
                if (Entity.CertificationId.IsNullOrZero())
                    return null;

                using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return db.Certifications.Where(x => x.Id == Entity.CertificationId).AsNoTracking().First();
                }
            }
        }
        public Declaration Declaration
        {
            // Null for a null or zero DeclarationId; First throws for an id with no row.
            get
            {
                // If the Entity.Id isn't defined, then I must return null
                if (Entity.DeclarationId.IsNullOrZero())
                    return null;

                using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return db.Declarations.Where(x => x.Id == Entity.DeclarationId).AsNoTracking().First();
                }
            }
        }
        public string ProductCustomerReference
        {
            // Picks the reference code in three steps: the header's customer, then the customer of
            // the production order, then any undeleted reference. An empty string is the result
            // whenever no step yields one.
            get
            {
                // Both ProductId and ProductTransactionId are needed. Without either, the getter
                // falls through to the final empty string without any query.
                if (!MathExtensions.IsNullOrZero(Entity.ProductId) && !MathExtensions.IsNullOrZero(Entity.ProductTransactionId))
                {
                    using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Loads the product with all its customer references, deleted ones
                        // included, so every check below filters on IsDeleted in memory.
                        var entity = db.Products.Include(nameof(Product.ProductCustomerReferences)).Where(x => x.Id == Entity.ProductId).AsNoTracking().First();
                        // The header is read with First, so a ProductTransactionId with no row
                        // throws.
                        var productTransaction = db.ProductTransactions.Where(x => x.Id == Entity.ProductTransactionId).AsNoTracking().First();

                        // Prefer customer reference from outbound product transaction
                        if (!productTransaction.CustomerId.IsNullOrZero())
                        {
                            // Once the header names a customer, the search ends in this block, and
                            // the production order and fallback steps are never reached. Example:
                            // header customer 7 with references only for customers 3 and 5 gives
                            // an empty string, not customer 3's code.
                            if (entity.ProductCustomerReferences.Any(x => !x.IsDeleted && x.CustomerId == productTransaction.CustomerId))
                            {
                                return entity.ProductCustomerReferences.Where(x => !x.IsDeleted && x.CustomerId == productTransaction.CustomerId).First().Reference;
                            }
                            else
                            {
                                return string.Empty;
                            }
                        }

                        // Try to retrieve the customer from the production order
                        if (!Entity.ProductionOrderRowId.IsNullOrZero())
                        {
                            // Reads the customer of the order that owns the production order row.
                            // If the row is not found, FirstOrDefault gives the default value, and
                            // that value is then compared with each reference's CustomerId.
                            var customerId = db.ProductionOrderRows.Where(x => x.Id == Entity.ProductionOrderRowId).Select(x => x.Order.CustomerId).FirstOrDefault();

                            if (entity.ProductCustomerReferences.Any(x => !x.IsDeleted && x.CustomerId == customerId))
                            {
                                return entity.ProductCustomerReferences.Where(x => !x.IsDeleted && x.CustomerId == customerId).First().Reference;
                            }
                        }

                        // If there is no reference for the current customer, return the first available
                        if (entity.ProductCustomerReferences.Any(x => !x.IsDeleted))
                        {
                            // No ordering is applied. Which undeleted reference comes first
                            // depends on the order in which the loaded collection holds them.
                            return entity.ProductCustomerReferences.Where(x => !x.IsDeleted).First().Reference;
                        }
                    }
                }

                return string.Empty;
            }
        }

        public Quality ProductionQuality
        {
            get
            {
                // The helper's result is stored in _productionQuality only when it is not null. A
                // null result, like a null or zero ProductId, leads to a new query on the next
                // read.
                if (_productionQuality == null)
                {
                    // If the Entity.Id isn't defined, then I must return null
                    if (MathExtensions.IsNullOrZero(Entity.ProductId))
                        return null;

                    using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        _productionQuality = QualityHelper.GetQualityFromProduct(db, Entity.ProductId);
                    }
                }

                return _productionQuality;
            }
        }

        // define linked rows Entity property in linked partial class
        public OutboundProductTransactionRowItem Item
        {
            get
            {
                if (_item == null)
                {
                    // Reads the row's entry from the editable-list view through ViewsDbContext,
                    // which uses the separate views connection string. The match is on the row's
                    // own Id.
                    using (var db = new ViewsDbContext(DatabaseContextManager.ConnectionStringsManager.SelectedViewsConnectionString))
                    {
                        // A null result is not stored, so the view is queried again on the next
                        // read until a matching entry exists.
                        _item = db.OutboundProductTransactionRowsEditableList.Where(x => x.Id == Entity.Id).FirstOrDefault();
                    }
                }

                return _item;
            }
        }
        #endregion

        // define all Default Includes for inclusions and select method as new optimization
        public static List<string> DefaultIncludes => new List<string>
        {
            $"{nameof(ProductTransaction)}.{nameof(ProductTransaction.Customer)}",
            $"{nameof(ProductTransaction)}.{nameof(ProductTransaction.Deposit)}.{nameof(ProductTransaction.Deposit.City)}.{nameof(ProductTransaction.Deposit.City.Province)}",
            $"{nameof(ProductTransaction)}.{nameof(ProductTransaction.Supplier)}",
            $"{nameof(ProductTransaction)}.{nameof(ProductTransaction.Machine)}",
            $"{nameof(ProductTransaction)}.{nameof(ProductTransaction.Carrier)}.{nameof(ProductTransaction.Carrier.Supplier)}.{nameof(ProductTransaction.Carrier.Supplier.City)}",
            $"{nameof(ProductTransaction)}.{nameof(ProductTransaction.Destination)}.{nameof(ProductTransaction.Deposit.City)}.{nameof(ProductTransaction.Deposit.City.Province)}",
            $"{nameof(ProductTransaction)}",
            $"{nameof(Product)}.{nameof(Product.Quality)}",
            $"{nameof(ProductTransaction)}.{nameof(ProductTransaction.ProductTransactionRows)}",
            $"{nameof(ProductTransactionRowPallets)}.{nameof(ProductTransactionRowPallet.Pallet)}",
            $"{nameof(ProductTransactionRowPallets)}.{nameof(ProductTransactionRowPallet.ProductTransactionRow)}",
            $"{nameof(ProductTransaction)}.{nameof(ProductTransaction.PalletMovements)}",
        };

        /// <summary>
        ///     Controlla se la riga attuale può modificare/decidere lo stato IsAssembled
        /// </summary>
        public bool CanManageIsAssembled
        {
            get
            {
                // When TrayAssemblyHelper.IsActive is false, the answer is always false. When it
                // is active, a tray-assembly context answers true outright.
                if (TrayAssemblyHelper.IsActive)
                {
                    if (TrayAssemblyHelper.IsTrayAssembly)
                    {
                        return true;
                    }

                    if (!TrayAssemblyHelper.IsTrayAssembly)
                    {
                        //Tipo di transazione abilitata ad assemblaggio/smontaggio/riassemblaggio/eliminazione
                        if (!TrayAssemblyHelper.IsTrayAssembly)
                        {
                            // Outside a tray-assembly context, the header's transaction type
                            // decides: true only for Assembly and Reassembly. The stored value is
                            // an int, so it is compared with the enum cast to int. Reading
                            // OutboundProductTransactionModel here builds the header model on
                            // first use.
                            if (OutboundProductTransactionModel.TransactionTypeModel.Entity.TrayAssemblyActionType == (int)TrayAssemblyActionType.Assembly
                                || OutboundProductTransactionModel.TransactionTypeModel.Entity.TrayAssemblyActionType == (int)TrayAssemblyActionType.Reassembly)
                                return true;
                            return false;
                        }

                        return false;
                    }
                }

                return false;
            }
        }

        //Usato per prendere il DepositId e il IsUdcHandled
        public DynaOutboundProductTransactionModel OutboundProductTransactionModel
        {
            get
            {
                // The header model is built from Entity.ProductTransaction on the first read and
                // reused afterwards. The two false arguments skip filling its inner entities.
                if (_outboundProductTransactionModel == null)
                {
                    // No need to fill inner entities, I only need the DepositId, DocumentDate and _transactionTypeModel
                    _outboundProductTransactionModel = new DynaOutboundProductTransactionModel(Entity.ProductTransaction, false, false);
                }

                return _outboundProductTransactionModel;
            }

        }

        /// <summary>
        /// Ritorna se la riga prodotto è gestita a UDC
        /// </summary>
        public bool IsUdcHandled
        {
            get
            {
                // The row is handled by UDC only when the transaction type, the header's deposit
                // and the product's group all say so. The combined result is stored in
                // _isUdcHandled after the first read, whether it is true or false.
                if (_isUdcHandled is null)
                {
                    using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Entity.ProductTransaction must be present, since the next query reads
                        // its DepositId directly.
                        var transactionIsUdcHandled = OutboundProductTransactionModel.TransactionTypeModel.Entity.IsUdcHandled;
                        // DefaultIfEmpty(false) turns a missing deposit or product into false
                        // instead of letting First throw. Example: type true, deposit true and a
                        // ProductId with no row gives false.
                        var depositIsUdcHandled = db.Deposits.Where(x => x.Id == Entity.ProductTransaction.DepositId).Select(x => x.IsUdcHandled).DefaultIfEmpty(false).First();
                        var productIsUdcHandled = db.Products.Where(x => x.Id == Entity.ProductId).Select(x => x.ProductGroup.IsUdcHandled).DefaultIfEmpty(false).First();
                        _isUdcHandled = transactionIsUdcHandled && depositIsUdcHandled && productIsUdcHandled;
                    }
                }

                return _isUdcHandled.Value;
            }
        }

        /// <summary>
        /// Return true if the invoiceOM is null or the invoice measyre unit is not the same as main or alternative one
        /// </summary>
        public bool IsInvoiceQuantityAligned
        {
            get
            {
                // The invoice unit is compared first with the main unit, then with the alternative
                // one. When it matches, the invoice quantity is aligned if it is null or equals
                // the quantity in that unit. Example: main and invoice unit 4, MainQuantity 10,
                // InvoiceQuantity 12 gives false, while InvoiceQuantity null gives true.
                if (Entity.InvoiceMeasureUnitId == Entity.MainMeasureUnitId)
                {
                    return Entity.InvoiceQuantity == null || Entity.InvoiceQuantity == Entity.MainQuantity;
                }

                if (Entity.InvoiceMeasureUnitId == Entity.AlternativeMeasureUnitId)
                {
                    return Entity.InvoiceQuantity == null || Entity.InvoiceQuantity == Entity.AlternativeQuantity;
                }

                // An invoice unit that matches neither the main nor the alternative unit always
                // counts as aligned.
                return true;
            }
        }

        /// <summary>
        /// Return true if the invoiceOM is null or the invoice measyre unit is not the same as main or alternative one
        /// </summary>
        public bool IsInvoiceValuePerUnitAligned
        {
            get
            {
                // Same rule for the unit price, checked against ValuePerUnit for the main unit. If
                // the main and alternative units are equal, this first branch decides.
                if (Entity.InvoiceMeasureUnitId == Entity.MainMeasureUnitId)
                {
                    return Entity.InvoiceValuePerUnit == null || Entity.InvoiceValuePerUnit == Entity.ValuePerUnit;
                }

                if (Entity.InvoiceMeasureUnitId == Entity.AlternativeMeasureUnitId)
                {
                    // For the alternative unit, the comparison is with this model's
                    // AlternativeValuePerUnit rather than with an Entity field.
                    return Entity.InvoiceValuePerUnit == null || Entity.InvoiceValuePerUnit == AlternativeValuePerUnit;
                }

                return true;
            }
        }

        /// <summary>
        /// Return the number of decimal by the linked product group
        /// </summary>
        public int DecimalsNumber
        {
            get
            {
                if (_decimalsNumber == null)
                {
                    using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Falls back to 2 decimals when ProductId matches no product. The value is
                        // stored in _decimalsNumber, so later product changes do not alter it.
                        _decimalsNumber = db.Products.Where(x => x.Id == Entity.ProductId).Select(x => x.ProductGroup.DecimalsNumber).DefaultIfEmpty(2).First();
                    }
                }

                return _decimalsNumber.Value;
            }
        }

        /// <summary>
        /// Return the number of decimal by the linked product group
        /// </summary>
        public int PriceDecimalsNumber
        {
            get
            {
                if (_priceDecimalsNumber == null)
                {
                    // A row that has no product but is linked to another transaction row takes its
                    // price decimals from the undeleted product group whose Code equals the
                    // DepositInformations.OnlyInvoice setting, when that setting is not empty.
                    // Every other row takes them from its own product's group.
                    if (MathExtensions.IsNullOrZero(Entity.ProductId) && !Entity.LinkedProductTransactionRowId.IsNullOrZero() && !string.IsNullOrEmpty(AppSettings.GetValue("DepositInformations.OnlyInvoice")))
                    {
                        // The setting is read a second time here; the check above ensures it is
                        // not null or empty.
                        var ffCode = AppSettings.GetValue("DepositInformations.OnlyInvoice");
                        using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                        {
                            // Both branches fall back to 2 when no row matches, and the result is
                            // stored in _priceDecimalsNumber.
                            _priceDecimalsNumber = db.ProductGroups.Where(x => x.Code == ffCode && !x.IsDeleted).Select(x => x.PriceDecimalsNumber).DefaultIfEmpty(2).First();
                        }
                    }
                    else
                    {
                        using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                        {
                            _priceDecimalsNumber = db.Products.Where(x => x.Id == Entity.ProductId).Select(x => x.ProductGroup.PriceDecimalsNumber).DefaultIfEmpty(2).First();
                        }
                    }
                }

                return _priceDecimalsNumber.Value;
            }
        }

        /// <summary>
        /// Usata per fare la stampa dei suggestion cards per le rows del documento selezionate
        /// </summary>
        public bool IsChecked
        {
            get => _isChecked;
            set
            {
                _isChecked = value;
                // Raises the change notification on every assignment, even when the value is
                // unchanged.
                NotifyPropertyChanged(nameof(IsChecked));
            }
        }

        public decimal ProductCurrentStock
        {
            get
            {
                // Nothing here is cached, so each read may query deliveries and then computes the
                // stock again.
                var deliveryId = Entity.DeliveryId;
                // When the row belongs to a sales order row, Entity.DeliveryId is ignored. The
                // first undeleted delivery of that sales order row is used instead, and
                // FirstOrDefault gives the default id when there is none.
                if (!SalesOrderRowId.IsNullOrZero())
                {
                    using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        deliveryId = db.Deliveries.Where(x => x.SalesOrderRowId == SalesOrderRowId).Where(x => !x.IsDeleted).Select(x => x.Id).FirstOrDefault();
                    }
                }
                // Stock is computed for the header's document date and deposit, also passing the
                // linked product, the production order row and the chosen delivery. The third
                // argument is left null.
                return ProductTransactionHelpers.GetProductCurrentStock(Entity.ProductId, OutboundProductTransactionModel.DocumentDate, null, OutboundProductTransactionModel.DepositId,
                    linkedProductId: Entity.LinkedProductId, productionOrderRowId: Entity.ProductionOrderRowId, deliveryId: deliveryId);
            }
        }
        /// <summary>
        /// Ritorna il numero di decimali da considerare nel campo prezzo
        /// </summary>
        public int ParsedPriceDecimalsNumber
        {
            get
            {
                // A row without a product, but with a linked row or a linked product, resolves its
                // decimals through the product group whose Code equals the OnlyInvoice setting,
                // when that setting is present.
                if (MathExtensions.IsNullOrZero(Entity.ProductId) && !string.IsNullOrEmpty(AppSettings.GetValue("DepositInformations.OnlyInvoice")))
                {
                    if (!Entity.LinkedProductTransactionRowId.IsNullOrZero() || !Entity.LinkedProductId.IsNullOrZero())
                    {
                        var ffCode = AppSettings.GetValue("DepositInformations.OnlyInvoice");
                        using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                        {
                            // The Id of that product group is held in currencyId and passed as the
                            // third argument with a null product. If no group has the code,
                            // FirstOrDefault gives the default id.
                            var currencyId = db.ProductGroups.Where(x => x.Code == ffCode && !x.IsDeleted).Select(x => x.Id).FirstOrDefault();
                            // The currency is the header's CurrencyId, or the default currency's
                            // Id when that is null. Entity.ProductTransaction must therefore be
                            // present.
                            return CurrencyModel.GetCurrencyDecimals(Entity.ProductTransaction.CurrencyId ?? CurrencyModel.GetDefaultCurrency().Id, null, currencyId, db);
                        }
                    }
                }

                using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Every other row passes its ProductId and no group id, with the same currency
                    // choice and the same open context.
                    return CurrencyModel.GetCurrencyDecimals(Entity.ProductTransaction.CurrencyId ?? CurrencyModel.GetDefaultCurrency().Id, Entity.ProductId, null, db);
                }
            }
        }

        public bool IsAssembled
        {
            get => Entity.IsAssembled;
            set
            {
                // The value reaches Entity only in a tray-assembly context; elsewhere it is
                // dropped. _setTrayAssemblyPrice(null) still runs and the notification is still
                // raised, so the getter keeps returning the stored Entity value.
                if (TrayAssemblyHelper.IsTrayAssembly)
                {
                    Entity.IsAssembled = value;
                }
                _setTrayAssemblyPrice(null);
                NotifyPropertyChanged(nameof(IsAssembled));
            }
        }
    }
}
