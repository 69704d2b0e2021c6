using System.Collections.Generic;
using System.Linq;
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.Models
{
    /// <summary>
    /// Model of a BOM status: what a BOM in that status may do (open estimates, create quotes,
    /// create production orders) and the colour it is shown with.
    /// </summary>
    public class BomStatusModel : BaseModel<BomStatus, IGenericTable<ITableField>>
    {
        /// <summary>
        /// The colour a new status starts with (white).
        /// </summary>
        public static string DefaultColor => "#FFFFFF";

        public string Color
        {
            get => Entity.Color;
            set
            {
                Entity.Color = value;
                NotifyPropertyChanged(nameof(Color));
            }
        }

        public BomStatusModel() : base() { }

        public BomStatusModel(BomStatus entity) : base(entity ?? new BomStatus()) { }

        public BomStatusModel(int id, ErpDatabaseContainer dbContext) : base(id, dbContext) { }

        public BomStatusModel(int id, ErpDatabaseContainer dbContext, List<string> includes) : base(id, dbContext, includes) { }

        /// <summary>
        /// Whether BOMs in the status may be put on a production order; false for an unknown id.
        /// </summary>
        public static bool CanCreateOrder(int bomStatusId) => Read(bomStatusId, x => x.CanCreateProductionOrder);

        /// <summary>
        /// Whether a quote may be made from BOMs in the status; false for an unknown id.
        /// </summary>
        public static bool CanCreateQuote(int bomStatusId) => Read(bomStatusId, x => x.CanCreateQuote);

        /// <summary>
        /// Whether estimates may be opened on BOMs in the status; false for an unknown id.
        /// </summary>
        public static bool CanOpenEstimate(int bomStatusId) => Read(bomStatusId, x => x.CanOpenEstimate);

        /// <summary>
        /// The status of a BOM still being estimated: the first live status that opens estimates
        /// and does not allow production orders (0 when none is set up).
        /// </summary>
        public static int GetEstimateStatusId()
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                return dbContext.BomStatus.Where(x => !x.IsDeleted && x.CanOpenEstimate && !x.CanCreateProductionOrder)
                    .OrderBy(x => x.Id).Select(x => x.Id).FirstOrDefault();
            }
        }

        /// <summary>
        /// The status a BOM moves to when it is released for production: the first live status
        /// that allows production orders (0 when none is set up).
        /// </summary>
        public static int GetFirstProductionOrderStatusId()
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                return dbContext.BomStatus.Where(x => !x.IsDeleted && x.CanCreateProductionOrder)
                    .OrderBy(x => x.Id).Select(x => x.Id).FirstOrDefault();
            }
        }

        private static bool Read(int bomStatusId, System.Linq.Expressions.Expression<System.Func<BomStatus, bool>> flag)
        {
            if (bomStatusId == 0)
                return false;
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                return dbContext.BomStatus.Where(x => x.Id == bomStatusId).Select(flag).FirstOrDefault();
            }
        }

        public override bool Validate()
        {
            if (Validator == null)
                Validator = new BomStatusValidator();
            return base.Validate();
        }
    }
}
