/*
 * Collects the paper cost details and sheet amounts of a paper cost, one set for each estimate.
 * The constructor walks the estimate models once. When Cost.ShouldCalculate accepts an estimate's
 * marketed flag, the estimate quantity is turned into a net sheet quantity through the BOM
 * components, and PaperTypeCatalogModel.CalulateCost reports each paper cost detail through a
 * callback. Every estimate gets an EstimatePaperCostDetail, even when nothing is calculated. That
 * class computes its sheet amounts on each read, and each read opens its own database context from
 * the selected connection string.
 */
using System.Collections.Generic;
using System.Linq;
using ERP.Core.ViewModels.DynaEstimates.CostsInfos.Base;
using ERP.Core.ViewModels.DynaEstimates.Costs;
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Core.ViewModels.DynaEstimates.CostsInfos;

public class PaperCostInfosViewModel : BaseCostInfosViewModel<PaperCost>
{
    private List<EstimatePaperCostDetail>? _estimatesPaperCostDetails;
    public List<EstimatePaperCostDetail> EstimatesPaperCostDetails => _estimatesPaperCostDetails ??= new List<EstimatePaperCostDetail>();

    public PaperCostInfosViewModel(PaperCost paperCost) : base(paperCost)
    {
        BuildPaperCostDetails();
    }

    public void BuildPaperCostDetails()
    {
        foreach (var estimateModel in Cost.EstimatesBuilder.EstimateModels)
        {
            var estimatePaperCostDetail = new EstimatePaperCostDetail();
            estimatePaperCostDetail.EstimateModel = estimateModel;
            
            var quantity = estimateModel.Entity.Quantity;
            
            // When this check fails, the estimate's detail stays in the list with an empty
            // PaperCostDetails.
            if (Cost.ShouldCalculate(estimateModel.Entity.IsMarketed))
            {
                var netQuantity = BomComponentModel.IterateBomComponentsAndGetQuantities(DbContext, Cost.Bom, quantity);
                
                // The estimate date is passed for both date arguments. The callback may run any
                // number of times, adding one detail per call.
                PaperTypeCatalogModel.CalulateCost(Cost.Bom.BomDetail.ProductionQualityId, netQuantity, Cost.Bom.BomDetail.SheetWidth, Cost.Bom.BomDetail.SheetLength, estimateModel.Entity.CostId, DbContext, estimateModel.Entity.Date, estimateModel.Entity.Date, paperCostDetail =>
                {
                    estimatePaperCostDetail.PaperCostDetails.Add(paperCostDetail);
                });
            }
            
            EstimatesPaperCostDetails.Add(estimatePaperCostDetail);
        }
    }
}

public class EstimatePaperCostDetail
{
    public EstimateModel? EstimateModel { get; set; }
    public decimal NetSheetAmount
    {
        get
        {
            // An estimate without an entity or BOM model counts as zero sheets, and so does a
            // missing estimate.
            if (EstimateModel is not { Entity: not null, BomModel: not null })
                return 0;
            
            using var databaseContext = new ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
            
            // Iterate backwards
            var bomComponents = EstimateModel.BomModel.Entity.BomComponents
                .Where(x => x.BomRoutingId != null && !x.IsDeleted)
                .OrderBy(x => x.BomRouting.Sequence)
                .ToList();
            
            var quantity = EstimateModel.Entity.Quantity;
            
            // Walks only components that have a routing and are not deleted, from the highest
            // routing sequence down to the lowest, and feeds each step's result into the next.
            // With quantity 1000, a last step of 1 in and 4 out gives 250, and an earlier step of
            // 1 in and 1 out keeps 250.
            for (var i = bomComponents.Count - 1; i >= 0; i--)
            {
                var bomComponent = bomComponents.ElementAt(i);
                // First throws when no machine has the routing's machine id.
                var machine = databaseContext.Machines.First(x => x.Id == bomComponent.BomRouting.MachineId);
                
                // A null or zero count is treated as 1, so that step neither divides by zero nor
                // changes the quantity.
                var numberIn = MathExtensions.IsNullOrZero(bomComponent.BomRouting.NumberIn) ? 1 : bomComponent.BomRouting.NumberIn;
                var numberOut = MathExtensions.IsNullOrZero(bomComponent.BomRouting.NumberOut) ? 1 : bomComponent.BomRouting.NumberOut;
                
                var pieces = quantity;
                
                // Rounding up at every step keeps whole sheets. For example, 1001 pieces at 1 in
                // and 4 out become 251.
                var value = decimal.Ceiling(
                    decimal.Divide(
                        pieces * numberIn,
                        numberOut
                    )
                );
                
                quantity = value;
            }
            
            return quantity;
        }
    }
    public decimal GrossSheetAmount
    {
        get
        {
            // The context is disposed when the getter returns, including on the early return.
            using var databaseContext = new ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
            
            if (EstimateModel is not { Entity: not null, BomModel: not null })
                return 0;
            
            var quantity = BomComponentModel.IterateBomComponentsAndGetQuantities(databaseContext, EstimateModel.BomModel.Entity, EstimateModel.Entity.Quantity);
            return quantity;
        }
    }
    public decimal GrossM2Sheets
    {
        get
        {
            using var databaseContext = new ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
            
            if (EstimateModel is not { Entity: not null, BomModel: not null })
                return 0;
            
            var quantity = BomComponentModel.IterateBomComponentsAndGetQuantities(databaseContext, EstimateModel.BomModel.Entity, EstimateModel.Entity.Quantity);
            // Each dimension is divided by 1000. With width 1200 and length 800, one sheet counts
            // as 0.96, and 500 sheets give 480.
            var m2 = quantity * ((decimal)EstimateModel.BomModel.BomDetail.SheetWidth / 1000) * ((decimal)EstimateModel.BomModel.BomDetail.SheetLength / 1000);
            
            return m2;
        }
    }
    
    private List<PaperCostDetail>? _paperCostDetails;
    public List<PaperCostDetail> PaperCostDetails => _paperCostDetails ??= new List<PaperCostDetail>();
}
