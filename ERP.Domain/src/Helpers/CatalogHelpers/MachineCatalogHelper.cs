using ERP.Database;
using ERP.Domain.Utilities.MathExtensions;
using System.Data.Entity;
using System.Linq;

namespace ERP.Domain.Helpers.CatalogHelpers
{
    /// <remarks>
    /// Funciones que sirven para obtener un precio de catálogo.
    /// Las funciones devuelven NULL en caso de error (por ejemplo, porque no existe catálogo o no se encuentra ningún elemento del catálogo)
    /// </remarks>
    public static class MachineCatalogHelper
    {
        /// <summary>
        /// Opens its own context on the selected connection string and disposes it after the
        /// lookup.
        /// </summary>
        public static MachineCatalogResult GetCatalogPrice(int machineId, int? machineProcessingId, int? fluteId, int costId, bool isSetup = false)
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                return GetCatalogPrice(dbContext, machineId, machineProcessingId, fluteId, costId, isSetup);
            }
        }

        /// <summary>
        /// Returns costs scaled by the catalog's CostRate. The per-flute rate comes first and the
        /// hourly rate is the fallback. Example: with a FixCost of 10 and a CostRate of 1.2, the
        /// result is 12. Returns null when the machine has no catalog or neither rate exists.
        /// </summary>
        public static MachineCatalogResult GetCatalogPrice(ErpDatabaseContainer dbContext, int machineId, int? machineProcessingId, int? fluteId, int costId, bool isSetup = false)
        {
            // Filtrar el catálogo solo para matrices y ajustes de este tipo:
            MachineCatalog machineCatalog = dbContext.MachineCatalogs
                .Where(x => x.MachineId == machineId)
                .Where(x => x.IsDeleted == false)
                .Include($"{nameof(MachineCatalog.FluteMachineCatalogs)}.{nameof(FluteMachineCatalog.FluteMachineCatalogCosts)}")
                .Include(nameof(MachineCatalog.HourlyMachineCatalogCosts))
                .FirstOrDefault();
            // If a machine has several active catalogs, the first one returned is used.
            if (machineCatalog == null)
            {
                return null;
            }

            // Obtener las tarifas correspondientes, primeramente en planchas:
            if (!fluteId.IsNullOrZero() && !isSetup)
            {
                // The flute rate is skipped for setup and when there is no flute. In those cases
                // only the hourly rate applies.
                FluteMachineCatalog fluteMachineCatalog = machineCatalog.FluteMachineCatalogs
                    .Where(x => x.FluteId == fluteId)
                    .Where(x => x.IsDeleted == false)
                    .FirstOrDefault();
                if (fluteMachineCatalog != null)
                {
                    FluteMachineCatalogCost FluteMachineCatalogCost = fluteMachineCatalog.FluteMachineCatalogCosts
                        .Where(x => x.CostId == costId)
                        .Where(x => x.IsDeleted == false)
                        .FirstOrDefault();
                    if (FluteMachineCatalogCost != null)
                    {
                        return new MachineCatalogResult()
                        {
                            MachineCatalogId = machineCatalog.Id,
                            FluteMachineCatalogId = fluteMachineCatalog.Id,
                            FixCost = FluteMachineCatalogCost.FixCost * machineCatalog.CostRate,
                            VariableCost = FluteMachineCatalogCost.VariableCost * machineCatalog.CostRate,
                            AmortizationCost = FluteMachineCatalogCost.AmortizationCost * machineCatalog.CostRate,
                        };
                    }
                }
            }

            // De lo contrario obtener la tarifa por hora:
            HourlyMachineCatalogCost hourlyMachineCatalogCost = machineCatalog.HourlyMachineCatalogCosts
                .Where(x => x.CostId == costId)
                .Where(x => x.MachineProcessingId == machineProcessingId)
                .Where(x => x.MachineCatalogId == machineCatalog.Id)
                .FirstOrDefault();
            // The hourly rows are not filtered on IsDeleted. A null machineProcessingId matches
            // only rows whose MachineProcessingId is null.
            if (hourlyMachineCatalogCost != null)
            {
                return new MachineCatalogResult()
                {
                    MachineCatalogId = machineCatalog.Id,
                    HourlyMachineCatalogCostId = hourlyMachineCatalogCost.Id,
                    FixCost = hourlyMachineCatalogCost.FixCost * machineCatalog.CostRate,
                    VariableCost = hourlyMachineCatalogCost.VariableCost * machineCatalog.CostRate,
                    AmortizationCost = hourlyMachineCatalogCost.AmortizationCost * machineCatalog.CostRate,
                };
            }

            // Caso de error, devolver NULL:
            return null;
        }
    }

    /// <summary>
    /// Representa el resultado devuelto por GetCatalogPrice() de la clase MachineCatalogHelper
    /// </summary>
    public class MachineCatalogResult
    {
        /// <summary>
        /// ID del catálogo de Máquinas del que el resultado fue obtenido
        /// </summary>
        public int MachineCatalogId { get; set; }

        /// <summary>
        /// ID de la Plancha Máquina que fue usada para obtener el resultado. Este campo será NULL si no fue
        /// posible obtener un resultado de la tabla "Plancha Máquina".
        /// </summary>
        public int? FluteMachineCatalogId { get; set; }

        /// <summary>
        /// ID de la Tarifa Máquina que fue usada para obtener el resultado. Este campo será NULL si no fue
        /// posible obtener un resultado de la tabla "Tarifa Máquina"
        /// </summary>
        public int? HourlyMachineCatalogCostId { get; set; }

        /// <summary>
        /// Obtiene el valor de catálogo de Costo Fijo obtenido
        /// </summary>
        public decimal FixCost { get; set; }

        /// <summary>
        /// Obtiene el valor de catálogo de Costo Variable obtenido
        /// </summary>
        public decimal VariableCost { get; set; }

        /// <summary>
        /// Obtiene el valor de catálogo de Costo Amortización obtenido
        /// </summary>
        public decimal AmortizationCost { get; set; }

        /// <summary>
        /// Obtiene un valor que indica si el resultado provino de la tabla "Plancha Máquina"
        /// </summary>
        public bool IsFluteCatalog => !FluteMachineCatalogId.IsNullOrZero() && HourlyMachineCatalogCostId.IsNullOrZero();
    }
}
