namespace ERP.Core.ViewModels.Finals.Builder
{
    using System.Collections.Generic;
    using System.Data.Entity;
    using System.Linq;

    using ERP.Core.Models;
    using ERP.Core.ViewModels.Base;
    using ERP.Core.ViewModels.DynaEstimates.Builder;
    using ERP.Database;
    using ERP.Domain.Estimates;

    /// <summary>
    /// Builds the final costs, on the structure of the estimate they rest on: those of a production
    /// order row (from its estimate, the quantity produced and its sales price), or those of an
    /// outbound line (from the finals of the production rows whose pallets it ships).
    /// </summary>
    public class FinalsBuilder : BaseViewModel
    {
        private EstimateModel _estimateModel;
        private EstimatesBuilder _estimatesBuilder;
        private List<FinalModel> _productionFinalModels;

        public FinalsBuilder(int? productionOrderRowId, int? productTransactionRowId = null) : base(true)
        {
            ProductionOrderRowId = productionOrderRowId;
            ProductTransactionRowId = productTransactionRowId;
        }

        public int? ProductionOrderRowId { get; }

        public int? ProductTransactionRowId { get; }

        /// <summary>
        /// The customer of the final; 0 takes that of the order.
        /// </summary>
        public int CustomerId { get; set; }

        public FinalModel FinalModel { get; private set; }

        /// <summary>
        /// The estimate of the production order row, or that of the sales order row the outbound
        /// line delivers.
        /// </summary>
        public EstimateModel EstimateModel
        {
            get
            {
                if (_estimateModel == null)
                {
                    var estimateId = ProductionOrderRowId.HasValue
                        ? DbContext.ProductionOrderRows.Where(x => x.Id == ProductionOrderRowId.Value).Select(x => x.EstimateId).FirstOrDefault()
                        : DbContext.ProductTransactionRows.Where(x => x.Id == ProductTransactionRowId).Select(x => x.Delivery.SalesOrderRow.EstimateId).FirstOrDefault();
                    var includes = new List<string> { nameof(Estimate.EstimateDetails), $"{nameof(Estimate.EstimateDetails)}.{nameof(EstimateDetail.EstimateStructureDetail)}" };
                    _estimateModel = new EstimateModel(estimateId.GetValueOrDefault(), DbContext, includes);
                }

                return _estimateModel;
            }
        }

        /// <summary>
        /// The rows of the estimate's structure, flattened as the estimates builder shows them.
        /// </summary>
        public List<DynaEstimateStructureDetailModel> PlainEstimateStructureDetailModels
        {
            get
            {
                if (_estimatesBuilder == null)
                {
                    IQueryable<Bom> boms = DbContext.Boms;
                    foreach (var include in EstimateHelper.DefaultIncludes ?? new List<string>())
                    {
                        boms = boms.Include(include);
                    }

                    var bomId = EstimateModel.Entity.BomId;
                    _estimatesBuilder = new EstimatesBuilder(boms.FirstOrDefault(x => x.Id == bomId))
                    {
                        EstimateStructureId = EstimateModel.Entity.EstimateDetails.Where(x => !x.IsDeleted && x.EstimateStructureDetail != null)
                            .Select(x => x.EstimateStructureDetail.EstimateStructureId).FirstOrDefault()
                    };
                }

                return _estimatesBuilder.PlainEstimateStructureDetailModels;
            }
        }

        /// <summary>
        /// The finals of the production order rows whose pallets the outbound line ships.
        /// </summary>
        public List<FinalModel> ProductionFinalModels
        {
            get
            {
                if (_productionFinalModels == null)
                {
                    var productionOrderRowIds = DbContext.ProductTransactionRowPallets
                        .Where(x => x.ProductTransactionRowId == ProductTransactionRowId && !x.IsDeleted)
                        .Select(x => x.Pallet.ProductionOrderRowId).Distinct().ToList();
                    _productionFinalModels = DbContext.Finals.Include(nameof(Final.FinalDetails))
                        .Where(x => !x.IsDeleted && x.ProductionOrderRowId != null && productionOrderRowIds.Contains(x.ProductionOrderRowId))
                        .ToList().Select(x => new FinalModel(x)).ToList();
                }

                return _productionFinalModels;
            }
            set => _productionFinalModels = value;
        }

        /// <summary>
        /// The final of the production order row, for the quantity it produced.
        /// </summary>
        public void CreateProductionFinal()
        {
            var productionOrderRow = DbContext.ProductionOrderRows.Include(nameof(ProductionOrderRow.Order)).First(x => x.Id == ProductionOrderRowId.Value);
            FinalModel = new FinalModel(new Final
            {
                CustomerId = CustomerId != 0 ? CustomerId : productionOrderRow.Order.CustomerId,
                ProductionOrderRowId = productionOrderRow.Id,
                Quantity = productionOrderRow.ProducedQuantity
            });
            FinalModel.CreateProductionFinalDetails(EstimateModel, productionOrderRow.Id, PlainEstimateStructureDetailModels);
        }

        /// <summary>
        /// The final of the outbound line, for the quantity it ships.
        /// </summary>
        public void CreateSalesFinal()
        {
            var productTransactionRow = DbContext.ProductTransactionRows.First(x => x.Id == ProductTransactionRowId.Value);
            var customerId = CustomerId != 0 ? CustomerId
                : DbContext.ProductTransactionRows.Where(x => x.Id == productTransactionRow.Id).Select(x => x.Delivery.SalesOrderRow.Order.CustomerId).FirstOrDefault();
            FinalModel = new FinalModel(new Final
            {
                CustomerId = customerId,
                ProductTransactionRowId = productTransactionRow.Id,
                Quantity = productTransactionRow.MainQuantity
            });
            FinalModel.CreateSalesFinalDetails(ProductionFinalModels, productTransactionRow.Id, PlainEstimateStructureDetailModels);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _estimatesBuilder?.Dispose();
                _estimatesBuilder = null;
            }

            base.Dispose(disposing);
        }
    }
}
