/*
 * Works out what a production order needs (machine time, raw material or paper plies, routing
 * materials and subcontracted work) and saves the requirements that are not already covered. The
 * constructor fixes a primary order row and a total quantity. A public Build method then opens one
 * context and fills four in-memory lists through the private builders, and
 * sanitizeAndSaveRequirements filters those lists against stored requirements, purchase rows and
 * reservations before a single save. BuildRequirement creates every Requirement entity, deriving
 * its delivery date, units, quantities, supplier and type. BestHeight is shared state: machine
 * building sets it and paper ply building reads it.
 */
using ERP.Core.Components;
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Linq;
using System.Windows;
using BomModel = ERP.Core.Models.BomModel;
using Requirement = ERP.Database.Requirement;

namespace ERP.Core.ViewModels.Requirements
{
    /// <summary>
    /// One instance holds the results of a build run in four lists. Nothing here clears them, so
    /// entries from a later Build call on the same instance are appended to those already built.
    /// </summary>
    public class RequirementsBuilder
    {
        #region Properties

        /// <summary>
        /// The backing fields stay null until their property is first read, and each property then
        /// creates an empty list.
        /// </summary>
        private List<Requirement> _machineRequirements;
        private List<Requirement> _rawMaterialRequirements;
        private List<Requirement> _machineMaterialsRequirements;
        private List<Requirement> _subcontractorRequirements;

        /// <summary>
        /// Machine time entries: each uses the machine's linked product, with the run time plus
        /// start-up time as its quantity.
        /// </summary>
        public List<Requirement> MachineRequirements
        {
            get
            {
                if (_machineRequirements == null)
                {
                    _machineRequirements = new List<Requirement>();
                }

                return _machineRequirements;
            }
        }

        /// <summary>
        /// Raw material entries: purchased finished goods, a single corrugated sheet or folding
        /// carton component, or one entry per paper ply.
        /// </summary>
        public List<Requirement> RawMaterialRequirements
        {
            get
            {
                if (_rawMaterialRequirements == null)
                {
                    _rawMaterialRequirements = new List<Requirement>();
                }

                return _rawMaterialRequirements;
            }
        }

        /// <summary>
        /// Materials consumed by routings and their start-up, built per order row from that row's
        /// own BOM.
        /// </summary>
        public List<Requirement> MachineMaterialsRequirements
        {
            get
            {
                if (_machineMaterialsRequirements == null)
                {
                    _machineMaterialsRequirements = new List<Requirement>();
                }

                return _machineMaterialsRequirements;
            }
        }

        /// <summary>
        /// Subcontracted work entries, built per order row and flagged as subcontractor work before
        /// they are added.
        /// </summary>
        public List<Requirement> SubcontractorRequirements
        {
            get
            {
                if (_subcontractorRequirements == null)
                {
                    _subcontractorRequirements = new List<Requirement>();
                }

                return _subcontractorRequirements;
            }
        }

        public BomModel BomModel
        {
            get
            {
                // Each read runs a new database query; callers that read it repeatedly reload the
                // whole BOM every time. It returns null when the product has no active BOM.
                var bom = ProductionOrderRow.Product.Boms.FirstOrDefault(x => !x.IsDeleted);

                // The BOM found through the row's product only decides whether anything is loaded.
                if (bom != null)
                {
                    using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        dbContext.Configuration.LazyLoadingEnabled = false;

                        // Lazy loading is off and the graph is untracked, so every navigation that
                        // later code reads through BomModel.Entity (components, routings,
                        // machines, qualities, flute definitions) must be listed in these Include
                        // paths.
                        var fullBom = dbContext.Boms.Include("BomDetail.PurchaseQuality")
                        .Include("BomComponents")
                        .Include("BomComponents.BomRouting")
                        .Include("BomComponents.BomRouting.Machine")
                        .Include("BomDetail.ProductionQuality")
                        .Include("BomDetail.RequestQuality")
                        .Include("BomDetail.ProductionQuality.FluteDefinition")
                        .Where(x => x.ProductId == ProductionOrderRow.ProductId && x.IsDeleted == false).AsNoTracking().First();

                        // The context is disposed on return, so the model wraps a detached graph
                        // that no later save will track.
                        return new BomModel(fullBom);
                    }
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// The primary row: its product selects the BOM behind BomModel, and BuildRequirement binds
        /// requirements to it when no row id is given.
        /// </summary>
        public ProductionOrderRow ProductionOrderRow { get; set; }
        /// <summary>
        /// All rows passed in. The finished good, machine material and subcontractor builders loop
        /// over these rather than the primary row alone.
        /// </summary>
        public List<ProductionOrderRow> ProductionOrderRows { get; set; }

        /// <summary>
        /// Quantity that machine time and the primary BOM's raw material are computed for.
        /// </summary>
        public decimal Quantity { get; set; }

        /// <summary>
        /// Set from the machine time calculation and read by buildSheetRequirement to choose a
        /// paper reel range. It stays null on a new instance.
        /// </summary>
        public AvailableHeight BestHeight { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// The total quantity is the sum over all rows, but for a multi-BOM order only the first
        /// row's quantity is used. An empty list leaves the row null, so the Build methods return
        /// false.
        /// </summary>
        public RequirementsBuilder(List<ProductionOrderRow> productionOrderRows)
        {
            if (productionOrderRows.Count > 0)
            {
                // For example, rows needing 300 and 200 give 500 here.
                Quantity = productionOrderRows.Sum(x => x.RequirementQuantity);
                ProductionOrderRows = productionOrderRows;
                ProductionOrderRow = productionOrderRows.FirstOrDefault();

                if (ProductionOrderRow == null)
                {
                    ProductionOrderRow = productionOrderRows.First();
                }

                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // The order is looked up by the primary row's order id, and First throws if no
                    // such order exists.
                    var order = dbContext.Orders.Where(x => x.Id == ProductionOrderRow.ProductionOrderId).First();
                    if (!order.MultiBomId.IsNullOrZero())
                    {
                        // With the rows of the example above and a multi-BOM order, Quantity
                        // becomes 300 instead of 500.
                        Quantity = ProductionOrderRow.RequirementQuantity;
                    }
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Builds only raw material and subcontractor requirements. Unmanaged or planning-blocked
        /// rows count as success with nothing built.
        /// </summary>
        public bool BuildRawMaterialRequirements()
        {
            if (ProductionOrderRow != null)
            {
                // Rows whose routing is not managed, and rows blocked by planning, return true
                // before any context is opened.
                if (ProductionOrderRow.ProductionOrderRowRoutingsModeId == ProductionOrderRowRoutingModel.NotManagedId)
                {
                    return true;
                }

                if (ProductionOrderRow.BlockedByPlanning)
                {
                    return true;
                }

                // A single context is shared by the builders and the save, so everything queued
                // here is written by one SaveChanges call.
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    dbContext.Configuration.LazyLoadingEnabled = false;

                    // Machine requirements are not built on this path, so BestHeight keeps any
                    // earlier value. On a new instance it is null, and sheet plies are then
                    // skipped.
                    buildRawMaterialRequirements(dbContext);

                    buildSubcontractorRequirements(dbContext);

                    // The result is true only when the save affected at least one row.
                    return sanitizeAndSaveRequirements(dbContext);
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Machine requirements must come first, since they set BestHeight, which the paper sheet
        /// requirements need.
        /// </summary>
        public bool BuildRequirements()
        {
            if (ProductionOrderRow != null)
            {
                if (ProductionOrderRow.ProductionOrderRowRoutingsModeId == ProductionOrderRowRoutingModel.NotManagedId)
                {
                    return true;
                }

                if (ProductionOrderRow.BlockedByPlanning)
                {
                    return true;
                }

                // The four builders fill the lists in memory, and nothing is written until the
                // final save step.
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    dbContext.Configuration.LazyLoadingEnabled = false;

                    buildMachinesRequirements(dbContext);

                    buildRawMaterialRequirements(dbContext);

                    buildMachinesMaterialsRequirements(dbContext);

                    buildSubcontractorRequirements(dbContext);

                    return sanitizeAndSaveRequirements(dbContext);
                }
            }
            else
            {
                return false;
            }
        }

        private void buildMachinesRequirements(ErpDatabaseContainer dbContext)
        {
            // The routing key of each entry is passed on as the requirement's sequence, and the
            // best height found for the combination is stored for the paper plies built next.
            var machines = RequirementModel.GetMachinesProductionTimeQuantity(BomModel, Quantity, dbContext, out var bestHeight);
            BestHeight = bestHeight;

            // Start-up times are computed from the BOM entity and must share keys with the
            // production times.
            var startUpMachines = RequirementModel.GetMachinesStartUpTimeQuantity(BomModel.Entity, dbContext);

            // Purchased finished goods get no machine time, although BestHeight is still stored
            // above.
            if (ProductionOrderRow.ProductionOrderRowRoutingsModeId != ProductionOrderRowRoutingModel.PurchaseFinishedGoodId)
            {
                foreach (var machine in machines)
                {
                    // Start-up time is added to run time for the same routing key; it assumes
                    // every production entry has a matching start-up entry.
                    var time = (decimal)machine.Value["Time"] + (decimal)startUpMachines[machine.Key]["Time"];

                    var machineId = (int)(machine.Value["MachineId"]);

                    // First throws if a machine id from the calculation has no Machines row.
                    var currentMachine = dbContext.Machines.First(x => x.Id == machineId);

                    // Machines with no linked product produce no time requirement.
                    if (!currentMachine.ProductId.IsNullOrZero())
                    {
                        // The routing key goes in the sequence argument, and the quantity is the
                        // combined time. For example, a run time of 1.5 plus a start-up of 0.25
                        // gives 1.75.
                        var requirement = BuildRequirement(currentMachine.ProductId!.Value, time, null, null, null, null, null, machine.Key, null);
                        MachineRequirements.Add(requirement);
                    }
                }
            }
        }

        private void buildRawMaterialRequirements(ErpDatabaseContainer dbContext)
        {
            // These group ids come from application settings. bagsCorrugatorId and corrugatorId
            // select which routed components count as corrugator steps below.
            int bagsCorrugatorId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:BagsCorrugator");

            int corrugatorId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:Corrugator");

            int marketedId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:Marketed");

            // Only the stock routing mode yields false. BuildRequirement then strips supplier and
            // prices from every requirement built on this path.
            bool canBePurchased = ProductionOrderRow.ProductionOrderRowRoutingsModeId != ProductionOrderRowRoutingModel.StockId;

            // Purchased finished goods replace all raw material; customer- and
            // subcontractor-supplied rows need none. Folding boxes are checked before the supply
            // modes, so they always get carton requirements.
            if (ProductionOrderRow.ProductionOrderRowRoutingsModeId == ProductionOrderRowRoutingModel.PurchaseFinishedGoodId)
            {
                buildFinishedGoodRequirements(dbContext);
            }
            else if (BomModel.Entity.BomDetail.ProductionQuality.Type == QualityType.FoldingBox)
            {
                // A missing order gives customer id 0, and the customer id is passed to the
                // component quantity calculation only on the folding box path.
                var customerId = dbContext.Orders.AsNoTracking().Where(x => x.Id == ProductionOrderRow.ProductionOrderId).FirstOrDefault()?.CustomerId ?? 0;

                // Folding boxes use the component quantity calculation, not the paper ply logic,
                // and their type selects the unrouted component branch with a catalog price.
                buildRawMaterialRequirement(BomComponentModel.IterateBomComponentsAndGetQuantities(dbContext, BomModel.Entity, Quantity, false, null, customerId),
                    RawMaterialRequirementTypes.FoldingCarton, dbContext, false, canBePurchased);
            }
            else if (ProductionOrderRow.ProductionOrderRowRoutingsModeId == ProductionOrderRowRoutingModel.CustomerSuppliedId)
            {
                return;
            }
            else if (ProductionOrderRow.ProductionOrderRowRoutingsModeId == ProductionOrderRowRoutingModel.SubcontractorSuppliedId)
            {
                return;
            }
            else if (BomModel.Entity.BomDetail.SheetAvailabilityId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.SheetAvailabilityTypes:Purchased"))
            {
                buildRawMaterialRequirement(BomComponentModel.IterateBomComponentsAndGetQuantities(dbContext, BomModel.Entity, Quantity, false, null, null),
                    RawMaterialRequirementTypes.CorrugatedSheet, dbContext, false, canBePurchased);
            }
            else if (BomModel.Entity.BomDetail.SheetAvailabilityId ==
                AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.SheetAvailabilityTypes:ProducedInternally"))
            {
                // The corrugator branch applies only when the row is bought as carton and some
                // active routed component runs on a machine in the corrugator group.
                if (BomModel.Entity.BomComponents.Any(x => x.IsDeleted == false && x.BomRoutingId != null && x.BomRouting.Machine.MachineGroupId == corrugatorId) &&
                    ProductionOrderRow.ProductionOrderRowRoutingsModeId == ProductionOrderRowRoutingModel.PurchaseCartonId)
                {
                    buildRawMaterialRequirement(BomComponentModel.IterateBomComponentsAndGetQuantities(dbContext, BomModel.Entity, Quantity, false, null, null),
                                RawMaterialRequirementTypes.CorrugatedSheet, dbContext, true, canBePurchased);
                }

                // This if/else follows the corrugator check above, so a corrugator BOM bought as
                // carton gets no paper sheet requirements from the else branch.
                else if (BomModel.Entity.BomComponents.Any(x => x.IsDeleted == false && x.BomRoutingId != null && x.BomRouting.Machine.MachineGroupId == bagsCorrugatorId) &&
                ProductionOrderRow.ProductionOrderRowRoutingsModeId == ProductionOrderRowRoutingModel.PurchaseCartonId)
                {
                    buildRawMaterialRequirement(BomComponentModel.IterateBomComponentsAndGetQuantities(dbContext, BomModel.Entity, Quantity, false, null, null),
                                RawMaterialRequirementTypes.CorrugatedSheet, dbContext, true, canBePurchased);
                }
                else
                {
                    // Internally produced sheets not bought as carton become paper plies, using
                    // the gross sheet quantity for the BOM and Quantity.
                    buildRawMaterialRequirement(RequirementModel.GetGrossSheetQuantity(BomModel, Quantity), RawMaterialRequirementTypes.Sheet,
                        dbContext, true, canBePurchased);
                }
            }
        }

        /// <summary>
        /// One requirement per order row; a supplier or price on the estimate overrides the BOM's
        /// supplier.
        /// </summary>
        private void buildFinishedGoodRequirements(ErpDatabaseContainer dbContext)
        {
            foreach (var productionOrderRow in ProductionOrderRows)
            {
                int? supplierId = null;

                decimal? valuePerUnit = null;

                // The first active BOM of each row's own product supplies the default supplier
                // from its detail.
                var usedBom = dbContext.Boms.Include("BomDetail.PurchaseQuality").Where(x => x.ProductId == productionOrderRow.ProductId && x.IsDeleted == false).AsNoTracking().FirstOrDefault();

                if (usedBom != null)
                {
                    supplierId = usedBom.BomDetail.SupplierId;
                }

                // The estimate is looked up by the row's estimate id. A null or zero supplier or
                // price on it leaves the BOM value in place.
                var estimate = dbContext.Estimates.Where(x => x.Id == productionOrderRow.EstimateId).Include("EstimateDetails.EstimateStructureDetail.Cost").FirstOrDefault();

                if (estimate != null)
                {
                    if (!estimate.FinishedGoodSupplierId.IsNullOrZero())
                    {
                        supplierId = estimate.FinishedGoodSupplierId;
                    }

                    if (!estimate.FinishedGoodValuePerUnit.IsNullOrZero())
                    {
                        valuePerUnit = estimate.FinishedGoodValuePerUnit;
                    }
                }

                // Each entry uses its own row's quantity and id, not the builder's combined
                // Quantity. For rows of 300 and 200, two requirements of 300 and 200 are added.
                RawMaterialRequirements.Add(BuildRequirement(productionOrderRow.ProductId, productionOrderRow.RequirementQuantity, supplierId, valuePerUnit,
                        productionOrderProductId: productionOrderRow.Id));
            }
        }

        /// <summary>
        /// Dispatches on type: Sheet builds one entry per paper ply, CorrugatedSheet builds one
        /// entry for a chosen component, and any other type (folding carton) builds one entry for
        /// the unrouted component, priced from the purchase catalog.
        /// </summary>
        private void buildRawMaterialRequirement(decimal quantity, RawMaterialRequirementTypes type, ErpDatabaseContainer dbContext, bool hasCorrugator, bool canBePurchased)
        {
            if (type == RawMaterialRequirementTypes.Sheet)
            {
                RawMaterialRequirements.AddRange(buildSheetRequirements(quantity, dbContext, canBePurchased));
            }
            else if (type == RawMaterialRequirementTypes.CorrugatedSheet)
            {
                // productId starts at 0 and is replaced in both branches below, with a missing
                // component turned back into 0.
                int? productId = 0;

                int? plantId = null;

                // With a corrugator the first routed component is the material; otherwise the
                // unrouted component is, and the plant comes from the first routed subcontractor
                // work. A zero product id yields no requirement.
                if (hasCorrugator == true)
                {
                    productId = BomModel.Entity.BomComponents.Where(x => x.IsDeleted == false && x.BomRoutingId != null)
                        .OrderBy(x => x.BomRouting.Sequence).FirstOrDefault()?.ProductId;

                    productId ??= 0;
                }
                else
                {
                    productId = BomModel.Entity.BomComponents.Where(x => x.IsDeleted == false && x.BomRoutingId == null)
                        .FirstOrDefault()?.ProductId;

                    productId ??= 0;

                    // Components are ordered by routing sequence, so the earliest routed step
                    // decides the subcontractor work, and with it the plant.
                    int? subContractorWorkId = BomModel.Entity.BomComponents.Where(x => x.IsDeleted == false && x.BomRoutingId != null).OrderBy(x => x.BomRouting.Sequence)
                        .FirstOrDefault()?.BomRouting.SubcontractorWorkId;

                    if (!subContractorWorkId.IsNullOrZero())
                    {
                        // First throws if the subcontractor work id has no row.
                        plantId = dbContext.SubcontractorWorks.Where(x => x.Id == subContractorWorkId!.Value).Select(x => x.PlantId).First();
                    }
                }

                if (!(productId.IsNullOrZero()))
                {
                    Requirement requirement = new Requirement();

                    if (!BomModel.Entity.PurchaseSupplierId.IsNullOrZero())
                    {
                        requirement.SupplierId = BomModel.Entity.PurchaseSupplierId;

                        // With a BOM purchase supplier, the requirement is priced at 0 for that
                        // supplier. Without one, BuildRequirement falls back to the product's
                        // first supplier reference.
                        requirement = BuildRequirement((int)productId, quantity, BomModel.Entity.PurchaseSupplierId, 0,
                        plantId: plantId, canBePurchased: canBePurchased);
                    }
                    else
                    {
                        requirement = BuildRequirement((int)productId, quantity, plantId: plantId, canBePurchased: canBePurchased);
                    }

                    // The scored flag reads the corrugator scores through BomModel, which reloads
                    // the BOM.
                    if (BomModel.CorrugatorScoresTotalAsync > 0)
                    {
                        requirement.IsScored = true;
                    }

                    // The deposit default is applied after construction, because BuildRequirement
                    // never sets a deposit.
                    _setDepositId(requirement, dbContext);

                    RawMaterialRequirements.Add(requirement);
                }
            }
            else
            {
                // A missing unrouted component gives product id 0, so no requirement is built.
                int productId = BomModel.Entity.BomComponents.Where(x => x.IsDeleted == false && x.BomRoutingId == null).FirstOrDefault()?.ProductId ?? 0;

                if (productId == 0)
                {
                    return;
                }

                Requirement requirement;

                if (!BomModel.Entity.PurchaseSupplierId.IsNullOrZero())
                {
                    // The catalog price is looked up for today with the BOM's purchase supplier. A
                    // null result leaves the price null.
                    var purchaseResult = Domain.Helpers.CatalogHelpers.PurchaseCatalogRowHelper.GetCatalogPrice(DateTime.Today, DateTime.Today, BomModel.Entity.PurchaseSupplierId.Value, 0,
                    productId, quantity, 0);

                    requirement = BuildRequirement(productId, quantity, BomModel.Entity.PurchaseSupplierId,
                    purchaseResult?.CurrentValuePerUnit, canBePurchased: canBePurchased);
                }
                else
                {
                    requirement = BuildRequirement(productId, quantity, canBePurchased: canBePurchased);
                }

                if (BomModel.CorrugatorScoresTotalAsync > 0)
                {
                    requirement.IsScored = true;
                }

                _setDepositId(requirement, dbContext);

                RawMaterialRequirements.Add(requirement);
            }
        }

        /// <summary>
        /// Gives a requirement the pre-machine deposit of the first routed machine in the primary
        /// BOM. Any missing link in that chain leaves the requirement unchanged.
        /// </summary>
        private void _setDepositId(ERP.Database.Requirement requirement, ErpDatabaseContainer dbContext)
        {
            // The later OrderBy replaces the descending sort, so the component with the lowest
            // routing sequence is chosen.
            BomComponent? firstMachineComponent = BomModel.Entity.BomComponents.Where(x => x.BomRoutingId.HasValue).
                Where(x => x.IsDeleted == false).OrderByDescending(x => x.BomRouting.RoutingSequence).OrderBy(x => x.BomRouting.Sequence).FirstOrDefault();

            if (firstMachineComponent != null)
            {
                // A component whose routing or machine id is missing yields 0, which ends the
                // method.
                int? machineId = firstMachineComponent?.BomRouting?.MachineId ?? 0;

                if (machineId.IsNullOrZero())
                {
                    return;
                }

                // The pre-machine location type id comes from settings, and only non-deleted
                // locations of the chosen machine are searched.
                var preMachineId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.DepositLocationTypes:PreMachine");

                // With no matching location, FirstOrDefault yields null, which the check below
                // treats like 0.
                int? depositId = dbContext.DepositLocations.Where(x => x.LocationTypeId == preMachineId).Where(x => x.MachineId == machineId).Where(x => !x.IsDeleted).Select(x => x.DepositId).FirstOrDefault();

                if (depositId.IsNullOrZero())
                {
                    return;
                }

                // An existing deposit is never overwritten; the pre-machine deposit of the first
                // routed machine is only a default.
                if (requirement.DepositId.IsNullOrZero())
                {
                    requirement.DepositId = depositId;
                }
            }
        }

        /// <summary>
        /// Plies are added in a fixed order (outer liner, flute 1, inner liner 1, flute 2, inner
        /// liner 2, flute 3, inner liner 3), and only for ids the production quality has set.
        /// </summary>
        private List<Requirement> buildSheetRequirements(decimal quantity, ErpDatabaseContainer dbContext, bool canBePurchased = true)
        {
            var requirements = new List<Requirement>();

            // Flute plies are multiplied by their take-up factor, for example 1000 with a factor
            // of 1.4 gives 1400; liners use the plain quantity.
            var flutes = QualityHelper.GetFlutes(BomModel.ProductionQuality, dbContext);

            // Ply ids are read through BomModel on every check, and each read reloads the BOM.
            if (BomModel.Entity.BomDetail.ProductionQuality.OuterlinerId.HasValue)
                requirements.Add(buildSheetRequirement(
                    (int)BomModel.Entity.BomDetail.ProductionQuality.OuterlinerId, quantity, dbContext, canBePurchased));

            // flutes is indexed by position 0 to 2 to match flute 1 to 3, and a null entry uses a
            // factor of 1.
            if (BomModel.Entity.BomDetail.ProductionQuality.Flute1Id.HasValue)
                requirements.Add(buildSheetRequirement(
                    (int)BomModel.Entity.BomDetail.ProductionQuality.Flute1Id, quantity * (flutes[0]?.TakeUpFactor ?? 1), dbContext, canBePurchased));

            if (BomModel.Entity.BomDetail.ProductionQuality.Innerliner1Id.HasValue)
                requirements.Add(buildSheetRequirement(
                    (int)BomModel.Entity.BomDetail.ProductionQuality.Innerliner1Id, quantity, dbContext, canBePurchased));

            if (BomModel.Entity.BomDetail.ProductionQuality.Flute2Id.HasValue)
                requirements.Add(buildSheetRequirement(
                    (int)BomModel.Entity.BomDetail.ProductionQuality.Flute2Id, quantity * (flutes[1]?.TakeUpFactor ?? 1), dbContext, canBePurchased));

            if (BomModel.Entity.BomDetail.ProductionQuality.Innerliner2Id.HasValue)
                requirements.Add(buildSheetRequirement(
                    (int)BomModel.Entity.BomDetail.ProductionQuality.Innerliner2Id, quantity, dbContext, canBePurchased));

            if (BomModel.Entity.BomDetail.ProductionQuality.Flute3Id.HasValue)
                requirements.Add(buildSheetRequirement(
                    (int)BomModel.Entity.BomDetail.ProductionQuality.Flute3Id, quantity * (flutes[2]?.TakeUpFactor ?? 1), dbContext, canBePurchased));

            if (BomModel.Entity.BomDetail.ProductionQuality.Innerliner3Id.HasValue)
                requirements.Add(buildSheetRequirement(
                    (int)BomModel.Entity.BomDetail.ProductionQuality.Innerliner3Id, quantity, dbContext, canBePurchased));

            // When the BOM has corrugator scores, every built ply is marked as scored. Null plies
            // are skipped here and removed below.
            if (BomModel.CorrugatorScoresTotal > 0)
            {
                requirements.ForEach((x) => { if (x != null) x.IsScored = true; });
            }

            // Plies for which no reel range matched are dropped, so the list can hold fewer
            // entries than the quality has plies.
            return requirements.Where(x => x != null).ToList();
        }

        /// <summary>
        /// Turns one paper type into a weight requirement for the first active product range that
        /// is at least as wide as BestHeight.CombinationHeight.
        /// </summary>
        private Requirement? buildSheetRequirement(int paperTypeId, decimal quantity, ErpDatabaseContainer dbContext, bool canBePurchased)
        {
            // Without BestHeight no paper reel can be matched, so the ply is skipped and filtered
            // out below.
            if(BestHeight != null)
            {
                // No ordering is applied, so when several ranges qualify, the match is whichever
                // the query returns first.
                var paperType = dbContext.PaperTypeProductRanges.Include("Product.ProductGroup").Include("PaperType").AsNoTracking().FirstOrDefault
                (x => x.PaperTypeId == paperTypeId && !x.IsDeleted && x.Product.Dimension1 >= (decimal)BestHeight.CombinationHeight);

                if (paperType != null)
                {
                    // Weight in kilograms is quantity times square metres per unit times grammage
                    // divided by 1000; for example 1000 units of 0.5 m² at 150 g/m² gives 75.
                    var calculatedQuantity = Math.Round(quantity * BomModel.Entity.BomDetail.M2Unit * (decimal)paperType.PaperType.Grammage / 1000, paperType.Product.ProductGroup.DecimalsNumber);

                    // A BOM purchase supplier is priced with the purchase quality's price, which
                    // may be null. Otherwise BuildRequirement picks the product's first supplier
                    // reference.
                    if (!BomModel.Entity.PurchaseSupplierId.IsNullOrZero())
                    {
                        return BuildRequirement(paperType.Product.Id, calculatedQuantity, BomModel.Entity.PurchaseSupplierId,
                        BomModel.Entity.BomDetail.PurchaseQuality?.Price, canBePurchased: canBePurchased);
                    }
                    else
                    {
                        return BuildRequirement(paperType.Product.Id, calculatedQuantity, canBePurchased: canBePurchased);
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Works per order row, using the row's own product BOM reached through the Product
        /// navigation rather than the fully loaded BomModel.
        /// </summary>
        private void buildMachinesMaterialsRequirements(ErpDatabaseContainer dbContext)
        {
            foreach (var productionOrderRow in ProductionOrderRows)
            {
                // Purchased finished goods have no routing materials, so those rows are skipped.
                if (productionOrderRow.ProductionOrderRowRoutingsModeId != ProductionOrderRowRoutingModel.PurchaseFinishedGoodId)
                {
                    var bom = productionOrderRow.Product.Boms.FirstOrDefault(x => !x.IsDeleted);

                    if (bom != null)
                    {
                        var bomModel = new BomModel(bom);

                        // Only material types used by active routings are passed on, so materials
                        // of other types are not calculated.
                        var machineProductTypeIds = bomModel.Entity.BomComponents.Where(x => x.BomRoutingId.HasValue && x.IsDeleted == false).SelectMany
                            (x => x.BomRouting.BomRoutingMaterials.Where(m => m.IsDeleted == false).Select(y => y.Product.ProductGroup.Material.ProductTypeId)).Distinct();

                        // The result is keyed by machine, and each value is a list of entries
                        // holding ProductId, Quantity and IsUsingMainQuantity. Quantities use the
                        // row's own RequirementQuantity.
                        var materials = RequirementModel.GetBomRoutingMaterialsQuantity(bomModel, machineProductTypeIds.ToList(), productionOrderRow.RequirementQuantity,
                         productionOrderRow);

                        // Start-up quantities come from the same BOM model and are kept as
                        // separate requirements, so a product used both in running and in start-up
                        // yields two entries.
                        var startUpMachines = RequirementModel.GetBomRoutingStartupQuantities(bomModel);

                        foreach (var machine in materials)
                        {
                            foreach (var material in machine.Value)
                            {
                                var productId = (int)material["ProductId"];
                                var quantity = Convert.ToDecimal(material["Quantity"]);
                                var machineId = machine.Key;
                                var productionOrderRowId = productionOrderRow.Id;
                                var isParameterMainQuantity = (bool)material["IsUsingMainQuantity"];

                                // The machine key goes in the sequence argument.
                                // isParameterMainQuantity tells BuildRequirement whether the
                                // quantity is in the main or the invoice unit.
                                var requirement = BuildRequirement(productId, quantity, null, null, null, null, null, machineId, productionOrderProductId:
                                    productionOrderRowId, isParameterMainQuantity: isParameterMainQuantity);
                                // The scored flag follows the primary row's BOM through the
                                // BomModel property, not this row's bomModel.
                                if (BomModel.CorrugatorScoresTotalAsync > 0)
                                {
                                    requirement.IsScored = true;
                                }
                                MachineMaterialsRequirements.Add(requirement);
                            }
                        }

                        foreach (var machine in startUpMachines)
                        {
                            foreach (var machineInfo in machine.Value)
                            {
                                var productId = (int)machineInfo["ProductId"];
                                var quantity = Convert.ToDecimal(machineInfo["Quantity"]);

                                var machineId = machine.Key;

                                var productionOrderRowId = productionOrderRow.Id;
                                var isParameterMainQuantity = (bool)machineInfo["IsUsingMainQuantity"];

                                var requirement = BuildRequirement(productId, quantity, null, null, null, null, null, machineId,
                                    productionOrderProductId: productionOrderRowId, isParameterMainQuantity: isParameterMainQuantity);

                                if (BomModel.CorrugatorScoresTotalAsync > 0)
                                {
                                    requirement.IsScored = true;
                                }

                                MachineMaterialsRequirements.Add(requirement);
                            }
                        }
                    }
                }
            }
        }

        private void buildSubcontractorRequirements(ErpDatabaseContainer dbContext)
        {
            foreach (var productionOrderRow in ProductionOrderRows)
            {
                if (productionOrderRow.ProductionOrderRowRoutingsModeId != ProductionOrderRowRoutingModel.PurchaseFinishedGoodId)
                {
                    var bom = productionOrderRow.Product.Boms.FirstOrDefault(x => !x.IsDeleted);

                    if (bom != null)
                    {
                        // Subcontractor quantities use each row and that row's own quantity.
                        var subcontractorWorks = RequirementModel.GetBomRoutingSubcontractorWorkQuantity(bom, productionOrderRow, productionOrderRow.RequirementQuantity);

                        foreach (var work in subcontractorWorks)
                        {
                            var productId = (int)work["ProductId"];
                            // Unboxing casts need each entry to hold exactly these types.
                            // SupplierId and SubcontractorWorkId may be null, while quantity,
                            // price, counts and sequence must not.
                            var quantity = (decimal)work["Quantity"];

                            var supplierId = (int?)work["SupplierId"];

                            var valuePerUnit = new decimal?((decimal)work["ValuePerUnit"]);

                            var numberIn = new int?((int)work["NumberIn"]);

                            var numberOut = new int?((int)work["NumberOut"]);

                            var subcontractorWorkId = (int?)work["SubcontractorWorkId"];

                            var sequence = new int?((int)work["Sequence"]);

                            var productionOrderRowId = productionOrderRow.Id;

                            // Positional arguments map numberIn, numberOut, the work id and the
                            // sequence in that order. The row id binds the entry to this row
                            // rather than the primary one.
                            var requirement = BuildRequirement(productId, quantity, supplierId, valuePerUnit,
                                numberIn, numberOut, subcontractorWorkId, sequence, productionOrderProductId: productionOrderRowId);

                            requirement.IsSubcontractorWork = true;

                            SubcontractorRequirements.Add(requirement);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Filters the built lists and adds the survivors to the shared context, saves once, then
        /// creates reservations for the entries selected along the way.
        /// </summary>
        private bool sanitizeAndSaveRequirements(ErpDatabaseContainer dbContext)
        {
            List<Requirement> postRequirements = new List<Requirement>();

            // Subcontractor requirements are kept out of this union because they are checked for
            // duplicates separately, by product and subcontractor work.
            var unsafeRequirements = MachineRequirements.Union(RawMaterialRequirements.Union(MachineMaterialsRequirements)).Where(x => x != null).ToList();

            foreach (var requirement in unsafeRequirements)
            {
                // Requirements with no positive main quantity are dropped, including those whose
                // unit conversion left the main quantity unset.
                if (requirement.MainQuantity > 0)
                {
                    // Both settings are read again for every requirement that passes the quantity
                    // check.
                    int cuttersOrClichesId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupProductTypes:CorrugatedSheet");
                    int foldingBoxId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupProductTypes:FoldingCarton");

                    // A non-null result means the requirement's product is of one of the two
                    // configured types, which switches the purchase and reservation checks below
                    // to type-wide matching.
                    var checkCutCliche = dbContext.Products.Where(x => (x.ProductGroup.Material.ProductTypeId == foldingBoxId || x.ProductGroup.Material.ProductTypeId == cuttersOrClichesId) && x.IsDeleted == false && x.Id == requirement.ProductId).FirstOrDefault();

                    bool isPurchaseExisting = false;

                    bool isReservationExisting = false;

                    // This query reads only what is already stored, so requirements added to the
                    // context earlier in this loop are not counted.
                    bool isRequirementExisting = dbContext.Requirements.Any(x => x.ProductionOrderRowId == requirement.ProductionOrderRowId && x.ProductId == requirement.ProductId && !x.IsDeleted);

                    // For ordinary products duplicates are matched by product; for folding cartons
                    // and corrugated sheets, any existing purchase or reservation of either type
                    // on the same order row counts as a duplicate.
                    if (checkCutCliche == null)
                    {
                        isPurchaseExisting = dbContext.PurchaseOrderRows.Where(x => x.ProductionOrderRowId == requirement.ProductionOrderRowId && x.ProductId == requirement.ProductId && !x.IsDeleted).Any();

                        isReservationExisting = dbContext.ReservationRows.Where(x => x.ProductionOrderRowId == requirement.ProductionOrderRowId && x.ProductId == requirement.ProductId && !x.IsDeleted).Any();
                    }
                    else
                    {
                        isPurchaseExisting = dbContext.PurchaseOrderRows.Where(x => x.ProductionOrderRowId == requirement.ProductionOrderRowId && (x.Product.ProductGroup.Material.ProductTypeId == foldingBoxId || x.Product.ProductGroup.Material.ProductTypeId == cuttersOrClichesId) && !x.IsDeleted).Any();

                        isReservationExisting = dbContext.ReservationRows.Where(x => x.ProductionOrderRowId == requirement.ProductionOrderRowId && (x.Product.ProductGroup.Material.ProductTypeId == foldingBoxId || x.Product.ProductGroup.Material.ProductTypeId == cuttersOrClichesId) && !x.IsDeleted).Any();
                    }

                    // A requirement is saved only if no requirement, purchase order row or
                    // reservation row already covers it.
                    if (!isPurchaseExisting && !isReservationExisting && !isRequirementExisting)
                    {
                        // The product is reloaded with its group and material, because its type
                        // and requirement management decide what happens next.
                        var product = dbContext.Products.Include("ProductGroup.Material").Where(x => x.Id == requirement.ProductId).AsNoTracking().First();

                        int cuttersId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupProductTypes:Cutter");
                        int cliechedId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupProductTypes:Cliche");

                        bool? canBeOrdered = null;

                        // Both flags are read per requirement and only matter for cutter and
                        // cliche products.
                        bool useLogicWithSystemStatus = AppSettings.GetValue<bool>("ManufacturingInformations.WorkWithSystemStatus");

                        bool shouldBlockCutterOrClicheRequirements = AppSettings.GetValue<bool>(
                            "ManufacturingInformations.ShouldBlockCutterOrClicheRequirements");

                        // Cutters and cliches may be blocked. Without system status logic and with
                        // blocking enabled, they are ordered only when exactly one non-deleted
                        // order row uses a product whose BOM uses the tool; with blocking off they
                        // are always ordered.
                        if (product.ProductGroup.Material.ProductTypeId == cliechedId
                        || product.ProductGroup.Material.ProductTypeId == cuttersId)
                        {
                            if (!useLogicWithSystemStatus)
                            {
                                if (shouldBlockCutterOrClicheRequirements)
                                {
                                    // Every product whose BOM uses this tool is collected.
                                    HashSet<int> productIds = new HashSet<int>(BomModel.GetBomsByTool(requirement.ProductId).Select(x => x.Entity.ProductId));

                                    // For example, a tool used by products A and B, with one
                                    // active row for A and one for B, gives a count of 2, so it is
                                    // not ordered. With only the row for A, the count is 1 and it
                                    // is ordered.
                                    canBeOrdered = (dbContext.ProductionOrderRows.Where(x => !x.IsDeleted).Count(x => productIds.Contains(x.ProductId))) == 1;
                                }
                                else
                                {
                                    canBeOrdered = true;
                                }
                            }
                            else
                            {
                                // With system status logic, a cutter or cliche is ordered only
                                // when the first stereo or tool with a status is unavailable; with
                                // no status record the default of available prevents the order.
                                var stereosList = dbContext.StereoDefinitions.Include(x => x.SystemStatus).Where(x => x.ProductId == product.Id && !x.IsDeleted && x.SystemStatusId != null).
                                Select(x => x.SystemStatus.IsAvailable).DefaultIfEmpty(true).FirstOrDefault();

                                if (!stereosList)
                                {
                                    canBeOrdered = true;
                                }
                                else
                                {
                                    var toolList = dbContext.Tools.Include(x => x.SystemStatus).Where(x => x.ProductId == product.Id && !x.IsDeleted && x.SystemStatusId != null).
                                    Select(x => x.SystemStatus.IsAvailable).DefaultIfEmpty(true).FirstOrDefault();

                                    if (!toolList)
                                    {
                                        canBeOrdered = true;
                                    }
                                    else
                                    {
                                        canBeOrdered = false;
                                    }
                                }
                            }
                        }

                        // A null result means the product is not a cutter or cliche, so it is
                        // always saved.
                        if (canBeOrdered == true || canBeOrdered == null)
                        {
                            // Only groups managed by reservation are passed on to reservation
                            // creation; rejected groups are still saved, but with the rejected
                            // status.
                            if (product.ProductGroup.RequirementManagementId != null && product.ProductGroup.RequirementManagementId == RequirementModel.CreateReservationId)
                            {
                                // For this customized installation a finished good is reserved
                                // only if some BOM detail uses it as its production quality
                                // product.
                                if (CustomizedCode.IsWELVIVIO() && product.ProductGroup.Material.ProductTypeId == ERP.Domain.ComboBoxItems.ProductGroupProductTypes.FinishedGood)
                                {
                                    // A finished good that no active BOM detail uses as its
                                    // production quality product is saved, but no reservation is
                                    // created for it.
                                    if (dbContext.BomDetails.Any(x => x.ProductionQualityProductId != null && x.ProductionQualityProductId == product.Id && !x.IsDeleted) == true)
                                    {
                                        postRequirements.Add(requirement);
                                    }
                                }
                                else
                                {
                                    postRequirements.Add(requirement);
                                }
                            }
                            else
                            {
                                // Groups with neither setting keep the status set by
                                // BuildRequirement, which is the request made status.
                                if (product.ProductGroup.RequirementManagementId != null && product.ProductGroup.RequirementManagementId == RequirementModel.RejectRequirementId)
                                {
                                    requirement.StatusId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.RequirementsStatus:RejectedRequest");
                                }
                            }

                            // Original values are recorded just before the entity joins the
                            // context, in both loops.
                            RequirementHelper.SetOriginalValues(requirement);
                            dbContext.Requirements.Add(requirement);
                        }
                    }
                }
            }

            foreach (var requirement in SubcontractorRequirements)
            {
                // A duplicate here is the same row, product and subcontractor work, so one product
                // can appear once per work.
                var checkRequirement = dbContext.Requirements.Any(x => x.ProductionOrderRowId == requirement.ProductionOrderRowId && x.ProductId == requirement.ProductId
                && x.SubcontractorWorkId == requirement.SubcontractorWorkId && !x.IsDeleted);
                // The duplicate query runs first, and zero or negative quantities are then dropped
                // here too.
                if (requirement.MainQuantity > 0 && checkRequirement == false)
                {
                    RequirementHelper.SetOriginalValues(requirement);
                    dbContext.Requirements.Add(requirement);
                }
            }

            // One save writes the entries from both loops, so any failure stores none of them.
            int affectedSaveChanges = dbContext.SaveChanges();

            // Reservations are created only when the save reports at least one affected row; a
            // count of zero returns false without reserving.
            if (affectedSaveChanges > 0)
            {
                // Only entries that passed the reservation checks are wrapped as models.
                // Reservations are created after the save, so the requirements passed on are
                // already stored.
                RequirementModel.CreateReservations(new System.Collections.ObjectModel.ObservableCollection<RequirementModel>(postRequirements.Select(x => new RequirementModel(x))), dbContext);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Chooses the branch in buildRawMaterialRequirement. FoldingCarton has no branch of its
        /// own and falls to the unrouted component path.
        /// </summary>
        private enum RawMaterialRequirementTypes
        {
            FoldingCarton, CorrugatedSheet, Sheet
        }

        /// <summary>
        /// Builds one unsaved requirement for a product, deriving dates, units, quantities,
        /// supplier and type. It opens its own context, so the entity is not tracked by the
        /// caller's context until it is added there.
        /// </summary>
        private Requirement BuildRequirement(int productId, decimal quantity, int? supplierId = null, decimal? price = null, int? numberIn = null, int? numberOut = null,
            int? subContractorWorkId = null, int? sequence = null, int? plantId = null, bool canBePurchased = true, int? productionOrderProductId = null, bool isParameterMainQuantity = true)
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // First throws if the product id does not exist. The includes provide supplier
                // references, group and material, and BOM details for the checks below.
                var product = dbContext.Products.Include("ProductSupplierReferences").Include("ProductGroup.Material").Include("Boms.BomDetail").Where(x => x.Id == productId).AsNoTracking().First();

                // With no explicit row id, the requirement is bound to the builder's primary
                // production order row.
                var productionOrderRow = dbContext.ProductionOrderRows.Where(x => (productionOrderProductId != null && x.Id == productionOrderProductId.Value)
                    || (productionOrderProductId == null && x.Id == ProductionOrderRow.Id)).FirstOrDefault();

                Requirement requirement = new Requirement()
                {
                    ProductionOrderRowId = productionOrderRow.Id,
                    DeliveryDate = productionOrderRow.ProductionDate.AddDays(product.ProductGroup.LeadTime * -1),
                    ProductId = productId,
                    RequestedQuantity = quantity,
                    MainMeasureUnitId = product.MainMeasureUnitId,
                    AlternativeMeasureUnitId = product.AlternativeMeasureUnitId,
                    StatusId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.RequirementsStatus:RequestMade"),
                    ApplicantUserId = SessionHandler.CurrentSession?.UserId ?? 1,
                    SupplierId = supplierId ?? (product.ProductSupplierReferences.FirstOrDefault(x => !x.IsDeleted)?.SupplierId),
                    ValuePerUnit = price,
                    NumberIn = numberIn,
                    NumberOut = numberOut,
                    SubcontractorWorkId = subContractorWorkId,
                    Sequence = sequence.GetValueOrDefault(),
                    PlantId = plantId,
                    CanBePurchased = canBePurchased
                };

                // The default type stays unless the finished good check below promotes the
                // requirement.
                requirement.Type = default(RequirementTypeEnum);

                // Only a finished good with a sequence and no subcontractor work can be typed
                // DoubleSafety, and only when its BOM does not route through exactly one machine
                // that belongs to the Marketed group.
                if (sequence.HasValue && product.ProductGroup.Material.ProductTypeId == ERP.Domain.ComboBoxItems.ProductGroupProductTypes.FinishedGood && !subContractorWorkId.HasValue)
                {
                    int marketedId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:Marketed");

                    List<int> marketedMachines = dbContext.Machines.Where(x => x.MachineGroupId == marketedId && !x.IsDeleted).Select(x => x.Id).ToList();

                    // Routed active components are counted across all BOMs of the row's product.
                    // For example, a single component on a marketed machine gives true and keeps
                    // the default type, while two components give false and set DoubleSafety.
                    if (!(dbContext.Boms.Where(x => x.ProductId == productionOrderRow.ProductId).
                    SelectMany(x => x.BomComponents.Where(c => c.BomRoutingId != null && c.IsDeleted == false)).Count() == 1 ? (marketedMachines.Contains(dbContext.Boms.
                    Where(x => x.ProductId == productionOrderRow.ProductId).SelectMany(x => x.BomComponents.Where(c => c.BomRoutingId != null && c.IsDeleted == false)).Select(x => x.BomRouting.MachineId).First())) : (false)))
                    {
                        requirement.Type = RequirementTypeEnum.DoubleSafety;
                    }
                }

                // When main and alternative units match, invoicing uses the main unit; otherwise
                // invoicing is always in the alternative unit.
                if (requirement.MainMeasureUnitId == requirement.AlternativeMeasureUnitId)
                {
                    requirement.InvoiceMeasureUnitId = requirement.MainMeasureUnitId.GetValueOrDefault();
                }
                else
                {
                    requirement.InvoiceMeasureUnitId = requirement.AlternativeMeasureUnitId;
                }

                // When true, quantity is taken to be in the main unit and the other quantities are
                // derived from it. When false, it is taken to be in the invoice unit.
                if (isParameterMainQuantity)
                {
                    requirement.MainQuantity = quantity;

                    if (requirement.MainMeasureUnitId == requirement.AlternativeMeasureUnitId)
                    {
                        requirement.AlternativeQuantity = requirement.MainQuantity;
                    }
                    else
                    {
                        // Missing dimensions and grammage are passed as 0. A failed conversion
                        // leaves AlternativeQuantity unset, and the invoice quantity then copies
                        // that unset value.
                        if (MeasureUnitsHelpers.TryConvert(productId, product.MainMeasureUnitId, product.AlternativeMeasureUnitId, product.Dimension1 ?? 0,
                        product.Dimension2 ?? 0, product.Grammage ?? 0, quantity, out decimal result))
                        {
                            requirement.AlternativeQuantity = Math.Round(result, product.ProductGroup.DecimalsNumber);
                        }
                    }

                    // Because the invoice unit was chosen above, the invoice quantity equals the
                    // main quantity when the units match and the alternative quantity otherwise.
                    if (requirement.InvoiceMeasureUnitId == requirement.MainMeasureUnitId)
                    {
                        requirement.InvoiceQuantity = requirement.MainQuantity;
                    }
                    else if (requirement.InvoiceMeasureUnitId == requirement.AlternativeMeasureUnitId)
                    {
                        requirement.InvoiceQuantity = requirement.AlternativeQuantity;
                    }
                }
                else
                {
                    // In this path quantity is in the invoice unit, and the main quantity must be
                    // derived by conversion.
                    requirement.InvoiceQuantity = quantity;

                    if (requirement.InvoiceMeasureUnitId == requirement.AlternativeMeasureUnitId)
                    {
                        requirement.AlternativeQuantity = requirement.InvoiceQuantity;
                    }
                    else
                    {
                        if (MeasureUnitsHelpers.TryConvert(productId, requirement.InvoiceMeasureUnitId, requirement.AlternativeMeasureUnitId, product.Dimension1 ?? 0,
                        product.Dimension2 ?? 0, product.Grammage ?? 0, quantity, out decimal result))
                        {
                            requirement.AlternativeQuantity = Math.Round(result, product.ProductGroup.DecimalsNumber);
                        }
                    }

                    if (requirement.InvoiceMeasureUnitId == requirement.MainMeasureUnitId)
                    {
                        requirement.MainQuantity = requirement.InvoiceQuantity;
                    }
                    else
                    {
                        // A failed conversion leaves MainQuantity unset.
                        if (MeasureUnitsHelpers.TryConvert(productId, requirement.InvoiceMeasureUnitId, requirement.MainMeasureUnitId.GetValueOrDefault(), product.Dimension1 ?? 0,
                        product.Dimension2 ?? 0, product.Grammage ?? 0, quantity, out decimal result))
                        {
                            requirement.MainQuantity = Math.Round(result, product.ProductGroup.DecimalsNumber);
                        }
                    }
                }

                // When a supplier was passed in, its id is cleared on the entity and then assigned
                // through a RequirementModel wrapped around the same requirement.
                if (!supplierId.IsNullOrZero())
                {
                    RequirementModel calculatePriceModel = new RequirementModel(requirement);
                    var id = requirement.SupplierId;
                    requirement.SupplierId = null;
                    calculatePriceModel.SupplierId = id;
                }

                if (!requirement.SubcontractorWorkId.IsNullOrZero())
                {
                    // The first routed step is read from the primary BOM through BomModel,
                    // whatever row the requirement belongs to.
                    var subcontractorWorkId = BomModel.Entity.BomComponents.Where(x => x.IsDeleted == false && x.BomRoutingId != null).OrderBy(x => x.BomRouting.Sequence).FirstOrDefault()?.BomRouting.SubcontractorWorkId;

                    if (!subcontractorWorkId.IsNullOrZero())
                    {
                        // When the order row is supplied by a subcontractor, the first routed
                        // subcontractor work is the supply itself, so the requirement is no longer
                        // marked as subcontractor work.
                        if (requirement.SubcontractorWorkId == subcontractorWorkId && productionOrderRow.ProductionOrderRowRoutingsModeId == ProductionOrderRowRoutingModel.SubcontractorSuppliedId)
                        {
                            requirement.SubcontractorWorkId = null;
                            requirement.IsSubcontractorWork = false;
                        }
                    }
                }

                // For corrugated sheets the purchase supplier of the ordered product's BOM
                // overrides any supplier chosen above.
                if (product.ProductGroup.Material.ProductTypeId == ERP.Domain.ComboBoxItems.ProductGroupProductTypes.CorrugatedSheet)
                {
                    // Uses the first active BOM of the row's product, and only a non-zero purchase
                    // supplier replaces the current one.
                    var usedBom = dbContext.Boms.Where(x => !x.IsDeleted && x.ProductId == productionOrderRow.ProductId).FirstOrDefault();
                    if (usedBom != null && !usedBom.PurchaseSupplierId.IsNullOrZero())
                    {
                        requirement.SupplierId = usedBom.PurchaseSupplierId;
                    }
                }

                // Stock-only requirements carry no supplier or price, whatever was set earlier, so
                // this must stay the last step.
                if (!canBePurchased)
                {
                    requirement.SupplierId = null;
                    requirement.ValuePerUnit = null;
                    requirement.InvoiceValuePerUnit = null;
                }

                return requirement;
            }
        }
        #endregion
    }
}
