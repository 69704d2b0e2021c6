/*
 * Builds the filter for the order list as a set of expression predicates over Order, which a LINQ
 * provider can translate. The list is built on first read and cached. The text-search predicates
 * compare fields against MixedFilterString. The advanced predicates read a shared OrderFilterModel
 * that they capture, so they see its current values each time they are evaluated. One predicate is
 * different: the open/closed one is chosen by branching on OrdersFilterId when it is built, so
 * UpdateFilterableFields must replace it after that selection changes. The advanced-filter control
 * is created once and given this view model.
 */
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.UserControls.Orders;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Supplies the Order-specific fields, model and advanced control to the generic filter base
    /// class.
    /// </summary>
    public class OrdersFilterViewModel :
        BaseFilterViewModel<OrderModel, Order>
    {
        /// <summary>
        /// Cached predicate list, built by the FilterableFields getter. Positions matter, because
        /// UpdateFilterableFields replaces the entry at index 9.
        /// </summary>
        private List<FilterableField<Order>> _filterableFields;
        /// <summary>
        /// Created on first read of FilterModel and reused afterwards, so every predicate and the
        /// advanced control share one instance.
        /// </summary>
        private BaseFilterModel<Order, IGenericTable<ITableField>> _filterModel;
        private UserControl _advancedFilter;

        /// <summary>
        /// Builds the list once and returns the same instance on every later read. Changes to
        /// filter values reach the predicates through the captured model, not through a rebuild.
        /// </summary>
        public override List<FilterableField<Order>> FilterableFields
        {
            get
            {
                if (_filterableFields is null)
                {
                    // FilterModel always creates an OrderFilterModel, so this cast matches. The
                    // lambdas below capture this local, so they read the model's properties when
                    // they run, not now.
                    OrderFilterModel filterModel = (OrderFilterModel)FilterModel;
                    // The two order type ids are read from settings only while the list is being
                    // built. The last two predicates compare TypeId against these captured values
                    // for as long as the cached list lives.
                    int sheets = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.OrderTypes:Sheets");
                    int boxes = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.OrderTypes:Boxes");

                    // Index order is 0 DocumentNumber, 1 Customer.Name1, 2 CustomerReference, 3
                    // ProductDescription, 4 ProductCustomerReference, 5 CustomerId, 6 StartDate, 7
                    // EndDate, 8 ProductId, 9 open/closed state, followed by the remaining fields.
                    // Inserting or removing an entry before index 9 breaks UpdateFilterableFields.
                    // Most advanced predicates pass every order when their model value is null.
                    // For example, CustomerId null matches all orders, while CustomerId 5 keeps
                    // only orders whose CustomerId is 5. ProductCustomerReference also passes
                    // everything when empty. ProductDescription checks only production rows for
                    // locked orders and production or sales rows for unlocked ones.
                    _filterableFields = new List<FilterableField<Order>>()
                    {
                         // Order: DocumentNumber (Non visible in advanced filters)
                        new FilterableField<Order>
                        (
                            order =>
                                order.DocumentNumber.Contains(MixedFilterString),
                            Resources.Entities_Order_Properties_DocumentNumber_Label,
                            isActive: true
                        ),
                        // Order: Customer.Name1  (Non visible in advanced filters)
                        new FilterableField<Order>
                        (
                            order =>
                                order.Customer.Name1.Contains(MixedFilterString),
                             Resources.Entities_Customer_Properties_Name1_Label,
                            isActive: true
                        ),
                        // Order: CustomerReference
                        new FilterableField<Order>
                        (
                            order =>
                                order.CustomerReference.Contains(MixedFilterString),
                            Resources.Entities_Order_Properties_CustomerReference_Label,
                             isActive: true,
                            isAdvanced: false
                        ),
                        // ProductDescription
                        new FilterableField<Order>
                        (
                            order => order.IsLocked && order.ProductionOrderRows.Any(x => x.Product.Description1.Contains(MixedFilterString)) ||
                            !order.IsLocked
                            && order.ProductionOrderRows.Any() && order.ProductionOrderRows.Any(x => x.Product.Description1.Contains(MixedFilterString)) ||
                            !order.IsLocked
                            && order.SalesOrderRows.Any() && order.SalesOrderRows.Any(x => x.Product.Description1.Contains(MixedFilterString)),
                            Resources.Entities_Product_Properties_ProductDescription_Label,
                             isActive: true,
                            isAdvanced: false
                        ),
                        // ProductCustomerReference
                        new FilterableField<Order>
                        (
                            order =>
                                filterModel.ProductCustomerReference == null || filterModel.ProductCustomerReference == string.Empty
                                || order.ProductionOrderRows.Any(y => !y.IsDeleted == true && y.Product.ProductCustomerReferences.Any(z => z.Reference.Contains(filterModel.ProductCustomerReference))),
                            Resources.Entities_Order_Properties_ProductCustomerReference_Label,
                            isActive: false,
                            isAdvanced: true
                        ),
                        // CustomerId 
                        new FilterableField<Order>
                        (
                            // Cuando no se elige nada en el filtro, muestro todos los pedidos por defecto
                            order =>
                                order.CustomerId == filterModel.CustomerId && filterModel.CustomerId != null
                                || filterModel.CustomerId == null,
                            Resources.Entities_Default_Properties_Customer_Label,
                            isActive: false,
                            isAdvanced: true
                        ),
                        // StartDate
                        new FilterableField<Order>
                        (
                            order =>
                                order.Date >= filterModel.StartDate && filterModel.StartDate != null
                                || filterModel.StartDate == null,
                            Resources.Entities_Default_Properties_From_Label,
                            isActive: false,
                            isAdvanced: true
                        ),
                        // EndDate
                        new FilterableField<Order>
                        (
                            order =>
                                order.Date <= filterModel.EndDate && filterModel.EndDate != null
                                || filterModel.EndDate == null,
                            Resources.Entities_Default_Properties_To_Label,
                            isActive: false,
                            isAdvanced: true
                        ),
                        // ProductId
                        new FilterableField<Order>
                        (
                            // Cuando no se elige nada en el filtro, muestro todos los productos por defecto
                            order =>
                                (order.ProductionOrderRows.Any(x => x.ProductId == filterModel.ProductId)
                                || order.SalesOrderRows.Any(x => x.ProductId == filterModel.ProductId))
                                && filterModel.ProductId != null
                                || filterModel.ProductId == null,
                            Resources.Entities_ProductionOrderRow_Properties_Product_Label,
                            isActive: false,
                            isAdvanced: true
                        ),
                        new FilterableField<Order>
                        (
                            // Pedidos abiertos, cerrados, etc
                            _getIsClosedExpression(filterModel),
                            Resources.Entities_Order_Properties_OnlyShow_Label,
                             isActive: true,
                           isAdvanced: true
                        ),
                        // UserId
                        new FilterableField<Order>
                        (
                            // Cuando no se elige nada en el filtro, muestro todos los pedidos por defecto
                            order =>
                                order.UserId == filterModel.UserId && filterModel.UserId != null 
                                || filterModel.UserId == null,
                             Resources.Entities_Lock_Properties_User_Label,
                            isActive: false,
                            isAdvanced: true
                        ),
                        // ConfirmationNumber
                        new FilterableField<Order>
                        (
                            order => order.ConfirmationNumber.Contains(MixedFilterString),
                            Resources.Orders_ConfirmationNumber_Properties_Label,
                            isActive: true,
                            isAdvanced: false
                        ),
                        // Solo pedidos para este destino
                        new FilterableField<Order>
                        (
                            order =>
                                order.SalesOrderRows.Any(x => !x.IsDeleted && x.Deliveries.Any(y => !y.IsDeleted && y.DestinationId == filterModel.DestinationId))
                                && filterModel.DestinationId != null
                                || filterModel.DestinationId == null,
                            App.Resources.GetByKey("Entities.Customer.Properties.Destinations.Label", null, null),
                            isActive: false,
                            isAdvanced: true
                        ),
                        new FilterableField<Order>
                        (
                            order =>
                                order.ProductionOrderRows.Any(x => x.Product.Boms.FirstOrDefault().IsGeneric)
                                || order.SalesOrderRows.Any(x => x.Product.Boms.FirstOrDefault().IsGeneric),
                            Resources.Entities_OrdersFilter_OnlyBoxes_Label,
                            isActive: false,
                            isAdvanced: true
                        ),
                        // ProductionQualityId
                        new FilterableField<Order>
                        (
                            // Cuando no se elige nada en el filtro, muestro todos los pedidos.
                            order => filterModel.ProductionQualityId == null
                                     || filterModel.ProductionQualityId != null && (order.ProductionOrderRows.Any(x => x.Product.Boms.FirstOrDefault().BomDetail.ProductionQualityId == filterModel.ProductionQualityId)
                                     || order.SalesOrderRows.Any(x => x.Product.Boms.FirstOrDefault().BomDetail.ProductionQualityId == filterModel.ProductionQualityId)),
                            Resources.Entities_BomDetail_Properties_ProductionQuality_Label,
                            isActive: false,
                            isAdvanced: true
                        ),
                        // RequestQualityId
                        new FilterableField<Order>
                        (
                            // Cuando no se elige nada en el filtro, muestro todos los pedidos.
                            order => filterModel.RequestQualityId == null
                                     || filterModel.RequestQualityId != null && (order.ProductionOrderRows.Any(x => x.Product.Boms.FirstOrDefault().BomDetail.RequestQualityId == filterModel.RequestQualityId)
                                     || order.SalesOrderRows.Any(x => x.Product.Boms.FirstOrDefault().BomDetail.RequestQualityId == filterModel.RequestQualityId)),
                             Resources.Entities_BomDetail_Properties_RequestQuality_Label,
                            isActive: false,
                            isAdvanced: true
                        ),
                        new FilterableField<Order>
                        (
                            order => order.TypeId == boxes,
                             Resources.Entities_Bom_Properties_OnlyBoxes_Label,
                            isActive: false,
                            isAdvanced: true
                        ),
                        new FilterableField<Order>
                        (
                            order => order.TypeId == sheets,
                            Resources.Entities_OrdersFilter_OnlySheets_Label,
                             isActive: false,
                            isAdvanced: true
                        )
                    };
                }

                // Returns the cached list, so callers that change an entry's Predicate affect
                // every later read.
                return _filterableFields;
            }
        }

        /// <summary>
        /// Created on first read with a null argument and cached. The list's getter calls this
        /// before capturing the model, so both use the same object.
        /// </summary>
        public override BaseFilterModel<Order, IGenericTable<ITableField>> FilterModel
        {
            get
            {
                if (_filterModel is null)
                {
                    // Every later read returns this same instance, which keeps the captured
                    // predicates and the advanced control bound to one model.
                    _filterModel = new OrderFilterModel(null);
                }

                return _filterModel;
            }
        }

        /// <summary>
        /// Created on first read and reused, so the control keeps its state for the lifetime of
        /// this view model.
        /// </summary>
        public override UserControl AdvancedFilter
        {
            get
            {
                if (_advancedFilter is null)
                {
                    // The control receives this view model, which gives it access to the shared
                    // FilterModel and the field list.
                    _advancedFilter = new OrdersAdvancedFilter(this);
                }

                return _advancedFilter;
            }
        }

        /// <summary>
        /// The filter callback is passed to the base class together with a fixed true flag.
        /// </summary>
        public OrdersFilterViewModel(Action filter) : base(filter, true)
        {
        }

        /// <summary>
        /// Only marks that this view model supplies its own filter expressions. Nothing is loaded
        /// here; the fields and model are built lazily on first read.
        /// </summary>
        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            HasCustomFilterableExpression = true;
        }
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, System.ComponentModel.PropertyChangedEventArgs args)
        {
        }
        /// <summary>
        /// Must be called after OrdersFilterId changes. The open/closed predicate is chosen once
        /// when it is built, unlike the others, which re-read the model on every evaluation.
        /// </summary>
        public override void UpdateFilterableFields()
        {
            OrderFilterModel orderFilterModel = (OrderFilterModel)FilterModel;

            // Index 9 is the open/closed field in the list order built above. Reading
            // FilterableFields first ensures the list exists before the entry is replaced.
            FilterableFields[9].Predicate =  _getIsClosedExpression(orderFilterModel);
        }
        /// <summary>
        /// Maps the selected OrdersFilterId to a predicate. Every test looks only at rows that are
        /// not deleted, and a row counts as open when its IsClosed is false. A null id, a zero id
        /// or an unknown id returns a predicate that matches every order.
        /// </summary>
        private System.Linq.Expressions.Expression<Func<Order, bool>> _getIsClosedExpression(OrderFilterModel filterModel)
        {
            // A null id skips all branches and falls through to the match-all default.
            if (filterModel.OrdersFilterId.HasValue)
            {
                if (filterModel.OrdersFilterId == 0)
                {
                    // Zero is treated as "no restriction" explicitly, before the named constants
                    // are checked.
                    return x => true;
                }
                else if (filterModel.OrdersFilterId == OrderFilterModel.OpenProductionsOrSales)
                {
                    // An order matches when it has at least one open production row or at least
                    // one open sales row. For example, one open production row and no sales rows
                    // matches.
                    return x => x.ProductionOrderRows.Where(e => e.IsDeleted == false).Any(y => y.IsClosed == false) || x.SalesOrderRows.Where(e => e.IsDeleted == false).Any(z => z.IsClosed == false);
                }
                else if (filterModel.OrdersFilterId == OrderFilterModel.OpenProductionsAndSales)
                {
                    // An order matches only when it has an open production row and also an open
                    // sales row. The same order with one open production row and no sales rows
                    // fails here.
                    return x => x.ProductionOrderRows.Where(e => e.IsDeleted == false).Any(y => y.IsClosed == false) == true && x.SalesOrderRows.Where(e => e.IsDeleted == false).Any(z => z.IsClosed == false) == true;
                }
                else if (filterModel.OrdersFilterId == OrderFilterModel.OpenProductions)
                {
                    // An order matches when it has an open production row and no open sales row,
                    // so orders with open rows of both kinds are excluded.
                    return x => x.ProductionOrderRows.Where(e => e.IsDeleted == false).Any(y => y.IsClosed == false) && x.SalesOrderRows.Where(e => e.IsDeleted == false).Any(z => z.IsClosed == false) == false;
                }
                else if (filterModel.OrdersFilterId == OrderFilterModel.OpenSales)
                {
                    // This is the reverse of the previous branch: an order matches when it has an
                    // open sales row and no open production row.
                    return x => x.ProductionOrderRows.Where(e => e.IsDeleted == false).Any(y => y.IsClosed == false) == false && x.SalesOrderRows.Where(e => e.IsDeleted == false).Any(z => z.IsClosed == false) == true;
                }
                else if (filterModel.OrdersFilterId == OrderFilterModel.Closed)
                {
                    // An order matches when no non-deleted row of either kind is open. An order
                    // whose rows are all deleted, or which has no rows at all, also counts as
                    // closed here.
                    return x => x.ProductionOrderRows.Where(e => e.IsDeleted == false).Any(y => y.IsClosed == false) == false && x.SalesOrderRows.Where(e => e.IsDeleted == false).Any(z => z.IsClosed == false) == false;
                }
            }
            // Por defecto se mostrarán todos los pedidos
            return x => true;
        }
    }
}
