using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ERP.Database;
using ERP.Domain.Components;
using ERP.Domain.Estimates.Classes;
using static ERP.Domain.DatabaseContextManager;

namespace ERP.Domain.Estimates
{
    /// <summary>
    /// The estimates of one BOM: the lines of the estimate structure they are worked out along
    /// (with a generated line for each machine step or material of the BOM under a dynamic line)
    /// and one result per quantity (lot).
    /// </summary>
    public class EstimateHub : IDisposable
    {
        public EstimateHub(Bom bom)
        {
            Bom = bom;
        }

        public Bom Bom { get; set; }

        public ErpDatabaseContainer DbContext { get; set; }

        public int CustomerId { get; set; }

        public int? SeriesId { get; set; }

        public int? UserId { get; set; }

        public int EstimateStructureId { get; private set; }

        public List<EstimateStructureItem> EstimateStructureItems { get; private set; } = new List<EstimateStructureItem>();

        public List<EstimateResultItem> EstimateItems { get; } = new List<EstimateResultItem>();

        private bool _ownsDbContext;

        /// <summary>
        /// Loads the structure (the one given, else the first one) and builds its lines. The
        /// generated lines follow the machine steps and materials of the parameters given (a saved
        /// estimate), else those of the BOM.
        /// </summary>
        public async Task Initialize(ErpDatabaseContainer dbContext = null, int? estimateStructureId = null, EstimateParams estimateParams = null)
        {
            if (dbContext != null)
            {
                DbContext = dbContext;
            }
            else if (DbContext == null)
            {
                DbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString);
                _ownsDbContext = true;
            }

            if (CustomerId == 0)
            {
                CustomerId = Bom?.CustomerId ?? 0;
            }

            EstimateStructureId = estimateStructureId.GetValueOrDefault() != 0
                ? estimateStructureId.Value
                : DbContext.EstimateStructures.Where(x => !x.IsDeleted).Select(x => x.Id).FirstOrDefault();
            EstimateStructureItems = await Task.Run(() => BuildStructureItems(estimateParams)).ConfigureAwait(false);
        }

        private List<EstimateStructureItem> BuildStructureItems(EstimateParams estimateParams)
        {
            var machineDynamicType = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.EstimateStructureDetailDynamicTypes:Machine");
            var materialsDynamicType = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.EstimateStructureDetailDynamicTypes:Materials");

            var items = DbContext.EstimateStructureDetails
                .Include("Cost")
                .Where(x => x.EstimateStructureId == EstimateStructureId && !x.IsDeleted)
                .OrderBy(x => x.Sequence)
                .ToList()
                .Select(x => new EstimateStructureItem(x) { CostNameResourceKey = x.Cost?.NameResourceKey })
                .ToList();

            // A line under another takes its father's path before its own number.
            var byId = items.ToDictionary(x => x.Id);
            foreach (var item in items)
            {
                var path = new List<int>();
                for (var current = item; current != null; current = current.FatherEstimateStructureDetailId is int fatherId && byId.TryGetValue(fatherId, out var father) ? father : null)
                {
                    path.Insert(0, current.SequencePath.Levels.Last());
                }

                item.SequencePath = new EstimateStructureSequencePath(path.ToArray());
                item.Sequence = item.SequencePath.ToString();
            }

            var machines = estimateParams?.MachineParams.Select(x => x.MachineId).ToList()
                ?? (Bom?.BomComponents.Where(x => !x.IsDeleted && x.BomRouting != null).OrderBy(x => x.BomRouting.Sequence).Select(x => x.BomRouting.MachineId).ToList()
                    ?? new List<int>());
            var productGroups = estimateParams?.MachineMaterials.Select(x => x.ProductGroupId).Distinct().ToList()
                ?? (Bom?.BomComponents.Where(x => !x.IsDeleted && x.BomRouting != null)
                    .SelectMany(x => x.BomRouting.BomRoutingMaterials.Where(m => !m.IsDeleted && m.Product != null))
                    .Select(x => x.Product.ProductGroupId).Distinct().ToList()
                    ?? new List<int>());

            var structureItems = new List<EstimateStructureItem>(items);
            foreach (var item in items.Where(x => x.DynamicTypeId.HasValue))
            {
                if (item.DynamicTypeId == machineDynamicType)
                {
                    for (int i = 0; i < machines.Count; i++)
                    {
                        var machineId = machines[i];
                        var description = DbContext.Machines.Where(x => x.Id == machineId).Select(x => x.Description).FirstOrDefault();
                        EstimateStructureHelper.AddDynamicStructureItem(i, structureItems, item, machineId, description);
                    }
                }
                else if (item.DynamicTypeId == materialsDynamicType)
                {
                    for (int i = 0; i < productGroups.Count; i++)
                    {
                        var productGroupId = productGroups[i];
                        var description = DbContext.ProductGroups.Where(x => x.Id == productGroupId).ToList()
                            .Select(x => x.Code + " - " + x.Description).DefaultIfEmpty("ND").First();
                        EstimateStructureHelper.AddDynamicStructureItem(i, structureItems, item, productGroupId, description);
                    }
                }
            }

            return structureItems;
        }

        /// <summary>
        /// Works out an estimate for the parameters given and adds it as a lot. Null when it
        /// cannot be worked out.
        /// </summary>
        public async Task<EstimateResultItem> AddLotAsync(EstimateParams estimateParams)
        {
            var estimateResultItem = await EstimateHelper.GetEstimate(DbContext, EstimateStructureItems, estimateParams).ConfigureAwait(false);
            if (estimateResultItem != null)
            {
                EstimateItems.Add(estimateResultItem);
            }

            return estimateResultItem;
        }

        /// <summary>
        /// Adds a lot of the quantity given with the hub's customer and series, today's date and
        /// the first available cost.
        /// </summary>
        public Task<EstimateResultItem> AddLotAsync(decimal quantity) =>
            AddLotAsync(quantity, DateTime.Today, CustomerId, null, 0, SeriesId);

        public async Task<EstimateResultItem> AddLotAsync(decimal quantity, DateTime date, int customerId, int? destinationId, int costId, int? seriesId)
        {
            var estimateParams = new EstimateParams();
            await Task.Run(() => EstimateParamsHelper.Init(estimateParams, DbContext, Bom, quantity, date, customerId, destinationId, costId, seriesId, EstimateStructureItems)).ConfigureAwait(false);
            return await AddLotAsync(estimateParams).ConfigureAwait(false);
        }

        /// <summary>
        /// Takes the BOM as it is now: the lines are built again and every lot is worked out again
        /// from its own quantity, customer, cost and amounts entered.
        /// </summary>
        public async Task RefreshHubInfos(Bom bom)
        {
            Bom = bom;
            EstimateStructureItems = await Task.Run(() => BuildStructureItems(null)).ConfigureAwait(false);
            foreach (var estimateResultItem in EstimateItems)
            {
                var estimateParams = estimateResultItem.Params;
                var enteredValues = estimateParams.DynamicCostParams;
                await Task.Run(() =>
                {
                    EstimateParamsHelper.Init(estimateParams, DbContext, Bom, estimateParams.Quantity, estimateParams.Date, estimateParams.CustomerId,
                        estimateParams.DestinationId, estimateParams.CostId, estimateParams.SeriesId, EstimateStructureItems);
                    estimateParams.DynamicCostParams = enteredValues;
                    EstimateHelper.Calculate(estimateResultItem, EstimateStructureItems);
                }).ConfigureAwait(false);
            }
        }

        public void Dispose()
        {
            if (_ownsDbContext)
            {
                DbContext?.Dispose();
            }

            DbContext = null;
        }
    }
}
