/*
 * Wraps an order row entity and exposes view-ready values built from its related rows. The sales,
 * production and order wrappers are created on first read from the entity's navigation properties
 * and then cached. The bill of materials comes from whichever row wrapper exists, and the
 * dimension text is derived from it.
 */
using System.Linq;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;

namespace ERP.Core.Models
{
    /// <summary>
    /// The order row model.
    /// </summary>
    public class OrderRowModel : BaseVirtualModel<OrderRow, IGenericTable<ITableField>>
    {
        #region Fields

        /// <summary>
        /// The sales order row model.
        /// </summary>
        private SalesOrderRowModel _salesOrderRowModel;

        /// <summary>
        /// Cached wrapper for the production order row. It stays null while the entity has no
        /// production row.
        /// </summary>
        private ProductionOrderRowModel _productionOrderRowModel;

        /// <summary>
        /// The order model.
        /// </summary>
        private OrderModel _orderModel;

        /// <summary>
        /// The bom model.
        /// </summary>
        private BomModel _bomModel;

        #endregion Fields



        #region Properties

        /// <summary>
        /// Gets the sales order row model.
        /// </summary>
        public SalesOrderRowModel SalesOrderRowModel
        {
            get
            {
                // A wrapper is only built when the entity has a sales row. Otherwise null is
                // returned and the check runs again on the next read, so a row attached later is
                // still picked up.
                if (_salesOrderRowModel == null
                    && Entity.SalesOrderRow != null)
                {
                    _salesOrderRowModel = new SalesOrderRowModel(Entity.SalesOrderRow);
                }
                return _salesOrderRowModel;
            }
        }

        public ProductionOrderRowModel ProductionOrderRowModel
        {
            get
            {
                if (_productionOrderRowModel == null
                    && Entity.ProductionOrderRow != null)
                {
                    _productionOrderRowModel = new ProductionOrderRowModel(Entity.ProductionOrderRow);
                }
                return _productionOrderRowModel;
            }
        }

        /// <summary>
        /// Gets the order model.
        /// </summary>
        public OrderModel OrderModel
        {
            get
            {
                if (_orderModel == null
                    && Entity.Order != null)
                {
                    _orderModel = new OrderModel(Entity.Order);
                }
                return _orderModel;
            }
        }

        /// <summary>
        /// Gets the bom model.
        /// </summary>
        public BomModel BomModel
        {
            get
            {
                if (_bomModel == null)
                {
                    // Both row wrappers are checked. When both exist, the sales row's bill of
                    // materials is assigned last and wins. A null result is not cached, so the
                    // lookup repeats on each read.
                    if (ProductionOrderRowModel != null)
                    {
                        _bomModel = ProductionOrderRowModel.BomModel;
                    }
                    if (SalesOrderRowModel != null)
                    {
                        _bomModel = SalesOrderRowModel.BomModel;
                    }
                }
                return _bomModel;
            }
        }

        /// <summary>
        /// Adds one to the stored number, so an entity row number of 0 is shown as 1.
        /// </summary>
        public int RowNumber => Entity.RowNumber + 1;

        public string Dimensions
        {
            get
            {
                if (BomModel != null)
                {
                    string[] textBoxes = { BomModel.BoxWidth, BomModel.BoxLength, BomModel.BoxHeight };
                    // Skips null and empty parts. Width "300", length null and height "200" give
                    // "300 x 200", and if all three are empty the result is an empty string.
                    return string.Join(" x ", textBoxes.Where(component => component != null && component != ""));
                }
                return string.Empty;
            }
        }

        public bool IsFinishedGoodPurchased
        {
            // False when there is no production row, so rows without one never count as purchased
            // finished goods.
            get { return ProductionOrderRowModel != null && ProductionOrderRowModel.IsFinishedGoodPurchased; }
        }

        #endregion Properties

        #region Constructors and destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="OrderRowModel"/> class.
        /// </summary>
        /// <param name="entity">
        /// The orderRow.
        /// </param>
        public OrderRowModel(OrderRow entity)
            : base(entity)
        {
        }

        #endregion Constructors and destructors
    }
}
