using ERP.Database;
using ERP.Domain;
using System.Linq;

namespace ERP.Core.Models
{
    public partial class BomRoutingMaterialModel
    {
        /// <summary>
        /// The coverage from the covered area (cm²) over the sheet's or the piece's area: sizes are
        /// millimetres, so width by length over 100 gives cm². Nothing changes without an area.
        /// </summary>
        public void CalculateCoverage(BomModel bomModel)
        {
            if (bomModel == null)
            {
                return;
            }

            if (Entity.SheetCoverageCmq.HasValue)
            {
                decimal sheetCmq = (decimal)bomModel.SheetWidth * bomModel.SheetLength / 100;
                if (sheetCmq != 0)
                {
                    Entity.Coverage = Entity.SheetCoverageCmq.Value / sheetCmq;
                }
            }
            else if (Entity.PieceCoverageCmq.HasValue)
            {
                decimal pieceCmq = (decimal)bomModel.PieceWidth * bomModel.PieceLength / 100;
                if (pieceCmq != 0)
                {
                    Entity.Coverage = Entity.PieceCoverageCmq.Value / pieceCmq;
                }
            }

            NotifyPropertyChanged(nameof(Entity.Coverage));
        }

        /// <summary>
        /// Where the material's cliché is kept: the deposit location of its product (code and
        /// description); null when it has none.
        /// </summary>
        public string ClicheDepositLocationName
        {
            get
            {
                if (Entity.ProductId == 0)
                    return null;
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var location = dbContext.Products.Where(x => x.Id == Entity.ProductId && x.DepositLocationId != null)
                        .Select(x => new { x.DepositLocation.Code, x.DepositLocation.Description }).FirstOrDefault();
                    return location == null ? null : $"{location.Code} - {location.Description}";
                }
            }
        }
    }
}
