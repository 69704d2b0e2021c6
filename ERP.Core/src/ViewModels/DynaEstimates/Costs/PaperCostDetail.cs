/*
 * Holds the paper figures for one paper type in an estimate cost, with a lookup of the full paper
 * type record.
 */
using System.Data.Entity;
using System.Linq;
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.ViewModels.DynaEstimates.Costs
{
    public class PaperCostDetail
    {
        /// <summary>
        /// Opens a new database context on every read and returns an untracked record, or null when
        /// no paper type has PaperTypeId. Callers that read it repeatedly query the database each
        /// time.
        /// </summary>
        public PaperType PaperType
        {
            get
            {
                using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return context.PaperTypes.Where(x => x.Id == PaperTypeId).AsNoTracking().FirstOrDefault();
                }
            }
        }
        public int PaperTypeId { get; set; }
        public decimal CatalogCost { get; set; }
        public decimal TotalPaperCost { get; set; }
        public decimal Weight { get; set; }

        public PaperCostDetail(int paperTypeId, decimal catalogCost, decimal totalPaperCost, decimal weight)
        {
            PaperTypeId = paperTypeId;
            CatalogCost = catalogCost;
            TotalPaperCost = totalPaperCost;
            Weight = weight;
        }
    }
}
