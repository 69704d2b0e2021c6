/*
 * Builds a tree of notes for an order: the order's own and inherited notes, then one summary per
 * production or sales row, each with its row notes, one note summary per delivery and a BOM note
 * summary for the row's product. OrderNotesSummaryViewModel only wraps the tree. OrderNotesSummary
 * walks the order's rows and builds OrderRowNotesSummary objects, which build DeliveryNotesSummary
 * objects and query the shared database context for the product's BOMs. Everything is computed
 * once in the constructors, and nothing in these classes refreshes the collections afterwards.
 */
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Core.ViewModels.Orders
{
    public class OrderNotesSummaryViewModel : BaseViewModel
    {
        public OrderNotesSummary OrderNotesSummary { get; set; }

        public OrderNotesSummaryViewModel(Order order, ErpDatabaseContainer dbContext, int? productionOrderRowId, int? salesOrderRowId) : base(true)
        {
            // The row ids pass straight through; if both are null or zero, every row of the order
            // is summarised.
            OrderNotesSummary = new OrderNotesSummary(order, dbContext, productionOrderRowId, salesOrderRowId);
        }
    }

    public class OrderNotesSummary
    {
        public string Description { get; set; }

        public ObservableCollection<Note> OrderNotes { get; set; }

        public ObservableCollection<Note> OrderInheritedNotes { get; set; }

        public ObservableCollection<OrderRowNotesSummary> ProductionOrderRowsNotesSummary { get; set; }

        public ObservableCollection<OrderRowNotesSummary> SalesOrderRowsNotesSummary { get; set; }

        public OrderNotesSummary(Order order, ErpDatabaseContainer dbContext, int? productionOrderRowId, int? salesOrderRowId)
        {
            // Notes are read through a disposable OrderModel, and each list is copied into a new
            // ObservableCollection inside the using block, so the copies hold their elements after
            // the model is disposed.
            using (var orderModel = new Models.OrderModel(order))
            {
                OrderNotes = new ObservableCollection<Note>(orderModel.Notes);

                OrderInheritedNotes = new ObservableCollection<Note>(orderModel.GetInheritedNotes(false));

                ProductionOrderRowsNotesSummary = new ObservableCollection<OrderRowNotesSummary>();

                SalesOrderRowsNotesSummary = new ObservableCollection<OrderRowNotesSummary>();

                Description = $"{Core.Properties.Resources.Entities_Default_Properties_Order_Label}: {order.DocumentNumber}";

                // Deleted rows are skipped and the rest are taken in RowNumber order. If either id
                // is non-null and non-zero, the summary is narrowed: a production row is kept only
                // if productionOrderRowId is set and equals its Id. Example: productionOrderRowId
                // 5 and salesOrderRowId null keep just production row 5, and the sales loop below
                // then adds no rows at all; both null or zero keep every row.
                foreach (var productionRow in order.ProductionOrderRows.Where(x => !x.IsDeleted).OrderBy(x => x.RowNumber))
                {
                    if (!productionOrderRowId.IsNullOrZero() || !salesOrderRowId.IsNullOrZero())
                    {
                        if (!productionOrderRowId.IsNullOrZero() && productionRow.Id == productionOrderRowId.Value)
                        {
                              ProductionOrderRowsNotesSummary.Add(new OrderRowNotesSummary(productionRow, dbContext));                   
                        }
                    }
                    else
                    {
                         ProductionOrderRowsNotesSummary.Add(new OrderRowNotesSummary(productionRow, dbContext));
                    }
                }

                // Mirrors the production loop: with salesOrderRowId 8 and productionOrderRowId
                // null, only sales row 8 is added, while setting only the production id leaves
                // this collection empty.
                foreach (var salesRow in order.SalesOrderRows.Where(x => !x.IsDeleted).OrderBy(x => x.RowNumber))
                {
                    if (!productionOrderRowId.IsNullOrZero() || !salesOrderRowId.IsNullOrZero())
                    {
                        if (!salesOrderRowId.IsNullOrZero() && salesRow.Id == salesOrderRowId.Value)
                        {
                            SalesOrderRowsNotesSummary.Add(new OrderRowNotesSummary(salesRow, dbContext));        
                        }
                    }
                    else
                    {
                        SalesOrderRowsNotesSummary.Add(new OrderRowNotesSummary(salesRow, dbContext));
                    }
                }
            }
        }
    }

    /// <summary>
    /// Notes for one order row, production or sales; the two constructors differ only in the model
    /// used, the description text and the row the product id comes from.
    /// </summary>
    public class OrderRowNotesSummary
    {
        public string Description { get; set; }

        public ObservableCollection<Note> OrderRowNotes { get; set; }

        public ObservableCollection<Note> OrderRowInheritedNotes { get; set; }

        public ObservableCollection<DeliveryNotesSummary> DeliveriesNotesSummary { get; set; }

        public Core.UserControls.Boms.BomNotesSummary BomNotesSummary { get; set; }

        public OrderRowNotesSummary(ProductionOrderRow productionOrderRow, ErpDatabaseContainer dbContext)
        {
            using (var productionOrderRowModel = new Models.ProductionOrderRowModel(productionOrderRow))
            {
                OrderRowNotes = new ObservableCollection<Note>(productionOrderRowModel.Notes);

                OrderRowInheritedNotes = new ObservableCollection<Note>(productionOrderRowModel.GetInheritedNotes(false));

                // The job row number is made one-based and both parts are shown as two digits,
                // e.g. JobNumber 7 and JobRowNumber 0 give "07.01".
                Description = $"{Core.Properties.Resources.ComboBoxes_ContractReferences_Items_Production}: {productionOrderRow.JobNumber:00}.{productionOrderRow.JobRowNumber + 1:00}";

                DeliveriesNotesSummary = new ObservableCollection<DeliveryNotesSummary>();

                // Only non-deleted deliveries are summarised, in Sequence order, each with its own
                // note summary.
                foreach (var delivery in productionOrderRow.Deliveries.Where(x => !x.IsDeleted).OrderBy(x => x.Sequence))
                {
                    DeliveriesNotesSummary.Add(new DeliveryNotesSummary(delivery, dbContext));
                }

                // A row with no product (ProductId null or zero) skips the database query and
                // leaves BomNotesSummary null.
                if (!MathExtensions.IsNullOrZero(productionOrderRow.ProductId))
                {
                    // Loads the non-deleted product with its BOMs and their components, routing
                    // and routing materials eager-loaded in the same query; FirstOrDefault yields
                    // null if no such product exists.
                    var product = dbContext.Products.Where(x => !x.IsDeleted && x.Id == productionOrderRow.ProductId).Include("Boms").Include("Boms.BomComponents.BomRouting.BomRoutingMaterials")
                    .FirstOrDefault();

                    if (product != null)
                    {
                        // Each non-deleted BOM overwrites the property, so it ends up holding the
                        // summary of the last one enumerated; a product with no live BOM leaves it
                        // null.
                        foreach (var bom in product.Boms.Where(x => !x.IsDeleted))
                        {
                            BomNotesSummary = new Core.UserControls.Boms.BomNotesSummary(bom, dbContext);
                        }
                    }
                }
            }
        }

        public OrderRowNotesSummary(SalesOrderRow salesOrderRow, ErpDatabaseContainer dbContext)
        {
            using (var salesOrderRowModel = new Models.SalesOrderRowModel(salesOrderRow))
            {
                OrderRowNotes = new ObservableCollection<Note>(salesOrderRowModel.Notes);

                OrderRowInheritedNotes = new ObservableCollection<Note>(salesOrderRowModel.GetInheritedNotes(false));

                // Sales rows show only the one-based row number, e.g. RowNumber 2 gives "03".
                Description = $"{Core.Properties.Resources.ComboBoxes_ContractReferences_Items_Sale}: {salesOrderRow.RowNumber + 1:00}";

                DeliveriesNotesSummary = new ObservableCollection<DeliveryNotesSummary>();

                foreach (var delivery in salesOrderRow.Deliveries.Where(x => !x.IsDeleted).OrderBy(x => x.Sequence))
                {
                    DeliveriesNotesSummary.Add(new DeliveryNotesSummary(delivery, dbContext));
                }

                // Same product and BOM lookup as the production constructor, keyed on the sales
                // row's ProductId.
                if (!MathExtensions.IsNullOrZero(salesOrderRow.ProductId))
                {
                    var product = dbContext.Products.Where(x => !x.IsDeleted && x.Id == salesOrderRow.ProductId).Include("Boms").Include("Boms.BomComponents.BomRouting.BomRoutingMaterials")
                    .FirstOrDefault();

                    if (product != null)
                    {
                        foreach (var bom in product.Boms.Where(x => !x.IsDeleted))
                        {
                            BomNotesSummary = new Core.UserControls.Boms.BomNotesSummary(bom, dbContext);
                        }
                    }
                }
            }
        }
    }

    public class DeliveryNotesSummary
    {
        public string Description { get; set; }

        public ObservableCollection<Note> DeliveryNotes { get; set; }

        public ObservableCollection<Note> DeliveryInheritedNotes { get; set; }

        public DeliveryNotesSummary(Delivery delivery, ErpDatabaseContainer dbContext)
        {
            using (var deliveryModel = new Models.DeliveryModel(delivery))
            {
                DeliveryNotes = new ObservableCollection<Note>(deliveryModel.Notes);

                DeliveryInheritedNotes = new ObservableCollection<Note>(deliveryModel.GetInheritedNotes(false));

                // The zero-based Sequence is shown one-based with two digits, e.g. Sequence 0
                // gives "01".
                Description = $"{Core.Properties.Resources.Entities_PurchaseOrders_Properties_Delivery_Label}: {(delivery.Sequence + 1):00}";
            }
        }
    }
}
