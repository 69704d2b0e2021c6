/*
 * Wraps one production order row routing status entity in a model that adds derived timings, a
 * lazily built model for its first non-deleted child status, and ink status information fetched
 * through the ITECH requests of DynaConnect. Each read opens its own ErpDatabaseContainer on the
 * selected connection string and returns detached entities. GetStatusModels is the entry point for
 * lists. It loads the scheduled top-level statuses of an order or order row with their machine,
 * product, order and children already included, and the child properties then read those children.
 * Delete flags the entity as deleted and saves it.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Text;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using DynaConnect;
using Requests = DynaConnect.ITECH.Requests;

namespace ERP.Core.Models
{
    public class ProductionOrderRowRoutingStatusModel : BaseModel<ProductionOrderRowRoutingStatus, IGenericTable<ITableField>>
    {
        #region Props

        /// <summary>
        /// Cache for ChildProductionOrderRowRoutingStatusModel, filled on the first read that finds
        /// a child and not refreshed afterwards.
        /// </summary>
        private ProductionOrderRowRoutingStatusModel _childProductionOrderRowRoutingStatusModel;
        public ProductionOrderRowRoutingStatusModel ChildProductionOrderRowRoutingStatusModel
        {
            get
            {
                // Takes the first non-deleted entry of the children collection in its current
                // order. With no such child the getter returns null and tries again on the next
                // read.
                if (HasChild && _childProductionOrderRowRoutingStatusModel == null)
                    _childProductionOrderRowRoutingStatusModel =
                        new ProductionOrderRowRoutingStatusModel(Entity.ChildrenProductionOrderRowRoutingStatus
                            .Where(x => !x.IsDeleted).First());

                return _childProductionOrderRowRoutingStatusModel;
            }
        }
        
        /// <summary>
        /// Reads the children collection already on the entity, skipping entries flagged IsDeleted.
        /// </summary>
        public bool HasChild => Entity.ChildrenProductionOrderRowRoutingStatus.Where(x => !x.IsDeleted).Any();
        public TimeSpan Duration => Entity.EndTime - Entity.StartTime;
        /// <summary>
        /// Zero when either the set-up start or the run start is missing, otherwise the gap between
        /// them; for example set-up at 08:00 and run at 08:25 gives 25 minutes.
        /// </summary>
        public TimeSpan SetUpTime =>Entity.StartSetUpTime == null
            ? TimeSpan.Zero
            : Entity.StartRunTime == null
                ? TimeSpan.Zero
                : Entity.StartRunTime.Value - Entity.StartSetUpTime.Value;
        /// <summary>
        /// Uses only the Hours and Minutes components of Duration, so 45 minutes gives "45m" and 90
        /// minutes gives "1h 30m", while whole days and seconds are not shown.
        /// </summary>
        public string FormattedDurationString => (Duration.Hours == 0) 
            ? $"{Duration.Minutes}m"
            : $"{Duration.Hours}h {Duration.Minutes}m";
        #endregion
        

        #region constructor

        public ProductionOrderRowRoutingStatusModel()
        {
        }

        /// <summary>
        /// A null entity is replaced by a new empty ProductionOrderRowRoutingStatus, so the base
        /// always receives an entity.
        /// </summary>
        public ProductionOrderRowRoutingStatusModel(ProductionOrderRowRoutingStatus entity = null) : base(
            entity ?? new ProductionOrderRowRoutingStatus())
        {
        }

        #endregion

        #region Database operations

        /// <summary>
        /// Applies each include path in turn, then AsNoTracking returns a detached entity; an id
        /// with no match yields null.
        /// </summary>
        public override ProductionOrderRowRoutingStatus GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<ProductionOrderRowRoutingStatus> result = dbContext.ProductionOrderRowRoutingStatus;

                if (defaultIncludes != null)
                    foreach (string include in defaultIncludes)
                        result = result.Include(include);

                return result.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        public override IEnumerable<ProductionOrderRowRoutingStatus> GetEntities(System.Linq.Expressions.Expression<Func<ProductionOrderRowRoutingStatus, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<ProductionOrderRowRoutingStatus> result = dbContext.ProductionOrderRowRoutingStatus;

                if (defaultIncludes != null)
                    foreach (string include in defaultIncludes)
                        result = result.Include(include);

                // ToList runs the query while the context is still open, because a deferred query
                // enumerated after the using block would need the disposed context.
                return result.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        #endregion

        #region ITECH

        private ITECHinfos _ITECHinfos;

        public ITECHinfos ITECHinfos
        {
            get
            {
                // Queried only while DynaConnect is connected and only for top-level statuses with
                // no father. A built result is cached, but a null result is not, so later reads
                // ask again.
                if (_ITECHinfos == null && DynaConnectivityHelper.IsConnected)
                    if (Entity.FatherProductionOrderRowRoutingStatusId == null)
                        using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                            _ITECHinfos = _getITECHInfos();
                return _ITECHinfos;
            }
           
        }

        private ITECHinfos _getITECHInfos()
        {
            var itechResult = Requests.OrderReturns.Helper.GetITECH_InkStatus(Entity.Id);
            // An empty response yields null rather than an object with status 0.
            if (!itechResult.Any()) return null;

            var ITECHinfos = new ITECHinfos();
            ITECHinfos.Status = 0;

            // The checks run in order and later ones override earlier ones. For example, {1,0}
            // ends at 1, {1,1} at 2 and {1,3} at 3, while only unknown codes such as {5} leave 0.
            if (itechResult.Any(x => x.Status == 1 || x.Status == 0)) ITECHinfos.Status = 1;
            if (itechResult.Any(x => x.Status == 2 || x.Status == 3)) ITECHinfos.Status = 3;
            if (itechResult.All(x => x.Status == 1)) ITECHinfos.Status = 2;
            
            StringBuilder sb = new StringBuilder();
            // One tooltip line per ink, giving its code and a label for its status; codes outside
            // 0 to 3 get a fallback label.
            foreach (GetITECH_InkStatusResult i in itechResult)
            {
                string statusStr = i.Status == 1 ? "Prodotto" : i.Status == 0 ? "Da Produrre" : i.Status == 2 ? "Annullato" : i.Status == 3 ? "ERRORE LETTURA" : "STATO NON RICONOSCIUTO";
                sb.AppendLine($"{i.InkCode}: {statusStr}");
            }

            ITECHinfos.TooltipText = sb.ToString();

            return ITECHinfos;
        }


        #endregion
        

        #region Deleting

        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            return Delete(Entity.Id, dbContext);
        }

        /// <summary>
        /// When no context is supplied, one is created and disposed after saving. A context passed
        /// in is saved but left open for the caller.
        /// </summary>
        public override bool Delete(int id , ErpDatabaseContainer dbContext = null)
        {
            var autoSave = false;
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                autoSave = true;
            }

            // First throws if no row has this id; the row is flagged IsDeleted, not removed.
            ProductionOrderRowRoutingStatus entity = dbContext.ProductionOrderRowRoutingStatus.Where(x => x.Id == id).First();
            entity.IsDeleted = true;
            int affectedRows = dbContext.SaveChanges();

            if (autoSave) dbContext.Dispose();

            // True only when SaveChanges reports exactly one affected row, a count that also
            // includes any other pending changes in a shared context.
            if (affectedRows == 1)
                return true;

            return false;
            
        }

        #endregion
        #region Static methods

        /// <summary>
        /// fatherId is a production order id when isOrderHeader is true and a production order row
        /// id otherwise.
        /// </summary>
        public static IEnumerable<ProductionOrderRowRoutingStatusModel> GetStatusModels(int fatherId, bool isOrderHeader = false)
        {
            int scheduledId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.DrCorrOutputOrderStatus:Scheduled");

            System.Linq.Expressions.Expression<Func<ProductionOrderRowRoutingStatus, bool>> predicate;

            if (isOrderHeader)
            {
                predicate = (x => x.FatherProductionOrderRowRoutingStatusId == null && (x.ProductionOrderRow.ProductionOrderId == fatherId && x.StatusId == scheduledId) && !x.IsDeleted); // order header
            }
            else
            {
                predicate = (x => x.FatherProductionOrderRowRoutingStatusId == null && (x.ProductionOrderRowId == fatherId && x.StatusId == scheduledId) && !x.IsDeleted); // order row
            }

            //get order rows
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // ToList runs the query before the context is disposed. The Select after it is
                // deferred, so each enumeration of the result builds new models over the same
                // loaded entities, ordered by row number and then Sequence.
                return dbContext.ProductionOrderRowRoutingStatus
                    .Include("Machine")
                    .Include("ProductionOrderRow.Product")
                    .Include("ProductionOrderRow.Order")
                    .Include("ChildrenProductionOrderRowRoutingStatus")
                    .Where(predicate)
                    .OrderBy(x => x.ProductionOrderRow.RowNumber)
                    .ThenBy(x => x.Sequence)
                    .ToList()
                    .Select(x => new ProductionOrderRowRoutingStatusModel(x));
            }
        }

        #endregion

    }

    public class ITECHinfos
    {
        public int Status { get; set; }

        public string TooltipText { get; set; }
        
    }
}
