/*
 * Holds the header values shared by a set of estimate lots for one Bom, and flattens the chosen
 * estimate structure tree into one ordered list that every lot uses to build and update its
 * details. Setting a header property such as customer, destination, cost, date or marketed flag
 * copies the value into each lot's Estimate entity and rebuilds every lot's details. The flat list
 * is built lazily from the database and the Bom's routed components, and is cached until
 * EstimateStructureId changes. Changing the structure also drops all lots, because their details
 * were built against the old list.
 */
namespace ERP.Core.ViewModels.DynaEstimates.Builder
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;

    using ERP.Core.Models;
    using ERP.Core.ViewModels.Base;
    using ERP.Core.ViewModels.DynaEstimates.Costs.Base;
    using ERP.Database;
    using ERP.Domain;
    using ERP.Domain.Components;
    using ERP.Domain.Utilities.MathExtensions;

    public class EstimatesBuilder : BaseViewModel
    {
        private int _customerId;

        private int? _destinationId;

        private int _costId;

        private DateTime _date;

        private bool _isMarketed;

        private Bom _bom;

        private int _estimateStructureId;

        /// <summary>
        /// Cached flat structure. Null means not built yet; the PlainEstimateStructureDetailModels
        /// getter rebuilds it on first read.
        /// </summary>
        private List<DynaEstimateStructureDetailModel> _plainEstimateStructureDetailModels;

        /// <summary>
        /// Backing list for EstimateModels. It is set to null by EstimateStructureId and Dispose,
        /// and the getter recreates it empty on the next read.
        /// </summary>
        public ObservableCollection<EstimateModel> _estimateModels;

        #region Properties

        public int CustomerId
        {
            get => this._customerId;
            set
            {
                this._customerId = value;
                // Every existing lot takes the new customer so all lots stay consistent with the
                // builder's header.
                foreach (var estimate in this.EstimateModels)
                {
                    estimate.Entity.CustomerId = this._customerId;
                }

                using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // The int is cast to int? so the nullable extension can test it. When the
                    // check fails, the destination is cleared rather than kept from the previous
                    // customer.
                    if (!((int?)this._customerId).IsNullOrZero())
                    {
                        // Only a non-deleted destination flagged as default for this customer is
                        // used. If there are several, the first one returned is taken.
                        var customerDestination = context
                            .CustomersDestinations
                            .Where(x => !x.IsDeleted && x.IsDefault
                                       && x.CustomerId == this._customerId).FirstOrDefault();
                        if (customerDestination != null)
                        {
                            // The private helper is used instead of the DestinationId setter, so
                            // details are not rebuilt here as well as at the end of this setter.
                            _setDestinationId(customerDestination.DestinationId);
                        }
                        else
                        {
                            _setDestinationId(null);
                        }
                    }
                    else
                    {
                        _setDestinationId(null);
                    }
                }

                // Details are rebuilt only after both customer and destination are set on every
                // lot, so the rebuild sees the final pair. DestinationId is notified too because
                // it may have changed as a side effect.
                this.CreateEstimatesDetails();
                this.NotifyPropertyChanged(nameof(this.CustomerId));
                this.NotifyPropertyChanged(nameof(this.DestinationId));
            }
        }

        public int? DestinationId
        {
            get => this._destinationId;
            set
            {
                _setDestinationId(value);
                this.CreateEstimatesDetails();
                this.NotifyPropertyChanged(nameof(this.DestinationId));
            }
        }

        /// <summary>
        /// Writes the field and every lot's entity without rebuilding details or raising
        /// notifications; callers do both afterwards.
        /// </summary>
        private void _setDestinationId(int? destinationId)
        {
            this._destinationId = destinationId;
            foreach (var estimate in this.EstimateModels)
            {
                estimate.Entity.DestinationId = this._destinationId;
            }
        }

        public int CostId
        {
            get => this._costId;
            set
            {
                this._costId = value;
                foreach (var estimate in this.EstimateModels)
                {
                    estimate.Entity.CostId = this._costId;
                }

                this.CreateEstimatesDetails();
                this.NotifyPropertyChanged(nameof(this.CostId));
            }
        }

        public DateTime Date
        {
            get => this._date;
            set
            {
                this._date = value;
                foreach (var estimate in this.EstimateModels)
                {
                    estimate.Entity.Date = this._date;
                }

                this.CreateEstimatesDetails();
                this.NotifyPropertyChanged(nameof(this.Date));
            }
        }

        public bool IsMarketed
        {
            get => this._isMarketed;
            set
            {
                this._isMarketed = value;
                foreach (var estimate in this.EstimateModels)
                {
                    estimate.Entity.IsMarketed = this._isMarketed;
                }

                this.CreateEstimatesDetails();
                this.NotifyPropertyChanged(nameof(this.IsMarketed));
            }
        }

        /// <summary>
        /// Unlike the header properties, setting the Bom neither updates the lots nor clears the
        /// cached flat structure, which the machine and material rows were built from.
        /// </summary>
        public Bom Bom
        {
            get => this._bom;
            set
            {
                this._bom = value;
                this.NotifyPropertyChanged(nameof(this.Bom));
            }
        }

        /// <summary>
        /// Switching structure discards all lots and the cached flat list. Notifying
        /// PlainEstimateStructureDetailModels makes bound views read it again, which rebuilds it
        /// from the new structure.
        /// </summary>
        public int EstimateStructureId
        {
            get => this._estimateStructureId;
            set
            {
                this._estimateStructureId = value;
                this._estimateModels = null;
                this._plainEstimateStructureDetailModels = null;
                NotifyPropertyChanged(nameof(this.PlainEstimateStructureDetailModels));
                this.NotifyPropertyChanged(nameof(this.EstimateStructureId));
            }
        }

        /// <summary>
        /// Built on first read. Exactly one row gets IsLastTotal, and only when the list is
        /// non-empty. If the first row is a total, that row gets the flag; otherwise the last row
        /// does. For rows [Total, A, B] the flag goes on Total, and for [A, B, Total] it goes on
        /// the last row.
        /// </summary>
        public List<DynaEstimateStructureDetailModel> PlainEstimateStructureDetailModels
        {
            get
            {
                if (this._plainEstimateStructureDetailModels == null)
                {
                    // Level starts at 0 and the builder increments it on entry, so top-level rows
                    // get level 1.
                    var level = 0;
                    this._plainEstimateStructureDetailModels = this._getPlainEstimateStructureDetail(ref level);
                    if (this._plainEstimateStructureDetailModels.Any())
                    {
                        if (this._plainEstimateStructureDetailModels.First().IsTotal)
                        {
                            this._plainEstimateStructureDetailModels.First().IsLastTotal = true;
                        }
                        else
                        {
                            this._plainEstimateStructureDetailModels.Last().IsLastTotal = true;
                        }
                    }
                }

                return this._plainEstimateStructureDetailModels;
            }
        }

        /// <summary>
        /// Never returns null; a cleared list comes back as a new empty collection.
        /// </summary>
        public ObservableCollection<EstimateModel> EstimateModels
        {
            get
            {
                if (this._estimateModels == null)
                {
                    this._estimateModels = new ObservableCollection<EstimateModel>();
                }

                return this._estimateModels;
            }
        }

        #endregion

        #region Constructor

        public EstimatesBuilder(Bom bom)
            : base(true)
        {
            // The Bom is set before the structure id, so the routed components are available when
            // the flat structure is later built from it.
            this.Bom = bom;

            // Takes the id of the first non-deleted structure returned, with no ordering applied,
            // or 0 when none exists.
            this.EstimateStructureId = this.DbContext.EstimateStructures.Where(x => !x.IsDeleted).Select(x => x.Id).FirstOrDefault();
        }

        #endregion

        #region Create estimate structure

        /// <summary>
        /// Recursive depth-first walk of one structure, one database query per node. Each row is
        /// followed immediately by its descendants. Level is shared through ref, raised on entry
        /// and lowered on exit, so it always equals the current depth. For top rows A (child A1)
        /// and B, the result is A at level 1, A1 at level 2, then B at level 1.
        /// </summary>
        private List<DynaEstimateStructureDetailModel> _getPlainEstimateStructureDetail(ref int level, int? fatherEstimateStructureDetailId = null)
        {
            var plainStructure = new List<DynaEstimateStructureDetailModel>();
            level++;
            using (var estimateStructureDetailModel = new DynaEstimateStructureDetailModel())
            {
                var structureDetails = estimateStructureDetailModel
                    .GetEntities(x => x.EstimateStructureId == this.EstimateStructureId
                                      && !x.IsDeleted && x.FatherEstimateStructureDetailId == fatherEstimateStructureDetailId,
                        EstimateStructureDetailModel.DefaultIncludes)
                    .OrderBy(x => x.Sequence).ToList().Select(x => new DynaEstimateStructureDetailModel(x)).ToList();
                foreach (var structureDetail in structureDetails)
                {
                    structureDetail.Level = level;
                    plainStructure.Add(structureDetail);
                    // Dynamic fathers take generated children from the Bom instead of stored child
                    // rows.
                    if (structureDetail.IsDynamicTypeFather)
                    {
                        var dynaList = this._getDynamicEstimateStructureDetail(structureDetail, ref level);
                        structureDetail.HasChildren = dynaList.Any();
                        // InitializeModel runs only after HasChildren is known, so the model is
                        // set up with the final value.
                        structureDetail.InitializeModel();
                        plainStructure.AddRange(dynaList);
                    }
                    else
                    {
                        // A row with the SPECPRODAVV cost is not kept itself. It is replaced by a
                        // generated block per machine, and its stored children are not read.
                        if (structureDetail.Entity.Cost != null &&
                            structureDetail.Entity.Cost.Code == CostsEnum.SPECPRODAVV.ToString())
                        {
                            plainStructure.Remove(structureDetail);
                            plainStructure.AddRange(this._getSuperMachinesStructureDetails(structureDetail, ref level));
                        }
                        else
                        {
                            var list = this._getPlainEstimateStructureDetail(ref level,
                                structureDetail.Entity.Id);
                            structureDetail.HasChildren = list.Any();
                            structureDetail.InitializeModel();
                            plainStructure.AddRange(list);
                        }
                    }
                }
            }

            // Indexes are assigned only in the top-level call, so every Index is a position in the
            // complete flat list rather than in a nested sublist.
            if (!fatherEstimateStructureDetailId.HasValue)
            {
                plainStructure.ForEach(x => x.Index = plainStructure.IndexOf(x));
            }

            // Restoring the level means sibling rows processed after this call keep the caller's
            // depth.
            level--;
            return plainStructure;
        }

        /// <summary>
        /// For each non-deleted Bom component with a routing, in routing sequence, emits one row
        /// named after the routing's machine and carrying the special cost code, followed by
        /// FIXPROD and FIXAVV child rows one level deeper. With two machines this yields six rows.
        /// The machine rows sit at the caller's level, which is the level of the row they replace.
        /// </summary>
        private List<DynaEstimateStructureDetailModel> _getSuperMachinesStructureDetails(DynaEstimateStructureDetailModel estimateStructureDetailModel, ref int level)
        {
            var list = new List<DynaEstimateStructureDetailModel>();
            var shouldSkip = false;
            foreach (var bomComponent in this.Bom.BomComponents.Where(x =>
                x.BomRoutingId.HasValue && !x.IsDeleted).OrderBy(x => x.BomRouting.Sequence))
            {
                // First throws if the routing's machine id matches no machine.
                var machine = this.DbContext.Machines.Where(x => x.Id == bomComponent.BomRouting.MachineId).First();
                var cost = new Cost
                {
                    Description = machine.Description,
                    Code = estimateStructureDetailModel.Entity.Cost.Code
                };
                var originalEstimateStructureDetail = new EstimateStructureDetail
                {
                    CostId = estimateStructureDetailModel.Entity.CostId,
                    Cost = cost,
                    FatherEstimateStructureDetailId = estimateStructureDetailModel.Entity.FatherEstimateStructureDetailId,
                    Background = estimateStructureDetailModel.Entity.Background,
                    Foreground = estimateStructureDetailModel.Entity.Foreground
                };
                // ShouldSkip is false only for the first machine row. It becomes true right after
                // that row is created, so its two children and every later row are marked true.
                var originalEstimateStructureDetailModel = new DynaEstimateStructureDetailModel(originalEstimateStructureDetail)
                {
                    Level = level,
                    ShouldSkip = shouldSkip,
                    SpecialEstimateStructureDetailId = estimateStructureDetailModel.Entity.Id,
                };
                shouldSkip = true;
                list.Add(originalEstimateStructureDetailModel);
                var costsCodes = new List<CostsEnum>()
                {
                    CostsEnum.FIXPROD,
                    CostsEnum.FIXAVV
                };

                foreach (var costCode in costsCodes)
                {
                    var code = costCode.ToString();
                    // First throws if either cost code is missing from the Costs table.
                    var dbCost = this.DbContext.Costs.Where(x => x.Code == code).First();
                    var childEstimateStructureDetail = new EstimateStructureDetail
                    {
                        Cost = new Cost
                        {
                            Description = dbCost.Description,
                            NameResourceKey = dbCost.NameResourceKey
                        },
                        FatherEstimateStructureDetailId = originalEstimateStructureDetailModel.Entity.Id,
                        FatherEstimateStructureDetail = originalEstimateStructureDetailModel.Entity
                    };
                    var childEstimateStructureDetailModel = new DynaEstimateStructureDetailModel(childEstimateStructureDetail)
                    {
                        Level = level + 1, 
                        ShouldSkip = shouldSkip
                    };
                    list.Add(childEstimateStructureDetailModel);
                }

                // Set after the children are added; every machine row always has two children.
                originalEstimateStructureDetailModel.HasChildren = true;
                originalEstimateStructureDetailModel.InitializeModel();
            }

            return list;
        }

        /// <summary>
        /// Generates child rows for a dynamic father, one level deeper. Its dynamic type id is
        /// compared with two configured ids: the machine type gives one row per routed Bom
        /// component, in routing sequence, and the materials type gives one row per product group.
        /// The two checks are independent, and any other id gives an empty list, which leaves the
        /// father's HasChildren false.
        /// </summary>
        private List<DynaEstimateStructureDetailModel> _getDynamicEstimateStructureDetail(DynaEstimateStructureDetailModel estimateStructureDetailModel, ref int level)
        {
            var plainStructure = new List<DynaEstimateStructureDetailModel>();
            level++;
            if (estimateStructureDetailModel.Entity.DynamicTypeId ==
                AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.EstimateStructureDetailDynamicTypes:Machine"))
            {
                foreach (var bomComponent in this.Bom.BomComponents.Where(x =>
                    x.BomRoutingId.HasValue && !x.IsDeleted).OrderBy(x => x.BomRouting.Sequence))
                {
                    var machine = this.DbContext.Machines.Where(x => x.Id == bomComponent.BomRouting.MachineId).First();
                    var cost = new Cost
                    {
                        Description = machine.Description, 
                        Code = estimateStructureDetailModel.Entity.Cost.Code + "List"
                    };
                    var estimateStructureDetail = new EstimateStructureDetail
                    {
                        Cost = cost, 
                        FatherEstimateStructureDetailId = estimateStructureDetailModel.Entity.Id,
                        Background = estimateStructureDetailModel.Entity.Background,
                        Foreground = estimateStructureDetailModel.Entity.Foreground
                    };
                    plainStructure.Add(new DynaEstimateStructureDetailModel(estimateStructureDetail) { Level = level });
                }
            }

            if (estimateStructureDetailModel.Entity.DynamicTypeId ==
                AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.EstimateStructureDetailDynamicTypes:Materials"))
            {
                var productGroupsIds = EstimateModel.GetBomRoutingMaterialProductGroups(this.Bom);
                foreach (var productGroupId in productGroupsIds)
                {
                    // ToList brings the group into memory before the string is built. "ND" is used
                    // when the id matches no product group.
                    var description = this.DbContext.ProductGroups.Where(x => x.Id == productGroupId).ToList()
                        .Select(x => x.Code + " - " + x.Description).DefaultIfEmpty("ND").FirstOrDefault();
                    var cost = new Cost
                    {
                        Description = description, 
                        Code = estimateStructureDetailModel.Entity.Cost.Code + "List"
                    };
                    var estimateStructureDetail = new EstimateStructureDetail
                    {
                        Cost = cost,
                        FatherEstimateStructureDetailId = estimateStructureDetailModel.Entity.Id,
                    };
                    plainStructure.Add(new DynaEstimateStructureDetailModel(estimateStructureDetail) { Level = level });
                }
            }

            level--;
            return plainStructure;
        }

        #endregion

        #region Create estimates details

        /// <summary>
        /// With no argument, every lot rebuilds its details. With a lot, only that lot does. Either
        /// way the cached flat structure is read, and it is built first if needed.
        /// </summary>
        public void CreateEstimatesDetails(EstimateModel currentEstimateModel = null)
        {
            if (currentEstimateModel == null)
            {
                foreach (var estimateModel in this.EstimateModels)
                {
                    estimateModel.CreateEstimateDetails(this.PlainEstimateStructureDetailModels, this);
                }
            }
            else
            {
                currentEstimateModel.CreateEstimateDetails(this.PlainEstimateStructureDetailModels, this);
            }
        }

        /// <summary>
        /// This and the three methods below pass the lot, the changed row and the difference
        /// through to the matching method on the lot. They add the cached flat structure and this
        /// builder.
        /// </summary>
        public void UpdateEstimateDetailsFromTotal(EstimateModel estimateModel, EstimateDetailModel changedEstimateDetailModel, decimal difference)
        {
            estimateModel.UpdateEstimateDetailsFromTotal(this.PlainEstimateStructureDetailModels, changedEstimateDetailModel, difference, this);
        }

        public void UpdateEstimateDetailsFromPricePerUnit(EstimateModel estimateModel, EstimateDetailModel changedEstimateDetailModel, decimal difference)
        {
            estimateModel.UpdateEstimateDetailsFromPricePerUnit(this.PlainEstimateStructureDetailModels, changedEstimateDetailModel, difference, this);
        }

        public void UpdateEstimateDetailsFromPricePerM2Unit(EstimateModel estimateModel, EstimateDetailModel changedEstimateDetailModel, decimal difference)
        {
            estimateModel.UpdateEstimateDetailsFromPricePerM2Unit(this.PlainEstimateStructureDetailModels, changedEstimateDetailModel, difference, this);
        }

        public void UpdateEstimateDetailsFromPricePerKg(EstimateModel estimateModel, EstimateDetailModel changedEstimateDetailModel, decimal difference)
        {
            estimateModel.UpdateEstimateDetailsFromPricePerKg(this.PlainEstimateStructureDetailModels, changedEstimateDetailModel, difference, this);
        }

        #endregion

        #region Manage Lots

        public EstimateModel AddLot(decimal quantity = 0)
        {
            // A new Bom is attached by reference because it has no usable id yet; an existing Bom
            // is linked only by BomId.
            if (this.Bom.IsNew)
            {
                var estimate = new Estimate
                {
                    CustomerId = this.CustomerId,
                    DestinationId = this.DestinationId,
                    Bom = this.Bom,
                    CostId = this.CostId,
                    Date = this.Date,
                    Quantity = quantity,
                    IsMarketed = this.IsMarketed
                };
                // The lot copies the builder's current header values, but its details are not
                // built here. CreateEstimatesDetails with this lot builds them.
                var estimateModel = new EstimateModel(estimate);
                this.EstimateModels.Add(estimateModel);
                return estimateModel;
            }
            else
            {
                var estimate = new Estimate
                {
                    CustomerId = this.CustomerId,
                    DestinationId = this.DestinationId,
                    BomId = this.Bom.Id,
                    CostId = this.CostId,
                    Date = this.Date,
                    Quantity = quantity,
                    IsMarketed = this.IsMarketed
                };
                var estimateModel = new EstimateModel(estimate);
                this.EstimateModels.Add(estimateModel);
                return estimateModel;
            }
        }

        /// <summary>
        /// The given lot is added as it is; the builder's header values are not copied into it and
        /// its details are not rebuilt.
        /// </summary>
        public EstimateModel AddLot(EstimateModel estimateModel)
        {
            this.EstimateModels.Add(estimateModel);
            return estimateModel;
        }

        /// <summary>
        /// The removed lot is not disposed here.
        /// </summary>
        public void RemoveLot(EstimateModel estimateModel)
        {
            this.EstimateModels.Remove(estimateModel);
        }

        #endregion

        #region IDisposable Support

        private bool disposedValue;

        /// <summary>
        /// base.Dispose runs on every call, but the flag ensures the owned models are disposed only
        /// once. Reading PlainEstimateStructureDetailModels here builds the flat list if it was
        /// never built.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (!disposedValue)
            {
                if (disposing)
                {
                    foreach (var dynaEstimateStructureDetailModel in this.PlainEstimateStructureDetailModels)
                    {
                        dynaEstimateStructureDetailModel.Dispose();
                    }

                    this._plainEstimateStructureDetailModels = null;

                    foreach (var estimateModel in this.EstimateModels)
                    {
                        estimateModel.Dispose();
                    }

                    this._estimateModels = null;
                }

                disposedValue = true;
            }
        }

        #endregion
    }
}
