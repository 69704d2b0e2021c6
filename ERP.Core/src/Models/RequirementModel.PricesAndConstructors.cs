/*
 * Keeps a requirement's three quantities (main, alternative, invoice) and their per-unit prices
 * consistent with each other, and fetches supplier prices whenever a quantity or invoice unit
 * changes. Setting a quantity converts it into the other two units through
 * MeasureUnitsHelpers.TryConvert, using the product's dimensions and grammage, rounds the results
 * to the product group's decimals and then calls _refreshPrices. _refreshPrices takes the price
 * from one of three sources: subcontractor costs for holes, cleaning or assembly; a corrugated
 * sheet quality catalog; or the purchase catalog. Setting a per-unit price re-derives the other
 * two so that price times quantity stays the same in every unit, with the alternative price held
 * in a model field instead of the entity. The file also covers price deltas against the linked
 * sales order row, setting-based action ids, constructors, and static helpers that build, clear or
 * check requirements for production order rows.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.ComboBoxItems;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Core.Models
{
    public partial class RequirementModel : BaseModel<Requirement, IGenericTable<ITableField>>
    {
        /// <summary>
        /// The setter writes the entity, converts the new value into main and invoice quantities,
        /// and only then refreshes prices, so the catalog lookup sees the converted main quantity.
        /// </summary>
        public decimal AlternativeQuantity
        {
            get => Entity.AlternativeQuantity;
            set
            {
                Entity.AlternativeQuantity = value;
                _onAlternativeQuantityChanged();
                _refreshPrices();
                NotifyPropertyChanged(nameof(AlternativeQuantity));
            }
        }

        /// <summary>
        /// Cached alternative price, kept on the model and not on the entity; null means it is
        /// derived again on the next read.
        /// </summary>
        public decimal? _alternativeValuePerUnit;

        public decimal? AlternativeValuePerUnit
        {
            get
            {
                // Derived as ValuePerUnit × MainQuantity / AlternativeQuantity, rounded to the
                // product's price decimals, so the total value matches. Example: 2.00 per unit ×
                // 500 main / 125 alternative gives 8.00. A zero alternative quantity yields zero
                // instead of dividing.
                if (_alternativeValuePerUnit == null)
                {
                    var priceDecimals = ProductTransactionHelpers.GetProductPriceDecimals((int?)Entity.ProductId ?? 0);
                    var newValue = AlternativeQuantity == decimal.Zero ? decimal.Zero : (ValuePerUnit ?? 0) * MainQuantity / AlternativeQuantity;
                    _alternativeValuePerUnit = Math.Round(newValue, priceDecimals);
                }
                return _alternativeValuePerUnit;
            }
            set
            {
                // Storing the value first matters: _onAlternativeValueChanged reads
                // AlternativeValuePerUnit back to derive ValuePerUnit and InvoiceValuePerUnit.
                _alternativeValuePerUnit = value;
                _onAlternativeValueChanged();
                NotifyPropertyChanged(nameof(ValuePerUnit));
            }
        }



        /// <summary>
        /// A real unit change reconverts the current invoice quantity into alternative and main
        /// quantities and refreshes prices; assigning the same unit only raises the notification.
        /// </summary>
        public int InvoiceMeasureUnitId
        {
            get => Entity.InvoiceMeasureUnitId;
            set
            {
                if (Entity.InvoiceMeasureUnitId == value)
                {
                    Entity.InvoiceMeasureUnitId = value;
                    NotifyPropertyChanged(nameof(InvoiceMeasureUnitId));
                }
                else
                {
                    Entity.InvoiceMeasureUnitId = value;
                    NotifyPropertyChanged(nameof(InvoiceMeasureUnitId));
                    _onInvoiceQuantityChanged();
                    _refreshPrices();
                    NotifyPropertyChanged(nameof(InvoiceMeasureUnitId));
                }
            }
        }
        /// <summary>
        /// Starts true; _refreshPrices clears it on each run and only the corrugated sheet path
        /// sets it back to true.
        /// </summary>
        private bool _isMeasureUnitBlocked = true;

        /// <summary>
        /// Same sequence as AlternativeQuantity: store, convert into alternative and main
        /// quantities, then refresh prices.
        /// </summary>
        public decimal InvoiceQuantity
        {
            get => Entity.InvoiceQuantity;
            set
            {
                Entity.InvoiceQuantity = value;
                _onInvoiceQuantityChanged();
                _refreshPrices();
                NotifyPropertyChanged(nameof(InvoiceQuantity));
            }
        }


        /// <summary>
        /// Setting the invoice price makes _onInvoiceValueChanged derive ValuePerUnit and the
        /// alternative price from it; the price-setting methods below rely on this by assigning
        /// through this property.
        /// </summary>
        public decimal? InvoiceValuePerUnit
        {
            get => Entity.InvoiceValuePerUnit;
            set
            {
                Entity.InvoiceValuePerUnit = value;
                _onInvoiceValueChanged();
                NotifyPropertyChanged(nameof(InvoiceValuePerUnit));
            }
        }


        public bool IsMeasureUnitBlocked
        {
            get => _isMeasureUnitBlocked;
            set
            {
                _isMeasureUnitBlocked = value;
                NotifyPropertyChanged(nameof(IsMeasureUnitBlocked));
            }
        }

        /// <summary>
        /// Converts MainQuantity into alternative and invoice units. Each target changes only when
        /// TryConvert succeeds, otherwise it keeps its old value. Writes go straight to Entity, not
        /// through the property setters, so no further conversion or price refresh is triggered.
        /// Rounding uses 2 decimals when the product id is null or zero, otherwise the product
        /// group's DecimalsNumber.
        /// </summary>
        private void _onMainQuantityChanged()
        {
            using var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
            var product = dbContext.Products.Include(x => x.ProductGroup).First(x => x.Id == Entity.ProductId);
            var productDecimals = MathExtensions.IsNullOrZero(Entity.ProductId) ? 2 : product.ProductGroup.DecimalsNumber;

            if (MeasureUnitsHelpers.TryConvert(
                Entity.ProductId,
                Entity.MainMeasureUnitId.GetValueOrDefault(),
                Entity.AlternativeMeasureUnitId,
                product.Dimension1 ?? decimal.Zero,
                product.Dimension2 ?? decimal.Zero,
                product.Grammage ?? 0,
                Entity.MainQuantity,
                out var newMainQuantity))
            {
                Entity.AlternativeQuantity = Math.Round(newMainQuantity, productDecimals);
                NotifyPropertyChanged(nameof(AlternativeQuantity));
            }

            if (MeasureUnitsHelpers.TryConvert(
                Entity.ProductId,
                Entity.MainMeasureUnitId.GetValueOrDefault(),
                Entity.InvoiceMeasureUnitId,
                product.Dimension1 ?? decimal.Zero,
                product.Dimension2 ?? decimal.Zero,
                product.Grammage ?? 0,
                Entity.MainQuantity,
                out var newInvoiceQuantity))
            {
                Entity.InvoiceQuantity = Math.Round(newInvoiceQuantity, productDecimals);
                NotifyPropertyChanged(nameof(InvoiceQuantity));
            }
        }

        /// <summary>
        /// Converts AlternativeQuantity into main and invoice units with the same success-only,
        /// entity-direct writes as _onMainQuantityChanged; the group decimals come from a second
        /// product query on the same context.
        /// </summary>
        private void _onAlternativeQuantityChanged()
        {
            using var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
            var product = dbContext.Products.Include(x => x.ProductGroup).First(x => x.Id == Entity.ProductId);
            var productDecimals = !MathExtensions.IsNullOrZero(Entity.ProductId) ? dbContext.Products.Include(x => x.ProductGroup).First(x => x.Id == Entity.ProductId).ProductGroup.DecimalsNumber : 2;

            if (MeasureUnitsHelpers.TryConvert(
                Entity.ProductId,
                Entity.AlternativeMeasureUnitId,
                Entity.MainMeasureUnitId.GetValueOrDefault(),
                product.Dimension1 ?? decimal.Zero,
                product.Dimension2 ?? decimal.Zero,
                product.Grammage ?? 0,
                Entity.AlternativeQuantity,
                out var newMainQuantity))
            {
                Entity.MainQuantity = Math.Round(newMainQuantity, productDecimals);
                NotifyPropertyChanged(nameof(MainQuantity));
            }

            if (MeasureUnitsHelpers.TryConvert(
                Entity.ProductId,
                Entity.AlternativeMeasureUnitId,
                Entity.InvoiceMeasureUnitId,
                product.Dimension1 ?? decimal.Zero,
                product.Dimension2 ?? decimal.Zero,
                product.Grammage ?? 0,
                Entity.AlternativeQuantity,
                out var newInvoiceQuantity))
            {
                Entity.InvoiceQuantity = Math.Round(newInvoiceQuantity, productDecimals);
                NotifyPropertyChanged(nameof(InvoiceQuantity));
            }
        }

        /// <summary>
        /// Converts InvoiceQuantity into alternative and main units; the out variable names do not
        /// match their targets, but the first result goes to AlternativeQuantity and the second to
        /// MainQuantity.
        /// </summary>
        private void _onInvoiceQuantityChanged()
        {
            using var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
            var product = dbContext.Products.Include(x => x.ProductGroup).First(x => x.Id == Entity.ProductId);
            var productDecimals = MathExtensions.IsNullOrZero(Entity.ProductId) ? 2 : product.ProductGroup.DecimalsNumber;

            if (MeasureUnitsHelpers.TryConvert(
                Entity.ProductId,
                Entity.InvoiceMeasureUnitId,
                Entity.AlternativeMeasureUnitId,
                product.Dimension1 ?? decimal.Zero,
                product.Dimension2 ?? decimal.Zero,
                product.Grammage ?? 0,
                Entity.InvoiceQuantity,
                out var newMainQuantity))
            {
                Entity.AlternativeQuantity = Math.Round(newMainQuantity, productDecimals);
                NotifyPropertyChanged(nameof(AlternativeQuantity));
            }

            if (MeasureUnitsHelpers.TryConvert(
                Entity.ProductId,
                Entity.InvoiceMeasureUnitId,
                Entity.MainMeasureUnitId.GetValueOrDefault(),
                product.Dimension1 ?? decimal.Zero,
                product.Dimension2 ?? decimal.Zero,
                product.Grammage ?? 0,
                Entity.InvoiceQuantity,
                out var newInvoiceQuantity))
            {
                Entity.MainQuantity = Math.Round(newInvoiceQuantity, productDecimals);
                NotifyPropertyChanged(nameof(MainQuantity));
            }
        }

        /// <summary>
        /// The block flag is cleared before the supplier check, so a requirement without supplier
        /// ends unblocked and its prices unchanged. Order of precedence: any of holes, cleaning or
        /// assembly time selects subcontractor pricing; otherwise a corrugated sheet material
        /// selects the quality catalog; anything else uses the purchase catalog. The one context is
        /// shared by the chosen method and disposed on return.
        /// </summary>
        private void _refreshPrices()
        {
            IsMeasureUnitBlocked = false;
            if (Entity.SupplierId.IsNullOrZero()) return;

            using var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);

            if (Entity.HolesNumber != null || Entity.CleaningNumber != null || Entity.EstimatedAssemblyTime != null)
            {
                _setSpecialSubcontractorPrices(dbContext);
                return;
            }

            if (Product.ProductGroup.Material.ProductTypeId == ProductGroupProductTypes.CorrugatedSheet)
            {
                _setCorrugatedSheetPrices(dbContext);
                return;
            }

            _setPurchaseCatalogPrices(dbContext);
        }

        /// <summary>
        /// Looks up the carton quality and its dimensions, passing length and an area of
        /// length/1000 × width/1000; for example 1200 and 800 give 0.96. A null catalog result
        /// leaves everything as it was.
        /// </summary>
        private void _setCorrugatedSheetPrices(ErpDatabaseContainer dbContext)
        {
            var qualityId = RequirementHelper.GetCartonQuality(Entity.ProductId, dbContext);
            var (length, width) = RequirementHelper.GetQualityDimensionsFromProduct(Entity.ProductId, dbContext);
            var priceResult = CorrugatedSheetQualityCatalogHelper.GetCatalogPrice(
                dbContext,
                qualityId.GetValueOrDefault(),
                Entity.SupplierId!.Value,
                Entity.MainQuantity,
                Entity.MainMeasureUnitId,
                length,
                length / 1000m * (width / 1000m), null, null);

            if (priceResult == null) return;

            // When the catalog prices in another unit, the requirement adopts that unit and the
            // catalog's quantity, then reconverts it into alternative and main quantities before
            // the price is set.
            if (Entity.InvoiceMeasureUnitId != priceResult.MeasureUnitId)
            {
                var productDecimals = !MathExtensions.IsNullOrZero(Entity.ProductId) ? dbContext.Products.Include(x => x.ProductGroup).First(x => x.Id == Entity.ProductId).ProductGroup.DecimalsNumber : 2;
                Entity.InvoiceMeasureUnitId = priceResult.MeasureUnitId;
                Entity.InvoiceQuantity = Math.Round(priceResult.CurrentQuantity, productDecimals);
                _onInvoiceQuantityChanged();
            }

            // Blocking the unit here keeps the catalog's unit; assigning InvoiceValuePerUnit
            // through the property also derives the main and alternative prices.
            IsMeasureUnitBlocked = true;
            InvoiceValuePerUnit = priceResult.CurrentPrice;
            NotifyPropertyChanged(nameof(IsMeasureUnitBlocked));
            NotifyPropertyChanged(nameof(InvoiceMeasureUnitId));
            NotifyPropertyChanged(nameof(InvoiceQuantity));
            NotifyPropertyChanged(nameof(InvoiceValuePerUnit));
        }

        /// <summary>
        /// Holes and cleaning take precedence over assembly time. The helpers return total costs
        /// for RequestedQuantity, which are spread over InvoiceQuantity; a missing cost counts as
        /// zero, and if both are null nothing changes. Example: holes 30 + cleaning 20 over 100
        /// invoiced gives 0.50 per unit.
        /// </summary>
        private void _setSpecialSubcontractorPrices(ErpDatabaseContainer dbContext)
        {
            if (Entity.HolesNumber != null || Entity.CleaningNumber != null)
            {
                var holesCost = RequirementHub.GetHolesNumberCostAmount(dbContext, Entity.SupplierId ?? 0, Entity.HolesNumber ?? 0, Entity.RequestedQuantity);
                var cleaningCost = RequirementHub.GetCleaningNumberCostAmount(dbContext, Entity.SupplierId ?? 0, Entity.CleaningNumber ?? 0, Entity.RequestedQuantity);

                if (holesCost == null && cleaningCost == null) return;

                InvoiceValuePerUnit = ((holesCost ?? 0) + (cleaningCost ?? 0)) / Entity.InvoiceQuantity;
            }
            else if (Entity.EstimatedAssemblyTime != null)
            {
                var assemblyCost = RequirementHub.GetAssemblyTimeCostAmount(dbContext, Entity.SupplierId ?? 0, Entity.ProductId, Entity.SubcontractorWorkId, Entity.EstimatedAssemblyTime.Value, Entity.RequestedQuantity);

                // Assembly cost is divided the same way; assigning through the property also
                // updates the main and alternative prices.
                InvoiceValuePerUnit = assemblyCost / Entity.InvoiceQuantity;
            }
        }

        /// <summary>
        /// Queries the purchase catalog for today using the supplier, work, product and main
        /// quantity; a null result changes nothing.
        /// </summary>
        private void _setPurchaseCatalogPrices(ErpDatabaseContainer dbContext)
        {
            var purchaseCatalogResult = Domain.Helpers.CatalogHelpers.PurchaseCatalogRowHelper.GetCatalogPrice(
                DateTime.Today,
                DateTime.Today,
                Entity.SupplierId.GetValueOrDefault(),
                Entity.SubcontractorWorkId.GetValueOrDefault(),
                Entity.ProductId,
                Entity.MainQuantity,
                0);

            if (purchaseCatalogResult != null)
            {
                // The catalog unit is adopted first and _onMainQuantityChanged recomputes the
                // invoice quantity in it, so the following price assignment derives main and
                // alternative prices from the correct quantity.
                Entity.InvoiceMeasureUnitId = purchaseCatalogResult.PurchaseCatalogMeasureUnitId;
                NotifyPropertyChanged(nameof(InvoiceMeasureUnitId));
                _onMainQuantityChanged();

                InvoiceValuePerUnit = purchaseCatalogResult.PurchaseCatalogValuePerUnit;
            }
        }

        /// <summary>
        /// Derives the invoice price and the alternative cache from ValuePerUnit so each unit
        /// carries the same total. Example: 2.00 × 500 main / 250 invoiced gives 4.00. A zero
        /// target quantity gives zero.
        /// </summary>
        private void _onMainValueChanged()
        {
            var priceDecimals = ProductTransactionHelpers.GetProductPriceDecimals((int?)base.Entity.ProductId ?? 0);

            var newValue = InvoiceQuantity == decimal.Zero ? decimal.Zero : (ValuePerUnit ?? 0) * MainQuantity / InvoiceQuantity;
            base.Entity.InvoiceValuePerUnit = Math.Round(newValue, priceDecimals);

            NotifyPropertyChanged(nameof(InvoiceValuePerUnit));

            newValue = AlternativeQuantity == decimal.Zero ? decimal.Zero : (ValuePerUnit ?? 0) * MainQuantity / AlternativeQuantity;

            _alternativeValuePerUnit = Math.Round(newValue, priceDecimals);

            NotifyPropertyChanged(nameof(AlternativeValuePerUnit));
        }

        /// <summary>
        /// Reverse derivation from the alternative price into main and invoice prices; writing
        /// Entity fields directly avoids the setters' own recomputations cascading back.
        /// </summary>
        private void _onAlternativeValueChanged()
        {
            var priceDecimals = ProductTransactionHelpers.GetProductPriceDecimals((int?)base.Entity.ProductId ?? 0);

            var newValue = MainQuantity == decimal.Zero ? decimal.Zero : (AlternativeValuePerUnit ?? 0) * AlternativeQuantity / MainQuantity;

            Entity.ValuePerUnit = Math.Round(newValue, priceDecimals);

            NotifyPropertyChanged(nameof(ValuePerUnit));

            newValue = InvoiceQuantity == decimal.Zero ? decimal.Zero : (AlternativeValuePerUnit ?? 0) * AlternativeQuantity / InvoiceQuantity;

            Entity.InvoiceValuePerUnit = Math.Round(newValue, priceDecimals);

            NotifyPropertyChanged(nameof(InvoiceValuePerUnit));
        }



        /// <summary>
        /// Derives the main price and the alternative cache from the invoice price. Example: 4.00 ×
        /// 250 invoiced / 500 main gives 2.00; zero quantities give zero.
        /// </summary>
        private void _onInvoiceValueChanged()
        {
            var priceDecimals = ProductTransactionHelpers.GetProductPriceDecimals((int?)base.Entity.ProductId ?? 0);

            var newValue = MainQuantity == decimal.Zero ? decimal.Zero : (InvoiceValuePerUnit ?? 0) * InvoiceQuantity / MainQuantity;
            Entity.ValuePerUnit = Math.Round(newValue, priceDecimals);
            NotifyPropertyChanged(nameof(ValuePerUnit));

            newValue = AlternativeQuantity == decimal.Zero ? decimal.Zero : (InvoiceValuePerUnit ?? 0) * InvoiceQuantity / AlternativeQuantity;
            _alternativeValuePerUnit = Math.Round(newValue, priceDecimals);
            NotifyPropertyChanged(nameof(AlternativeValuePerUnit));
        }

        /// <summary>
        /// Cache for the sales order row matched to this requirement's production order row.
        /// </summary>
        private SalesOrderRow? _salesOrderRow = null;

        public SalesOrderRow? SalesOrderRow
        {
            get
            {
                // Matches a non-deleted sales order row by the production order row's row number,
                // comparing SalesOrderId with ProductionOrderId. A found row is cached for the
                // model's lifetime; when none is found the query runs again on each read.
                if (_salesOrderRow == null && Entity.ProductionOrderRow != null)
                {
                    using var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                    _salesOrderRow = dbContext.SalesOrderRows.Where(x => !x.IsDeleted && x.RowNumber == Entity.ProductionOrderRow!.RowNumber && x.SalesOrderId == Entity.ProductionOrderRow!.ProductionOrderId).FirstOrDefault();
                }
                return _salesOrderRow;
            }
        }

        /// <summary>
        /// Sales unit price minus the requirement's unit price divided by NumberOut; zero if the
        /// price is null or zero, or the sales row or NumberOut is missing. Example: sales 1.50,
        /// value 2.40, NumberOut 2 gives 1.50 − 1.20 = 0.30.
        /// </summary>
        public decimal PriceDelta
        {
            get
            {
                if (Entity.ValuePerUnit.IsNullOrZero() || SalesOrderRow == null || NumberOut == null) return decimal.Zero;
                using var salesOrderRowModel = new SalesOrderRowModel(SalesOrderRow);
                return salesOrderRowModel.PricePerUnit - Entity.ValuePerUnit!.Value / NumberOut.Value;
            }
        }

        /// <summary>
        /// Same comparison per square metre, using the sales row's PricePerM2 and the derived
        /// alternative price divided by NumberOut.
        /// </summary>
        public decimal PriceMqDelta
        {
            get
            {
                if (AlternativeValuePerUnit.IsNullOrZero() || SalesOrderRow == null || NumberOut == null) return decimal.Zero;
                using var salesOrderRowModel = new SalesOrderRowModel(SalesOrderRow);
                return salesOrderRowModel.PricePerM2 - AlternativeValuePerUnit.GetValueOrDefault() / NumberOut.Value;
            }
        }

        /// <summary>
        /// PriceDelta as a percentage of the sales unit price, e.g. 0.30 / 1.50 × 100 = 20. Zero
        /// when the delta is zero, the sales row is missing or its Price is zero.
        /// </summary>
        public decimal PriceDeltaPerc
        {
            get
            {
                if (MathExtensions.IsNullOrZero(PriceDelta) || SalesOrderRow == null) return decimal.Zero;
                if (MathExtensions.IsNullOrZero(SalesOrderRow.Price)) return decimal.Zero;
                using var salesOrderRowModel = new SalesOrderRowModel(SalesOrderRow);
                return PriceDelta / salesOrderRowModel.PricePerUnit * 100;
            }
        }

        /// <summary>
        /// These ids are read from app settings on every access, not cached.
        /// </summary>
        public static int ManageRequirementId => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.RequirementManagements:ManageRequirement");

        public static int RejectRequirementId => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.RequirementManagements:RejectRequirement");

        public static int CreateReservationId => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.RequirementManagements:CreateReservation");



        /// <summary>
        /// Parameterless constructor leaves entity setup to the base model.
        /// </summary>
        public RequirementModel()
        {
        }

        /// <summary>
        /// Loads requirement requirementId through the given context via the base model.
        /// </summary>
        public RequirementModel(int requirementId, ErpDatabaseContainer dbContext) : base(requirementId, dbContext)
        {
        }

        /// <summary>
        /// Same as above, with navigation paths to include passed to the base model.
        /// </summary>
        public RequirementModel(int requirementId, ErpDatabaseContainer dbContext, List<string> includes) : base(requirementId, dbContext, includes)
        {
        }

        /// <summary>
        /// A null entity is replaced with a new Requirement, so the model always wraps an entity.
        /// </summary>
        public RequirementModel(Requirement? entity = null) : base(entity: entity ?? new())
        {
        }

        /// <summary>
        /// Builds requirements for the given production order rows through RequirementsBuilder and
        /// returns its success flag.
        /// </summary>
        public static bool BuildRequirements(List<ProductionOrderRow> productionOrderRows)
        {
            var requirementsBuilder = new ViewModels.Requirements.RequirementsBuilder(productionOrderRows);
            return requirementsBuilder.BuildRequirements();
        }

        /// <summary>
        /// Same builder, restricted to raw material requirements.
        /// </summary>
        public static bool BuildRawMaterialRequirements(List<ProductionOrderRow> productionOrderRows)
        {
            var requirementsBuilder = new ViewModels.Requirements.RequirementsBuilder(productionOrderRows);
            return requirementsBuilder.BuildRawMaterialRequirements();
        }

        /// <summary>
        /// Removes rows with RemoveRange, a physical delete rather than setting IsDeleted,
        /// including requirements already flagged deleted. An empty id list removes nothing, but
        /// SaveChanges still runs.
        /// </summary>
        public static void ClearDeletedRowsRequirements(List<int> productionOrderRowIds)
        {
            using var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
            var requirements = dbContext.Requirements.Where(x => x.ProductionOrderRowId != null && productionOrderRowIds.Contains(x.ProductionOrderRowId.Value));
            dbContext.Requirements.RemoveRange(requirements);
            dbContext.SaveChanges();
        }

        /// <summary>
        /// Returns false only if a non-deleted requirement on these rows is in the accepted status
        /// and its product's material type is one of the seven listed sheet, semifinished or
        /// finished types. Lazy loading is off, so the explicit Includes are what make
        /// Product.ProductGroup.Material available. No matching requirements gives true.
        /// </summary>
        public static bool CanClearRequirements(List<ProductionOrderRow> productionOrderRows)
        {
            var productionOrderRowIds = productionOrderRows.Select(x => x.Id).ToList();
            using var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
            dbContext.Configuration.LazyLoadingEnabled = false;
            var acceptedRequest = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.RequirementsStatus:AcceptedRequest");
            var corrugatedSheet = ProductGroupProductTypes.CorrugatedSheet;
            var semifinishedSheets = ProductGroupProductTypes.SemifinishedSheets;
            var semifinishedPrintedSheets = ProductGroupProductTypes.SemifinishedPrintedSheets;
            var semifinishedPieces = ProductGroupProductTypes.SemifinishedPieces;
            var pairedSemifinished = ProductGroupProductTypes.PairedSemifinished;
            var finishedGood = ProductGroupProductTypes.FinishedGood;
            var foldingCarton = ProductGroupProductTypes.FoldingCarton;
            List<int> materialIds = new() { corrugatedSheet, semifinishedSheets, semifinishedPrintedSheets, semifinishedPieces, pairedSemifinished, finishedGood, foldingCarton };
            var requirements = dbContext.Requirements.Include("Product").Include("Product.ProductGroup").Include("Product.ProductGroup.Material").Where(x => x.ProductionOrderRowId != null && !x.IsDeleted && productionOrderRowIds.Contains(x.ProductionOrderRowId.Value)).ToList();
            if (requirements.Count > 0)
            {
                if (requirements.Any(x => x.StatusId == acceptedRequest && materialIds.Contains(x.Product.ProductGroup.Material.ProductTypeId)))
                    return false;
                return true;
            }
            else
                return true;
        }
    }
}
