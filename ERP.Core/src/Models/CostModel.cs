using System.Collections.Generic;
using System.Linq;
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.Models
{
    /// <summary>
    /// Model of a cost list (A, B, C, D): the price level estimates and catalogues are worked out
    /// at. The lists are rows coded "A" to "D".
    /// </summary>
    public class CostModel : BaseModel<Cost, IGenericTable<ITableField>>
    {
        public CostModel() : base() { }

        public CostModel(Cost entity) : base(entity ?? new Cost()) { }

        public CostModel(int id, ErpDatabaseContainer dbContext) : base(id, dbContext) { }

        public CostModel(int id, ErpDatabaseContainer dbContext, List<string> includes) : base(id, dbContext, includes) { }

        public static int CostAId => CostId("A");

        public static int CostBId => CostId("B");

        public static int CostCId => CostId("C");

        public static int CostDId => CostId("D");

        /// <summary>
        /// The id of the live cost list with the code; 0 when there is none.
        /// </summary>
        public static int CostId(string code)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                return dbContext.Costs.Where(x => x.Code == code && !x.IsDeleted).Select(x => x.Id).FirstOrDefault();
            }
        }
    }
}
