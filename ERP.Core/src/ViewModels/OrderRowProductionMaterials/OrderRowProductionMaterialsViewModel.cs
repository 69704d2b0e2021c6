/*
 * Gathers the materials of a production order row or a sales order row for display, in two lists.
 * The first list is built from the bill of materials. The second holds other products found in
 * stock transactions, reservations, purchase orders or, for one customized build, routing
 * materials. Either constructor sets the row models and then runs BuilOrderRowMaterials, which
 * queries the base DbContext and fills both lists; when the user has product groups, every
 * component, transaction, reservation and purchase-order query is limited to them. The Order and
 * CustomerReferenceString properties query a fresh database context on every read, and the undock
 * command opens the selected material's documents in a separate window.
 */
using ERP.Core.Components;
using ERP.Core.Helpers;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.OrderRowProductionMaterials;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.ComboBoxItems;
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Entity;
using System.Linq;
using System.Windows;
using Child = ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows.Child;

namespace ERP.Core.ViewModels.OrderRowProductionMaterials;
public class OrderRowProductionMaterialsViewModel : BaseViewModel
{
    #region Private fields
    /// <summary>
    /// At least one of the two row models must be set before BuilOrderRowMaterials runs, because
    /// the finished product id is read from one of them.
    /// </summary>
    private ProductionOrderRowModel _productionOrderRowModel;
    private SalesOrderRowModel _salesOrderRowModel;
    private List<OrderRowProductionMaterial> _orderRowProductionMaterials;
    /// <summary>
    /// Holds products found outside the BOM-derived list; BuilOrderRowMaterials adds only products
    /// that are not already in OrderRowProductionMaterials.
    /// </summary>
    private List<OrderRowProductionMaterial> _orderRowProductionDistinctedMaterials;
    private OrderRowProductionMaterial _selectedOrderMaterial;
    private OrderRowProductionMaterial _selectedDistinctedOrderMaterial;
    /// <summary>
    /// The row the undock command acts on. SelectedOrderMaterial and
    /// SelectedDistinctedOrderMaterial are not read anywhere in this class.
    /// </summary>
    private OrderRowProductionMaterial _selectedItem;
    private DelegateCommand _undockDocuments;
    #endregion Private fields

    #region Public properties
    public ProductionOrderRowModel ProductionOrderRowModel
    {
        get => _productionOrderRowModel;
        set
        {
            _productionOrderRowModel = value;
            NotifyPropertyChanged(nameof(ProductionOrderRowModel));
        }
    }

    public SalesOrderRowModel SalesOrderRowModel
    {
        get => _salesOrderRowModel;
        set
        {
            _salesOrderRowModel = value;
            NotifyPropertyChanged(nameof(SalesOrderRowModel));
        }
    }

    /// <summary>
    /// These flags decide which row drives the queries in Order and BuilOrderRowMaterials.
    /// </summary>
    public bool HasProductionOrderRow => ProductionOrderRowModel is not null;

    public bool HasSalesOrderRow => SalesOrderRowModel is not null;

    public List<OrderRowProductionMaterial> OrderRowProductionMaterials
    {
        get
        {
            // Creates an empty list on first read, so BuilOrderRowMaterials can call Add without a
            // null check; a null assigned through the setter is replaced by an empty list on the
            // next read.
            if (_orderRowProductionMaterials is null)
                _orderRowProductionMaterials = [];

            return _orderRowProductionMaterials;
        }
        set
        {
            _orderRowProductionMaterials = value;
            NotifyPropertyChanged(nameof(OrderRowProductionMaterials));
        }
    }

    public List<OrderRowProductionMaterial> OrderRowProductionDistinctedMaterials
    {
        get
        {
            if (_orderRowProductionDistinctedMaterials is null)
                _orderRowProductionDistinctedMaterials = [];

            return _orderRowProductionDistinctedMaterials;
        }
        set
        {
            _orderRowProductionDistinctedMaterials = value;
            NotifyPropertyChanged(nameof(OrderRowProductionDistinctedMaterials));
        }
    }

    public OrderRowProductionMaterial SelectedOrderMaterial
    {
        get => _selectedOrderMaterial;
        set
        {
            _selectedOrderMaterial = value;
            NotifyPropertyChanged(nameof(SelectedOrderMaterial));
        }
    }

    public OrderRowProductionMaterial SelectedDistinctedOrderMaterial
    {
        get => _selectedDistinctedOrderMaterial;
        set
        {
            _selectedDistinctedOrderMaterial = value;
            NotifyPropertyChanged(nameof(SelectedDistinctedOrderMaterial));
        }
    }

    public OrderRowProductionMaterial SelectedItem
    {
        get => _selectedItem;
        set
        {
            _selectedItem = value;
            NotifyPropertyChanged(nameof(SelectedItem));
        }
    }

    /// <summary>
    /// Each read opens its own database context and runs up to three queries, so every binding or
    /// call repeats them.
    /// </summary>
    public Order Order
    {
        get
        {
            using var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
            int orderId = 0;

            if (HasProductionOrderRow)
                orderId = dbContext.ProductionOrderRows.Where(x => x.Id == ProductionOrderRowModel.Entity.Id).Select(x => x.ProductionOrderId).First();

            // When both rows are set, the sales row's order id wins because it is assigned second;
            // when neither is set, the lookup uses id 0.
            if (HasSalesOrderRow)
                orderId = dbContext.SalesOrderRows.Where(x => x.Id == SalesOrderRowModel.Entity.Id).Select(x => x.SalesOrderId).First();

            // Customer is loaded eagerly here because this context is disposed as soon as the
            // getter returns.
            return dbContext.Orders.Where(x => x.Id == orderId).Include("Customer").First();
        }
    }

    public string CustomerReferenceString
    {
        get
        {
            // Builds a disposable OrderModel around a freshly queried Order on every read and
            // disposes it once the string has been taken.
            using var model = new OrderModel(Order);
            return model.CustomerReferenceString;
        }
    }

    public DelegateCommand UndockDocuments
    {
        get
        {
            // Created once, on first read. The setter discards assigned values, and the command
            // ignores its parameter and acts on SelectedItem instead.
            _undockDocuments ??= new DelegateCommand(
               new Action<object>(_ =>
               {
                   UndockDocumentsList(SelectedItem);
               }));

            return _undockDocuments;
        }
        set { }
    }
    #endregion Public properties

    #region Constructors
    /// <summary>
    /// Loads each row model by id through the base DbContext with the Order navigation included; an
    /// id that is not passed leaves that model null.
    /// </summary>
    public OrderRowProductionMaterialsViewModel(int? productionOrderRowId = null, int? salesOrderRowId = null)
        : base(true)
    {
        if (productionOrderRowId.HasValue)
            ProductionOrderRowModel = new ProductionOrderRowModel(productionOrderRowId.Value, DbContext, ["Order"]);

        if (salesOrderRowId.HasValue)
            SalesOrderRowModel = new SalesOrderRowModel(salesOrderRowId.Value, DbContext, ["Order"]);

        BuilOrderRowMaterials();
    }

    /// <summary>
    /// Uses the given models as they are; either one may be null, but the finished product must be
    /// readable from one of them.
    /// </summary>
    public OrderRowProductionMaterialsViewModel(ProductionOrderRowModel productionOrderRowModel, SalesOrderRowModel salesOrderRowModel)
        : base(true)
    {
        ProductionOrderRowModel = productionOrderRowModel;
        SalesOrderRowModel = salesOrderRowModel;

        BuilOrderRowMaterials();
    }
    #endregion Constructors

    #region Public methods
    /// <summary>
    /// Appends to both lists without clearing them first, so running it again adds to what earlier
    /// calls produced.
    /// </summary>
    public void BuilOrderRowMaterials()
    {
        // An empty list means no restriction, because every group filter below evaluates to true
        // when the list has no items.
        List<int> userProductGroups = AuthenticationHelper.GetUserProductGroups();
        // The production row takes precedence over the sales row when both are set.
        int finiteProductId = HasProductionOrderRow ? ProductionOrderRowModel.Entity.ProductId : SalesOrderRowModel.Entity.ProductId;

        // Takes the first non-deleted component of the finished product's BOM that is not tied to
        // a routing phase; FirstOrDefault yields null when none matches, and the production branch
        // treats null like zero and skips it.
        int? finiteProductBomComponentId = DbContext.BomComponents
                       .Where(x => x.Bom.ProductId == finiteProductId && !x.IsDeleted && x.BomRoutingId == null)
                       .Where(x => userProductGroups.Any() ? userProductGroups.Contains(x.Product.ProductGroupId) : true)
                       .Select(x => x.ProductId).FirstOrDefault();

        // Only a production row gets the BOM header component and the phase components; a sales
        // row on its own gets just the finished product.
        if (HasProductionOrderRow)
        {
            // Aggiunta in testata di documento il prodotto finito se si tratta di piano di produzione
            if (!finiteProductBomComponentId.IsNullOrZero())
                OrderRowProductionMaterials.Add(new OrderRowProductionMaterial(finiteProductBomComponentId.Value, ProductionOrderRowModel?.Entity.Id, SalesOrderRowModel?.Entity.Id));

            // Aggiunta dei prodotti presenti nelle distinte delle fasi di produzione
            var montingMaterialsProductIds = DbContext.BomComponents
                                                         .Where(x => x.BomRoutingId != null && x.Bom.ProductId == finiteProductId && !x.IsDeleted)
                                                         .Where(x => userProductGroups.Any() ? userProductGroups.Contains(x.Product.ProductGroupId) : true)
                                                         .OrderBy(x => x.BomRouting.Sequence)
                                                         .Select(x => x.ProductId.Value).ToList();

            // Skips ids already present, so a component used in several phases appears once. For
            // example, header component 5 and phase components 5, 7, 5 in sequence order produce
            // the list 5, 7.
            foreach (var productId in montingMaterialsProductIds)
                if (!OrderRowProductionMaterials.Any(x => x.ProductId == productId))
                    OrderRowProductionMaterials.Add(new OrderRowProductionMaterial(productId, ProductionOrderRowModel?.Entity.Id, SalesOrderRowModel?.Entity.Id));
        }
        else // Se si tratta di rigo di ordine aggiungo soltanto il prodotto finito
            OrderRowProductionMaterials.Add(new OrderRowProductionMaterial(finiteProductId, ProductionOrderRowModel?.Entity.Id, SalesOrderRowModel?.Entity.Id));

        // La lista dei prodotti da presentare in tabella viene definita dai movimenti di carico/scarico e dalle impegnata e ancora presenti dopo un'eventuale cancellazione.
        List<int> productsIdsFromTransactions = [];
        // With a sales row, transaction rows match either the production row, whose id is taken as
        // 0 when it is absent, or a delivery tied to the sales row. Without a sales row, only the
        // production row is matched.
        if (SalesOrderRowModel is not null)
        {
            int productionOrderRowId = ProductionOrderRowModel?.Entity.Id ?? 0;
            productsIdsFromTransactions = [.. DbContext.ProductTransactionRows
                .Where(x => !x.IsDeleted && (x.ProductionOrderRowId == productionOrderRowId || x.Delivery.SalesOrderRowId == SalesOrderRowModel.Entity.Id))
                .Where(x => userProductGroups.Any() ? userProductGroups.Contains(x.Product.ProductGroupId) : true)
                .Select(x => x.ProductId).Distinct()];
        }
        else
            productsIdsFromTransactions = [.. DbContext.ProductTransactionRows
                .Where(x => !x.IsDeleted && x.ProductionOrderRowId == ProductionOrderRowModel.Entity.Id)
                .Where(x => userProductGroups.Any() ? userProductGroups.Contains(x.Product.ProductGroupId) : true)
                .Select(x => x.ProductId).Distinct()];

        // Aggiungo tutti gli articoli in lista che hanno un lotto movimentato in stock o che risultano impegnati su ordine di produzione
        List<int> productTypes =
            [
                ProductGroupProductTypes.PaperRoll,
                AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupProductTypes:FoldingCarton"),
                AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupProductTypes:CorrugatedSheet")
            ];

        // Reservations, purchase orders and routing materials are consulted only for a production
        // row, and reservations and purchase orders are limited to products whose material type is
        // one of the three types above.
        if (HasProductionOrderRow)
        {
            var reservationRowsProductIds = DbContext.ReservationRows.Where(x => !x.IsDeleted && x.ProductionOrderRowId == ProductionOrderRowModel.Entity.Id && productTypes.Contains(x.Product.ProductGroup.Material.ProductTypeId))
                .Where(x => userProductGroups.Any() ? userProductGroups.Contains(x.Product.ProductGroupId) : true)
                .Select(x => x.ProductId).Distinct().ToList();

            // Leaves out products that are already reserved, so a product that is both reserved
            // and on order is contributed only by the reservation.
            var purchaseOrderRowsIds = DbContext.PurchaseOrderRows.Where(x => !x.IsDeleted && x.ProductionOrderRowId == ProductionOrderRowModel.Entity.Id && productTypes.Contains(x.Product.ProductGroup.Material.ProductTypeId) && !reservationRowsProductIds.Contains(x.ProductId))
                .Where(x => userProductGroups.Any() ? userProductGroups.Contains(x.Product.ProductGroupId) : true)
                .Select(x => x.ProductId).Distinct().ToList();

            // Appending can repeat ids already gathered from transactions; the Distinct further
            // down removes the repeats.
            productsIdsFromTransactions.AddRange(reservationRowsProductIds);
            productsIdsFromTransactions.AddRange(purchaseOrderRowsIds);

            // Adds every non-deleted material of the finished product's routing phases, plus each
            // material's stereo product when one is set. Unlike the queries above, this step
            // applies no product-type filter, and only the BOM components are filtered by the
            // user's groups.
            if (CustomizedCode.IsLandebex())
            {
                var bomRoutingMaterials = DbContext.BomComponents
                        .Where(x => x.BomRoutingId != null && x.Bom.ProductId == finiteProductId && !x.IsDeleted)
                        .Where(x => userProductGroups.Any() ? userProductGroups.Contains(x.Product.ProductGroupId) : true)
                        .OrderBy(x => x.BomRouting.Sequence).SelectMany(x => x.BomRouting.BomRoutingMaterials).Where(x => !x.IsDeleted).ToList();

                var extraMaterialsProductIds = bomRoutingMaterials.Select(x => x.ProductId).ToList();
                extraMaterialsProductIds.AddRange(bomRoutingMaterials.Where(x => x.StereoProductId.HasValue).Select(x => x.StereoProductId.Value)); // Aggiungo anche i cliché

                if (extraMaterialsProductIds.Any())
                    productsIdsFromTransactions.AddRange(extraMaterialsProductIds);
            }
        }

        // Considero distintamente i prodotti
        List<int> products = [.. productsIdsFromTransactions.Distinct()];
        // Removes repeated ids and keeps only those absent from the BOM-derived list. For example,
        // gathered ids 7, 9, 9, 11 checked against a BOM list of 5, 7 give new entries for 9 and
        // 11.
        foreach (int product in products.Where(x => !OrderRowProductionMaterials.Select(a => a.ProductId).Contains(x)))
            OrderRowProductionDistinctedMaterials.Add(new OrderRowProductionMaterial(product, ProductionOrderRowModel?.Entity.Id, SalesOrderRowModel?.Entity.Id));
    }

    /// <summary>
    /// The override has an empty body, so a culture change triggers no refresh in this view model.
    /// </summary>
    protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
    {
    }

    /// <summary>
    /// Does nothing when no item is selected. Otherwise it opens a maximized, manually sized child
    /// window showing the item's documents, passes the decimal number of the product's group to the
    /// list, and titles the window with the given label resource key.
    /// </summary>
    public void UndockDocumentsList(OrderRowProductionMaterial selectedItem)
    {
        if (selectedItem is not null)
        {
            WindowsManager.OpenWindow(new Child(ContentPresenterTemplate.BuildContentPresenterTemplate(new OrderRowProductionMaterialDocumentsList(selectedItem.OrderRowProductionMaterialDocuments, selectedItem.Product.ProductGroup.DecimalsNumber)))
            {
                WindowState = WindowState.Maximized,
                SizeToContent = SizeToContent.Manual
            },
            "Entities.Widget.Properties.ProductTransactionsBoard.Label");
        }
    }
    #endregion Public methods
}
