/*
 * Wraps a Requirement entity in a bindable model that turns its links to products, production
 * order rows, BOMs, suppliers, users and measure units into display values. Most getters open
 * their own short-lived ErpDatabaseContainer, query, and return before the context is disposed, so
 * related data is eager-loaded or read inside the using block. Only _table, _productModel and
 * _numberOut are cached on the instance, and _numberOut only when it is not null. Setters write to
 * Entity and then cascade. A supplier change moves the delivery date by lead times and resets the
 * discount and quality supplier, while unit and quantity changes call _onMainQuantityChanged or
 * _onAlternativeQuantityChanged and then _refreshPrices.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities.MathExtensions;
using ERP.Core.Components;

namespace ERP.Core.Models
{
    public partial class RequirementModel : BaseModel<Requirement, IGenericTable<ITableField>>
    {
        #region INSTANCE VARIABLES

        /// <summary>
        /// Filled on the first read of Table and kept for the life of this instance, so the
        /// metadata lookup runs at most once per model.
        /// </summary>
        IGenericTable<ITableField> _table;
        bool _isChecked;
        ProductModel _productModel;
        /// <summary>
        /// Cache behind NumberOut. A null result is not remembered, so every read that ends in null
        /// runs the lookups again.
        /// </summary>
        decimal? _numberOut;

        #endregion

        #region CLASS METHODS



        #endregion

        #region INSTANCE PROPERTIES

        /// <summary>
        /// Eager-load paths for Requirement queries. A new list is built on each read, so a caller
        /// can add to it without changing what other callers get.
        /// </summary>
        public static List<string> DefaultIncludes
        {
            get
            {
                return new List<string>()
                {
                    "Product.ProductGroup.Material",
                    "Supplier",
                    "MainMeasureUnit",
                    "AlternativeMeasureUnit",
                    "InvoiceMeasureUnit",
                    "ProductionOrderRow"
                };
            }
        }

        public override IGenericTable<ITableField> Table
        {
            get
            {
                if (_table == null)
                {
                    // Lazy loading is turned off so the returned table row does not try to load
                    // navigation properties after this context is disposed.
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        dbContext.Configuration.LazyLoadingEnabled = false;
                        // First throws if no Tables row has EntityName equal to "Requirement", so
                        // that row must exist before Table is read.
                        _table = dbContext.Tables.Where(x => x.EntityName == nameof(Requirement)).First();
                    }
                }
                return _table;
            }
        }

        public TableModel TableModel
        {
            // A new TableModel is built on every read. If Table is not a Database.Table, the as
            // cast passes null.
            get { return new TableModel(Table as Database.Table); }
        }

        public PurchaseOrderRow PurchaseOrderRow
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Finds the first non-deleted purchase order row created from this
                    // requirement. PurchaseOrder and its Supplier are included because the context
                    // is gone once the row is returned. The result is null when nothing has been
                    // ordered.
                    return dbContext.PurchaseOrderRows.Include(nameof(PurchaseOrderRow.PurchaseOrder) + "." + nameof(PurchaseOrder.Supplier)).Where(x => x.RequirementId == Entity.Id && x.IsDeleted == false).FirstOrDefault();
                }
            }
        }

        public bool IsChecked
        {
            get { return _isChecked; }
            set
            {
                _isChecked = value;
                NotifyPropertyChanged(nameof(IsChecked));
            }
        }

        public string OrderJobFullName
        {
            get
            {
                if (Entity.ProductionOrderRow != null && Entity.ProductionOrderRow.Order != null)
                {
                    // RowNumber is zero-based and is shown one-based and padded to two digits.
                    // Document number 250 with RowNumber 0 gives "250.01", and RowNumber 99 gives
                    // "250.100".
                    return Entity.ProductionOrderRow.Order.DocumentNumber + "." + string.Format("{0:D2}", Entity.ProductionOrderRow.RowNumber + 1);
                }
                return string.Empty;
            }
        }

        public string InChargeUser
        {
            get
            {
                // Both null and 0 mean no user is assigned, and either gives an empty string.
                if (Entity.InChargeUserId != null && Entity.InChargeUserId != 0)
                {
                    // The session cache is checked first and gives the full personal information.
                    // Only on a miss is the authentication Users table queried, and that path
                    // yields just the username.
                    var entity = SessionHandler.GetAuthenticationEntity(Entity.InChargeUserId);
                    if (entity == null)
                    {
                        var user = DatabaseContextManager.GetAuthentication().Users.Where(x => x.Id == Entity.InChargeUserId).FirstOrDefault();
                        if (user != null) return user.Username;
                        else return "";
                    }
                    else
                    {
                        return new AuthenticationEntityModel(entity).PersonalInformationsString;
                    }
                }
                return "";

            }
        }

        public string GrantingUser
        {
            get
            {
                // Same lookup as InChargeUser, applied to the granting user: session entity first,
                // then the username from the Users table, and an empty string when neither is
                // found.
                if (Entity.GrantingUserId != null && Entity.GrantingUserId != 0)
                {
                    var entity = SessionHandler.GetAuthenticationEntity(Entity.GrantingUserId);
                    if (entity == null)
                    {
                        var user = DatabaseContextManager.GetAuthentication().Users.Where(x => x.Id == Entity.GrantingUserId).FirstOrDefault();
                        if (user != null) return user.Username;
                        else return "";
                    }
                    else
                    {
                        return new AuthenticationEntityModel(entity).PersonalInformationsString;
                    }
                }
                return "";
            }
        }

        public string ApplicantUser
        {
            get
            {
                // Here only 0 counts as no applicant. The lookup order is the same as for the
                // other user properties.
                if (Entity.ApplicantUserId != 0)
                {
                    var entity = SessionHandler.GetAuthenticationEntity(Entity.ApplicantUserId);
                    if (entity == null)
                    {
                        var user = DatabaseContextManager.GetAuthentication().Users.Where(x => x.Id == Entity.ApplicantUserId).FirstOrDefault();
                        if (user != null) return user.Username;
                        else return "";
                    }
                    else
                    {
                        return new AuthenticationEntityModel(entity).PersonalInformationsString;
                    }
                }
                return "";

            }
        }

        public ProductModel ProductModel
        {
            get
            {
                // Built from Entity.Product on the first read and reused afterwards. A later
                // change of ProductId does not rebuild it on this instance.
                if (_productModel == null)
                {
                    _productModel = new ProductModel(Entity.Product);
                }
                return _productModel;
            }
        }

        public string ProductDescription1
        {
            get { return Entity.Product.Description1; }
        }

        public string ProductDescription2
        {
            get { return Entity.Product.Description2; }
        }

        public string ProductDescription3
        {
            get { return Entity.Product.Description3; }
        }

        public string ProductDimensions
        {
            get
            {
                // Each dimension is trimmed and null or empty parts are dropped before joining.
                // Dimensions 120 and 80 give "120 x 80", and with only the first set the result is
                // "120".
                return String.Join(" x ", new string[] { Entity.Product.Dimension1?.ToString().Trim(), Entity.Product.Dimension2?.ToString().Trim() }.Where(component => component != null && component != ""));
                
            }
        }

        public string ProductionQualityDescription
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // If the production order row is missing, productId takes its default value,
                    // the BOM query then matches nothing, and the property returns null.
                    var productId = dbContext.ProductionOrderRows.Where(x => x.Id == Entity.ProductionOrderRowId).Select(x => x.ProductId).FirstOrDefault();
                    return dbContext.Boms.Where(x => x.ProductId == productId).Select(x => x.BomDetail.ProductionQuality.Description).FirstOrDefault();
                }
            }
        }

        public string CutterFullName
        {
            get
            {
                // Without a production order row there is no tool to show.
                if (Entity.ProductionOrderRowId == null)
                    return string.Empty;
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {

                    // First throws if the referenced production order row no longer exists.
                    // AsNoTracking is used because the row is only read.
                    var productionOrderRow = dbContext.ProductionOrderRows.Include(x => x.Tool).AsNoTracking().First(x => x.Id == Entity.ProductionOrderRowId);
                    if (productionOrderRow.Tool == null)
                    {
                        return string.Empty;
                    }
                    return productionOrderRow.Tool.Code + " - " + productionOrderRow.Tool.Description1;
                }
            }
        }

        public string BomFirstCustomerReference
        {
            get
            {
                if (Entity.ProductionOrderRowId == null)
                    return string.Empty;
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var productId = dbContext.ProductionOrderRows.Where(x => x.Id == Entity.ProductionOrderRowId).Select(x => x.ProductId).FirstOrDefault();
                    // A null or zero product id means the row has no product, and the method falls
                    // through to an empty string.
                    if (!productId.IsNullOrZero())
                    {
                        // The ProductModel is loaded on the same context with its customer
                        // references included, and FirstCustomerReference is read before that
                        // context is disposed.
                        var product = new ProductModel(productId, dbContext, new List<string>() { "ProductCustomerReferences" });
                        return product.FirstCustomerReference;
                    }
                }
                return string.Empty;
            }
        }

        public string BomMachineCodes
        {
            get
            {
                if (Entity.ProductionOrderRowId == null)
                    return string.Empty;

                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var productId = dbContext.ProductionOrderRows.Where(x => x.Id == Entity.ProductionOrderRowId).Select(x => x.ProductId).FirstOrDefault();
                    // Each missing link in the chain from row to product to BOM returns an empty
                    // string rather than throwing.
                    if (productId.IsNullOrZero())
                    {
                        return string.Empty;
                    }
                    var bomId = dbContext.Boms.Where(x => x.ProductId == productId).Select(x => x.Id).FirstOrDefault();
                    if (bomId.IsNullOrZero())
                    {
                        return string.Empty;

                    }
                    // The BomModel shares this context and is disposed as soon as
                    // MachineCodesWithYield has been read.
                    using (var bom = new BomModel(bomId, dbContext, BomModel.DefaultIncludes))
                    {
                        return bom.MachineCodesWithYield;

                    }

                }

            }

            set
            {

            }
        }

        public decimal? NumberOut
        {
            get
            {
                // Follows the same chain as BomMachineCodes: production order row, then product,
                // then BOM. Any missing link leaves the value null, and a found BOM supplies
                // BomNumberOut.
                if (_numberOut == null)
                {
                    if (Entity.ProductionOrderRowId == null)
                    {
                        _numberOut = null;
                    }
                    else
                    {
                        using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                        {
                            var productId = dbContext.ProductionOrderRows.Where(x => x.Id == Entity.ProductionOrderRowId).Select(x => x.ProductId).FirstOrDefault();
                            if (productId.IsNullOrZero())
                            {
                                _numberOut = null;
                            }
                            else
                            {
                                var bomId = dbContext.Boms.Where(x => x.ProductId == productId).Select(x => x.Id).FirstOrDefault();
                                if (bomId.IsNullOrZero())
                                {
                                    _numberOut = null;
                                }
                                else
                                {
                                    using (var bom = new BomModel(bomId, dbContext, BomModel.DefaultIncludes))
                                    {
                                        _numberOut = bom.BomNumberOut;
                                    }
                                }
                            }
                        }
                    }
                }
                return _numberOut;
            }
        }

        public string SupplierFullName
        {
            get
            {
                // Both the foreign key and the loaded Supplier navigation must be present. A set
                // id whose Supplier is not loaded still gives an empty string.
                if (Entity.SupplierId != null && Entity.Supplier != null)
                {
                    return Entity.Supplier.Code + " - " + Entity.Supplier.Name1;
                }
                return string.Empty;
            }
        }

        public Product Product
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Loads the product fresh on each read, with ProductGroup and its Material
                    // included, so they can be used after the context closes.
                    return dbContext.Products.Where(x => x.Id == Entity.ProductId).Include(x => x.ProductGroup).Include(x => x.ProductGroup.Material).FirstOrDefault();
                }
            }
        }

        public string CertificationFullName
        {
            get
            {
                // A null or zero row id skips the query and returns an empty string.
                if (!Entity.ProductionOrderRowId.IsNullOrZero())
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        var productionOrderRow = dbContext.ProductionOrderRows.Include(nameof(ProductionOrderRow.Certification)).Where(x => x.Id == Entity.ProductionOrderRowId).FirstOrDefault();
                        if (productionOrderRow.Certification != null)
                        {
                            return productionOrderRow.Certification.Code + " - " + productionOrderRow.Certification.Description;
                        }
                    }
                }
                return string.Empty;
            }
        }

        public MeasureUnit InvoiceMeasureUnit
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return dbContext.MeasureUnits.Where(x => x.Id == Entity.InvoiceMeasureUnitId).FirstOrDefault();
                }
            }
        }

        public bool CanCreateReservationOrChangeQuality
        {
            get
            {
                // True only when the product has no product sheet details. Entity.Product and its
                // ProductSheetDetails must be available on the entity.
                return Entity.Product.ProductSheetDetails.Count() == 0;
            }
        }



        public int ParsedPriceDecimalsNumber
        {
            get
            {
                // Price decimals come from the default currency combined with this requirement's
                // product.
                return CurrencyModel.GetCurrencyDecimals(CurrencyModel.GetDefaultCurrency().Id, Entity.ProductId);
            }
        }

        public MeasureUnit MainMeasureUnit
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // A deleted measure unit is treated as absent and gives null.
                    return dbContext.MeasureUnits.Where(x => x.Id == Entity.MainMeasureUnitId && x.IsDeleted == false).AsNoTracking().FirstOrDefault();
                }
            }
        }

        public MeasureUnit AlternativeMeasureUnit
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Same rule as MainMeasureUnit: a deleted alternative unit gives null.
                    return dbContext.MeasureUnits.Where(x => x.Id == Entity.AlternativeMeasureUnitId && x.IsDeleted == false).AsNoTracking().FirstOrDefault();
                }
            }
        }

        public QualitySupplier QualitySupplier
        {
            get
            {
                // An explicitly stored QualitySupplierId takes precedence, and First throws if
                // that row is gone. Otherwise a match is derived from the product's carton quality
                // and the current supplier.
                if (!Entity.QualitySupplierId.IsNullOrZero())
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        return dbContext.QualitySuppliers.Where(x => x.Id == Entity.QualitySupplierId).First();
                    }
                }
                else
                {
                    // Derivation needs both a product and a supplier. Without either, or without a
                    // carton quality, the result is null.
                    if (!Entity.ProductId.IsNullOrZero() && !Entity.SupplierId.IsNullOrZero())
                    {
                        using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                        {
                            var qualityId = RequirementHelper.GetCartonQuality(Entity.ProductId, dbContext);
                            if (!qualityId.IsNullOrZero())
                            {
                                return dbContext.QualitySuppliers.Where(x => x.SupplierId == Entity.SupplierId && x.QualityId == qualityId).FirstOrDefault();
                            }
                        }
                    }
                    return null;
                }
            }
        }



        public int ProductId
        {
            get
            {
                return Entity.ProductId;
            }
            set
            {
                // Changing the product recomputes IsScored. It becomes true only when the
                // product's score string is non-blank after trimming.
                Entity.ProductId = value;
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    string productScores = QualityHelper.GetProductScoresString(dbContext, Entity.ProductId);
                    Entity.IsScored = !string.IsNullOrEmpty(productScores?.Trim());
                }


                NotifyPropertyChanged(nameof(ProductId));
                // QualitySupplier is notified as well, because its derived value depends on
                // ProductId whenever no explicit quality supplier is stored.
                NotifyPropertyChanged(nameof(QualitySupplier));

            }
        }

        public int? SupplierId
        {
            get
            {
                return Entity.SupplierId;
            }
            set
            {
                // Assigning the same supplier returns early. This matters because running the body
                // twice would subtract and re-add the lead time again.
                if (Entity.SupplierId == value)
                {
                    return;
                }

                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Only a previously set supplier has a lead time to remove. When there was
                    // none, DeliveryDate is taken as having no supplier offset.
                    if (Entity.SupplierId != null)
                    {
                        var prevSupplier = dbContext.Suppliers.Where(x => x.Id == Entity.SupplierId).FirstOrDefault();

                        // Before switching, the old supplier's lead time is taken back off the
                        // delivery date, so the date returns to its value without any supplier
                        // offset. Example: a base of the 10th with an old lead time of 5 is stored
                        // as the 15th; this line brings it back to the 10th. An unknown or missing
                        // previous supplier subtracts 0. A DeliveryDate that is not set yet stays
                        // unset.
                        Entity.DeliveryDate = Entity.DeliveryDate?.AddDays((prevSupplier?.LeadTime ?? 0) * -1);
                        
                    }
                    // The new id is stored before the lookup that follows and before
                    // GetQualitySuppliers, because both read Entity.SupplierId.
                    Entity.SupplierId = value;

                    if (CustomizedCode.IsLandebex())
                    {
                        // These go through the properties rather than Entity, so ValuePerUnit's
                        // setter runs _onMainValueChanged and raises its notification.
                        ValuePerUnit = 0;
                        InvoiceValuePerUnit = 0;
                    }

                    var supplier = dbContext.Suppliers.Where(x => x.Id == Entity.SupplierId).FirstOrDefault();
                    // The discount is replaced by the new supplier's Discount1. A null supplier id
                    // or an unknown supplier gives 0.
                    Entity.Discount1 = supplier?.Discount1 ?? 0;
                    // The new supplier's lead time is added on top of the base date. Continuing
                    // the example, a base of the 10th with a new lead time of 3 becomes the 13th.
                    Entity.DeliveryDate = Entity.DeliveryDate?.AddDays(supplier?.LeadTime ?? 0);
                    // A stored quality supplier is kept only if it belongs to the new supplier,
                    // and First throws if its row no longer exists.
                    if (!Entity.QualitySupplierId.IsNullOrZero())
                    {
                        var qualitySupplier = dbContext.QualitySuppliers.Where(x => x.Id == Entity.QualitySupplierId).First();
                        if (Entity.SupplierId != qualitySupplier.SupplierId)
                        {
                            Entity.QualitySupplierId = null;
                        }

                    }

                    // A quality supplier is picked automatically only when exactly one candidate
                    // exists. With none or several, QualitySupplierId stays empty for the user to
                    // choose.
                    if (Entity.QualitySupplierId.IsNullOrZero())
                    {
                        var availableQualities = GetQualitySuppliers(dbContext);

                        if (availableQualities.Count == 1)
                        {
                            Entity.QualitySupplierId = availableQualities.First().Id;

                        }
                    }


                }

                NotifyPropertyChanged(nameof(SupplierId));
                NotifyPropertyChanged(nameof(QualitySupplier));
                // Prices are refreshed last, after the supplier, discount and quality supplier are
                // all in place.
                _refreshPrices();
            }
        }

        /// <summary>
        /// Lists the non-deleted quality suppliers that match the product's carton quality and the
        /// current Entity.SupplierId, using the caller's context. It returns an empty list when the
        /// product has no carton quality.
        /// </summary>
        public List<QualitySupplier> GetQualitySuppliers(ErpDatabaseContainer dbContext)
        {
            var qualityId = RequirementHelper.GetCartonQuality(Entity.ProductId, dbContext);

            if (!qualityId.IsNullOrZero())
            {

                return dbContext.QualitySuppliers.Where(x => x.QualityId == qualityId).Where(x => x.SupplierId == Entity.SupplierId).Where(x=> !x.IsDeleted).ToList();
            }

            return new List<QualitySupplier>();
        }

        public int MainMeasureUnitId
        {
            get
            {
                return Entity.MainMeasureUnitId.GetValueOrDefault();
            }
            set
            {
                // An unchanged id still raises the change notification but skips the quantity and
                // price recalculation.
                if (Entity.MainMeasureUnitId == value)
                {
                    Entity.MainMeasureUnitId = value;
                    NotifyPropertyChanged(nameof(MainMeasureUnitId));
                    return;
                }
                Entity.MainMeasureUnitId = value;
                // Quantities are recalculated for the new unit, and only then is _refreshPrices
                // run, in the same order MainQuantity uses.
                _onMainQuantityChanged();

                _refreshPrices();

                NotifyPropertyChanged(nameof(MainMeasureUnitId));
            }
        }

        public decimal MainQuantity
        {
            get
            {
                return Entity.MainQuantity;
            }
            set
            {
                // There is no equality check, so every assignment, including the same value,
                // triggers recalculation of quantities and prices.
                Entity.MainQuantity = value;
                _onMainQuantityChanged();
                _refreshPrices();
                NotifyPropertyChanged(nameof(MainQuantity));
            }
        }

        public decimal? ValuePerUnit
        {
            get
            {
                return Entity.ValuePerUnit;
            }
            set
            {
                // A unit value change runs only _onMainValueChanged. Unlike the quantity setters,
                // it does not call _refreshPrices.
                Entity.ValuePerUnit = value;
                _onMainValueChanged();
                NotifyPropertyChanged(nameof(ValuePerUnit));
            }
        }

        public int AlternativeMeasureUnitId
        {
            get
            {
                return Entity.AlternativeMeasureUnitId;
            }
            set
            {
                // As with MainMeasureUnitId, an unchanged id only raises the notification.
                if (Entity.AlternativeMeasureUnitId == value)
                {
                    Entity.AlternativeMeasureUnitId = value;
                    NotifyPropertyChanged(nameof(AlternativeMeasureUnitId));
                    return;
                }
                Entity.AlternativeMeasureUnitId = value;
                // Uses the alternative-quantity recalculation instead of the main one, then
                // refreshes prices in the same order as the main unit setter.
                _onAlternativeQuantityChanged();
                _refreshPrices();
                NotifyPropertyChanged(nameof(AlternativeMeasureUnitId));
            }
        }

        #endregion

    }
}
