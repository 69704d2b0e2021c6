using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Estimates;
using ERP.Domain.Estimates.Classes;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Core.Models
{
    public partial class EstimateModel
    {
        /// <summary>
        /// The notes the estimate takes over (those of its BOM and its customer, by the linking
        /// rules of the estimates).
        /// </summary>
        public ObservableCollection<Note> InheritedNotes => new ObservableCollection<Note>(GetInheritedNotes());

        public override List<Note> ParseInheritedNotes(List<NoteUsageLinkingRule> noteUsageLinkingRules, ErpDatabaseContainer dbContext)
        {
            var list = new List<Note>();
            var recordIds = new Dictionary<string, int>
            {
                { nameof(Database.Bom), Entity.BomId },
                { nameof(Database.Customer), Entity.CustomerId },
            };
            foreach (var recordId in recordIds.Where(x => x.Value != 0))
            {
                var noteUsageIds = noteUsageLinkingRules.Where(x => x.NoteUsage.EntityName == recordId.Key).Select(x => x.NoteUsageId).ToList();
                if (noteUsageIds.Any())
                {
                    list.AddRange(dbContext.Notes.Where(x => noteUsageIds.Contains(x.UsageId) && !x.IsDeleted && x.TableRecordId == recordId.Value).ToList());
                }
            }
            return list;
        }

        /// <summary>
        /// The estimate's details as models, each with its share of the total (the structure's first
        /// row) and of the last total, and its prices per unit, m2 and kg of the lot.
        /// </summary>
        public List<EstimateDetailModel> EstimateDetailModels
        {
            get
            {
                var details = Entity.EstimateDetails.Where(x => !x.IsDeleted).ToList();
                var bom = Entity.Bom ?? Bom;
                var totalCost = details.Select(x => x.Price).FirstOrDefault();
                decimal netCost;
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var lastTotalId = _getLastTotalId(details, dbContext);
                    netCost = details.Where(x => x.EstimateStructureDetailId == lastTotalId).Select(x => x.Price).FirstOrDefault();
                }

                return details.Select(x => new EstimateDetailModel(x, bom, Entity.Quantity, totalCost, netCost)).ToList();
            }
        }

        /// <summary>
        /// The estimate's price per unit: that of its last total, the structure's first row when

        /// it is a total, else the structure's last row (as the estimates builder marks it); 0
        /// when the estimate has no such detail.
        /// </summary>
        public decimal GetPrice(ErpDatabaseContainer dbContext)
        {
            var details = Entity.IsNew
                ? Entity.EstimateDetails.Where(x => !x.IsDeleted).ToList()
                : dbContext.EstimateDetails.Include(nameof(EstimateDetail.EstimateStructureDetail)).Where(x => x.EstimateId == Entity.Id && !x.IsDeleted).ToList();
            var lastTotalId = _getLastTotalId(details, dbContext);
            return details.Where(x => x.EstimateStructureDetailId == lastTotalId).Select(x => x.PricePerUnit ?? 0).FirstOrDefault();
        }

        /// <summary>
        /// The structure row of the details' last total (0 when they have none).
        /// </summary>
        private static int _getLastTotalId(List<EstimateDetail> details, ErpDatabaseContainer dbContext)
        {
            int structureId = details.Select(x => x.EstimateStructureDetail?.EstimateStructureId ?? 0).FirstOrDefault(x => x != 0);
            if (structureId == 0)
            {
                var structureDetailId = details.Select(x => x.EstimateStructureDetailId).FirstOrDefault();
                structureId = dbContext.EstimateStructureDetails.Where(x => x.Id == structureDetailId).Select(x => x.EstimateStructureId).FirstOrDefault();
            }

            var structure = dbContext.EstimateStructureDetails.Where(x => x.EstimateStructureId == structureId && !x.IsDeleted).AsNoTracking().ToList();
            var rows = structure.Where(x => x.FatherEstimateStructureDetailId == null).OrderBy(x => x.Sequence).ToList();
            if (!rows.Any())
            {
                return 0;
            }

            var totalTypeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.EstimateStructureDetailTypes:Total");
            var lastTotal = rows.First();
            if (lastTotal.TypeId != totalTypeId)
            {
                lastTotal = rows.Last();
                List<EstimateStructureDetail> children;
                while ((children = structure.Where(x => x.FatherEstimateStructureDetailId == lastTotal.Id).OrderBy(x => x.Sequence).ToList()).Any())
                {
                    lastTotal = children.Last();
                }
            }

            return lastTotal.Id;
        }


        /// <summary>
        /// The product groups of the materials of the BOM's routing steps (the rows the estimate
        /// structure's materials line is split into).
        /// </summary>
        public static List<int> GetBomRoutingMaterialProductGroups(Bom bom)
        {
            var productIds = bom.BomComponents.Where(x => !x.IsDeleted && x.BomRouting != null)
                .SelectMany(x => x.BomRouting.BomRoutingMaterials.Where(y => !y.IsDeleted))
                .Select(x => x.ProductId)
                .Distinct()
                .ToList();
            if (!productIds.Any())
            {
                return new List<int>();
            }

            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                return dbContext.Products.Where(x => productIds.Contains(x.Id)).Select(x => x.ProductGroupId).Distinct().OrderBy(x => x).ToList();
            }
        }

        /// <summary>
        /// Builds and saves an estimate of the BOM for the customer, date and quantity, without
        /// asking for its parameters (as the estimate hub helper does after its prompt): the lot's
        /// price per unit is set to the price given, and the estimate records whether the finished
        /// good is bought and the tray assembly supplier. Null when the BOM is missing or nothing
        /// is built or saved.
        /// </summary>
        public static int? BuildEstimateAndGetId(bool? isMarketed, int bomId, decimal quantity, int customerId, System.DateTime date, decimal? price, int? measureUnitId,
            int? destinationId, int? trayAssemblySupplierId = null, bool isLinkedProduction = false, int? costId = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<Bom> boms = dbContext.Boms;
                foreach (var include in EstimateHelper.DefaultIncludes ?? new List<string>())
                {
                    boms = boms.Include(include);
                }

                var bom = boms.FirstOrDefault(x => x.Id == bomId && !x.IsDeleted);
                if (bom == null)
                {
                    return null;
                }

                var estimateHub = new ERP.Domain.Estimates.EstimateHub(bom);
                estimateHub.Initialize().GetAwaiter().GetResult();
                var estimateParams = new EstimateParams();
                EstimateParamsHelper.Init(estimateParams, dbContext, bom, quantity, date, customerId, destinationId, costId.GetValueOrDefault(), null, estimateHub.EstimateStructureItems);

                var estimate = estimateHub.AddLotAsync(estimateParams).GetAwaiter().GetResult();
                if (estimate == null)
                {
                    return null;
                }
                if (!price.IsNullOrZero())
                {
                    EstimateHelper.SetSalesPricePerUnit(estimate, price.Value).GetAwaiter().GetResult();
                }

                var saved = EstimateManagementHelper.SaveAsync(dbContext, estimate).GetAwaiter().GetResult();
                if (saved == null)
                {
                    return null;
                }

                saved.IsMarketed = isMarketed.GetValueOrDefault();
                saved.TrayAssemblySupplierId = trayAssemblySupplierId;
                dbContext.SaveChanges();
                return saved.Id;
            }
        }
    }
}
