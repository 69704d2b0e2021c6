using System;
using System.Data.Entity;
using System.Linq;

namespace ERP.Database
{
    /// <summary>
    /// Walks of a bill of materials' routing and the code of its versions.
    /// </summary>
    public partial class Bom
    {
        /// <summary>
        /// The routing step of the last operation (highest sequence) among the live components;
        /// null when the BOM has no routed component.
        /// </summary>
        public BomRouting GetLastBomRouting() =>
            BomComponents
                .Where(x => !x.IsDeleted && x.BomRouting != null && !x.BomRouting.IsDeleted)
                .Select(x => x.BomRouting)
                .OrderBy(x => x.Sequence)
                .LastOrDefault();

        /// <summary>
        /// Calls the action for each live routed component, in ascending routing sequence, with
        /// the machine of its step (loaded from the context when not already there).
        /// </summary>
        public void IterateBomComponentsAsc(ErpDatabaseContainer dbContext, Action<BomComponent, Machine> action)
        {
            foreach (var bomComponent in BomComponents
                         .Where(x => !x.IsDeleted && x.BomRouting != null && !x.BomRouting.IsDeleted)
                         .OrderBy(x => x.BomRouting.Sequence)
                         .ToList())
            {
                var machine = bomComponent.BomRouting.Machine
                    ?? dbContext.Machines.AsNoTracking().FirstOrDefault(x => x.Id == bomComponent.BomRouting.MachineId);
                action(bomComponent, machine);
            }
        }

        /// <summary>
        /// A version of a main BOM is coded after it with its version number ("B123.2"); a BOM
        /// that is no version keeps its code.
        /// </summary>
        public void GenerateFinProdCode(ErpDatabaseContainer dbContext)
        {
            var mainFatherBom = MainFatherBom
                ?? (MainFatherBomId.HasValue ? dbContext.Boms.AsNoTracking().FirstOrDefault(x => x.Id == MainFatherBomId.Value) : null);
            if (mainFatherBom == null)
                return;
            Code = $"{mainFatherBom.Code}.{VersionNumber}";
        }
    }
}
