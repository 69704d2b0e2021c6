using System.Collections.Generic;
using System.Linq;
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.Models
{
    /// <summary>
    /// Model of a line of an estimate structure: a cost (or a group of costs) in the tree an
    /// estimate is worked out by.
    /// </summary>
    public class EstimateStructureDetailModel : BaseModel<EstimateStructureDetail, IGenericTable<ITableField>>
    {
        public EstimateStructureDetailModel() : base() { }

        public EstimateStructureDetailModel(EstimateStructureDetail entity) : base(entity ?? new EstimateStructureDetail()) { }

        public EstimateStructureDetailModel(int id, ErpDatabaseContainer dbContext) : base(id, dbContext) { }

        public EstimateStructureDetailModel(int id, ErpDatabaseContainer dbContext, List<string> includes) : base(id, dbContext, includes) { }

        /// <summary>
        /// The paths lines load with: their cost and their dynamic type.
        /// </summary>
        public static List<string> DefaultIncludes => new List<string>
        {
            nameof(EstimateStructureDetail.Cost),
            nameof(EstimateStructureDetail.DynamicTypeIdComboBoxItem),
        };

        /// <summary>
        /// The live lines directly under this one, in sequence (from the loaded structure, else
        /// read).
        /// </summary>
        public List<EstimateStructureDetail> ChildrenEstimateStructureDetails
        {
            get
            {
                if (Entity.Id == 0)
                    return new List<EstimateStructureDetail>();
                IEnumerable<EstimateStructureDetail> details = Entity.EstimateStructure?.EstimateStructureDetails;
                if (details == null || !details.Any())
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        details = dbContext.EstimateStructureDetails.Where(x => x.FatherEstimateStructureDetailId == Entity.Id).ToList();
                    }
                }
                return details.Where(x => !x.IsDeleted && x.FatherEstimateStructureDetailId == Entity.Id).OrderBy(x => x.Sequence).ToList();
            }
        }
    }
}
