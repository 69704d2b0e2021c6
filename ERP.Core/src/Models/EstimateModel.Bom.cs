/*
 * Adds to EstimateModel a lazily loaded model of the estimate's BOM.
 */
using System.Data.Entity;
using System.Linq;
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.Models
{
    public partial class EstimateModel
    {
        private BomModel _bomModel;

        /// <summary>
        /// The model of the estimate's BOM, with its detail and components (routings with their
        /// materials), read once.
        /// </summary>
        public BomModel BomModel
        {
            get
            {
                // Queries only while nothing is cached. With no BomId the property returns null at
                // once. When the BOM is not found nothing is cached, so each later access queries
                // again. Once a BOM is cached, a later change of BomId does not reload it.
                if (_bomModel == null && Entity.BomId != null)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Read untracked through a context that is disposed right after, so the
                        // loaded BOM graph is detached from any context.
                        var bom = dbContext.Boms
                            .Include("BomDetail")
                            .Include("BomComponents.Product")
                            .Include("BomComponents.BomRouting.BomRoutingMaterials")
                            .Where(x => x.Id == Entity.BomId)
                            .AsNoTracking()
                            .FirstOrDefault();
                        _bomModel = bom != null ? new BomModel(bom) : null;
                    }
                }

                return _bomModel;
            }
        }
    }
}
