/*
 * Wraps one routing step of a bill of materials (a BomRouting entity) for two uses: editing in a
 * grid and exporting to production interfaces. The editing members work on the entity's navigation
 * properties and raise change notifications. OnEntityPropertyChanged keeps QuantityPerPallet in
 * step with the bundle and layer counts. Most export getters open their own ErpDatabaseContainer
 * on the selected connection string, query it, and dispose it before returning. Some of them cache
 * their result in a private field for the life of the model. The caller must set
 * DrProductionOrderRowId, DrOrderCustomerId and DrSalesOrderRowId before the first read of any
 * member that depends on the order, because the cached values are not rebuilt later.
 */
#region Using

using ERP.Core.Components;
using ERP.Core.Interfaces.ViewModels;
using ERP.Core.UserControls.ItemsGrid;
using ERP.Core.ViewModels;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.ComboBoxItems;
using static ERP.Domain.DatabaseContextManager;
using ERP.Domain.Estimates;
using ERP.Domain.Estimates.Classes;
using ERP.Domain.Utilities;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data.Entity;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using ZetaLongPaths;

#endregion Using

namespace ERP.Core.Models
{
    /// <summary>
    /// Entity, the wrapped BomRouting, comes from BaseModel. GetEntity and GetEntities are
    /// overridden at the end of the class so that loading goes through a short-lived context with
    /// untracked results.
    /// </summary>
    public class BomRoutingModel : BaseModel<BomRouting, IGenericTable<ITableField>>, IItemDataWithSequence
    {
        #region Properties

        /// <summary>
        /// Backing cache for Bom. It is assigned only inside the Bom getter and is never cleared,
        /// so a bill loaded once stays in use even if the routing is later attached to another
        /// bill.
        /// </summary>
        private Bom _bom;

        /// <summary>
        /// Backing cache for CycleQuantities: one quantity per machine of the bill, where index
        /// Sequence - 1 holds this step's machine. It is filled once and never rebuilt.
        /// </summary>
        private List<decimal> _cycleQuantities;

        /// <summary>
        /// Backing cache for MachineTimes, ordered (setup, speed). It stays (null, null) until an
        /// estimate entry with a matching machine is found.
        /// </summary>
        private (decimal? NewSetupTime, decimal? NewSpeedTime) _machineTimes;

        /// <summary>
        /// Machine set through the Machine setter. While it is non-null it replaces the database
        /// lookup, including in the printing-unit checks of the DrCorr material lists.
        /// </summary>
        public Machine _customMachine;

        /// <summary>
        /// Cache for BomRoutingsDrCorrMaterials. It may include extra stereo rows built in memory
        /// from colour rows.
        /// </summary>
        private List<BomRoutingMaterialModel> _bomRoutingsDrCorrMaterials;

        /// <summary>
        /// Cache for BomRoutingsDrCorrColorsAndPaints, already cut down to the machine's printing
        /// plus painting unit count.
        /// </summary>
        private List<BomRoutingMaterialModel> _bomRoutingsDrCorrColorsAndPaints;

        /// <summary>
        /// Created on first read of BomRoutingInsertModesComboViewModel and reused afterwards.
        /// </summary>
        private IComboBoxViewModel<ComboBoxItemModel, ComboBoxItem> _bomRoutingInsertModesComboViewModel;

        /// <summary>
        /// The volumetric and compression values are plain storage, not entity columns. These
        /// fields are public, so a direct write skips the change notification that the matching
        /// properties raise.
        /// </summary>
        public int? _volumetricDimension1;

        public int? _volumetricDimension2;

        public decimal? _volumetricDimension3;

        public int? _compressionTolerance;

        /// <summary>
        /// Backing field for IsQuantityPerPalletEnabled. The constructor sets it, and
        /// _computeQuantityPerPallet turns it off.
        /// </summary>
        private bool _isQuantityPerPalletEnabled;

        /// <summary>
        /// Set by the caller. ArticleData reads it to suppress article data on the last machine.
        /// </summary>
        public bool IsLastMachine { get; set; }

        /// <summary>
        /// The Dr* ids describe the order context. Zero means not set, since every check uses
        /// IsNullOrZero. They are copied into each BomRoutingMaterialModel built for the DrCorr
        /// lists.
        /// </summary>
        public int DrOrderCustomerId { get; set; }

        public int DrProductionOrderRowId { get; set; }

        public int DrSalesOrderRowId { get; set; }

        /// <summary>
        /// Returns the model itself only for a step that is not the last and has a pallet quantity.
        /// For example, QuantityPerPallet 500 on a middle step returns this, while a null or 0
        /// quantity, or IsLastMachine true, returns null.
        /// </summary>
        public BomRoutingModel ArticleData
        {
            get
            {
                if (IsLastMachine || Entity.QuantityPerPallet.IsNullOrZero())
                {
                    return null;
                }

                return this;
            }
        }

        public Bom Bom
        {
            get
            {
                // The bill of materials is loaded once and cached for the life of this model, with
                // customer, quality, flute and every component's machine and materials eagerly
                // included so later reads work after the context is disposed.
                if (_bom == null)
                {
                    using ErpDatabaseContainer dbContext = new(ConnectionStringsManager.SelectedConnectionString);

                    // The first component pointing at this routing decides the bill of materials;
                    // a component attached through an alternative cycle has no BomId of its own,
                    // so the cycle's BomId is used instead. First throws when no component
                    // references this routing.
                    int bomId =
                        dbContext.BomComponents.Where(x => x.BomRoutingId == Entity.Id)
                            .Select(x => x.BomId.HasValue ? x.BomId.Value : x.BomAlternativeCycle.BomId).First();

                    // First throws when the bomId found above has no bill row. Every Include path
                    // is needed by the callers that hand Bom to MachineModel after this context is
                    // gone.
                    _bom = dbContext.Boms.Where(x => x.Id == bomId)
                        .Include(x => x.Customer)
                        .Include(x => x.BomDetail.ProductionQuality.FluteDefinition)
                        .Include(x => x.BomComponents.Select(y => y.BomRouting.Machine))
                        .Include(x => x.BomComponents.Select(y =>
                                y.BomRouting.BomRoutingMaterials.Select(z => z.Product.ProductGroup.Material)))
                        .First();
                }

                return _bom;
            }
        }

        /// <summary>
        /// Returns null when no component references this routing. Machine, materials and output
        /// product are eagerly loaded, because the entity outlives its context.
        /// </summary>
        public BomComponent BomComponent
        {
            get
            {
                using ErpDatabaseContainer dbContext = new(ConnectionStringsManager.SelectedConnectionString);
                // Queried afresh on every read; callers that touch this property repeatedly, such
                // as AverageSetupTime, open one context per access.
                return dbContext.BomComponents.Where(x => x.BomRoutingId == Entity.Id)
                    .Include(x => x.BomRouting.Machine)
                    .Include(x => x.BomRouting.BomRoutingMaterials.Select(y => y.Product.ProductGroup.Material))
                    .Include(x => x.Product).FirstOrDefault();
            }
        }

        /// <summary>
        /// Quantity each machine of the routing has to process for the linked production order row,
        /// cached after the first read; an empty list when no production order row is set.
        /// </summary>
        public List<decimal> CycleQuantities
        {
            get
            {
                if (_cycleQuantities == null)
                {
                    _cycleQuantities = new();

                    // An unset production order row leaves the empty list cached. Setting
                    // DrProductionOrderRowId later does not refill it.
                    if (DrProductionOrderRowId.IsNullOrZero())
                    {
                        return _cycleQuantities;
                    }

                    using ErpDatabaseContainer dbContext = new(ConnectionStringsManager.SelectedConnectionString);
                    ProductionOrderRow productionOrderRow = dbContext.ProductionOrderRows
                        .FirstOrDefault(x => x.Id == DrProductionOrderRowId);
                    // Throws a NullReferenceException when the production order row id no longer
                    // exists, because FirstOrDefault returns null here.
                    decimal productionOrderRowQuantity = productionOrderRow.Quantity;
                    // Reading Bom here may open a second context the first time. The iteration
                    // fills the list through the onMachineIterated callback, not through a return
                    // value.
                    BomComponentModel.IterateBomComponentsAndGetQuantities(dbContext, Bom, productionOrderRowQuantity,
                        onMachineIterated: delegate(BomComponent bomComponent, Machine machine, decimal machineQuantity)
                        {
                            // The iteration reports machines from the last one back to the first,
                            // so inserting at the head leaves index 0 for the machine with
                            // Sequence 1; AverageSpeed relies on this with ElementAt(Sequence -
                            // 1).
                            _cycleQuantities.Insert(0, machineQuantity);
                        });
                }

                return _cycleQuantities;
            }
        }

        /// <summary>
        /// Speed for this machine after applying its production adjustments to the quantity it must
        /// process in the production order. Requires CycleQuantities to hold an entry for Sequence;
        /// with no production order row the list is empty and ElementAt throws.
        /// </summary>
        public decimal AverageSpeed
        {
            get
            {
                using ErpDatabaseContainer dbContext = new(ConnectionStringsManager.SelectedConnectionString);
                // First throws when MachineId does not match a machine. AsNoTracking is used
                // because the row is only read.
                Machine machine = dbContext.Machines.Where(x => x.Id == Entity.MachineId).AsNoTracking().First();
                decimal machineSpeed = (decimal)machine.Speed;
                decimal? machineMinimumProductionTime = machine.MinimumProductionTime;
                // Only top-level, non-deleted production adjustments are applied, in Sequence
                // order, because order can change the result when adjustments build on each other.
                List<MachineAdjustment> advancedAdjustments = dbContext.MachineAdjustments
                    .Where(x => x.MachineId == machine.Id && x.IsProductionAdjustment &&
                                x.FatherMachineAdjustmentId == null && !x.IsDeleted)
                    .OrderBy(x => x.Sequence).ToList();
                // CalculateSpeed changes machineSpeed and machineMinimumProductionTime in place
                // through ref. CalculateNewSpeed then combines the adjusted pair with the same
                // cycle quantity to give the returned speed.
                MachineModel.CalculateSpeed(Bom, ref machineSpeed, ref machineMinimumProductionTime, advancedAdjustments,
                    BomComponent, dbContext,
                    CycleQuantities.ElementAt(Entity.Sequence - 1));

                return MachineModel.CalculateNewSpeed(machineSpeed, machineMinimumProductionTime,
                    CycleQuantities.ElementAt(Entity.Sequence - 1));
            }
        }

        /// <summary>
        /// Setup time after applying the machine's non-production adjustments; the same
        /// CalculateSpeed routine is reused with isProductionTime false and no quantity.
        /// </summary>
        public decimal AverageSetupTime
        {
            get
            {
                using ErpDatabaseContainer dbContext = new(ConnectionStringsManager.SelectedConnectionString);
                // Same machine lookup as AverageSpeed. The base value here is the machine's
                // SetUpTime instead of its Speed.
                Machine machine = dbContext.Machines.Where(x => x.Id == Entity.MachineId).AsNoTracking().First();
                decimal machineSetupTime = machine.SetUpTime;
                // Minimum production time does not apply to setup, so it is passed as null.
                decimal? machineMinimumProductionTime = null;
                // The machine id in this filter is read through BomComponent, which runs its own
                // query. Only non-production adjustments are kept, the counterpart of the filter
                // in AverageSpeed.
                List<MachineAdjustment> advancedAdjustments = dbContext.MachineAdjustments
                    .Where(x => x.MachineId == BomComponent.BomRouting.MachineId && !x.IsProductionAdjustment &&
                                x.FatherMachineAdjustmentId == null && !x.IsDeleted)
                    .OrderBy(x => x.Sequence).ToList();
                // BomComponent is read again for this argument, so one read of AverageSetupTime
                // can open several contexts.
                MachineModel.CalculateSpeed(Bom, ref machineSetupTime, ref machineMinimumProductionTime,
                    advancedAdjustments, BomComponent, dbContext, quantity: null, isProductionAdjustment: false);

                // Holds the setup time as modified by CalculateSpeed through ref.
                return machineSetupTime;
            }
        }

        /// <summary>
        /// Item2 is the speed computed in MachineTimes, and Item1 below is the setup time. Each
        /// read goes through the MachineTimes getter and its caching rule.
        /// </summary>
        public decimal? NewSpeed => MachineTimes.Item2;

        public decimal? NewSetupTime => MachineTimes.Item1;

        /// <summary>
        /// Setup time and speed taken from the estimate linked to the production order row, as
        /// (setup, speed). Both are null when there is no production order row, no estimate, or no
        /// matching machine entry.
        /// </summary>
        public (decimal? NewSetupTime, decimal? NewSpeedTime) MachineTimes
        {
            get
            {
                if (DrProductionOrderRowId.IsNullOrZero())
                {
                    // new() yields (null, null), so NewSetupTime and NewSpeed are both null
                    // without a production order row.
                    return new();
                }

                // The cache is keyed on setup time only: if the estimate has a zero setup time it
                // stays null and the estimate is parsed again on every read.
                if (!_machineTimes.NewSetupTime.HasValue)
                {
                    using ErpDatabaseContainer dbContext = new(ConnectionStringsManager.SelectedConnectionString);
                    // Only a production order row that has an estimate qualifies. FirstOrDefault
                    // gives null when none does, and the parsing below is then skipped.
                    string params_ = dbContext.ProductionOrderRows
                        .Where(x => x.Id == DrProductionOrderRowId && x.EstimateId != null)
                        .Select(x => x.Estimate.Params)
                        .FirstOrDefault();
                    if (!string.IsNullOrEmpty(params_))
                    {
                        // A parse that gives null leaves both values null. The database is queried
                        // again on the next read.
                        EstimateParams estimateParams = EstimateHelper.ParseParamsToDTO(params_);
                        if (estimateParams != null)
                        {
                            // An estimate entry matches only when sequence, routing sequence and
                            // machine all agree, so the same machine used twice in a routing gets
                            // its own values.
                            EstimateMachineParam estimateMachineParam = estimateParams.MachineParams.Where(x => x.Sequence == Entity.Sequence && x.RoutingSequence == Entity.RoutingSequence && x.MachineId == Entity.MachineId).FirstOrDefault();
                            if (estimateMachineParam != null)
                            {
                                // Zero means not set in the estimate and is mapped to null rather
                                // than a zero setup time.
                                decimal? newSetupTime = estimateMachineParam.SetupTime == decimal.Zero ? default(decimal?) : estimateMachineParam.SetupTime;
                                // Speed is units per running hour, for example 12000 units over 4
                                // hours gives 3000; zero running hours yields null instead of
                                // dividing by zero.
                                decimal? newSpeed = estimateMachineParam.RunningHours == decimal.Zero ? default(decimal?) : estimateMachineParam.UnitQuantity / estimateMachineParam.RunningHours;

                                params_ = null;
                                estimateParams = null;

                                // Stored even when only the speed is known. For example, setup 0
                                // and 8 running hours for 24000 units stores (null, 3000).
                                _machineTimes = (newSetupTime, newSpeed);
                            }
                        }
                    }
                }

                return _machineTimes;
            }
        }

        public int? CustomerMaxPalletHeight
        {
            get
            {
                // Returns null when no order customer is set; DefaultIfEmpty keeps a missing
                // customer from throwing and also returns null.
                if (!DrOrderCustomerId.IsNullOrZero())
                {
                    using ErpDatabaseContainer dbContext = new(ConnectionStringsManager.SelectedConnectionString);
                    // Selects only the PalletMaxHeight column, so no customer entity is
                    // materialised.
                    return dbContext.Customers.Where(x => x.Id == DrOrderCustomerId).Select(x => x.PalletMaxHeight)
                        .DefaultIfEmpty().FirstOrDefault();
                }

                return null;
            }
        }

        /// <summary>
        /// Ordinal of this pass when the same machine appears more than once in the bill of
        /// materials, e.g. the second of two passes on a printer returns "2"; null when the machine
        /// appears only once.
        /// </summary>
        public string PassNumber
        {
            get
            {
                using ErpDatabaseContainer dbContext = new(ConnectionStringsManager.SelectedConnectionString);
                // Takes the first non-deleted component of this routing. A component with a null
                // BomId, as used for alternative cycles, makes the result null.
                int? bomId = dbContext.BomComponents
                    .Where(x => !x.IsDeleted && x.BomRoutingId == Entity.Id)
                    .Select(x => x.BomId).FirstOrDefault();
                if (bomId.HasValue && bomId != 0)
                {
                    // Other routings of the same bill, excluding this one. The query is deferred,
                    // and Contains and Count below each run it separately.
                    IQueryable<BomRouting> bomRoutings = dbContext.BomComponents.Include(x => x.BomRouting).Where(x => !x.IsDeleted && x.BomId == bomId && x.BomRoutingId != null && x.BomRoutingId != Entity.Id).Select(x => x.BomRouting);
                    // With routings at Sequence 2 and 5 on the same machine, the one at 2 counts 0
                    // earlier passes and returns "1", and the one at 5 counts 1 and returns "2".
                    if (bomRoutings.Select(x => x.MachineId).Contains(Entity.MachineId))
                    {
                        // Counts earlier routings of the same bill on the same machine by
                        // Sequence, so passes are numbered in routing order starting at 1.
                        int previousPasses = bomRoutings.Where(x => x.Sequence < Entity.Sequence && x.MachineId == Entity.MachineId).Count();
                        return (previousPasses + 1).ToString();
                    }
                }

                return null;
            }
        }

        public string PalletTypeString
        {
            get
            {
                using ErpDatabaseContainer dbContext = new(ConnectionStringsManager.SelectedConnectionString);
                // Returns null when the pallet type id is unset or matches no row.
                PalletType palletType = dbContext.PalletTypes.Where(x => x.Id == Entity.PalletTypeId).AsNoTracking().FirstOrDefault();
                if (palletType != null)
                {
                    // Joins Description1 and Description3 with " - ", omitting the separator when
                    // either part is empty; both empty gives an empty string, not null.
                    string palletTypeString = string.Empty;
                    if (!palletType.Description1.IsNullOrEmpty())
                    {
                        // Example: Description1 "EUR" and Description3 "wood" give "EUR - wood",
                        // and Description1 empty with Description3 "wood" gives "wood".
                        palletTypeString += palletType.Description1;
                    }
                    if (!palletType.Description3.IsNullOrEmpty())
                    {
                        if (palletTypeString.IsNullOrEmpty())
                        {
                            palletTypeString += palletType.Description3;
                        }
                        else
                        {
                            palletTypeString += " - " + palletType.Description3;
                        }
                    }

                    return palletTypeString;
                }

                return null;
            }
        }

        /// <summary>
        /// Area per unit leaving this step, reported only for cutting machines and only when the
        /// bill has a non-zero M2Unit. Values use the invariant culture so exports always use a dot
        /// as decimal separator.
        /// </summary>
        public string AreaPerProductOut
        {
            get
            {
                using ErpDatabaseContainer dbContext = new(ConnectionStringsManager.SelectedConnectionString);
                // Uses the first non-deleted component's BomId. Components without one return
                // null.
                int? bomId = dbContext.BomComponents.Where(x => !x.IsDeleted && x.BomRoutingId == Entity.Id).Select(x => x.BomId).FirstOrDefault();
                if (bomId.HasValue && bomId != 0)
                {
                    // Only the M2Unit value is projected, so the Include has no part in the
                    // result. First throws when the bill row is missing.
                    decimal m2Unit = dbContext.Boms.Where(x => x.Id == bomId).Include(x => x.BomDetail).Select(x => x.BomDetail.M2Unit).First();
                    Machine machine = dbContext.Machines.Where(x => x.Id == Entity.MachineId).First();
                    // The id of the non-cutting mode comes from application settings. A machine in
                    // that mode, or with no cutting mode, gets null.
                    int notCutting = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineCuttingModes:NotCutting");
                    if (m2Unit != 0 && machine.CuttingModeId != notCutting && machine.CuttingModeId != null)
                    {
                        // For this customer installation M2Conai takes precedence over M2Unit
                        // whenever it is set.
                        if (CustomizedCode.IsMilalor())
                        {
                            // A separate query for M2Conai, run only when
                            // CustomizedCode.IsMilalor() is true. A zero value falls back to
                            // M2Unit below.
                            decimal m2Conai = dbContext.Boms.Where(x => x.Id == bomId).Include(x => x.BomDetail).Select(x => x.BomDetail.M2Conai).First();
                            if (!m2Conai.IsNullOrZero())
                            {
                                return m2Conai.ToString(CultureInfo.InvariantCulture);
                            }
                        }

                        // InvariantCulture turns 0.75 into "0.75" in every locale.
                        return m2Unit.ToString(CultureInfo.InvariantCulture);
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Same rule as AreaPerProductOut, but M2Conai takes precedence in every installation,
        /// falling back to M2Unit when it is zero.
        /// </summary>
        public string AreaPerProductOutM2Conai
        {
            get
            {
                using ErpDatabaseContainer dbContext = new(ConnectionStringsManager.SelectedConnectionString);
                int? bomId = dbContext.BomComponents.Where(x => !x.IsDeleted && x.BomRoutingId == Entity.Id).Select(x => x.BomId).FirstOrDefault();
                if (bomId.HasValue && bomId != 0)
                {
                    decimal m2Unit = dbContext.Boms.Where(x => x.Id == bomId).Include(x => x.BomDetail).Select(x => x.BomDetail.M2Unit).First();
                    Machine machine = dbContext.Machines.Where(x => x.Id == Entity.MachineId).First();
                    int notCutting = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineCuttingModes:NotCutting");
                    if (m2Unit != 0 && machine.CuttingModeId != notCutting && machine.CuttingModeId != null)
                    {
                        // Example: M2Unit 0.75 and M2Conai 0.8 return "0.8". M2Conai 0 returns
                        // "0.75". M2Unit 0 returns null whatever M2Conai holds.
                        decimal m2Conai = dbContext.Boms.Where(x => x.Id == bomId).Include(x => x.BomDetail).Select(x => x.BomDetail.M2Conai).First();
                        if (!m2Conai.IsNullOrZero())
                        {
                            return m2Conai.ToString(CultureInfo.InvariantCulture);
                        }

                        return m2Unit.ToString(CultureInfo.InvariantCulture);
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Pallet quantity is exported when the bill consists of a single corrugator or
        /// single-facer step, or when this step produces a semi-finished good; finished goods on
        /// multi-step routings return null. A zero or missing quantity always returns null.
        /// </summary>
        public string QuantityPerPallet
        {
            get
            {
                using ErpDatabaseContainer dbContext = new(ConnectionStringsManager.SelectedConnectionString);

                // The bill comes from the first component of this routing. When no component
                // exists, only the product-group rule below can apply.
                Bom bom = dbContext.BomComponents.Include(x => x.Bom).Where(x => x.BomRoutingId == Entity.Id)
                    .Select(x => x.Bom).FirstOrDefault();
                if (bom != null)
                {
                    int corrugator = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:Corrugator");
                    int singleCorrugator = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:SingleCorrugator");
                    // Deferred query over every non-deleted component of the bill that carries a
                    // routing. FirstOrDefault and Count each run it against the database.
                    IEnumerable<BomComponent> bomComponents = dbContext.BomComponents.Include(x => x.Bom).Include(x => x.BomRouting).Include(x => x.BomRouting.Machine).Where(x => x.BomRoutingId != null && x.BomId == bom.Id && !x.IsDeleted);
                    // Count() == 1 means the bill has only one routing-bearing component. A
                    // corrugator followed by a die-cutter fails this test even though a corrugator
                    // is present.
                    if (bomComponents.Where(x => (x.BomRouting.Machine.MachineGroupId == corrugator || x.BomRouting.Machine.MachineGroupId == singleCorrugator)).FirstOrDefault() is not null && bomComponents.Count() == 1 && !Entity.QuantityPerPallet.IsNullOrZero())
                    {
                        return Entity.QuantityPerPallet.ToString();
                    }
                }

                // Reached both when the first rule fails and when no bill was found. A missing
                // output group returns null.
                ProductGroup productGroupOut = dbContext.ProductGroups.Include(x => x.Material).FirstOrDefault(x => x.Id == Entity.ProductGroupIdOut);
                // Example: a semi-finished output group with QuantityPerPallet 800 returns "800",
                // and a finished-good output group returns null here.
                if (productGroupOut is not null && productGroupOut.Material.ProductTypeId != ProductGroupProductTypes.FinishedGood && !Entity.QuantityPerPallet.IsNullOrZero())
                {
                    return Entity.QuantityPerPallet.ToString();
                }

                return null;
            }
        }

        /// <summary>
        /// Units on a pallet of horizontal layers: units per bundle × bundles per layer × layers,
        /// e.g. 50 × 4 × 10 = 2000; any missing factor gives 0.
        /// </summary>
        public int HorizontalQuantityPerPallet
        {
            get
            {
                // Integer product. A missing factor makes the whole result 0; for example,
                // LayersPerPallet null gives 0 even with 50 per bundle and 4 bundles per layer.
                return Entity.QuantityPerBundle.GetValueOrDefault() * Entity.BundlesPerLayer.GetValueOrDefault() * Entity.LayersPerPallet.GetValueOrDefault();
            }
        }

        /// <summary>
        /// Units held in vertically placed bundles: bundles × units per bundle, e.g. 6 × 50 = 300.
        /// </summary>
        public int VerticalQuantityPerPallet
        {
            get
            {
                // A null VerticalBundlesPerPallet or QuantityPerBundle gives 0.
                return Entity.VerticalBundlesPerPallet.GetValueOrDefault() * Entity.QuantityPerBundle.GetValueOrDefault();
            }
        }

        /// <summary>
        /// Pallet quantity computed for this customer installation, only for a bill with a single
        /// corrugator step. It is palletizer bundles across the width × maximum stack count, the
        /// stack count being capped by the customer's maximum pallet height.
        /// </summary>
        public string MilalorQuantityPerPallet
        {
            get
            {
                using ErpDatabaseContainer dbContext = new(ConnectionStringsManager.SelectedConnectionString);

                // Loads the bill with flute definition and box style, both used below. A routing
                // without a component returns null.
                Bom bom = dbContext.BomComponents.Include(x => x.Bom.BomDetail.ProductionQuality.FluteDefinition).Include(x => x.Bom.BomDetail.FefcoBox).Where(x => x.BomRoutingId == Entity.Id).Select(x => x.Bom).FirstOrDefault();
                if (bom != null)
                {
                    int corrugator = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:Corrugator");
                    IEnumerable<BomComponent> bomComponents = dbContext.BomComponents.Include(x => x.Bom.BomDetail.ProductionQuality.FluteDefinition).Include(x => x.Bom.BomDetail.FefcoBox).Include(x => x.BomRouting).Include(x => x.BomRouting.Machine).Where(x => x.BomRoutingId != null && x.BomId == bom.Id && !x.IsDeleted);
                    // Only the Corrugator group counts here, unlike QuantityPerPallet and
                    // NumStacksPerPallet, which also accept SingleCorrugator.
                    BomComponent corrugatorComponent = bomComponents.Where(x => x.BomRouting.Machine.MachineGroupId == corrugator).FirstOrDefault();
                    // The bill must have exactly one routing-bearing component, which must be the
                    // corrugator.
                    if (corrugatorComponent is not null && bomComponents.Count() == 1)
                    {
                        // For the "SEP" box style the stored pallet quantity is used as entered
                        // instead of being computed.
                        if (!bom.BomDetail.FefcoBoxId.IsNullOrZero() && bom.BomDetail.FefcoBox.Code == "SEP")
                        {
                            if (Entity.QuantityPerPallet.HasValue)
                            {
                                return Entity.QuantityPerPallet.ToString();
                            }

                            return null;
                        }
                        // Palletizer row looked up from the sheet size. When no row matches,
                        // unitsX becomes 0, and the quantity then reports null.
                        int unitsX = DRUtils.GetPalletizerDataRow((decimal)bom.BomDetail.SheetWidth, (decimal)bom.BomDetail.SheetLength, isSheets: true)?.PalletNumBundlesWidth ?? 0;
                        // The BomModel is created only to read MilalorProductType and is disposed
                        // when this block ends.
                        using (BomModel bomModel = new(bom))
                        {
                            int maxStacks = 0;
                            // Stack limits are looked up by the flute code of the bill's
                            // production quality.
                            NumStackData numStackDataRow = DRUtils.GeNumStackDataRow(bom.BomDetail.ProductionQuality.FluteDefinition.Code);
                            // Sheets narrower than 450 use their own stack limit; otherwise the
                            // limit depends on the product type, with ordinary sheet orders as the
                            // fallback.
                            if (bom.BomDetail.SheetWidth < 450)
                            {
                                maxStacks = numStackDataRow.SheetsOrders450;
                            }
                            else if (bomModel.MilalorProductType == "A")
                            {
                                maxStacks = numStackDataRow.A;
                            }
                            else if (bomModel.MilalorProductType == "W")
                            {
                                maxStacks = numStackDataRow.W;
                            }
                            else
                            {
                                maxStacks = numStackDataRow.SheetsOrders;
                            }

                            // CustomerMaxPalletHeight runs its own query on every read, and it is
                            // read twice here.
                            if (!CustomerMaxPalletHeight.IsNullOrZero())
                            {
                                // Height limit converted to a stack count by dividing by flute
                                // thickness and rounding up, e.g. 1500 / 4.2 = 357.1 gives 358.
                                int customerMaxPalletStacks = Convert.ToInt32(Math.Ceiling((decimal)CustomerMaxPalletHeight.Value / corrugatorComponent.Bom.BomDetail.ProductionQuality.FluteDefinition.Thickness));
                                // The customer height can only lower the limit. With a table limit
                                // of 300 and a customer limit of 358 stacks, 300 is kept.
                                if (maxStacks > customerMaxPalletStacks)
                                {
                                    maxStacks = customerMaxPalletStacks;
                                }
                            }

                            // Example: 3 bundles across the width and 300 stacks give 900.
                            int quantityPerPallet = unitsX * maxStacks;
                            // Zero, when no palletizer row was found or the stack limit is zero,
                            // is reported as null.
                            return quantityPerPallet == 0 ? null : quantityPerPallet.ToString();
                        }
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Stacks per pallet for a single-corrugator bill in this customer installation: stored
        /// layers for the "SEP" box style, otherwise the palletizer bundle count across the width.
        /// </summary>
        public string MilalorNumStacksPerPallet
        {
            get
            {
                using ErpDatabaseContainer dbContext = new(ConnectionStringsManager.SelectedConnectionString);

                // The first component's bill, with its box style loaded for the "SEP" check below.
                Bom bom = dbContext.BomComponents.Include(x => x.Bom).Where(x => x.BomRoutingId == Entity.Id).Select(x => x.Bom).Include(x => x.BomDetail.FefcoBox).FirstOrDefault();
                if (bom != null)
                {
                    int corrugator = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:Corrugator");
                    IEnumerable<BomComponent> bomComponents = dbContext.BomComponents.Include(x => x.Bom).Include(x => x.Bom.BomDetail.FefcoBox).Include(x => x.BomRouting).Include(x => x.BomRouting.Machine).Where(x => x.BomRoutingId != null && x.BomId == bom.Id && !x.IsDeleted);
                    // Same single-corrugator test as MilalorQuantityPerPallet, so a single-facer
                    // bill returns null.
                    if (bomComponents.Where(x => x.BomRouting.Machine.MachineGroupId == corrugator).FirstOrDefault() is not null && bomComponents.Count() == 1)
                    {
                        if (!bom.BomDetail.FefcoBoxId.IsNullOrZero() && bom.BomDetail.FefcoBox.Code == "SEP")
                        {
                            if (Entity.LayersPerPallet.HasValue)
                            {
                                return Entity.LayersPerPallet.ToString();
                            }

                            return null;
                        }
                        // The same palletizer lookup that MilalorQuantityPerPallet uses for
                        // unitsX. A missing row returns null here instead of 0.
                        PalletizerData palletizerData = DRUtils.GetPalletizerDataRow((decimal)bom.BomDetail.SheetWidth, (decimal)bom.BomDetail.SheetLength, isSheets: true);
                        return palletizerData?.PalletNumBundlesWidth.ToString() ?? null;
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Stored layer count is exported only for a bill with a single corrugator or single-facer
        /// step and a non-zero value.
        /// </summary>
        public string NumStacksPerPallet
        {
            get
            {
                using ErpDatabaseContainer dbContext = new(ConnectionStringsManager.SelectedConnectionString);

                // The first component's bill. With no component the result is null.
                Bom bom = dbContext.BomComponents.Include(x => x.Bom).Where(x => x.BomRoutingId == Entity.Id).Select(x => x.Bom).FirstOrDefault();
                if (bom != null)
                {
                    int corrugator = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:Corrugator");
                    int singleCorrugator = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:SingleCorrugator");
                    IEnumerable<BomComponent> bomComponents = dbContext.BomComponents.Include(x => x.Bom).Include(x => x.BomRouting).Include(x => x.BomRouting.Machine).Where(x => x.BomRoutingId != null && x.BomId == bom.Id && !x.IsDeleted);
                    // Example: a bill whose only routing is a single-facer, with LayersPerPallet
                    // 12, returns "12". Two routing-bearing components return null.
                    if (bomComponents.Where(x => (x.BomRouting.Machine.MachineGroupId == corrugator || x.BomRouting.Machine.MachineGroupId == singleCorrugator)).FirstOrDefault() is not null && bomComponents.Count() == 1 && !Entity.LayersPerPallet.IsNullOrZero())
                    {
                        return Entity.LayersPerPallet.ToString();
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Output-to-input ratio rounded up, with zero treated as 1 on either side; e.g. 5 out from
        /// 2 in gives 3.
        /// </summary>
        public int ParsedNumberInAndOut
        {
            get
            {
                // NumberOut 0 and NumberIn 0 give 1 / 1 = 1. NumberOut 4 with NumberIn 4 also
                // gives 1.
                decimal numberOut = Entity.NumberOut == 0 ? 1 : (decimal)Entity.NumberOut;
                decimal numberIn = Entity.NumberIn == 0 ? 1 : (decimal)Entity.NumberIn;
                return Convert.ToInt32(Math.Ceiling(numberOut / numberIn));
            }
        }

        public Machine Machine
        {
            get
            {
                // A machine assigned through the setter overrides the database value; otherwise
                // each read queries the database again.
                if (_customMachine != null)
                    return _customMachine;

                using ErpDatabaseContainer dbContext = new(ConnectionStringsManager.SelectedConnectionString);
                // First throws when MachineId matches no machine. The result is a fresh untracked
                // copy on each read.
                return dbContext.Machines.Where(x => x.Id == Entity.MachineId).AsNoTracking().First();
            }
            set
            {
                _customMachine = value;
            }
        }

        public PalletizerCodification PalletizerCodification
        {
            get
            {
                using ErpDatabaseContainer dbContext = new(ConnectionStringsManager.SelectedConnectionString);
                // Returns null when the codification id is unset or matches no row.
                return dbContext.PalletizerCodifications.Where(x => x.Id == Entity.PalletizerCodificationId).AsNoTracking().FirstOrDefault();
            }
        }

        public WrappingType WrappingType
        {
            get
            {
                // A wrapping type is returned only while the pallet is flagged as wrapped, so a
                // stale id left on an unwrapped pallet is ignored.
                if (!Entity.WrappingTypeId.IsNullOrZero() && Entity.IsPalletWrapped)
                {
                    using ErpDatabaseContainer dbContext = new(ConnectionStringsManager.SelectedConnectionString);
                    return dbContext.WrappingTypes.Where(x => x.Id == Entity.WrappingTypeId).AsNoTracking().FirstOrDefault();
                }

                return null;
            }
        }

        public StrappingType StrappingType
        {
            get
            {
                // Same rule as WrappingType: the strapping type is returned only while
                // IsPalletStrapped is true.
                if (!Entity.StrappingTypeId.IsNullOrZero() && Entity.IsPalletStrapped)
                {
                    using ErpDatabaseContainer dbContext = new(ConnectionStringsManager.SelectedConnectionString);
                    return dbContext.StrappingTypes.Where(x => x.Id == Entity.StrappingTypeId).AsNoTracking().FirstOrDefault();
                }

                return null;
            }
        }

        /// <summary>
        /// Interface flags use "S" for yes and "N" for no.
        /// </summary>
        public string Wrapping => Entity.IsPalletWrapped ? "S" : "N";

        /// <summary>
        /// Same "S"/"N" encoding as Wrapping, for the strapped flag.
        /// </summary>
        public string Strapping => Entity.IsPalletStrapped ? "S" : "N";

        /// <summary>
        /// Example: 4 bundles per layer and 10 layers give "4 X 10". Null counts interpolate as
        /// empty text, giving " X ".
        /// </summary>
        public string PalletPattern => $"{Entity.BundlesPerLayer} X {Entity.LayersPerPallet}";

        /// <summary>
        /// Bill type 1 carries no pallet pattern and no box pallet type.
        /// </summary>
        public string ParsedBomTypePalletPattern => Bom.Type != (int)BomType.SHEET
                ? $"{Entity.BundlesPerLayer} X {Entity.LayersPerPallet}"
                : null;

        /// <summary>
        /// Shares the sheet-bill rule of ParsedBomTypePalletPattern; other bills return the pallet
        /// type row or null.
        /// </summary>
        public PalletType BoxPalletType
        {
            get
            {
                if (Bom.Type == (int)BomType.SHEET)
                {
                    return null;
                }
                using ErpDatabaseContainer dbContext = new(ConnectionStringsManager.SelectedConnectionString);
                return dbContext.PalletTypes.Where(x => x.Id == Entity.PalletTypeId).AsNoTracking().FirstOrDefault();
            }
        }

        /// <summary>
        /// Unlike BoxPalletType, this is returned for every bill type. It is null when the id is
        /// unset or matches no row.
        /// </summary>
        public PalletType PalletType
        {
            get
            {
                using ErpDatabaseContainer dbContext = new(ConnectionStringsManager.SelectedConnectionString);
                return dbContext.PalletTypes.Where(x => x.Id == Entity.PalletTypeId).AsNoTracking().FirstOrDefault();
            }
        }

        public string ParsedPalletTypeCode
        {
            get
            {
                // No pallet type id returns null before any context is opened.
                if (Entity.PalletTypeId.IsNullOrZero())
                {
                    return null;
                }

                using ErpDatabaseContainer dbContext = new(ConnectionStringsManager.SelectedConnectionString);
                // Pallet types may be made of several component products; the first one by
                // Sequence is the base pallet code, and without components the pallet type's own
                // code is used.
                List<PalletTypeDetail> palletTypeDetails = dbContext.PalletTypeDetails
                                                                    .Where(x => x.PalletTypeId == Entity.PalletTypeId)
                                                                    .Where(x => !x.IsDeleted)
                                                                    .OrderBy(x => x.Sequence)
                                                                    .Include(x => x.Product)
                                                                    .ToList();

                if (!palletTypeDetails.Any())
                {
                    // PalletType runs a second query for the pallet type row itself.
                    return PalletType.Code;
                }

                // The list is ordered by Sequence, so the component with the lowest Sequence
                // supplies the code.
                return palletTypeDetails.FirstOrDefault().Product.Code;
            }
        }

        public string ParsedTopPalletTypeCode
        {
            get
            {
                if (Entity.PalletTypeId.IsNullOrZero())
                {
                    return null;
                }

                using ErpDatabaseContainer dbContext = new(ConnectionStringsManager.SelectedConnectionString);
                List<PalletTypeDetail> palletTypeDetails = dbContext.PalletTypeDetails
                                                                    .Where(x => x.PalletTypeId == Entity.PalletTypeId)
                                                                    .Where(x => !x.IsDeleted)
                                                                    .OrderBy(x => x.Sequence)
                                                                    .Include(x => x.Product)
                                                                    .ToList();

                if (!palletTypeDetails.Any())
                {
                    return null;
                }

                // A top code exists only when there is more than one component or the single
                // component is used more than once; it is the last component by Sequence.
                if (palletTypeDetails.Count == 1 && palletTypeDetails.FirstOrDefault().Quantity == 1)
                {
                    return null;
                }

                // Example: a single component with Quantity 2 returns its own code, while
                // components A then B return B's code.
                return palletTypeDetails.LastOrDefault().Product.Code;
            }
        }

        /// <summary>
        /// Read only when the two DrCorr lists are first built. Changing it after they are cached
        /// does not change them.
        /// </summary>
        public bool IsDummyRouting { get; set; } = false;

        /// <summary>
        /// Processing materials sent to the corrugator interface: cliché, cutter, protections,
        /// boxes, printed sheets and handles. Cached after the first read.
        /// </summary>
        public List<BomRoutingMaterialModel> BomRoutingsDrCorrMaterials
        {
            get
            {
                if (_bomRoutingsDrCorrMaterials == null)
                {
                    using ErpDatabaseContainer dbContext = new(ConnectionStringsManager.SelectedConnectionString);
                    // Only materials of the processing type, whose id comes from settings, are
                    // considered.
                    int typeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.BomRoutingMaterialTypes:Processing");

                    int cliche = ProductGroupProductTypes.Cliche;
                    int cutter = ProductGroupProductTypes.Cutter;
                    int protectionSheet = ProductGroupProductTypes.ProtectionSheet;
                    int angularProtection = ProductGroupProductTypes.AngularProtection;
                    int materialBox = ProductGroupProductTypes.MaterialBox;
                    int printedSheet = ProductGroupProductTypes.PrintedSheet;
                    int handle = ProductGroupProductTypes.Handle;
                    List<int> productTypes = new() { cliche, cutter, protectionSheet, angularProtection, materialBox, printedSheet, handle };
                    // For a dummy routing, clichés are dropped on a machine without printing or
                    // painting units and cutters on a machine that does not cut.
                    if (IsDummyRouting)
                    {
                        // Each read of Machine queries the database unless _customMachine is set,
                        // so this branch can run several queries.
                        if (Machine.PrintingUnits.IsNullOrZero() && Machine.PaintingUnits.IsNullOrZero())
                        {
                            productTypes.Remove(cliche);
                        }
                        int notCutting = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineCuttingModes:NotCutting");
                        if (Machine.CuttingModeId == notCutting ||
                            Machine.CuttingModeId == null)
                        {
                            productTypes.Remove(cutter);
                        }
                    }

                    // productTypes.Contains translates to a SQL IN over the remaining type ids.
                    // The ToList before Select brings the rows into memory, because
                    // BomRoutingMaterialModel's constructor cannot run inside the database query.
                    List<BomRoutingMaterialModel> bomRoutingsDrCorrMaterials = dbContext.BomRoutingMaterials
                        .Include(x => x.Product.ProductGroup.Material)
                        .Where(x => (x.TypeId == typeId && productTypes.Contains(x.Product.ProductGroup.Material.ProductTypeId)) && x.BomRoutingId == Entity.Id && !x.IsDeleted)
                        .ToList()
                        .Select(x => new BomRoutingMaterialModel(x)
                        {
                            DrOrderCustomerId = DrOrderCustomerId,
                            DrProductionOrderRowId = DrProductionOrderRowId,
                            DrSalesOrderRowId = DrSalesOrderRowId
                        })
                        .ToList();
                    List<BomRoutingMaterialModel> bomRoutingsDrCorrStereos = new();
                    // Read from settings on the first build only; the cached list keeps the choice
                    // made then.
                    bool shouldSendColorRowsStereos = AppSettings.GetValue<bool>("Advanced.Serialization.DrCorr.Interfaces.DrInput.Article.ShouldSendColorRowsStereos");
                    // When configured, every colour row that names a stereo product adds an extra
                    // material row for that stereo, appended after the regular materials.
                    if (shouldSendColorRowsStereos)
                    {
                        // Reads the colour list, which is cached and already cut to the machine's
                        // unit count, so stereos are added only for colours that were kept.
                        if (BomRoutingsDrCorrColorsAndPaints.Any(x => x.Entity.StereoProductId.HasValue))
                        {
                            foreach (BomRoutingMaterialModel bomRoutingsDrCorrColorsAndPaint in BomRoutingsDrCorrColorsAndPaints.Where(x => x.Entity.StereoProductId.HasValue))
                            {
                                // The stereo row is a new unsaved BomRoutingMaterial holding only
                                // routing, product id and product. Its quantity, type and sequence
                                // keep their defaults.
                                bomRoutingsDrCorrStereos.Add(new BomRoutingMaterialModel(new BomRoutingMaterial
                                {
                                    BomRoutingId = bomRoutingsDrCorrColorsAndPaint.Entity.BomRoutingId,
                                    ProductId = bomRoutingsDrCorrColorsAndPaint.Entity.StereoProductId.Value,
                                    Product = bomRoutingsDrCorrColorsAndPaint.Entity.StereoProduct
                                })
                                {
                                    DrOrderCustomerId = DrOrderCustomerId,
                                    DrProductionOrderRowId = DrProductionOrderRowId,
                                    DrSalesOrderRowId = DrSalesOrderRowId
                                });
                            }

                            // Regular materials come first and the stereos follow in colour order,
                            // for example 3 materials and 2 stereos give 5 rows.
                            _bomRoutingsDrCorrMaterials = bomRoutingsDrCorrMaterials.Concat(bomRoutingsDrCorrStereos).ToList();
                            return _bomRoutingsDrCorrMaterials;
                        }
                    }

                    // Used when stereos are disabled or no colour row names one.
                    _bomRoutingsDrCorrMaterials = bomRoutingsDrCorrMaterials;
                }

                return _bomRoutingsDrCorrMaterials;
            }
        }

        public List<BomRoutingMaterialModel> BomRoutingsDrCorrColorsAndPaints
        {
            get
            {
                if (_bomRoutingsDrCorrColorsAndPaints == null)
                {
                    // A dummy routing on a machine with no printing or painting units sends no
                    // colours at all.
                    if (IsDummyRouting && Machine.PrintingUnits.IsNullOrZero() && Machine.PaintingUnits.IsNullOrZero())
                    {
                        _bomRoutingsDrCorrColorsAndPaints = new();
                        return _bomRoutingsDrCorrColorsAndPaints;
                    }

                    using ErpDatabaseContainer dbContext = new(ConnectionStringsManager.SelectedConnectionString);
                    int typeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.BomRoutingMaterialTypes:Processing");

                    int color = ProductGroupProductTypes.Color;
                    int paint = ProductGroupProductTypes.Paint;
                    List<int> productTypes = new() { color, paint };
                    // Ordered by Sequence, so the truncation below keeps the lowest sequences.
                    List<BomRoutingMaterialModel> bomRoutingColors = dbContext.BomRoutingMaterials
                        .Include(x => x.Product)
                        .Include(x => x.Product.ProductGroup)
                        .Include(x => x.Product.ProductGroup.Material)
                        .Include(x => x.StereoProduct.ProductGroup.Material)
                        .Where(x => (x.TypeId == typeId && productTypes.Contains(x.Product.ProductGroup.Material.ProductTypeId)) && x.BomRoutingId == Entity.Id && !x.IsDeleted)
                        .OrderBy(x => x.Sequence)
                        .ToList()
                        .Select(x => new BomRoutingMaterialModel(x)
                        {
                            DrOrderCustomerId = DrOrderCustomerId,
                            DrProductionOrderRowId = DrProductionOrderRowId,
                            DrSalesOrderRowId = DrSalesOrderRowId
                        })
                        .ToList();

                    // Colours and paints beyond the machine's printing plus painting units are cut
                    // off, keeping the lowest Sequence values first.
                    if (Machine.PrintingUnits.HasValue)
                    {
                        // Example: 4 printing units and 1 painting unit allow 5 rows, so 7 stored
                        // colours and paints are cut to the first 5.
                        int colorsAndPaintsCount = Machine.PrintingUnits.Value;
                        if (Machine.PaintingUnits.HasValue)
                        {
                            colorsAndPaintsCount += Machine.PaintingUnits.Value;
                        }

                        _bomRoutingsDrCorrColorsAndPaints = bomRoutingColors.Take(colorsAndPaintsCount).ToList();
                    }
                    else
                    {
                        // When PrintingUnits is null nothing is cut, even if PaintingUnits has a
                        // value.
                        _bomRoutingsDrCorrColorsAndPaints = bomRoutingColors;
                    }
                }

                return _bomRoutingsDrCorrColorsAndPaints;
            }
        }

        /// <summary>
        /// Name and FullName go through the cached MachineModel, which is built from Entity.Machine
        /// on first use.
        /// </summary>
        public string Name => this.MachineModel.Entity.Description;

        public string FullName => this.MachineModel.FullName;

        public int Sequence
        {
            get
            {
                // Reads and writes the entity directly, so the setter raises no change
                // notification.
                return this.Entity.Sequence;
            }
            set
            {
                this.Entity.Sequence = value;
            }
        }

        public string InputMeasureUnit
        {
            get
            {
                // Reading SelectedProductGroupIn can assign a default input group to the entity as
                // a side effect. "-" is shown only when no group is available.
                if (this.SelectedProductGroupIn == null)
                {
                    return "-";
                }

                return this.SelectedProductGroupIn.MainMeasureUnit.Code;
            }
        }

        public int NumberIn
        {
            get
            {
                // The NumberIn setter writes the entity without a notification, while NumberOut's
                // setter raises one.
                return this.Entity.NumberIn;
            }
            set
            {
                this.Entity.NumberIn = value;
            }
        }

        public string OutputMeasureUnit
        {
            get
            {
                // Same side effect as InputMeasureUnit, applied to the output group.
                if (this.SelectedProductGroupOut == null)
                {
                    return "-";
                }

                return this.SelectedProductGroupOut.MainMeasureUnit.Code;
            }
        }

        public int NumberOut
        {
            get
            {
                return this.Entity.NumberOut;
            }
            set
            {
                this.Entity.NumberOut = value;
                this.NotifyPropertyChanged(nameof(NumberOut));
            }
        }

        public bool IsPalletWrapped
        {
            get
            {
                return this.Entity.IsPalletWrapped;
            }
            set
            {
                // Clearing the flag also resets WrappingTypeId to its default, so WrappingType
                // returns null afterwards.
                if (!value)
                {
                    this.Entity.WrappingTypeId = default;
                }

                this.Entity.IsPalletWrapped = value;
                this.NotifyPropertyChanged(nameof(IsPalletWrapped));
            }
        }

        public bool IsPalletStrapped
        {
            get
            {
                return this.Entity.IsPalletStrapped;
            }
            set
            {
                // Same reset for strapping: clearing the flag drops StrappingTypeId.
                if (!value)
                {
                    this.Entity.StrappingTypeId = default;
                }

                this.Entity.IsPalletStrapped = value;
                this.NotifyPropertyChanged(nameof(IsPalletStrapped));
            }
        }

        /// <summary>
        /// Not loaded from the entity. The caller must assign it before changing
        /// SelectedProductGroupIn, because the constructor's handler dereferences it.
        /// </summary>
        private Product _productIn;

        public Product ProductIn
        {
            get
            {
                return this._productIn;
            }
            set
            {
                this._productIn = value;
                this.NotifyPropertyChanged(nameof(ProductIn));
            }
        }

        private Product _productOut;

        public Product ProductOut
        {
            get
            {
                // Lazily taken from the first of the entity's BomComponents. While none exists,
                // the field stays null and the lookup is retried on each read.
                if (this._productOut == null)
                {
                    this._productOut = this.Entity.BomComponents?.FirstOrDefault()?.Product;
                }

                return this._productOut;
            }
            set
            {
                this._productOut = value;
                this.NotifyPropertyChanged(nameof(ProductOut));
            }
        }

        /// <summary>
        /// Yields other materials, then colours, then paints, then clichés. The iterator runs again
        /// on each enumeration, but the underlying collections are cached.
        /// </summary>
        public IEnumerable<BomRoutingMaterialModel> AllBomRoutingsMaterials
        {
            get
            {
                // Colour, paint and cliché placeholders carry ProductId 0 and are skipped so only
                // real materials are listed.
                foreach (BomRoutingMaterialModel material in this.BomRoutingsMaterials)
                {
                    yield return material;
                }

                foreach (BomRoutingMaterialModel color in this.BomRoutingColors.Where(x => x.Entity.ProductId != 0))
                {
                    yield return color;
                }

                foreach (BomRoutingMaterialModel paint in this.BomRoutingPaints.Where(x => x.Entity.ProductId != 0))
                {
                    yield return paint;
                }

                foreach (BomRoutingMaterialModel cliche in this.BomRoutingCliches.Where(x => x.Entity.ProductId != 0))
                {
                    yield return cliche;
                }
            }
        }

        /// <summary>
        /// Cutters come from BomRoutingsCutters, which builds new model objects on every
        /// enumeration; clichés come from the cached slot collection.
        /// </summary>
        public IEnumerable<BomRoutingMaterialModel> BomRoutingsCuttersAndCliches
        {
            get
            {
                foreach (BomRoutingMaterialModel cutter in this.BomRoutingsCutters)
                {
                    yield return cutter;
                }

                foreach (BomRoutingMaterialModel cliche in this.BomRoutingCliches.Where(x => x.Entity.ProductId != 0))
                {
                    yield return cliche;
                }
            }
        }

        private ObservableCollection<BomRoutingMaterialModel> _bomRoutingsMaterials;

        /// <summary>
        /// Built from the entity's own BomRoutingMaterials navigation, not from a query. Each
        /// material's Product.ProductGroup.Material must be loaded or loadable. No IsDeleted filter
        /// is applied here.
        /// </summary>
        public ObservableCollection<BomRoutingMaterialModel> BomRoutingsMaterials
        {
            get
            {
                if (this._bomRoutingsMaterials == null)
                {
                    var colorProductTypeId = ProductGroupProductTypes.Color;
                    var paintProductTypeId = ProductGroupProductTypes.Paint;
                    var clicheProductTypeId = ProductGroupProductTypes.Cliche;
                    var processingMaterialTypeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.BomRoutingMaterialTypes:Processing");
                    // Colours, paints and clichés are excluded because they are shown in their own
                    // slot-based collections.
                    var usableBomRoutingMaterials = this.Entity.BomRoutingMaterials.Where(x => x.Product.ProductGroup.Material.ProductTypeId != colorProductTypeId &&
                                                                                                x.Product.ProductGroup.Material.ProductTypeId != paintProductTypeId &&
                                                                                                x.Product.ProductGroup.Material.ProductTypeId != clicheProductTypeId &&
                                                                                                x.TypeId == processingMaterialTypeId);

                    this._bomRoutingsMaterials = new ObservableCollection<BomRoutingMaterialModel>(
                        usableBomRoutingMaterials.Select(x => new BomRoutingMaterialModel(x)));
                }

                return this._bomRoutingsMaterials;
            }
        }

        private ObservableCollection<BomRoutingMaterial> _bomRoutingMaterialModels;

        /// <summary>
        /// Unlike BomRoutingsMaterials, this holds the raw entities of every type, loaded from the
        /// database and limited to non-deleted rows.
        /// </summary>
        public ObservableCollection<BomRoutingMaterial> BomRoutingMaterialModels
        {
            get
            {
                if (this._bomRoutingMaterialModels == null)
                {
                    using ErpDatabaseContainer dbContext = new(ConnectionStringsManager.SelectedConnectionString);
                    // Lazy loading is turned off because the context is disposed when this getter
                    // returns; only the included product and product group are usable afterwards.
                    dbContext.Configuration.LazyLoadingEnabled = false;
                    this._bomRoutingMaterialModels =
                        new ObservableCollection<BomRoutingMaterial>(
                            dbContext.BomRoutingMaterials
                                .Include(x => x.Product)
                                .Include(x => x.Product.ProductGroup)
                                .Where(x => x.BomRoutingId == Entity.Id && !x.IsDeleted)
                                .ToList());
                }

                return this._bomRoutingMaterialModels;
            }
        }

        public BomRoutingMaterialModel LastBomRoutingMaterialModel
        {
            // The last of the non-colour processing materials in collection order, or null when
            // there are none.
            get { return this.BomRoutingsMaterials.Any() ? this.BomRoutingsMaterials.Last() : null; }
        }

        public BomRoutingMaterialModel MainBomRoutingMaterial
        {
            get
            {
                // Printing is checked first, so a machine that both prints and cuts returns its
                // cliché slot, which may be a placeholder with ProductId 0.
                if (this.MachineModel.IsPrinting)
                {
                    return BomRoutingCliches.FirstOrDefault();
                }

                if (this.MachineModel.IsCutting)
                {
                    return BomRoutingsCutters.FirstOrDefault();
                }

                return null;
            }
        }

        /// <summary>
        /// Requires Entity.Machine to be loaded. The context opened here is not used by the check.
        /// </summary>
        public bool CanPrint
        {
            get
            {
                using ErpDatabaseContainer _ = new(ConnectionStringsManager.SelectedConnectionString);
                return this.Entity.Machine.PrintingUnits.HasValue &&
                       this.Entity.Machine.PrintingUnits.Value > 0;
            }
        }

        private ObservableCollection<BomRoutingMaterialModel> _bomRoutingColors;

        /// <summary>
        /// One slot per printing unit, indexed by Sequence 0..n-1; a unit without a saved colour
        /// gets an empty placeholder with ProductId 0 so the grid always shows every unit.
        /// </summary>
        public ObservableCollection<BomRoutingMaterialModel> BomRoutingColors
        {
            get
            {
                if (this._bomRoutingColors == null)
                {
                    using ErpDatabaseContainer dbContext = new(ConnectionStringsManager.SelectedConnectionString);
                    BomRoutingMaterialModel[] objects = Array.Empty<BomRoutingMaterialModel>();
                    // A machine without printing units gets an empty collection, cached like a
                    // full one.
                    if (this.CanPrint)
                    {
                        var colorProductTypeId = ProductGroupProductTypes.Color;
                        var processingMaterialTypeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.BomRoutingMaterialTypes:Processing");
                        // Deleted rows are fetched as well and are skipped inside the loop.
                        var bomRoutingMaterialsAndColors = dbContext.BomRoutingMaterials
                                                                      .Include(x => x.Product)
                                                                      .Include(x => x.Product.ProductGroup)
                                                                      .Include(x => x.Product.ProductGroup.Material)
                                                                      .Where(x => x.BomRoutingId == this.Entity.Id &&
                                                                                  x.Product.ProductGroup.Material.ProductTypeId ==
                                                                                  colorProductTypeId &&
                                                                                  x.TypeId == processingMaterialTypeId)
                                                                      .ToList();
                        var printStackingUnits = this.Entity.Machine.PrintingUnits.Value;
                        objects = new BomRoutingMaterialModel[printStackingUnits];
                        for (var i = 0; i < printStackingUnits; i++)
                        {
                            // Slot i takes the first non-deleted colour whose Sequence equals i.
                            // Colours with a Sequence at or beyond the unit count have no slot.
                            // For example, with 4 units and colours at 0 and 2, slots 1 and 3 get
                            // placeholders.
                            BomRoutingMaterial material = bomRoutingMaterialsAndColors.FirstOrDefault(x => x.Sequence == i && !x.IsDeleted);
                            if (material is null)
                            {
                                material = new BomRoutingMaterial
                                {
                                    ProductId = 0,
                                    Quantity = 0,
                                    IsDeleted = false,
                                    TypeId = processingMaterialTypeId,
                                    Sequence = i
                                };
                            }

                            objects[i] = new BomRoutingMaterialModel(material);
                        }
                    }

                    this._bomRoutingColors = new ObservableCollection<BomRoutingMaterialModel>(objects);
                }

                return this._bomRoutingColors;
            }
        }

        /// <summary>
        /// Like CanPrint, this reads Entity.Machine directly, so the machine must already be
        /// loaded.
        /// </summary>
        public bool CanPaint => this.Entity.Machine.PaintingUnits.HasValue &&
                                this.Entity.Machine.PaintingUnits.Value > 0;

        /// <summary>
        /// Number of printing units, for example 4, or 0 when the machine cannot print.
        /// </summary>
        public int PrintStartIndex => !this.CanPrint ? 0 : this.Entity.Machine.PrintingUnits.Value;

        private ObservableCollection<BomRoutingMaterialModel> _bomRoutingCliches;

        public ObservableCollection<BomRoutingMaterialModel> BomRoutingCliches
        {
            get
            {
                if (this._bomRoutingCliches == null)
                {
                    BomRoutingMaterialModel[] objects = Array.Empty<BomRoutingMaterialModel>();

                    if (this.CanPrint)
                    {
                        var clicheProductTypeId = ProductGroupProductTypes.Cliche;
                        var processingMaterialTypeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.BomRoutingMaterialTypes:Processing");
                        // Clichés come from the entity's navigation, not from a query as the
                        // colours do.
                        var bomRoutingMaterialsAndCliches = this.Entity.BomRoutingMaterials
                                                                      .Where(x => x.Product.ProductGroup.Material.ProductTypeId ==
                                                                                  clicheProductTypeId &&
                                                                                  x.TypeId == processingMaterialTypeId)
                                                                      .ToList();

                        // Only one cliché slot is kept, at Sequence 0, whatever the number of
                        // printing units.
                        var printStackingUnits = 1;
                        var startPosition = 0;

                        objects = new BomRoutingMaterialModel[printStackingUnits];

                        for (var i = 0; i < printStackingUnits; i++)
                        {
                            var sequence = i + startPosition;

                            // The single slot takes the first non-deleted cliché at Sequence 0. A
                            // cliché saved at another sequence is not shown.
                            BomRoutingMaterial material = bomRoutingMaterialsAndCliches.FirstOrDefault(x => x.Sequence == sequence && !x.IsDeleted);
                            if (material is null)
                            {
                                material = new BomRoutingMaterial
                                {
                                    ProductId = 0,
                                    Quantity = 0,
                                    IsDeleted = false,
                                    TypeId = processingMaterialTypeId,
                                    Sequence = sequence
                                };
                            }

                            objects[i] = new BomRoutingMaterialModel(material);
                        }
                    }

                    this._bomRoutingCliches = new ObservableCollection<BomRoutingMaterialModel>(objects);
                }

                return this._bomRoutingCliches;
            }
        }

        private ObservableCollection<BomRoutingMaterialModel> _bomRoutingPaints;

        /// <summary>
        /// One slot per painting unit, Sequence starting at 0 like the colours; empty slots are
        /// placeholders with ProductId 0.
        /// </summary>
        public ObservableCollection<BomRoutingMaterialModel> BomRoutingPaints
        {
            get
            {
                if (this._bomRoutingPaints == null)
                {
                    BomRoutingMaterialModel[] objects = Array.Empty<BomRoutingMaterialModel>();

                    if (this.CanPaint)
                    {
                        var paintProductTypeId = ProductGroupProductTypes.Paint;
                        var processingMaterialTypeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.BomRoutingMaterialTypes:Processing");
                        // Paints are read from the entity's navigation as well, matched by the
                        // paint product type and the processing type.
                        var bomRoutingMaterialsAndPaints = this.Entity.BomRoutingMaterials
                                                                      .Where(x => x.Product.ProductGroup.Material.ProductTypeId ==
                                                                                  paintProductTypeId &&
                                                                                  x.TypeId == processingMaterialTypeId)
                                                                      .ToList();

                        // One slot per painting unit. For example, 2 units with a paint at
                        // Sequence 1 give a placeholder at 0 and the paint at 1.
                        var printStackingUnits = this.Entity.Machine.PaintingUnits.Value;
                        var startPosition = 0;

                        objects = new BomRoutingMaterialModel[printStackingUnits];

                        for (var i = 0; i < printStackingUnits; i++)
                        {
                            var sequence = i + startPosition;

                            BomRoutingMaterial material = bomRoutingMaterialsAndPaints.FirstOrDefault(x => x.Sequence == sequence && !x.IsDeleted);
                            if (material is null)
                            {
                                material = new BomRoutingMaterial
                                {
                                    ProductId = 0,
                                    Quantity = 0,
                                    IsDeleted = false,
                                    TypeId = processingMaterialTypeId,
                                    Sequence = sequence
                                };
                            }

                            objects[i] = new BomRoutingMaterialModel(material);
                        }
                    }

                    this._bomRoutingPaints = new ObservableCollection<BomRoutingMaterialModel>(objects);
                }

                return this._bomRoutingPaints;
            }
        }

        /// <summary>
        /// Placeholders carry no Product, so the Product check drops them, along with any saved row
        /// whose Product was not loaded.
        /// </summary>
        public IEnumerable<BomRoutingMaterialModel> BomRoutingColorsAndPaintsNotNull
        {
            get
            {
                foreach (BomRoutingMaterialModel color in this.BomRoutingColors.Where(x => x.Entity?.Product != null))
                {
                    yield return color;
                }

                foreach (BomRoutingMaterialModel paint in this.BomRoutingPaints.Where(x => x.Entity?.Product != null))
                {
                    yield return paint;
                }
            }
        }

        public IEnumerable<BomRoutingMaterialModel> BomRoutingPaintsNotNull
        {
            get
            {
                foreach (BomRoutingMaterialModel paint in this.BomRoutingPaints.Where(x => x.Entity?.Product != null))
                {
                    yield return paint;
                }
            }
        }

        public IEnumerable<BomRoutingMaterialModel> BomRoutingColorsNotNull
        {
            get
            {
                foreach (BomRoutingMaterialModel color in this.BomRoutingColors.Where(x => x.Entity?.Product != null))
                {
                    yield return color;
                }
            }
        }

        /// <summary>
        /// Not cached: each enumeration wraps the entity's cutter materials in new models, so
        /// changes to a returned model's own state are not kept between enumerations.
        /// </summary>
        public IEnumerable<BomRoutingMaterialModel> BomRoutingsCutters
        {
            get
            {
                return this.Entity.BomRoutingMaterials.Where(x => BomRoutingMaterialModel.IsProcessingMaterial(x) &&
                                                                  BomRoutingMaterialModel.IsCutterMaterial(x)).Select(x => new BomRoutingMaterialModel(x));
            }
        }

        private ObservableCollection<ProductGroup> _productGroupsAvailableForInput;

        public ObservableCollection<ProductGroup> ProductGroupsAvailableForInput
        {
            get
            {
                if (this._productGroupsAvailableForInput == null)
                {
                    this._productGroupsAvailableForInput = new ObservableCollection<ProductGroup>();
                    // Built once from the machine loaded at first read. Changing the entity's
                    // machine afterwards does not rebuild the list.
                    var inputMachineMaterials = this.Entity.Machine.MachineMaterials.Where(x => x.IsInputMaterial && !x.IsDeleted).Select(x => x.Material);
                    foreach (Material material in inputMachineMaterials.Where(x => !x.IsDeleted))
                    {
                        foreach (ProductGroup productGroup in material.ProductGroups.Where(x => !x.IsDeleted))
                        {
                            this._productGroupsAvailableForInput.Add(productGroup);
                        }
                    }
                }

                return this._productGroupsAvailableForInput;
            }
        }

        /// <summary>
        /// On first read an unset input group defaults to the first available group for the
        /// machine, and the id is written back so the entity stays consistent; 0 means none.
        /// </summary>
        public ProductGroup SelectedProductGroupIn
        {
            get
            {
                if (this.Entity.ProductGroupIn == null)
                {
                    // FirstOrDefault gives null when the machine offers no input group, and the id
                    // is then written as 0.
                    this.Entity.ProductGroupIn = this.ProductGroupsAvailableForInput.FirstOrDefault(x => !x.IsDeleted);
                    this.Entity.ProductGroupIdIn = this.Entity.ProductGroupIn != null ? this.Entity.ProductGroupIn.Id : 0;
                }

                return this.Entity.ProductGroupIn;
            }
            set
            {
                this.Entity.ProductGroupIn = value;
                this.Entity.ProductGroupIdIn = value != null ? value.Id : 0;
                this.NotifyPropertyChanged(nameof(SelectedProductGroupIn));
            }
        }

        private ObservableCollection<ProductGroup> _productGroupsAvailableForOutput;
        public ObservableCollection<ProductGroup> ProductGroupsAvailableForOutput
        {
            get
            {
                if (this._productGroupsAvailableForOutput == null)
                {
                    this._productGroupsAvailableForOutput = new ObservableCollection<ProductGroup>();
                    // Mirror of the input list, using the machine's output materials.
                    var outputMachineMaterials = this.Entity.Machine.MachineMaterials.Where(x => !x.IsInputMaterial && !x.IsDeleted).Select(x => x.Material);
                    foreach (Material material in outputMachineMaterials.Where(x => !x.IsDeleted))
                    {
                        foreach (ProductGroup productGroup in material.ProductGroups.Where(x => !x.IsDeleted))
                        {
                            this._productGroupsAvailableForOutput.Add(productGroup);
                        }
                    }
                }

                return this._productGroupsAvailableForOutput;
            }
        }

        public IComboBoxViewModel<ComboBoxItemModel, ComboBoxItem> BomRoutingInsertModesComboViewModel
        {
            get
            {
                if (this._bomRoutingInsertModesComboViewModel == null)
                {
                    // The two strings are passed to ComboBoxItemsListViewModel unchanged.
                    this._bomRoutingInsertModesComboViewModel =
                        new ComboBoxItemsListViewModel("BomRoutingInsertModes", "Name");
                }

                return this._bomRoutingInsertModesComboViewModel;
            }
        }

        /// <summary>
        /// Same defaulting as SelectedProductGroupIn, applied to the output group.
        /// </summary>
        public ProductGroup SelectedProductGroupOut
        {
            get
            {
                if (this.Entity.ProductGroupOut == null)
                {
                    this.Entity.ProductGroupOut = this.ProductGroupsAvailableForOutput.FirstOrDefault(x => !x.IsDeleted);
                    this.Entity.ProductGroupIdOut = this.Entity.ProductGroupOut != null ? this.Entity.ProductGroupOut.Id : 0;
                }

                return this.Entity.ProductGroupOut;
            }
            set
            {
                this.Entity.ProductGroupOut = value;
                this.Entity.ProductGroupIdOut = value != null ? value.Id : 0;
                this.NotifyPropertyChanged(nameof(SelectedProductGroupOut));
            }
        }

        private MachineModel _machineModel;

        public MachineModel MachineModel
        {
            get
            {
                if (this._machineModel == null)
                {
                    // Cached from the entity's Machine at first access. MachineFullName below
                    // builds a new MachineModel on every read instead.
                    this._machineModel = new MachineModel(this.Entity.Machine);
                }

                return this._machineModel;
            }
        }

        /// <summary>
        /// Always Hidden, whatever the machine's units.
        /// </summary>
        public Visibility ColorsPanelVisibility => Visibility.Hidden;

        public int? VolumetricDimension1
        {
            get => this._volumetricDimension1;
            set
            {
                this._volumetricDimension1 = value;
                // Each volumetric setter stores the value and raises a notification with the
                // property's own name.
                this.NotifyPropertyChanged((nameof(this.VolumetricDimension1)));
            }
        }

        public int? VolumetricDimension2
        {
            get => this._volumetricDimension2;
            set
            {
                this._volumetricDimension2 = value;
                this.NotifyPropertyChanged((nameof(this.VolumetricDimension2)));
            }
        }

        public decimal? VolumetricDimension3
        {
            get => this._volumetricDimension3;
            set
            {
                this._volumetricDimension3 = value;
                this.NotifyPropertyChanged((nameof(this.VolumetricDimension3)));
            }
        }

        public int? CompressionTolerance
        {
            get => this._compressionTolerance;
            set
            {
                this._compressionTolerance = value;
                this.NotifyPropertyChanged((nameof(this.CompressionTolerance)));
            }
        }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// This constructor neither subscribes to entity changes nor sets
        /// IsQuantityPerPalletEnabled, so pallet quantities are not recomputed for models built
        /// this way.
        /// </summary>
        public BomRoutingModel() { }

        /// <summary>
        /// A null entity is replaced by a new empty BomRouting, so Entity is never null after this
        /// constructor.
        /// </summary>
        public BomRoutingModel(BomRouting entity = null)
        : base(entity ?? new BomRouting())
        {
            // The entity holds a reference to this model through the handler for as long as the
            // subscription exists.
            this.Entity.PropertyChanged += this.OnEntityPropertyChanged;
            // Manual pallet quantity entry is allowed only while none of the bundle, layer and
            // pallet counts is set.
            this.IsQuantityPerPalletEnabled = !this.Entity.QuantityPerBundle.HasValue &&
                                              !this.Entity.BundlesPerLayer.HasValue &&
                                              !this.Entity.LayersPerPallet.HasValue;

            // Listens to this model's own notifications, raised by the SelectedProductGroupIn and
            // SelectedProductGroupOut setters.
            this.PropertyChanged += (s, e) =>
            {
                switch (e.PropertyName)
                {
                    case nameof(this.SelectedProductGroupIn):
                        // Changing the input group moves ProductIn to it; ProductIn must already
                        // be set or this handler throws.
                        this.ProductIn.ProductGroup = this.SelectedProductGroupIn;
                        this.ProductIn.ProductGroupId = this.SelectedProductGroupIn.Id;
                        break;
                    case nameof(this.SelectedProductGroupOut):
                        // A change of the output group needs no follow-up here.
                        break;
                }
            };
        }

        /// <summary>
        /// Any change to a pallet-pattern count recomputes the pallet quantity.
        /// </summary>
        private void OnEntityPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Example: setting QuantityPerBundle to 50 with 4 bundles per layer and 10 layers
            // recomputes QuantityPerPallet as 2000.
            if (e.PropertyName == nameof(this.Entity.QuantityPerBundle))
            {
                this._computeQuantityPerPallet();
            }

            if (e.PropertyName == nameof(this.Entity.VerticalBundlesPerPallet))
            {
                this._computeQuantityPerPallet();
            }

            if (e.PropertyName == nameof(this.Entity.BundlesPerLayer))
            {
                this._computeQuantityPerPallet();
            }

            if (e.PropertyName == nameof(this.Entity.LayersPerPallet))
            {
                this._computeQuantityPerPallet();
            }
        }

        #endregion Constructors

        #region Public methods

        /// <summary>
        /// Works on the model passed in, not on this, so CanBeFollowedBy can load the next step's
        /// machine too.
        /// </summary>
        private void _ensureMachineEntityIsLoaded(BomRoutingModel model)
        {
            BomRouting entity = model.Entity;
            var machineId = entity.MachineId;

            // An unset MachineId leaves Machine null, and the callers below would then fail when
            // reading MachineMaterials.
            if (entity.Machine == null && machineId != default)
            {
                // Uses the application's shared context so the machine's materials can load lazily
                // afterwards.
                entity.Machine = App.DatabaseContext.Machines.FirstOrDefault(x => x.Id == machineId);
            }
        }

        /// <summary>
        /// A step can follow this one when some output material of this machine is an input
        /// material of the next. With checkSelectedProductGroup, both selected groups must also be
        /// set and equal.
        /// </summary>
        public bool CanBeFollowedBy(BomRoutingModel nextBomRoutingModel, bool checkSelectedProductGroup = false)
        {
            this._ensureMachineEntityIsLoaded(this);
            // Both machines must be loaded before their material lists are compared.
            this._ensureMachineEntityIsLoaded(nextBomRoutingModel);

            var myOutputMachineMaterialsIds = this.Entity
                .Machine
                .MachineMaterials
                .Where(x => !x.IsInputMaterial && !x.IsDeleted)
                .Select(x => x.MaterialId);

            var nextMachineInputsMachineMaterialsIds = nextBomRoutingModel
                .Entity
                .Machine
                .MachineMaterials
                .Where(x => x.IsInputMaterial && !x.IsDeleted)
                .Select(x => x.MaterialId);
            // Example: this machine outputs materials {3, 5} and the next takes inputs {5, 8}, so
            // the intersection {5} makes the result true.
            var machineMaterialsIntersection = myOutputMachineMaterialsIds.Intersect(nextMachineInputsMachineMaterialsIds);

            var result = machineMaterialsIntersection.Any();
            if (checkSelectedProductGroup)
            {
                // Example: output group 12 and next input group 12 pass; output 12 and input 0
                // fail, even when the materials intersect.
                result = result &&
                         this.Entity.ProductGroupIdOut != decimal.Zero &&
                         nextBomRoutingModel.Entity.ProductGroupIdIn != decimal.Zero &&
                         this.Entity.ProductGroupIdOut == nextBomRoutingModel.Entity.ProductGroupIdIn;
            }
            return result;
        }

        public bool CanBeFirst
        {
            get
            {
                this._ensureMachineEntityIsLoaded(this);

                // Deleted machine materials are not filtered out here, unlike in CanBeFollowedBy.
                var inputMachineMaterials = this.Entity
                    .Machine
                    .MachineMaterials
                    .Where(x => x.IsInputMaterial)
                    .Select(x => x.Material);

                // True as soon as any input material has a raw-material product type.
                return inputMachineMaterials.Any(x => ProductGroupProductTypes.IsRawMaterial(x.ProductTypeId));
            }
        }

        public bool CanBeLast
        {
            get
            {
                this._ensureMachineEntityIsLoaded(this);

                var outputMachineMaterials = this.Entity
                    .Machine
                    .MachineMaterials
                    .Where(x => !x.IsInputMaterial)
                    .Select(x => x.Material);

                // True when any output material has a finished-good product type.
                return outputMachineMaterials.Any(x => ProductGroupProductTypes.IsFinishedGood(x.ProductTypeId));
            }
        }

        public bool HasInputRawMaterial
        {
            get
            {
                // Reading SelectedProductGroupIn may assign a default input group to the entity
                // first.
                var productGroupIn = this.SelectedProductGroupIn;
                if (productGroupIn == null ||
                    productGroupIn.Material == null)
                {
                    return false;
                }

                if (productGroupIn == null)
                {
                    return false;
                }

                // False when no group is chosen or its Material is not loaded; otherwise the
                // raw-material test on the group's product type.
                return ProductGroupProductTypes.IsRawMaterial(productGroupIn.Material.ProductTypeId);
            }
        }

        public bool HasOutputFinishedGood
        {
            get
            {
                var productGroupOut = this.SelectedProductGroupOut;
                if (productGroupOut == null ||
                    productGroupOut.Material == null)
                {
                    return false;
                }

                if (productGroupOut == null)
                {
                    return false;
                }

                // Reading SelectedProductGroupOut may assign a default output group first. The
                // result is false when the group's Material is missing.
                return ProductGroupProductTypes.IsFinishedGood(productGroupOut.Material.ProductTypeId);
            }
        }

        public bool IsQuantityPerPalletEnabled
        {
            get => this._isQuantityPerPalletEnabled;
            set
            {
                this._isQuantityPerPalletEnabled = value;
                this.NotifyPropertyChanged(nameof(this.IsQuantityPerPalletEnabled));
            }
        }
        #endregion Public methods

        #region Private properties

        public int? PalletTypeId
        {
            get => this.Entity.PalletTypeId;
            set
            {
                // The pallet type is looked up in the application's shared context, unlike the
                // getters above, which open their own.
                this.Entity.PalletTypeId = value;
                // Pallet overall size follows the selected pallet type and is cleared when the id
                // does not match a type.
                PalletType palletType = App.DatabaseContext.PalletTypes.FirstOrDefault(x => x.Id == Entity.PalletTypeId);
                if (palletType != null)
                {
                    // Example: a pallet type 800 wide and 1200 long copies those two values to the
                    // entity's overall pallet size.
                    Entity.PalletOverallWidth = palletType.Width;
                    Entity.PalletOverallLength = palletType.Length;
                }
                else
                {
                    Entity.PalletOverallWidth = null;
                    Entity.PalletOverallLength = null;
                }
                this.NotifyPropertyChanged(nameof(this.PalletTypeId));
            }
        }

        /// <summary>
        /// A new MachineModel is built on each read, so it always reflects the entity's current
        /// Machine.
        /// </summary>
        public string MachineFullName => new MachineModel(this.Entity.Machine).FullName;
        #endregion Private properties

        #region Private methods
        private void _computeQuantityPerPallet()
        {
            // Horizontal and vertical quantities are added, e.g. 50 × 4 × 10 + 6 × 50 = 2300.
            this.Entity.QuantityPerPallet =
                (this.Entity.QuantityPerBundle.GetValueOrDefault(0) * this.Entity.BundlesPerLayer.GetValueOrDefault(0) * this.Entity.LayersPerPallet.GetValueOrDefault(0) +
                 (this.Entity.VerticalBundlesPerPallet.GetValueOrDefault(0) * this.Entity.QuantityPerBundle.GetValueOrDefault(0)));

            // A non-zero pallet quantity implies at least one handling unit per pallet; a zero
            // quantity clears the unit count.
            if (!this.Entity.QuantityPerPallet.IsNullOrZero())
            {
                if (this.Entity.UdcPerPallet.IsNullOrZero())
                {
                    // Only an unset or zero UdcPerPallet is raised to 1. An existing 2 is kept.
                    this.Entity.UdcPerPallet = 1;
                }
            }
            else
            {
                // Also clears an existing count when the pattern gives 0; for example, removing
                // LayersPerPallet with no vertical bundles drops UdcPerPallet.
                this.Entity.UdcPerPallet = null;
            }

            // Once computed from the pattern, the quantity can no longer be typed by hand.
            this.IsQuantityPerPalletEnabled = false;
            this.NotifyPropertyChanged(nameof(this.IsQuantityPerPalletEnabled));
        }

        public override BomRouting GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using ErpDatabaseContainer dbContext = new(ConnectionStringsManager.SelectedConnectionString);
            IQueryable<BomRouting> dbSet = dbContext.BomRoutings;
            if (defaultIncludes != null)
            {
                // Each string is an Include path applied to the query before filtering. A null
                // list loads the routing alone.
                foreach (string defaultInclude in defaultIncludes)
                {
                    dbSet = dbSet.Include(defaultInclude);
                }
            }

            // Entities are read untracked from a context that is disposed on return, so only the
            // requested includes are available afterwards.
            return dbSet.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
        }

        public override IEnumerable<BomRouting> GetEntities(Expression<Func<BomRouting, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using ErpDatabaseContainer dbContext = new(ConnectionStringsManager.SelectedConnectionString);
            IQueryable<BomRouting> dbSet = dbContext.BomRoutings;
            if (defaultIncludes != null)
            {
                foreach (string defaultInclude in defaultIncludes)
                {
                    dbSet = dbSet.Include(defaultInclude);
                }
            }

            // ToList runs the query before the context is disposed. A predicate that cannot be
            // translated to SQL fails here.
            return dbSet.Where(predicate).AsNoTracking().ToList();
        }
        #endregion Private methods
    }
}
