/*
 * Finds the cheapest per-unit price for subcontracted work from a supplier, among the catalogs
 * valid for a date window. GetCatalogPrice selects the catalogs: those for the exact work first,
 * otherwise the supplier's generic ones. It then works out piece and square-metre quantities and a
 * colour count for the product and packs them into a parameter object. For each catalog,
 * _getAdjustmentValue walks the root adjustments and recurses into the children of the first one
 * whose condition holds, using the Compare helpers. The lowest positive value wins.
 */
using ERP.Database;
using ERP.Domain.Components;
using ERP.Domain.ComboBoxItems;
using ERP.Domain.Utilities.MathExtensions;
using LinqKit;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Reflection;

namespace ERP.Domain.Helpers.CatalogHelpers
{
    /// <remarks>
    /// Funciones que sirven para obtener un precio de catálogo.
    /// Las funciones devuelven NULL en caso de error (por ejemplo, porque no existe catálogo o no se encuentra ningún elemento del catálogo)
    /// </remarks>
    public static class SubcontractorWorkCatalogHelper
    {
        public static PurchaseCatalogResult GetCatalogPrice(
            ErpDatabaseContainer dbContext,
            DateTime effectiveDate,
            DateTime expirationDate,
            int supplierId,
            int subcontractorWorkId,
            int productId,
            decimal dimension1,
            decimal dimension2,
            int grammage,
            int measureUnitId,
            decimal quantity)
        {
            // Someter a los parámetros cualquier transformación y/o validación requerida:
            if (subcontractorWorkId.IsNullOrZero() && supplierId.IsNullOrZero())
            {
                return null;
            }
            // DateTime.MinValue counts as an unset date, so a missing bound yields null instead of
            // an open-ended search.
            if (effectiveDate == DateTime.MinValue || expirationDate == DateTime.MinValue)
            {
                return null;
            }

            // Filtrar el catálogo solo para trabajos de terceros de este tipo:
            IQueryable<SubcontractorWorkCatalog> catalogs = dbContext.SubcontractorWorkCatalogs
                .Include(nameof(Supplier))
                .Include(nameof(SubcontractorWork))
                .Include(nameof(SubcontractorWorkCatalog.MeasureUnit))
                .Where(x => x.IsDeleted != true)
                .Where(x => DbFunctions.TruncateTime(x.EffectiveDate) <= DbFunctions.TruncateTime(effectiveDate))
                .Where(x => DbFunctions.TruncateTime(x.ExpirationDate) >= DbFunctions.TruncateTime(expirationDate))
                .Where(x => x.SupplierId == supplierId)
                .Where(x => x.SubcontractorWorkId == subcontractorWorkId);

            // Si no existe un catálogo exacto que coincida con los parámetros, entonces buscar algún
            // catálogo que aplique a todos los trabajos de terceros (SubcontractorWork = NULL)
            if (!catalogs.Any())
            {
                // Same filters as above but restricted to catalogs with a NULL work, which apply
                // to any work of the supplier. The date tests compare by day only and keep
                // catalogs starting on or before effectiveDate and ending on or after
                // expirationDate, so a catalog must cover the whole window.
                catalogs = dbContext.SubcontractorWorkCatalogs
                    .Include(nameof(Supplier))
                    .Include(nameof(SubcontractorWork))
                    .Include(nameof(SubcontractorWorkCatalog.MeasureUnit))
                    .Where(x => x.IsDeleted != true)
                    .Where(x => DbFunctions.TruncateTime(x.EffectiveDate) <= DbFunctions.TruncateTime(effectiveDate))
                    .Where(x => DbFunctions.TruncateTime(x.ExpirationDate) >= DbFunctions.TruncateTime(expirationDate))
                    .Where(x => x.SupplierId == supplierId)
                    .Where(x => x.SubcontractorWorkId == null);

                // Si tampoco existe ningún catálogo que coincida, terminar con NULL:
                if (!catalogs.Any())
                {
                    return null;
                }
            }

            // Obtener las cantidades principales (expresadas tanto en Planchas como en M2)
            // en función de la unidad de medida ingresada para el trabajo de terceros (PLC o M2)
            MeasureUnit catalogMeasure = dbContext.MeasureUnits.FirstOrDefault(x => x.Id == measureUnitId);
            // Both start at zero; if a conversion below fails, the converted quantity stays zero
            // and is used as 0 in the adjustment conditions and in PurchaseCatalogQuantity.
            decimal quantityPIECE = 0;
            decimal quantityM2 = 0;
            // The entered unit decides which quantity is taken as given. A Unit-type measure is
            // treated as pieces and converted to square metres; any other type is treated as
            // square metres and converted to pieces. E.g. if TryConvert turns 500 pieces into 400,
            // the pair is 500 pieces and 400 m².
            if (catalogMeasure.Type == (int)MeasureUnitTypeEnum.Unit)
            {
                quantityPIECE = quantity;

                // The target is the first square-metre-type unit; TryConvert gets the product,
                // both dimensions and the grammage to perform the conversion.
                int measureM2Id = dbContext.MeasureUnits.FirstOrDefault(x => x.Type == (int)MeasureUnitTypeEnum.SquareMeter).Id;
                bool canConvert = MeasureUnitsHelpers.TryConvert(
                    productid: productId,
                    mainMeasureUnitId: measureUnitId,
                    alternativeMeasureUnitId: measureM2Id,
                    dimension1: dimension1,
                    dimension2: dimension2,
                    grammage: grammage,
                    mainQuantity: quantity,
                    alternativeQuantity: out decimal quantityM2Converted);

                if (canConvert)
                {
                    quantityM2 = quantityM2Converted;
                }
            }
            else
            {
                quantityM2 = quantity;

                int measurePIECEId = dbContext.MeasureUnits.FirstOrDefault(x => x.Type == (int)MeasureUnitTypeEnum.Unit).Id;
                bool canConvert = MeasureUnitsHelpers.TryConvert(
                    productid: productId,
                    mainMeasureUnitId: measureUnitId,
                    alternativeMeasureUnitId: measurePIECEId,
                    dimension1: dimension1,
                    dimension2: dimension2,
                    grammage: grammage,
                    mainQuantity: quantity,
                    alternativeQuantity: out decimal quantityPIECEConverted);

                if (canConvert)
                {
                    quantityPIECE = quantityPIECEConverted;
                }
            }

            // Buscar la cantidad de colores del producto:
            List<BomComponent> bomComponents = dbContext.BomComponents
                .Include($"{nameof(BomRouting)}.{nameof(BomRouting.BomRoutingMaterials)}.{nameof(BomRoutingMaterial.Product)}.{nameof(Product.ProductGroup)}.{nameof(ProductGroup.Material)}")
                .Where(x => x.IsDeleted == false && x.Bom.ProductId == productId)
                .ToList();
            // No BOM belongs to the product itself, so take the BOMs that use it as a component
            // and count all components of those BOMs instead.
            if (!bomComponents.Any())
            {
                bomComponents = dbContext.BomComponents
                    .Include($"{nameof(BomRouting)}.{nameof(BomRouting.BomRoutingMaterials)}.{nameof(BomRoutingMaterial.Product)}.{nameof(Product.ProductGroup)}.{nameof(ProductGroup.Material)}")
                    .Where(x => x.ProductId == productId && x.IsDeleted == false)
                    .SelectMany(x => x.Bom.BomComponents)
                    .ToList();
            }
            int quantityColors = 0;
            if (bomComponents.Any())
            {
                // Each non-deleted routing material of each non-deleted component that has a
                // routing contributes one product type, so a colour used in two routings counts
                // twice.
                List<int> productTypeIds = bomComponents
                    .Where(x => !x.IsDeleted && x.BomRouting != null)
                    .SelectMany(x => x.BomRouting.BomRoutingMaterials.Where(y => !y.IsDeleted))
                    .Select(x => x.Product.ProductGroup.Material.ProductTypeId)
                    .ToList();

                // E.g. materials of types Color, Color and one other type give 2; with no BOM
                // components at all the count stays 0.
                quantityColors = productTypeIds
                    .Where(x => x == ProductGroupProductTypes.Color)
                    .Count();
            }

            // Obtener el input para evaluar los ajustes:
            SubcontractorWorkCatalogParams subcontractorWorkCatalogParams = new SubcontractorWorkCatalogParams()
            {
                Quantity = quantityPIECE,
                QuantityM2 = quantityM2,
                ColorsNumber = quantityColors
            };

            // Iterar por cada catálogo y buscar el precio mínimo unitario de venta:
            PurchaseCatalogResult result = new PurchaseCatalogResult();
            // Each enumeration of catalogs, like the Any calls above, runs the query again. A
            // catalog with no root adjustments (FatherAdjustmentId NULL) never produces a price.
            foreach (SubcontractorWorkCatalog catalog in catalogs)
            {
                IOrderedQueryable<SubcontractorWorkCatalogAdjustment> catalogAdjustments = dbContext.SubcontractorWorkCatalogAdjustments
                    .Where(x => !x.IsDeleted && x.SubcontractorWorkCatalogId == catalog.Id && x.FatherAdjustmentId == null)
                    .OrderBy(x => x.Sequence);

                if (catalogAdjustments.Any())
                {
                    // Evaluar el ajuste:
                    decimal catalogFetchedValue = _getAdjustmentValue(dbContext, catalogAdjustments, subcontractorWorkCatalogParams, 0);

                    // Comparar con el precio de venta unitario:
                    if (!catalogFetchedValue.IsNullOrZero())
                    {
                        // Keeps the lowest positive value across catalogs; while the result still
                        // holds zero, the first positive value is taken. E.g. catalogs yielding 0,
                        // 12.5 and 9 leave 9.
                        if (result.PurchaseCatalogValuePerUnit.IsNullOrZero() || catalogFetchedValue < result.PurchaseCatalogValuePerUnit)
                        {
                            // The catalog value fills both the catalog and current per-unit fields
                            // unchanged. PurchaseCatalogQuantity uses the square-metre quantity
                            // only when the catalog's own unit is of square-metre type.
                            result = new PurchaseCatalogResult()
                            {
                                PurchaseCatalogRowId = 0,
                                Supplier = catalog.Supplier,
                                Product = null,
                                SubcontractorWork = catalog.SubcontractorWork,
                                EffectiveDate = catalog.EffectiveDate,
                                ExpirationDate = catalog.ExpirationDate,
                                PurchaseCatalogMeasureUnitId = catalog.MeasureUnitId,
                                PurchaseCatalogMeasureUnitCode = catalog.MeasureUnit.Code,
                                PurchaseCatalogQuantity = (catalog.MeasureUnit.Type == (int)MeasureUnitTypeEnum.SquareMeter
                                    ? quantityM2
                                    : quantityPIECE),
                                PurchaseCatalogValuePerUnit = catalogFetchedValue,
                                PurchaseCatalogExchangedValuePerUnit = catalogFetchedValue,
                                CurrentMeasureUnitId = measureUnitId,
                                CurrentMeasureUnitCode = catalogMeasure.Code,
                                CurrentQuantity = quantity,
                                CurrentValuePerUnit = catalogFetchedValue,
                                CurrentExchangedValuePerUnit = catalogFetchedValue
                            };
                        }
                    }
                }
            }

            // When no catalog yields a positive value, this is the empty result created before the
            // loop, not null.
            return result;
        }

        /// <summary>
        /// Returns the value of the deepest adjustment reached by following, level by level, the
        /// first adjustment in Sequence order whose condition holds. toReturn carries the parent's
        /// value and is returned when nothing at this level matches. E.g. a root "Quantity &gt;=
        /// 1000" worth 5 with a child "QuantityM2 &gt;= 500" worth 4 gives 5 for 1200 pieces and
        /// 300 m², 4 for 600 m², and the initial 0 for 800 pieces.
        /// </summary>
        private static decimal _getAdjustmentValue(ErpDatabaseContainer dbContext, IQueryable<SubcontractorWorkCatalogAdjustment> adjustments, SubcontractorWorkCatalogParams subcontractorWorkCatalogParams, decimal toReturn)
        {
            // Verificar que el array de ajustes no sea NULL y tenga al menos un elemento:
            if (adjustments == null || !adjustments.Any())
            {
                return toReturn;
            }

            // Iterar por cada ajuste:
            foreach (SubcontractorWorkCatalogAdjustment adjustment in adjustments)
            {
                // Evaluar la condición del ajuste en lo que compete a los parámetros de trabajo
                // de terceros:
                bool wasUsed = false;
                // Every public property of the parameter object is tried. ConditionId is matched
                // to a property through a setting keyed by the property name, so an adjustment
                // whose condition maps to no property is never used.
                foreach (PropertyInfo property in subcontractorWorkCatalogParams.GetType().GetProperties())
                {
                    string containerName = $"Advanced.ComboBoxItemsIds.SubcontractorWorkCatalogAdjustments:{property.Name}";
                    if (adjustment.ConditionId == AppSettings.GetValue<int>(containerName))
                    {
                        // Forzar la comparación y obtener el resultado:
                        bool result = false;

                        // Both sides are converted to the property's type with the UI culture as
                        // format provider, so the stored relation value is read according to that
                        // culture.
                        object conditionValue = Convert.ChangeType(subcontractorWorkCatalogParams.GetType().GetProperty(property.Name).GetValue(subcontractorWorkCatalogParams), property.PropertyType, Infralution.Localization.Wpf.CultureManager.UICulture);
                        object wantedValue = Convert.ChangeType(adjustment.RelationValue, property.PropertyType, Infralution.Localization.Wpf.CultureManager.UICulture);

                        // A relation id matching none of the '=', '<=' and '>=' settings leaves
                        // result false, so the adjustment is skipped.
                        if (adjustment.RelationId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsRelations:="))
                        {
                            result = CompareEqual(conditionValue, wantedValue);
                        }
                        if (adjustment.RelationId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsRelations:<="))
                        {
                            result = CompareLessThanOrEqual(conditionValue, wantedValue);
                        }
                        if (adjustment.RelationId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsRelations:>="))
                        {
                            result = CompareGreaterThanOrEqual(conditionValue, wantedValue);
                        }

                        if (result)
                        {
                            wasUsed = true;

                            IOrderedQueryable<SubcontractorWorkCatalogAdjustment> childAdjustments = dbContext.SubcontractorWorkCatalogAdjustments
                                .Where(x => x.FatherAdjustmentId == adjustment.Id && !x.IsDeleted)
                                .OrderBy(x => x.Sequence);

                            // The matched adjustment's Value becomes the children's fallback: a
                            // matching child overrides it, otherwise it is kept.
                            toReturn = _getAdjustmentValue(dbContext, childAdjustments, subcontractorWorkCatalogParams, adjustment.Value);

                            // Together with the break below, evaluation stops at the first
                            // matching adjustment, and later siblings are never looked at.
                            break;
                        }
                    }
                }

                if (wasUsed)
                {
                    break;
                }
            }

            return toReturn;
        }

        /// <summary>
        /// Returns false rather than comparing when either operand is not IComparable.
        /// </summary>
        public static bool CompareLessThanOrEqual(object value1, object value2)
        {
            if (!(value1 is IComparable) || !(value2 is IComparable))
            {
                return false;
            }

            return ((IComparable)value1).CompareTo(value2) <= 0;
        }

        public static bool CompareGreaterThanOrEqual(object value1, object value2)
        {
            if (!(value1 is IComparable) || !(value2 is IComparable))
            {
                return false;
            }

            return ((IComparable)value1).CompareTo(value2) >= 0;
        }

        /// <summary>
        /// Uses the runtime type's Equals, so boxed values of different types are not equal, while
        /// decimal 10 equals 10.0.
        /// </summary>
        public static bool CompareEqual(object value1, object value2)
        {
            return value1.Equals(value2);
        }
    }
}
