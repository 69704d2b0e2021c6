/*
 * Wraps a MaterialAvailability for one product id, taken from the Tool or StereoDefinition row
 * that references that product, and exposes its values as strings for DrCorr. Location and
 * IsUnavailable open their own database context on the selected connection string on every read
 * and query a single row by id. The other properties read the wrapped object directly.
 * MaterialAvailability stays null when neither entity matches the product, and every derived
 * property then throws.
 */
using System;
using System.Data.Entity;
using System.Linq;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;
using ZetaLongPaths;

namespace ERP.Core.Models
{
    public class MaterialAvailabilityDrCorrModel : BaseDrCorrModel
    {
        public string Type
        {
            get
            {
                // Any entity that is not a StereoDefinition, including a Tool, is reported as
                // "Tool".
                if (MaterialAvailability.Entity is StereoDefinition)
                    return "Stereo";
                return "Tool";
            }
        }

        public string Location
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    dbContext.Configuration.LazyLoadingEnabled = false;

                    // The text location takes priority: a non-empty string is returned without a
                    // query, and the id is looked up only when the string is null or empty.
                    if (!MaterialAvailability.DepositLocationString.IsNullOrEmpty())
                    {
                        return MaterialAvailability.DepositLocationString;
                    }
                    else if (!MaterialAvailability.DepositLocationId.IsNullOrZero())
                    {
                        // First throws if no DepositLocation row has this id.
                        var tmpDepositLocation = dbContext.DepositLocations.Where(x => x.Id == MaterialAvailability.DepositLocationId).First();

                        return tmpDepositLocation.Description;
                    }

                    // Reached when the text is empty and the id is null or zero.
                    return null;
                }
            }
        }

        public string Number => MaterialAvailability.Code;
        
        public string ParsedNumber => MaterialAvailability.ParsedCode;

        public string IsUnavailable
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    dbContext.Configuration.LazyLoadingEnabled = false;

                    // A null or zero status id gives null rather than "true" or "false".
                    if (MaterialAvailability.SystemStatusId.IsNullOrZero())
                        return null;

                    var systemStatus = dbContext.SystemStatus.Where(x => x.Id == MaterialAvailability.SystemStatusId).First();

                    // Inverts IsAvailable and returns it as lower-case text, so an available
                    // status gives "false".
                    return !systemStatus.IsAvailable ? bool.TrueString.ToLower() : bool.FalseString.ToLower();
                }
            }
        }

        public MaterialAvailability MaterialAvailability { get; set; }


        public MaterialAvailabilityDrCorrModel(int productId, ErpDatabaseContainer dbContext)
        {
            // Both lookups always run. If a product has both a Tool and a StereoDefinition, the
            // stereo assignment below replaces the tool.
            var tool = dbContext.Tools.Where(x => x.ProductId == productId).Include(x => x.Product.ProductGroup).FirstOrDefault();

            if (tool != null)
            {
                MaterialAvailability = new MaterialAvailability(tool, tool.Code, tool.DepositLocationString, tool.DepositLocationId, tool.SystemStatusId, tool.InternalOkDate);
            }

            var stereo = dbContext.StereoDefinitions.Where(x => x.ProductId == productId).Include(x => x.Product.ProductGroup).FirstOrDefault();

            if (stereo != null)
            {
                // A stereo uses its product's code as Code, while a tool uses its own Code field.
                MaterialAvailability = new MaterialAvailability(stereo, stereo.Product.Code, stereo.DepositLocationString, stereo.DepositLocationId, stereo.SystemStatusId, stereo.InternalOkDate);
            }
        }
    }
}
