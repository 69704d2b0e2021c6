/*
 * For each estimate from the builder, walks the BOM's subcontracted components and records one
 * cost item for each component that has a product, holding its machine, subcontractor work row,
 * required quantity and catalog price. The constructor runs the build once, and the list is never
 * cleared, so calling BuildSubcontractorCosts again appends a second set of entries.
 * EstimateSubcontractorWorkCost groups the items of one estimate, kept in builder order, and
 * SubcontractorWorkCostItem holds a single priced step.
 */
using System.Collections.Generic;
using System.Linq;
using ERP.Core.ViewModels.DynaEstimates.CostsInfos.Base;
using ERP.Core.ViewModels.DynaEstimates.Costs;
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain.Helpers;
using CatalogHelpers = ERP.Domain.Helpers.CatalogHelpers;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Core.ViewModels.DynaEstimates.CostsInfos;

public class SubcontractorWorkCostInfosViewModel : BaseCostInfosViewModel<SubcontractorWorkCost>
{
    private List<EstimateSubcontractorWorkCost>? _estimateSubcontractorWorkCosts;
    /// <summary>
    /// Created on first read, so it is never null even before the build adds anything.
    /// </summary>
    public List<EstimateSubcontractorWorkCost> EstimateSubcontractorWorkCosts => _estimateSubcontractorWorkCosts ??= new List<EstimateSubcontractorWorkCost>();

    public SubcontractorWorkCostInfosViewModel(SubcontractorWorkCost subcontractorWorkCost) : base(subcontractorWorkCost)
    {
        BuildSubcontractorCosts();
    }

    public void BuildSubcontractorCosts()
    {
        foreach (var estimateModel in Cost.EstimatesBuilder.EstimateModels)
        {
            // Every estimate gets an entry, even when no component qualifies, which keeps the
            // entries aligned with the estimates.
            var estimateSubcontractorWorkCost = new EstimateSubcontractorWorkCost
            {
                EstimateModel = estimateModel,
            };
            
            // The callback runs once per subcontracted BOM component, with the quantity needed at
            // that step.
            BomComponentModel.IterateBomSubcontractorWorks(DbContext, Cost.Bom, estimateModel.Entity.Quantity, (bomComponent, quantity) =>
            {
                // GetValueOrDefault turns a null product id into 0, so components with no product
                // or product id 0 add no item.
                if (MathExtensions.IsNullOrZero(bomComponent.ProductId.GetValueOrDefault()))
                    return;
                
                // Each First throws when the product, machine or subcontractor work row is
                // missing.
                var product = DbContext.Products.AsNoTracking().First(x => x.Id == bomComponent.ProductId);
                var machine = DbContext.Machines.AsNoTracking().First(x => x.Id == bomComponent.BomRouting.MachineId);
                var subcontractorWork = DbContext.SubcontractorWorks.Include("Supplier").AsNoTracking().First(x => x.Id == bomComponent.BomRouting.SubcontractorWorkId);
                
                // The supplier of the work row selects the purchase catalog; a null supplier id is
                // sent to the lookup as 0.
                var catalogCostSupplierId = subcontractorWork.SupplierId;
                var catalogCostPlantId = subcontractorWork.PlantId;
                
                // ProductId is known to be set here, since components without one are skipped
                // above.
                if (!MathExtensions.IsNullOrZero(bomComponent.ProductId.Value))
                {
                    // The price is taken at today's date, not the estimate's date, and uses the
                    // BOM's finished product id.
                    var costPrice = CatalogHelpers.PurchaseCatalogRowHelper.GetCatalogPrice(System.DateTime.Now.Date, System.DateTime.Now.Date, catalogCostSupplierId.GetValueOrDefault(0), bomComponent.BomRouting.SubcontractorWorkId.GetValueOrDefault(0), Cost.Bom.ProductId, quantity, 0);
                    
                    // A null catalog result is still added, so the item is listed even without a
                    // price.
                    estimateSubcontractorWorkCost.SubcontractorWorkCosts.Add(new SubcontractorWorkCostItem(machine, subcontractorWork, quantity, costPrice, product));
                }
            });
            
            EstimateSubcontractorWorkCosts.Add(estimateSubcontractorWorkCost);
        }
    }
}

/// <summary>
/// Cost items for one estimate, in the order the BOM walk reports its subcontracted components.
/// </summary>
public class EstimateSubcontractorWorkCost
{
    public EstimateModel EstimateModel { get; set; }
    private List<SubcontractorWorkCostItem>? _subcontractorWorkCosts;
    public List<SubcontractorWorkCostItem> SubcontractorWorkCosts => _subcontractorWorkCosts ??= new List<SubcontractorWorkCostItem>();
}

/// <summary>
/// One subcontracted step of an estimate; the constructor sets every value and the class has no
/// logic of its own.
/// </summary>
public class SubcontractorWorkCostItem
{
    public Product Product { get; set; }
    public Machine Machine { get; set; }
    public SubcontractorWork SubcontractorWork { get; set; }
    public decimal Quantity { get; set; }
    /// <summary>
    /// Null when the catalog lookup finds no price; the item is still kept in the list.
    /// </summary>
    public CatalogHelpers.PurchaseCatalogResult? PurchaseCatalogRow { get; set; }
    
    public SubcontractorWorkCostItem(
        Machine machine,
        SubcontractorWork subcontractorWork,
        decimal quantity,
        CatalogHelpers.PurchaseCatalogResult? purchaseCatalogRow,
        Product product)
    {
        Machine = machine;
        SubcontractorWork = subcontractorWork;
        Quantity = quantity;
        PurchaseCatalogRow = purchaseCatalogRow;
        Product = product;
    }
}
