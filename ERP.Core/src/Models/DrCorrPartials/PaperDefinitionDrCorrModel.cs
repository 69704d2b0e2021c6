/*
 * Supplies paper-type cost catalogs priced by one of four cost columns, A to D, chosen by a
 * setting. GetEntities loads catalogs valid today that have a value in the selected column. When a
 * non-zero default cost is configured, it then adds unsaved catalogs at that default for every
 * remaining non-deleted paper type. A model wraps one catalog, and FormattedCost reads the same
 * selected column for display.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace ERP.Core.Models.DrCorrPartials
{
    public class PaperDefinitionDrCorrModel : BaseDrCorrModel
    {
        /// <summary>
        /// Read on every access. Any value other than "A", "B", "C" or "D" matches no branch in
        /// GetEntities or FormattedCost.
        /// </summary>
        public static String CostCode => DRUtils.PaperDefinitionCostCode;
        public static decimal DefaultValue => DRUtils.PaperDefinitionDefaultValue;

        public PaperTypeCatalog PaperTypeCatalog { get; set; }
        
        public string FormattedCost
        {
            get
            {
                // Only the column named by CostCode is consulted, even when others hold values. A
                // value that IsNullOrZero reports gives null instead of text. Otherwise the value
                // prints with four decimals and a dot in any locale, so 1.5 becomes "1.5000".
                if (CostCode == "A" && !PaperTypeCatalog.CostCatalogA.IsNullOrZero())
                {
                    return PaperTypeCatalog.CostCatalogA.Value.ToString("F4", System.Globalization.CultureInfo.InvariantCulture);
                }
                if (CostCode == "B" && !PaperTypeCatalog.CostCatalogB.IsNullOrZero())
                {
                    return PaperTypeCatalog.CostCatalogB.Value.ToString("F4", System.Globalization.CultureInfo.InvariantCulture);
                }
                if (CostCode == "C" && !PaperTypeCatalog.CostCatalogC.IsNullOrZero())
                {
                    return PaperTypeCatalog.CostCatalogC.Value.ToString("F4", System.Globalization.CultureInfo.InvariantCulture);
                }
                if (CostCode == "D" && !PaperTypeCatalog.CostCatalogD.IsNullOrZero())
                {
                    return PaperTypeCatalog.CostCatalogD.Value.ToString("F4", System.Globalization.CultureInfo.InvariantCulture);
                }
                return null;
            }
        }

        public PaperDefinitionDrCorrModel(PaperTypeCatalog paperTypeCatalog)
        {
            this.PaperTypeCatalog = paperTypeCatalog;
        }

        public static List<PaperTypeCatalog> GetEntities()
        {
            using (ErpDatabaseContainer db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // Both bounds are today and the comparisons use TruncateTime, ignoring time of
                // day. A catalog counts when its effective date is on or before today and its
                // expiration date is on or after today, so one expiring today is still included.
                DateTime effectiveDate = DateTime.Today;
                DateTime expirationDate = DateTime.Today;
                
                var result = new List<PaperTypeCatalog>();

                // The four queries differ only in which cost column must be non-null, and at most
                // one of them runs. With any other CostCode the list stays empty here. A stored
                // zero passes this filter, but FormattedCost later returns null for it.
                if (CostCode == "A") result = db.PaperTypeCatalogs.Where(x => !x.IsDeleted && DbFunctions.TruncateTime(x.EffectiveDate) <= DbFunctions.TruncateTime(effectiveDate) && DbFunctions.TruncateTime(x.ExpirationDate) >= DbFunctions.TruncateTime(expirationDate) && x.CostCatalogA != null).Include(x => x.PaperType).ToList();
                if (CostCode == "B") result = db.PaperTypeCatalogs.Where(x => !x.IsDeleted && DbFunctions.TruncateTime(x.EffectiveDate) <= DbFunctions.TruncateTime(effectiveDate) && DbFunctions.TruncateTime(x.ExpirationDate) >= DbFunctions.TruncateTime(expirationDate) && x.CostCatalogB != null).Include(x => x.PaperType).ToList();
                if (CostCode == "C") result = db.PaperTypeCatalogs.Where(x => !x.IsDeleted && DbFunctions.TruncateTime(x.EffectiveDate) <= DbFunctions.TruncateTime(effectiveDate) && DbFunctions.TruncateTime(x.ExpirationDate) >= DbFunctions.TruncateTime(expirationDate) && x.CostCatalogC != null).Include(x => x.PaperType).ToList();
                if (CostCode == "D") result = db.PaperTypeCatalogs.Where(x => !x.IsDeleted && DbFunctions.TruncateTime(x.EffectiveDate) <= DbFunctions.TruncateTime(effectiveDate) && DbFunctions.TruncateTime(x.ExpirationDate) >= DbFunctions.TruncateTime(expirationDate) && x.CostCatalogD != null).Include(x => x.PaperType).ToList();

                // The default fill runs only when DefaultValue is non-zero. Paper types that
                // already have a loaded catalog are skipped by PaperTypeId. If no cost code
                // matched above, every non-deleted paper type gets a default catalog.
                if (!((decimal?)DefaultValue).IsNullOrZero())
                {
                    var alreadyLoadedPaperTypes = result.Select(x => x.PaperTypeId).ToList();
                    var paperTypes = db.PaperTypes.Where(x => !x.IsDeleted && !alreadyLoadedPaperTypes.Contains(x.Id)).ToList();
                    foreach (var paperType in paperTypes)
                    {
                        // These catalogs are built in memory and not added to the context here, so
                        // this method does not save them. All four columns get the default, so
                        // FormattedCost finds it whichever code is selected.
                        PaperTypeCatalog newCatalog = new PaperTypeCatalog()
                        {
                            PaperType = paperType,
                            CostCatalogA = DefaultValue,
                            CostCatalogB = DefaultValue,
                            CostCatalogC = DefaultValue,
                            CostCatalogD = DefaultValue
                        };

                        result.Add(newCatalog);
                    }
                }

                return result;
            }
        }
    }
}
