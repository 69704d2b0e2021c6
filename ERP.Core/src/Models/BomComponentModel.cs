using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Core.Models
{
    /// <summary>
    /// Model of a BOM component: one step of the BOM (a routing on a machine, or a product or
    /// sub-BOM it takes in). Its static walks go through a BOM's machines from the last to the
    /// first, working out what each machine has to process for a finished quantity.
    /// </summary>
    public class BomComponentModel : BaseModel<BomComponent, IGenericTable<ITableField>>
    {
        public BomComponentModel() : base() { }

        public BomComponentModel(BomComponent entity) : base(entity ?? new BomComponent()) { }

        public BomComponentModel(int id, ErpDatabaseContainer dbContext) : base(id, dbContext) { }

        public BomComponentModel(int id, ErpDatabaseContainer dbContext, List<string> includes) : base(id, dbContext, includes) { }

        #region Palletization of the routing step

        /// <summary>
        /// The pallet type of the component's routing step.
        /// </summary>
        public int? PalletTypeId
        {
            get => Entity.BomRouting?.PalletTypeId;
            set
            {
                Entity.BomRouting.PalletTypeId = value;
                NotifyPropertyChanged(nameof(PalletTypeId));
            }
        }

        /// <summary>
        /// Whether the routing step's pallets are wrapped.
        /// </summary>
        public bool IsPalletWrapped
        {
            get => Entity.BomRouting?.IsPalletWrapped ?? false;
            set
            {
                Entity.BomRouting.IsPalletWrapped = value;
                NotifyPropertyChanged(nameof(IsPalletWrapped));
            }
        }

        /// <summary>
        /// Whether the routing step's pallets are strapped.
        /// </summary>
        public bool IsPalletStrapped
        {
            get => Entity.BomRouting?.IsPalletStrapped ?? false;
            set
            {
                Entity.BomRouting.IsPalletStrapped = value;
                NotifyPropertyChanged(nameof(IsPalletStrapped));
            }
        }

        #endregion

        #region Machine kinds

        private static Machine MachineOf(BomComponent bomComponent, ErpDatabaseContainer dbContext)
        {
            if (bomComponent?.BomRouting == null)
                return null;
            return bomComponent.BomRouting.Machine ?? dbContext.Machines.AsNoTracking().FirstOrDefault(x => x.Id == bomComponent.BomRouting.MachineId);
        }

        /// <summary>
        /// Whether the component's machine cuts (its cutting mode is not "not cutting").
        /// </summary>
        public static bool IsMachineCutting(BomComponent bomComponent, ErpDatabaseContainer dbContext)
        {
            var machine = MachineOf(bomComponent, dbContext);
            return machine != null && new MachineModel(machine).IsCutting;
        }

        /// <summary>
        /// Whether the component's machine prints (it has printing units).
        /// </summary>
        public static bool IsMachinePrinting(BomComponent bomComponent, ErpDatabaseContainer dbContext)
        {
            var machine = MachineOf(bomComponent, dbContext);
            return machine != null && (machine.PrintingUnits ?? 0) > 0;
        }

        /// <summary>
        /// Whether the component's machine glues (it has gluing units).
        /// </summary>
        public static bool IsMachineGlueing(BomComponent bomComponent, ErpDatabaseContainer dbContext)
        {
            var machine = MachineOf(bomComponent, dbContext);
            return machine != null && (machine.GluingUnits ?? 0) > 0;
        }

        #endregion

        #region Walks through a BOM

        /// <summary>
        /// The live routing components of the BOM, last step first.
        /// </summary>
        private static List<BomComponent> RoutingComponentsReversed(ErpDatabaseContainer dbContext, Bom bom)
        {
            if (bom == null)
                return new List<BomComponent>();
            var components = bom.BomComponents?.Where(x => !x.IsDeleted && x.BomRouting != null).ToList();
            if (components == null || !components.Any())
            {
                components = dbContext.BomComponents.Include(x => x.BomRouting.Machine)
                    .Where(x => x.BomId == bom.Id && !x.IsDeleted && x.BomRoutingId != null).ToList();
            }
            return components.OrderByDescending(x => x.BomRouting.Sequence).ToList();
        }

        /// <summary>
        /// Calls the action for each machine of the BOM, last step first.
        /// </summary>
        public static void IterateReversedBomComponents(ErpDatabaseContainer dbContext, Bom bom, Action<BomComponent, Machine> action)
        {
            foreach (var component in RoutingComponentsReversed(dbContext, bom))
            {
                var machine = MachineOf(component, dbContext);
                if (machine != null)
                    action(component, machine);
            }
        }

        public static decimal IterateBomComponentsAndGetQuantities(ErpDatabaseContainer dbContext, Bom bom, decimal quantity, Action<BomComponent, Machine, decimal> callAction) =>
            IterateBomComponentsAndGetQuantities(dbContext, bom, quantity, false, callAction, null);

        /// <summary>
        /// Works back from a finished quantity through the BOM's machines, last step first: each
        /// machine takes in its output times its pieces in per pieces out, plus its waste (the lot
        /// waste for the quantity, else the estimates' or the requirements' waste); the action gets
        /// each machine with the quantity it takes in. The result is what the first machine takes
        /// in: sheets, or their area in m² for estimates (<paramref name="quantityAsMeterSquared"/>).
        /// Without machines the quantity itself (as area when asked).
        /// </summary>
        public static decimal IterateBomComponentsAndGetQuantities(ErpDatabaseContainer dbContext, Bom bom, decimal quantity, bool quantityAsMeterSquared = false,
            Action<BomComponent, Machine, decimal> onMachineIterated = null, int? customerId = null)
        {
            decimal current = quantity;
            foreach (var component in RoutingComponentsReversed(dbContext, bom))
            {
                var machine = MachineOf(component, dbContext);
                var routing = component.BomRouting;
                if (routing.NumberOut != 0 && routing.NumberIn != 0)
                    current = current * routing.NumberIn / routing.NumberOut;
                if (machine != null)
                {
                    decimal wastePercent = LotMachineWasteModel.GetMachineWastePercent(machine.Id, current, quantityAsMeterSquared);
                    current = current * (1 + wastePercent / 100m);
                    onMachineIterated?.Invoke(component, machine, current);
                }
            }
            current = Math.Ceiling(current);
            if (!quantityAsMeterSquared)
                return current;
            decimal m2Sheet = bom?.BomDetail?.M2Sheet ?? 0;
            if (m2Sheet == 0 && bom?.BomDetail != null)
                m2Sheet = BomModel.Area(bom.BomDetail.SheetWidth, bom.BomDetail.SheetLength);
            return current * m2Sheet;
        }

        /// <summary>
        /// Calls the action for each step of the BOM done by a subcontractor, with the quantity
        /// that step handles for the finished quantity (the waste of the steps after it included).
        /// </summary>
        public static void IterateBomSubcontractorWorks(ErpDatabaseContainer dbContext, Bom bom, decimal quantity, Action<BomComponent, decimal> action)
        {
            decimal current = quantity;
            foreach (var component in RoutingComponentsReversed(dbContext, bom))
            {
                var routing = component.BomRouting;
                if (!routing.SubcontractorWorkId.IsNullOrZero())
                    action(component, current);
                if (routing.NumberOut != 0 && routing.NumberIn != 0)
                    current = current * routing.NumberIn / routing.NumberOut;
                var machine = MachineOf(component, dbContext);
                if (machine != null)
                    current = current * (1 + LotMachineWasteModel.GetMachineWastePercent(machine.Id, current, false) / 100m);
            }
        }

        #endregion
    }
}
