/*
 * Adds lazily loaded, read-only lookups to a purchase order row that pull related data from the
 * database on demand. These include the next routing step's BOM component, the owning BOM, the
 * currency and series, customer and supplier references, any multi-BOM assembly and the purchase
 * validation chain with signer details. Each getter opens its own short-lived
 * `ErpDatabaseContainer` on the selected connection string and reads from `Entity`, so `Entity`
 * and, for some getters, its loaded `PurchaseOrder` navigation must be set before access. Several
 * getters cache into backing fields only when a non-null result was found, so a miss is queried
 * again on the next read. `ValidationStepsWithUserInfos` builds on the cached `ValidationSteps`.
 */
using ERP.Database;
using ERP.Database.Authentication;
using ERP.Domain;
using ERP.Domain.ComboBoxItems;
using ERP.Domain.Components;
using ERP.Domain.Helpers;
using ERP.Core.Helpers;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace ERP.Core.Models
{
    public partial class PurchaseOrderRowModel : BaseModel<PurchaseOrderRow, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Finds the BOM component for the same product whose routing sequence is one above that of
        /// `BomComponentByProduct`. For example, a current routing with sequence 3 makes the query
        /// look for a non-deleted component of this product whose routing has sequence 4, loaded
        /// with its routing materials and untracked. A component without routing is treated as its
        /// own next step. When nothing matches, the cache stays null and the database is queried
        /// again on the next read.
        /// </summary>
        public BomComponent NextBomComponent
        {
            get
            {
                if (BomComponentByProduct == null) return null;
                if (_nextBomComponent == null)
                {
                    if (BomComponentByProduct.BomRouting == null)
                    {
                        _nextBomComponent = BomComponentByProduct;
                        return _nextBomComponent;
                    }

                    using (var context = new ERP.Database.ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        var comparisonSequence = BomComponentByProduct.BomRouting.Sequence + 1;
                        var c = context.BomComponents
                            .Where(y => y.ProductId == Entity.ProductId)
                            .Where(y => y.BomRoutingId != null)
                            .Where(y => y.BomRouting.Sequence == comparisonSequence)
                            .Where(y => !y.IsDeleted)
                            .Include("BomRouting.BomRoutingMaterials")
                            .AsNoTracking().FirstOrDefault();

                        _nextBomComponent = c;
                    }

                }
                return _nextBomComponent;
            }
        }

        /// <summary>
        /// Not cached, so each read runs up to three queries.
        /// </summary>
        public Bom BomByBomComponentProduct
        {
            get
            {
                using (var context = new ERP.Database.ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // First choice is any non-deleted BOM that lists this row's product among its
                    // non-deleted components, loaded with product, quality and quality-product
                    // details.
                    var bomComponents = context.Boms
                        .Include(nameof(Bom.Product))
                        .Include($"{nameof(Bom.BomDetail)}.{nameof(BomDetail.ProductionQuality)}")
                        .Include($"{nameof(Bom.BomDetail)}.{nameof(BomDetail.ProductionQualityProduct)}")
                        .Where(x => x.BomComponents.Any(y => y.ProductId == Entity.ProductId && !y.IsDeleted) && !x.IsDeleted)
                        .AsNoTracking().FirstOrDefault();

                    if (bomComponents != null) return bomComponents;

                    // Fallback for products that are not a component anywhere: follow the
                    // requirement to its production order row and return the BOM built for that
                    // row's product.
                    if (!base.Entity.RequirementId.IsNullOrZero())
                    {
                        var productionOrderRow = context.Requirements.Where(x => x.Id == Entity.RequirementId).Select(x => x.ProductionOrderRow).AsNoTracking().FirstOrDefault();
                        if (productionOrderRow != null)
                        {
                            return context.Boms
                                .Include(nameof(Bom.Product))
                                .Include($"{nameof(Bom.BomDetail)}.{nameof(BomDetail.ProductionQuality)}")
                                .Include($"{nameof(Bom.BomDetail)}.{nameof(BomDetail.ProductionQualityProduct)}")
                                .Where(x => x.ProductId == productionOrderRow.ProductId && !x.IsDeleted).AsNoTracking().FirstOrDefault();
                        }
                    }

                    return null;
                }
            }
        }

        /// <summary>
        /// Resolves the row's currency, caching it once found. When no currency is found, the
        /// system default from `CurrencyModel.GetDefaultCurrency` is returned but not cached, so
        /// the lookup repeats on every read.
        /// </summary>
        public Currency Currency
        {
            get
            {
                if (_currency == null)
                {
                    using (var context = new ERP.Database.ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        if (base.Entity != null)
                        {
                            // Without a saved purchase order id, the currency id comes from the
                            // `PurchaseOrder` navigation already attached to `Entity`. With an id,
                            // the currency is read through the non-deleted order in the database.
                            if (((int?)base.Entity.PurchaseOrderId).IsNullOrZero())
                            {
                                _currency = context.Currencies
                                    .Where(x => x.Id == Entity.PurchaseOrder.CurrencyId).AsNoTracking().FirstOrDefault();
                            }
                            else
                            {
                                _currency = context.PurchaseOrders
                                    .Where(x => x.Id == Entity.PurchaseOrderId && !x.IsDeleted).Select(x => x.Currency).AsNoTracking().FirstOrDefault();
                            }
                        }
                    }

                    if (_currency == null)
                    {
                        return CurrencyModel.GetDefaultCurrency();
                    }
                }

                return _currency;
            }
        }

        /// <summary>
        /// Cached after the first call, so a later change of the default currency is not seen by
        /// this instance.
        /// </summary>
        public Currency SystemCurrency
        {
            get
            {
                if (_systemCurrency == null)
                {
                    _systemCurrency = CurrencyModel.GetDefaultCurrency();
                }

                return _systemCurrency;
            }
        }

        /// <summary>
        /// Needs `Entity.PurchaseOrder` to be loaded. While `Entity` is null the symbol stays null
        /// and is not cached.
        /// </summary>
        public string ForeignCurrencySymbol
        {
            get
            {
                if (_foreignCurrencySymbol == null)
                {
                    if (base.Entity != null)
                    {
                        _foreignCurrencySymbol = CurrencyModel.GetCurrencySymbol(base.Entity.PurchaseOrder.CurrencyId);
                    }
                }

                return _foreignCurrencySymbol;
            }
        }

        /// <summary>
        /// Returns the reference of the product's first non-deleted customer reference, or an empty
        /// string when there is none. Each read opens a new context with tracked queries.
        /// </summary>
        public string FirstProductCustomerReference
        {
            get
            {
                using (var context = new ERP.Database.ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var row = context.Products.Include(nameof(ProductGroup))
                        .Include(nameof(Product.ProductCustomerReferences))
                        .Where(x => !x.IsDeleted && x.Id == Entity.ProductId).FirstOrDefault();

                    if (row != null)
                    {
                        if (row.ProductCustomerReferences.Where(x => !x.IsDeleted).FirstOrDefault() != null)
                        {
                            return row.ProductCustomerReferences.Where(x => !x.IsDeleted).Select(x => x.Reference).FirstOrDefault();
                        }
                        else
                        {
                            // For a product with no reference of its own, a stock corrugated sheet
                            // may inherit one from the product of its requirement's father
                            // requirement. The stock group is the first non-deleted product group
                            // whose material type is corrugated sheet and whose treatment id comes
                            // from the `ProductGroupTreatments:Stock` app setting.
                            var corrugatedSheetTypeId = ProductGroupProductTypes.CorrugatedSheet;
                            var treatmentId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupTreatments:Stock");
                            // Selecting an int id with `FirstOrDefault` yields 0 when no such
                            // group exists, so the comparison below then matches only a row whose
                            // group id is 0.
                            var stockTreatmentId = context.ProductGroups.Where(x => x.Material.ProductTypeId == corrugatedSheetTypeId && x.TreatmentId == treatmentId
                                    && !x.IsDeleted).Select(x => x.Id).FirstOrDefault();
                            if (row.ProductGroupId == stockTreatmentId)
                            {
                                var requirement = context.Requirements.Include(nameof(Requirement.FatherRequirement))
                                    .Where(x => !x.IsDeleted && x.Id == Entity.RequirementId)
                                    .FirstOrDefault();

                                if (requirement != null && !requirement.FatherRequirementId.IsNullOrZero())
                                {
                                    // The father requirement's product is loaded with its customer
                                    // references. Its first non-deleted reference is returned only
                                    // if one exists, otherwise execution falls through to the
                                    // empty string.
                                    var fatherProductCustomerReference = context.Products.Include(nameof(Product.ProductCustomerReferences))
                                        .Where(x => !x.IsDeleted && x.Id == requirement.FatherRequirement.ProductId)
                                        .FirstOrDefault();

                                    if (fatherProductCustomerReference != null && fatherProductCustomerReference.ProductCustomerReferences.Where(x => !x.IsDeleted).FirstOrDefault() != null)
                                    {
                                        return fatherProductCustomerReference.ProductCustomerReferences.Where(x => !x.IsDeleted).Select(x => x.Reference).FirstOrDefault();
                                    }
                                }
                            }
                        }
                    }

                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Same lookup as `FirstProductCustomerReference`, but it reads supplier references on the
        /// row's product and, for stock corrugated sheets, on the father requirement's product.
        /// </summary>
        public string FirstProductSupplierReference
        {
            get
            {
                using (var context = new ERP.Database.ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var row = context.Products.Include(nameof(ProductGroup))
                        .Include(nameof(Product.ProductSupplierReferences))
                        .Where(x => !x.IsDeleted && x.Id == Entity.ProductId).FirstOrDefault();
                    if (row != null)
                    {
                        if (row.ProductSupplierReferences.Where(x => !x.IsDeleted).FirstOrDefault() != null)
                        {
                            return row.ProductSupplierReferences.Where(x => !x.IsDeleted).Select(x => x.Reference).FirstOrDefault();
                        }
                        else
                        {
                            var corrugatedSheetTypeId = ProductGroupProductTypes.CorrugatedSheet;
                            var treatmentId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupTreatments:Stock");
                            // Selecting an int id with `FirstOrDefault` yields 0 when no stock
                            // corrugated sheet group exists.
                            var stockTreatmentId = context.ProductGroups.Where(x => x.Material.ProductTypeId == corrugatedSheetTypeId && x.TreatmentId == treatmentId
                                    && !x.IsDeleted).Select(x => x.Id).FirstOrDefault();
                            if (row.ProductGroupId == stockTreatmentId)
                            {
                                var requirement = context.Requirements.Include(nameof(Requirement.FatherRequirement))
                                    .Where(x => !x.IsDeleted && x.Id == Entity.RequirementId)
                                    .FirstOrDefault();

                                if (requirement != null && !requirement.FatherRequirementId.IsNullOrZero())
                                {
                                    var fatherProductCustomerReference = context.Products.Include(nameof(Product.ProductSupplierReferences))
                                        .Where(x => !x.IsDeleted && x.Id == requirement.FatherRequirement.ProductId)
                                        .FirstOrDefault();

                                    if (fatherProductCustomerReference != null && fatherProductCustomerReference.ProductSupplierReferences.Where(x => !x.IsDeleted).FirstOrDefault() != null)
                                    {
                                        return fatherProductCustomerReference.ProductSupplierReferences.Where(x => !x.IsDeleted).Select(x => x.Reference).FirstOrDefault();
                                    }
                                }
                            }
                        }
                    }

                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Hides the base `DefaultIncludes` with navigation paths used when loading a row. Each
        /// access builds a new list, so callers may change it freely.
        /// </summary>
        public static new List<string> DefaultIncludes =>
            new List<string>()
            {
               "PurchaseOrder.Supplier.City.Province",
               "PurchaseOrder.TransportType",
               "PurchaseOrder.CarriageType",
               "PurchaseOrder.PaymentMethod",
               "PurchaseOrder.Deadline",
               "PurchaseOrder.Series",
               "PurchaseOrder.Deposit.City",
               "PurchaseOrder.PurchaseOrderReason",
               "Product.ProductGroup",
               "ProductCategory",
               "ProductionOrderRow.Order.Customer",
               "PurchaseOrderRowReminders",
               "MainMeasureUnit",
               "AlternativeMeasureUnit"
            };

        /// <summary>
        /// Reads through `Entity.PurchaseOrder`, so that navigation must be loaded. Returns null
        /// when the order has no series id, and queries again on every read.
        /// </summary>
        public Series Series
        {
            get
            {
                using (var context = new ERP.Database.ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    if (!this.Entity.PurchaseOrder.SeriesId.IsNullOrZero())
                    {
                        return context.Series.Where(x => x.Id == Entity.PurchaseOrder.SeriesId).FirstOrDefault();
                    }
                    else
                    {
                        return null;
                    }
                }
            }
        }

        /// <summary>
        /// Pairs one assembly row with the model of the BOM for that row's product. `BomModel`
        /// stays null when the product has no BOM.
        /// </summary>
        public class MultiBomAssemblyRowInfo
        {
            public MultiBomAssemblyRow MultiBomAssemblyRow { get; set; }
            public BomModel BomModel { get; set; }
        }

        /// <summary>
        /// Groups the assembly model, the model of its own BOM and one info entry per non-deleted
        /// assembly row.
        /// </summary>
        public class MultiBomAssemblyInfo
        {
            public MultiBomAssemblyModel MultiBomAssemblyModel { get; set; }
            public BomModel BomModel { get; set; }
            public List<MultiBomAssemblyRowInfo> MultiBomAssemblyRows { get; set; }
        }

        /// <summary>
        /// Built once, from the first non-deleted multi-BOM assembly whose BOM belongs to this
        /// row's product. When none exists the result is null and the query runs again on each
        /// read.
        /// </summary>
        public MultiBomAssemblyInfo MultiBomAssemblyInfos
        {
            get
            {
                if (_multiBomAssemblyInfos == null)
                {

                    using (var context = new ERP.Database.ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        var multiBomAssembly = context.MultiBomAssemblies.Where(x => x.Bom.ProductId == this.Entity.ProductId && !x.IsDeleted).FirstOrDefault();
                        if (multiBomAssembly != null)
                        {
                            var multiBomAssemblyRows = context.MultiBomAssemblyRows.Where(x => x.MultiBomAssemblyId == multiBomAssembly.Id && !x.IsDeleted)
                                .Include(x => x.Product.ProductGroup)
                                .ToList();

                            // A null `BomId` becomes 0 through `GetValueOrDefault`. All BOM models
                            // here share the open context, so they are created before it is
                            // disposed.
                            var bomModel = new BomModel(multiBomAssembly.BomId.GetValueOrDefault(), context, BomModel.DefaultIncludes);

                            var multiBomRowAssemblyInfo = new List<MultiBomAssemblyRowInfo>();
                            foreach (var row in multiBomAssemblyRows)
                            {
                                var multiBomAssemblyRowInfo = new MultiBomAssemblyRowInfo()
                                {
                                    MultiBomAssemblyRow = row
                                };
                                // Selecting an int id with `FirstOrDefault` yields 0 when the
                                // row's product has no non-deleted BOM, which the check below
                                // treats as "no BOM".
                                var bom = context.Boms.Where(x => x.ProductId == row.ProductId && !x.IsDeleted).Select(x => x.Id).FirstOrDefault();
                                if (!((int?)bom).IsNullOrZero())
                                {
                                    var subBomModel = new BomModel(bom, context, BomModel.DefaultIncludes);
                                    multiBomAssemblyRowInfo.BomModel = subBomModel;
                                }

                                multiBomRowAssemblyInfo.Add(multiBomAssemblyRowInfo);
                            }

                            _multiBomAssemblyInfos = new MultiBomAssemblyInfo()
                            {
                                MultiBomAssemblyModel = new MultiBomAssemblyModel(multiBomAssembly),
                                BomModel = bomModel,
                                MultiBomAssemblyRows = multiBomRowAssemblyInfo
                            };
                        }
                    }
                }

                return _multiBomAssemblyInfos;
            }
        }

        /// <summary>
        /// Builds the approval sequence once and caches it, even when it is empty. Without a
        /// requirement or purchase request the list stays empty.
        /// </summary>
        public List<Database.Views.ParsedPurchaseValidationRule> ValidationSteps
        {
            get
            {
                if (_validationSteps == null)
                {
                    _validationSteps = new List<Database.Views.ParsedPurchaseValidationRule>();
                    if (!Entity.RequirementId.IsNullOrZero())
                    {
                        using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                        {
                            var requirement = context.Requirements
                                .Where(x => x.Id == Entity.RequirementId)
                                .Include(nameof(Requirement.Product))
                                .FirstOrDefault();
                            // The sequence depends on the applicant user plus the product's
                            // category and group. It is fetched through
                            // `GetValidationSequenceSync`.
                            _validationSteps = PurchaseValidationHelper.GetValidationSequenceSync(requirement.ApplicantUserId, requirement.Product.ProductCategoryId, requirement.Product.ProductGroupId);
                        }
                    }

                    // Checked after the requirement, so when both ids are set the sequence derived
                    // from the purchase request replaces the one from the requirement.
                    if (!Entity.PurchaseRequestId.IsNullOrZero())
                    {
                        using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                        {
                            var pr = context.PurchaseRequests
                                .Where(x => x.Id == Entity.PurchaseRequestId)
                                .Include(nameof(PurchaseRequest.Product))
                                .FirstOrDefault();
                            _validationSteps = PurchaseValidationHelper.GetValidationSequenceSync(pr.ApplicantUserId, pr.Product.ProductCategoryId, pr.Product.ProductGroupId);
                        }
                    }
                }
                return _validationSteps;
            }
        }

        /// <summary>
        /// Tuple items are the rule, then the user's name, surname and signature. Built once from
        /// `ValidationSteps`, and steps whose user has no authentication entity are left out, so
        /// the list may be shorter than the steps.
        /// </summary>
        public List<Tuple<Database.Views.ParsedPurchaseValidationRule, string, string, string>> ValidationStepsWithUserInfos
        {
            get
            {
                if (_validationStepsWithUserInfos == null)
                {
                    _validationStepsWithUserInfos = new List<Tuple<Database.Views.ParsedPurchaseValidationRule, string, string, string>>();
                    foreach (var validationStep in ValidationSteps)
                    {
                        var authenticationEntity = SessionHandler.GetAuthenticationEntity(validationStep.UserId);
                        if (authenticationEntity != null)
                        {
                            // The model is disposed once its name, surname and employee data have
                            // been read.
                            using (var authenticationEntityModel = new AuthenticationEntityModel(authenticationEntity))
                            {
                                // The signature stays empty unless the user's personal data is an
                                // `Employee` with a non-null `Signature`. In that case it gets a
                                // `base64:` prefix.
                                var signature = string.Empty;
                                if ((authenticationEntityModel.PersonalInformationsEntity as Employee) is Employee user)
                                {
                                    if (user?.Signature != null)
                                    {
                                        signature = "base64:" + (authenticationEntityModel.PersonalInformationsEntity as Employee).Signature;
                                    }
                                }
                                _validationStepsWithUserInfos.Add(new Tuple<Database.Views.ParsedPurchaseValidationRule, string, string, string>(validationStep, authenticationEntityModel.Name, authenticationEntityModel.Surname, signature));
                            }
                        }
                    }
                }
                return _validationStepsWithUserInfos;
            }
        }
    }
}
