/*
 * Collects the bills of materials and orders linked to one product. The constructor calls
 * BuildList, which finds each Bom that uses the product as a non-deleted component or as a
 * non-deleted routing material. It then takes those Boms' own product ids and loads every Bom for
 * those products. It also loads every non-deleted order that has non-deleted production or sales
 * order rows for those products. Two commands open the chosen Bom or order, and the validation
 * tick refreshes whether they are enabled.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.ViewModels.BomsViews;
using ERP.Core.ViewModels.Base;
using ERP.Database;

using ERP.Domain.Utilities.MathExtensions;
using LinqKit;
using System.Data.Entity;
using System.Linq.Expressions;

namespace ERP.Core.ViewModels.PurchaseRequestsView;

public class PurchaseRequestsViewProductLinksViewModel : BaseViewModel
{
    private List<BomModel> _bomsList;
    private List<OrderModel> _ordersList;
    private DelegateCommand _viewBomCommand;
    private DelegateCommand _viewOrderCommand;

    public int ProductId { get; set; }

    public List<BomModel> BomsList
    {
        get
        {
            _bomsList ??= [];

            return _bomsList;
        }
    }

    public List<OrderModel> OrdersList
    {
        get
        {
            _ordersList ??= [];

            return _ordersList;
        }
    }

    public DelegateCommand ViewBomCommand
    {
        get
        {
            _viewBomCommand ??= new DelegateCommand((param) => ViewBom((int?)param), (param) => CanViewBom((int?)param));

            return _viewBomCommand;
        }
    }

    public DelegateCommand ViewOrderCommand
    {
        get
        {
            _viewOrderCommand ??= new DelegateCommand((param) => ViewOrder((int?)param), (param) => CanViewOrder((int?)param));

            return _viewOrderCommand;
        }
    }

    /// <summary>
    /// Enabled only for an id that is not null and not zero: null gives false, 0 gives false, and 5
    /// gives true.
    /// </summary>
    public bool CanViewBom(int? id)
    {
        return id.HasValue && !id.IsNullOrZero();
    }

    public void ViewBom(int? id)
    {
        // The cast to int relies on CanViewBom having rejected null.
        BomsViewListViewModel.OpenEditWindow((int)id, null, null);
    }

    public bool CanViewOrder(int? param)
    {
        return param.HasValue && !param.IsNullOrZero();
    }

    public void ViewOrder(int? param)
    {
        Order order = DbContext.Orders
            .Where(x => x.Id == param)
            .FirstOrDefault();

        // If no order has this id, the command returns without opening any window.
        if (order is null)
            return;

        OrderRowsViews.OrderRowsViewListViewModel.OpenEditWindow(order.Id, null, null);
    }

    public PurchaseRequestsViewProductLinksViewModel(int productId) : base(true)
    {
        ProductId = productId;
        BuildList();
    }

    public override Task OnValidationTickElapsed()
    {
        // Raising CanExecuteChanged on every tick makes bound controls call CanViewBom and
        // CanViewOrder again.
        ViewBomCommand.RaiseCanExecuteChanged();
        ViewOrderCommand.RaiseCanExecuteChanged();

        return base.OnValidationTickElapsed();
    }

    public void BuildList()
    {
        // Each list is cleared before it is refilled, so calling BuildList again replaces its
        // entries instead of duplicating them.
        BomsList.Clear();
        BomsList.AddRange(_buildBomsList());

        OrdersList.Clear();
        OrdersList.AddRange(_buildOrdersList());
    }

    private List<int> _getBomProductIds()
    {
        Expression<Func<Bom, bool>> productIdExpr = (Bom bom) => bom.BomComponents.Any(bomComponent => bomComponent.ProductId == ProductId && !bomComponent.IsDeleted);
        Expression<Func<Bom, bool>> productIdExpr2 = (Bom bom) => bom.BomComponents.Where(bomComponent => bomComponent.BomRoutingId != null && !bomComponent.IsDeleted)
            .Any(bomComponent => bomComponent.BomRouting.BomRoutingMaterials.Any(bomRoutingMaterial => bomRoutingMaterial.ProductId == ProductId && !bomRoutingMaterial.IsDeleted));

        // LinqKit's Or joins the two conditions, so a Bom matches through either one. The query
        // selects the Bom's own ProductId, which is the product built from the component, and
        // removes duplicates.
        return DbContext.Boms
            .Where(productIdExpr.Or(productIdExpr2))
            .Select(x => x.ProductId)
            .Distinct()
            .ToList();
    }

    private IEnumerable<BomModel> _buildBomsList()
    {
        List<int> productIds = _getBomProductIds();

        // Returns every Bom of those products, not only the Boms that contain the component.
        // ToList runs the query with Product and Customer included, and the BomModel objects are
        // then built in memory.
        return DbContext.Boms
            .Where(bom => productIds.Contains(bom.ProductId))
            .Include("Product")
            .Include("Customer")
            .ToList()
            .Select(x => new BomModel(x));
    }

    private IEnumerable<OrderModel> _buildOrdersList()
    {
        // Calls _getBomProductIds again, so BuildList runs the Bom query a second time.
        List<int> productIds = _getBomProductIds();
        List<int> productionOrderIds = DbContext.ProductionOrderRows
            .Where(productionOrderRow => productIds.Contains(productionOrderRow.ProductId) && !productionOrderRow.IsDeleted)
            .Select(x => x.ProductionOrderId)
            .ToList();
        List<int> salesOrderIds = DbContext.SalesOrderRows
            .Where(salesOrderRow => productIds.Contains(salesOrderRow.ProductId) && !salesOrderRow.IsDeleted)
            .Select(x => x.SalesOrderId)
            .ToList();

        // Both id lists are matched against the same Order.Id, and deleted orders are excluded.
        return DbContext.Orders
            .Where(order => (productionOrderIds.Contains(order.Id) || salesOrderIds.Contains(order.Id)) && !order.IsDeleted)
            .ToList()
            .Select(x => new OrderModel(x));
    }
}
