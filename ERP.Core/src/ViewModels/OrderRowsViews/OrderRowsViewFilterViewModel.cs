/*
 * Holds the criteria for filtering the order rows list. Each criterion is a FilterableViewField
 * that pairs a LINQ expression over OrderRowItem with a localized label. Most of these expressions
 * read this view model's bindable properties when the query runs. FilterableFields builds the list
 * once, on first access. UpdateFilterableFields then replaces the predicates whose shape depends
 * on a chosen mode (open/closed state, dimensions, shipping dates, delivery timing), so those
 * predicates only match the current property values after it runs. Several members address entries
 * by fixed position, so the list order is part of the contract.
 */
using System;
using System.Windows;
using System.Threading.Tasks;
using ERP.Database;
using ERP.Core.Models;
using ERP.Core.Properties;
using System.Linq.Expressions;
using System.Collections.Generic;
using ERP.Domain.Utilities;
using ERP.Domain.Utilities.MathExtensions;
using System.Windows.Controls;
using ERP.Domain.Components;
using ERP.Core.ViewModels.Commercials;
using ERP.Core.ViewModels.SalesAgents;
using System.Linq;
using ERP.Domain.Helpers;
using ERP.Database.Views;
using LinqKit;

namespace ERP.Core.ViewModels.OrderRowsViews
{
    /// <summary>
    /// Filtro para la <see cref="OrderRowsViewModel"/>
    /// </summary>
    public class OrderRowsViewFilterViewModel : BaseViewFilterViewModel<OrderRowItem>
    {
        #region Properties

        #region Filterable Fields

        /// <summary>
        /// <see cref="FilterableViewField{T}"/> que permiten filtrar en las consultas.
        /// </summary>
        List<FilterableViewField<OrderRowItem>> _filterableFields;
        /// <summary>
        /// Built lazily on first read and then cached, so installation checks and series are read
        /// only once. Positions 8, 18, 19, 20, 21, 25, 37 and 38 of this list are addressed by
        /// index elsewhere in the class.
        /// </summary>
        public override List<FilterableViewField<OrderRowItem>> FilterableFields => _filterableFields ??= _getFilterableFields();

        /// <summary>
        /// Assembles the base entries in a fixed order, appends the installation-dependent BomType
        /// entries and one entry per series, and wires IsActive-changed callbacks on the way. The
        /// lambdas capture this instance, so property values are read when an expression is
        /// evaluated, not when the list is built. Entries built with a Func&lt;bool&gt; first
        /// argument pair the predicate with a condition reporting whether the property holds a
        /// value. Entries without one always carry their predicate and treat an empty property
        /// inside the expression instead.
        /// </summary>
        internal List<FilterableViewField<OrderRowItem>> _getFilterableFields()
        {
            var sheetTypeOrderId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.OrderTypes:Sheets");
            var boxesTypeOrderId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.OrderTypes:Boxes");

            // Order matters: UpdateFilterableFields and the two exclusivity handlers index into
            // this list. Inserting or moving an entry before position 38 shifts their targets. The
            // IsClosed entry must stay at 8, the dimension pair at 18 and 19, the shipping bounds
            // at 20 and 21, delivery timing at 25, and the confirmation pair at 37 and 38.
            // Id-based entries use IsNullOrZero, so 0 counts as unset. The ColorId, VatId,
            // BusinessUnitId, PalletTypeId and routings-mode entries pass every row only on null,
            // so 0 is compared literally. Selection-based entries pass every row when SelectedIds
            // is empty.
            var filterableFields = new List<FilterableViewField<OrderRowItem>>
            {
                new FilterableViewField<OrderRowItem>
                (
                    () => !string.IsNullOrEmpty(MixedFilterString),
                    OrderRow => OrderRow.DocumentNumber.Contains(MixedFilterString),
                    App.Resources.GetByKey("Entities.ProductTransaction.Properties.DocumentNumber.Label"),
                    true
                ),
                new FilterableViewField<OrderRowItem>
                (
                    () => !string.IsNullOrEmpty(MixedFilterString),
                    OrderRow => OrderRow.CustomerName1.Contains(MixedFilterString),
                    App.Resources.GetByKey("Entities.Customer.Properties.Name1.Label"),
                    true
                ),
                new FilterableViewField<OrderRowItem>
                (
                    () => !string.IsNullOrEmpty(MixedFilterString),
                    OrderRow => OrderRow.ProductCode.Contains(MixedFilterString) ||
                    OrderRow.ProductDescription1.Contains(MixedFilterString) ||
                    OrderRow.ProductDescription2.Contains(MixedFilterString) ||
                    OrderRow.ProductDescription3.Contains(MixedFilterString),
                    App.Resources.GetByKey("Entities.Bom.ProductFilter.Label"),
                    true
                ),
                new FilterableViewField<OrderRowItem>
                (
                    () => !string.IsNullOrEmpty(ProductCustomerReference),
                    OrderRow => OrderRow.ProductCustomerReference.Contains(ProductCustomerReference),
                    Resources.Entities_Order_Properties_ProductCustomerReference_Label,
                    false,
                    true
                ),
                new FilterableViewField<OrderRowItem>
                (
                    () => !CustomerId.IsNullOrZero(),
                    OrderRow => OrderRow.CustomerId == CustomerId && CustomerId != null,
                    Resources.Entities_Default_Properties_Customer_Label,
                    false,
                    true
                ),
                new FilterableViewField<OrderRowItem>
                (
                    () => StartDate.HasValue,
                    OrderRow => OrderRow.DocumentDate >= StartDate,
                    Resources.Entities_Default_Properties_From_Label,
                    false,
                    true
                ),
                new FilterableViewField<OrderRowItem>
                (
                    () => EndDate.HasValue,
                    OrderRow => OrderRow.DocumentDate <= EndDate,
                    Resources.Entities_Default_Properties_To_Label,
                    false,
                    true
                ),
                new FilterableViewField<OrderRowItem>
                (
                    () => !ProductId.IsNullOrZero(),
                    OrderRow => OrderRow.ProductId == ProductId,
                    Resources.Entities_ProductionOrderRow_Properties_Product_Label,
                    false,
                    true
                ),
                new FilterableViewField<OrderRowItem>
                (
                    _getIsClosedExpression(),
                    Resources.Entities_Order_Properties_OnlyShow_Label,
                    true,
                    true
                ),
                new FilterableViewField<OrderRowItem>
                (
                    () => !UserId.IsNullOrZero(),
                    OrderRow => OrderRow.UserId == UserId,
                    Resources.Entities_Lock_Properties_User_Label,
                    false,
                    true
                ),
                new FilterableViewField<OrderRowItem>
                (
                    () => !string.IsNullOrEmpty(MixedFilterString),
                    OrderRow => OrderRow.ConfirmationNumber.Contains(MixedFilterString),
                    Resources.Orders_ConfirmationNumber_Properties_Label,
                    true
                ),
                new FilterableViewField<OrderRowItem>
                (
                    () => !OrdersTypeId.IsNullOrZero(),
                    OrderRow => OrderRow.TypeId == OrdersTypeId,
                    Resources.Entities_CheckList_Properties_CheckListType_Label,
                    false,
                    true
                ),
                new FilterableViewField<OrderRowItem>
                (
                     () => !DestinationId.IsNullOrZero(),
                     OrderRow => OrderRow.DestinationId == DestinationId,
                    App.Resources.GetByKey("Entities.Customer.Properties.Destinations.Label"),
                    false,
                    true
                ),
                new FilterableViewField<OrderRowItem>
                (
                     OrderRow => OrderRow.BomIsGeneric,
                    Resources.Entities_Bom_Properties_ShowOnlyGeneric_Label,
                    false,
                    true
                ),
                new FilterableViewField<OrderRowItem>
                (
                    () => !string.IsNullOrEmpty(MixedFilterString),
                    OrderRow => OrderRow.DeliveryCustomerReference.Contains(MixedFilterString),
                    Resources.Entities_Order_Properties_CustomerReference_Label,
                    true
                ),
                new FilterableViewField<OrderRowItem>
                (
                     () => !RequestQualityId.IsNullOrZero(),
                     OrderRow => OrderRow.RequestQualityId == RequestQualityId,
                    App.Resources.GetByKey("Entities.BomDetail.Properties.RequestQuality.Label"),
                    false,
                    true
                ),
                new FilterableViewField<OrderRowItem>
                (
                     () => !ProductionQualityId.IsNullOrZero(),
                     OrderRow => OrderRow.ProductionQualityId == ProductionQualityId,
                    App.Resources.GetByKey("Entities.Quality.Properties.IsProductionQuality.Label"),
                    false,
                    true
                ),
                new FilterableViewField<OrderRowItem>
                (
                    OrderRowItem => FluteDefinitionSelectionViewModel.SelectedIds.Contains(OrderRowItem.FluteDefinitionId.Value) || FluteDefinitionSelectionViewModel.SelectedIds.Count == 0,
                    App.Resources.GetByKey("Entities.FluteDefinition.Properties.Flute.Label"),
                    false,
                    true
                ),
                new FilterableViewField<OrderRowItem>
                (
                    GetDimensionsExpression(),
                    App.Resources.GetByKey("AdvancedFilter.Default.FinderByDimensions.Label"),
                    false,
                    true
                ),
                new FilterableViewField<OrderRowItem>
                (
                    GetDimensionsExpressionMinMax(),
                    App.Resources.GetByKey("AdvancedFilter.Default.FinderByDimensionsMinMax.Label"),
                    false,
                    true
                ),
                new FilterableViewField<OrderRowItem>
                (
                    GetStartShippingDateExpression(),
                    App.Resources.GetByKey("Entities.Default.Properties.DeliveryFrom.Label"),
                    false,
                    true
                ),
                new FilterableViewField<OrderRowItem>
                (
                    GetEndShippingDateExpression(),
                    App.Resources.GetByKey("Entities.Default.Properties.DeliveryTo.Label"),
                    false,
                    true
                ),
                new FilterableViewField<OrderRowItem>
                (
                    OrderRow => OrderRow.QualityStock > 0,
                    App.Resources.GetByKey("Entities.OrderRows.Filter.ShowOnlyInQualityStock.Label"),
                    false,
                    true
                ),
                new FilterableViewField<OrderRowItem>
                (
                    OrderRow => OrderRow.CurrentStock > 0,
                    App.Resources.GetByKey("Entities.OrderRows.Filter.ShowOnlyInStock.Label"),
                    false,
                    true
                ),
                new FilterableViewField<OrderRowItem>
                (
                     OrderRow => PalletTypeId == null || (PalletTypeId != null && OrderRow.PalletTypeId == PalletTypeId),
                    App.Resources.GetByKey("Entities.Product.Properties.PalletType.Label"),
                    false,
                    true
                ),
                new FilterableViewField<OrderRowItem>
                (
                    _getShowDeliveryOnTimeOrNotTypePredicate(),
                    App.Resources.GetByKey("AvailableDeliveriesChecks.Filters.ShowDeliveries.Label"),
                    false,
                    true
                ),
                new FilterableViewField<OrderRowItem>
                (
                     OrderRow => ((OrderRow.ProductionQualityOuterlinerColorId == ColorId) && (ColorId != null)) || (ColorId == null),
                    App.Resources.GetByKey("Entities.PurchaseQuality.Properties.OuterlinerColor.Label"),
                    false,
                    true
                ),
                new FilterableViewField<OrderRowItem>
                (
                     OrderRow => ((OrderRow.VatId == VatId) && (VatId != null)) || (VatId == null),
                    App.Resources.GetByKey("Entities.Costs.Properties.VAT.Label"),
                    false,
                    true
                ),
                new FilterableViewField<OrderRowItem>
                (
                     OrderRow => ((OrderRow.BusinessUnitId == BusinessUnitId) && (BusinessUnitId != null)) || (BusinessUnitId == null),
                    App.Resources.GetByKey("Entities.BomDetail.Properties.BusinessUnit"),
                    false,
                    true,
                    "BusinessUnit"
                ),
                new FilterableViewField<OrderRowItem>
                (
                    () => !ProductCategoryId.IsNullOrZero(),
                    OrderRow => OrderRow.ProductCategoryId == ProductCategoryId,
                    App.Resources.GetByKey("Entities.Product.Properties.CommodityCategory.Label"),
                    false,
                    true
                ),
                new FilterableViewField<OrderRowItem>
                (
                    OrderRowItem => SalesAgentSelectionViewModel.SelectedIds.Contains(OrderRowItem.SalesAgentId) || SalesAgentSelectionViewModel.SelectedIds.Contains(OrderRowItem.SalesAgent2Id) || SalesAgentSelectionViewModel.SelectedIds.Count == 0 ,
                    App.Resources.GetByKey("EntityTypes.SalesAgent.Label"),
                    false,
                    true
                ),
                new FilterableViewField<OrderRowItem>
                (
                    OrderRowItem => CommercialSelectionViewModel.SelectedIds.Contains(OrderRowItem.CommercialId) || CommercialSelectionViewModel.SelectedIds.Contains(OrderRowItem.Commercial2Id) || CommercialSelectionViewModel.SelectedIds.Contains(OrderRowItem.Commercial3Id) || CommercialSelectionViewModel.SelectedIds.Count == 0,
                    App.Resources.GetByKey("EntityTypes.Commercial.Label"),
                    false,
                    true
                ),
                new FilterableViewField<OrderRowItem>
                (
                    OrderRowItem=> OrderRowItem.ProductionOrderRowRoutingsModeId == ProductionOrderRowRoutingsModeId && ProductionOrderRowRoutingsModeId != null || ProductionOrderRowRoutingsModeId == null ,
                    Resources.Entities_OrderRowsFilter_ProductionOrderRowRoutingsMode_Label,
                    false,
                    true
                ),
                new FilterableViewField<OrderRowItem>
                (
                     () => !SupplierSubContractorId.IsNullOrZero(),
                     OrderRow => OrderRow.SupplierSubContractorId != null && OrderRow.SupplierSubContractorId == SupplierSubContractorId,
                    App.Resources.GetByKey("Views.MainWindow.Menu.Items.TrayAssemblyReport.Text"),
                    false,
                    true
                ),
                new FilterableViewField<OrderRowItem>
                (
                     item => item.ProductionOrderRowShouldSync,
                    App.Resources.GetByKey("Entities.Orders.Properties.ShowOnlyShouldSync.Label"),
                    false,
                    false,
                    "ShouldSync"
                ),
                new FilterableViewField<OrderRowItem>
                (
                     item => !item.ProductionOrderRowShouldSync,
                    App.Resources.GetByKey("Entities.Orders.Properties.ShowOnlyShouldNotSync.Label"),
                    false,
                    false,
                    "ShouldSync"
                ),
                new FilterableViewField<OrderRowItem>
                (
                    () => !CutterId.IsNullOrZero(),
                    OrderRow => OrderRow.CuttersIds.Contains(CutterId.ToString()),
                    App.Resources.GetByKey("Boms.BomNotesSummary.BomRoutingCutter"),
                    false,
                    true
                )
                ,new FilterableViewField<OrderRowItem>
                (
                    orderRow => orderRow.HasConfirmationBeenSent,
                    App.Resources.GetByKey("OrderRowsViewFilter.HasConfirmationBeenSent.Label"),
                    true,
                    true
                ),
                new FilterableViewField<OrderRowItem>
                (
                    orderRow => !orderRow.HasConfirmationBeenSent,
                    App.Resources.GetByKey("OrderRowsViewFilter.NotHasConfirmationBeenSent.Label"),
                    true,
                    true
                )
            };
            // Integrated installations get two BomType entries: 0 under the box-orders label and 1
            // under the sheets-orders label. They share the "BomType" trailing argument with the
            // bag and roll-cut entries added below.
            if (InstallationUtils.IsIntegratedFactory())
            {
                filterableFields.Add
                   (
                       new FilterableViewField<OrderRowItem>
                       (
                            OrderRow => OrderRow.BomType == 0,
                            App.Resources.GetByKey("Entities.Order.Properties.ShowBoxOrders.Label"),
                            true,
                            false,
                            "BomType"
                       )
                   );
                filterableFields.Add
                   (
                       new FilterableViewField<OrderRowItem>
                       (
                            OrderRow => OrderRow.BomType == 1,
                            App.Resources.GetByKey("Entities.Order.Properties.ShowSheetsOrders.Label"),
                            false,
                            false,
                            "BomType"
                       )
                   );
            }
            // The bag-order entry (BomType 2) is added only when the installation is a bags
            // factory and is also a folding-carton, box, integrated or sheets factory. A bags-only
            // installation gets no bag entry.
            if (InstallationUtils.IsBagsFactory())
            {
                if (InstallationUtils.IsFoldingCartonFactory() ||
               InstallationUtils.IsBoxFactory() ||
               InstallationUtils.IsIntegratedFactory() ||
               InstallationUtils.IsSheetsFactory())
                {
                    filterableFields.Add(new FilterableViewField<OrderRowItem>
                       (
                            OrderRow => OrderRow.BomType == 2,
                            App.Resources.GetByKey("Entities.Order.Properties.ShowBagOrders.Label"),
                            true,
                            false,
                            "BomType"
                       )
                   );
                }
            }
            // The roll-cut entry (BomType 5) depends only on the rolls check and can coexist with
            // the entries added above.
            if (InstallationUtils.IsRollsFactory())
            {
                filterableFields.Add
                   (
                       new FilterableViewField<OrderRowItem>
                       (
                            OrderRow => OrderRow.BomType == 5,
                            App.Resources.GetByKey("Entities.Order.Properties.ShowRollCutOrders.Label"),
                            true,
                            false,
                            "BomType"
                       )
                   );
            }
            // Entries are picked by the text of their expression tree. Every predicate that
            // references MixedFilterString gets the base class's shared free-text callback:
            // document number, customer name, product code and descriptions, confirmation number
            // and delivery customer reference. Renaming that property changes the expression text
            // and would stop the match.
            filterableFields.Where(x => x.Predicate.ToString().Contains("MixedFilterString")).ToList().ForEach(x => x.OnIsActiveChanged = OnFilterableFieldIsActiveChanged);
            // Matched by localized display name, so both lookups must resolve the same resource
            // keys used when the entries were built. Any other entry with an identical label would
            // receive this callback too.
            filterableFields.Where(x => x.FieldDisplayName == App.Resources.GetByKey("AdvancedFilter.Default.FinderByDimensions.Label") || x.FieldDisplayName == App.Resources.GetByKey("AdvancedFilter.Default.FinderByDimensionsMinMax.Label")).ToList().ForEach(x => x.OnIsActiveChanged = OnFilterableFieldDimensionsIsActiveChanged);
            // Same label-based wiring for the sent and not-sent confirmation entries, which
            // OnFilterableFieldNotHasConfirmationBeenSentIsActiveChanged keeps exclusive by index.
            filterableFields.Where(x => x.FieldDisplayName == App.Resources.GetByKey("OrderRowsViewFilter.HasConfirmationBeenSent.Label") || x.FieldDisplayName == App.Resources.GetByKey("OrderRowsViewFilter.NotHasConfirmationBeenSent.Label")).ToList().ForEach(x => x.OnIsActiveChanged = OnFilterableFieldNotHasConfirmationBeenSentIsActiveChanged);
            // One entry per series is appended last, each keeping rows whose SeriesId equals that
            // series' Id; a row with no series fails every such entry. Because these are added
            // after the wiring above, they get no IsActive-changed callback.
            if (SeriesHelpers.HasSeries)
                SeriesHelpers.IterateSeries(series => filterableFields.Add(new FilterableViewField<OrderRowItem>(item => item.SeriesId != null && item.SeriesId == series.Id, series.Description, false, false, "Series")));
            return filterableFields;
        }

        /// <summary>
        /// Desactiva el otro filtro de dimensiones cuando cambia uno de ellos
        /// </summary>
        public void OnFilterableFieldDimensionsIsActiveChanged(string displayName)
        {
            // The display name tells which of the pair changed. A change on the exact-dimensions
            // entry switches off the min/max entry at index 19 if it is on, so the two dimension
            // filters are never active together.
            if (displayName == App.Resources.GetByKey("AdvancedFilter.Default.FinderByDimensions.Label") &&
                FilterableFields[19].IsActive)
                FilterableFields[19].IsActive = false;

            // Symmetric case: a change on the min/max entry switches off the exact-dimensions
            // entry at index 18.
            if (displayName == App.Resources.GetByKey("AdvancedFilter.Default.FinderByDimensionsMinMax.Label") &&
                FilterableFields[18].IsActive)
                FilterableFields[18].IsActive = false;
        }

        /// <summary>
        /// Keeps the sent and not-sent confirmation entries, at indices 37 and 38, from being
        /// active at the same time. A change on either one turns the other off when it is active,
        /// in the same way as the dimension pair.
        /// </summary>
        public void OnFilterableFieldNotHasConfirmationBeenSentIsActiveChanged(string displayName)
        {
            if (displayName == App.Resources.GetByKey("OrderRowsViewFilter.HasConfirmationBeenSent.Label") &&
                FilterableFields[38].IsActive)
                FilterableFields[38].IsActive = false;

            if (displayName == App.Resources.GetByKey("OrderRowsViewFilter.NotHasConfirmationBeenSent.Label") &&
                FilterableFields[37].IsActive)
                FilterableFields[37].IsActive = false;
        }
        #endregion

        /// <summary>
        /// Filtro avanzado
        /// </summary>
        UserControl _advancedFilter;
        /// <summary>
        /// Created on first access with this view model passed to it, then reused for the lifetime
        /// of the filter.
        /// </summary>
        public override UserControl AdvancedFilter => _advancedFilter ??= new UserControls.Orders.OrderRowsViewAdvancedFilter(this);

        /// <summary>
        /// Fecha de Inicio
        /// </summary>
        DateTime? _startDate;
        public DateTime? StartDate
        {
            get => _startDate;
            set
            {
                // A start later than the current end is rejected by storing null instead. With no
                // end set, any value is kept. Assigning null while an end is set also stores null,
                // because a lifted comparison with null is false. The notification is raised in
                // every case, so a bound control shows the cleared value.
                if ((EndDate != null && value <= EndDate) || EndDate == null)
                    _startDate = value;
                else
                    _startDate = null;
                NotifyPropertyChanged(nameof(StartDate));
            }
        }

        /// <summary>
        /// Fecha de Fin
        /// </summary>
        DateTime? _endDate;
        public DateTime? EndDate
        {
            get => _endDate;
            set
            {
                // Mirror of the StartDate rule: an end earlier than the start is stored as null.
                // For example, with a start set, choosing an end one day before it leaves EndDate
                // null.
                if ((StartDate != null && value >= StartDate) || StartDate == null)
                    _endDate = value;
                else
                    _endDate = null;
                NotifyPropertyChanged(nameof(EndDate));
            }
        }

        /// <summary>
        /// Fecha de Inicio de Envío
        /// </summary>
        DateTime? _startShippingDate;
        public DateTime? StartShippingDate
        {
            get => _startShippingDate;
            set
            {
                // Same range rule as StartDate, applied to the shipping range that
                // GetStartShippingDateExpression reads.
                if ((EndShippingDate != null && value <= EndShippingDate) || EndShippingDate == null)
                    _startShippingDate = value;
                else
                    _startShippingDate = null;
                NotifyPropertyChanged(nameof(StartShippingDate));
            }
        }

        /// <summary>
        /// Fecha de Fin de Envío
        /// </summary>
        DateTime? _endShippingDate;
        public DateTime? EndShippingDate
        {
            get => _endShippingDate;
            set
            {
                // Same range rule as EndDate; a rejected value leaves EndShippingDate null, and
                // GetEndShippingDateExpression then returns an always-true predicate on its next
                // rebuild.
                if ((StartShippingDate != null && value >= StartShippingDate) || StartShippingDate == null)
                    _endShippingDate = value;
                else
                    _endShippingDate = null;
                NotifyPropertyChanged(nameof(EndShippingDate));
            }
        }

        /// <summary>
        /// Nombre de Producto
        /// </summary>
        int? _productId;
        /// <summary>
        /// Compared for equality with the row's ProductId; null or 0 leaves the product entry's
        /// condition false.
        /// </summary>
        public int? ProductId
        {
            get => _productId;
            set
            {
                _productId = value;
                NotifyPropertyChanged(nameof(ProductId));
            }
        }

        /// <summary>
        /// Nombre de Cliente
        /// </summary>
        int? _customerId;
        /// <summary>
        /// Compared with the row's CustomerId; null or 0 counts as unset through IsNullOrZero.
        /// </summary>
        public int? CustomerId
        {
            get => _customerId;
            set
            {
                _customerId = value;
                NotifyPropertyChanged(nameof(CustomerId));
            }
        }

        /// <summary>
        /// Tipo de Pallet
        /// </summary>
        int? _palletTypeId;
        /// <summary>
        /// Null passes every row in the pallet entry; any other value, including 0, must equal the
        /// row's PalletTypeId.
        /// </summary>
        public int? PalletTypeId
        {
            get => _palletTypeId;
            set
            {
                _palletTypeId = value;
                NotifyPropertyChanged(nameof(PalletTypeId));
            }
        }

        /// <summary>
        /// Código de Destino
        /// </summary>
        int? _destinationId;
        /// <summary>
        /// Compared with the row's DestinationId; null or 0 counts as unset.
        /// </summary>
        public int? DestinationId
        {
            get => _destinationId;
            set
            {
                _destinationId = value;
                NotifyPropertyChanged(nameof(DestinationId));
            }
        }

        /// <summary>
        /// Filtro de pedidos
        /// </summary>
        int? _ordersFilterId;
        /// <summary>
        /// Selects which open/closed rule _getIsClosedExpression returns. The constructor and
        /// CleanUpProperties both set it to OpenProductionsOrSales.
        /// </summary>
        public int? OrdersFilterId
        {
            get => _ordersFilterId;
            set
            {
                _ordersFilterId = value;
                NotifyPropertyChanged(nameof(OrdersFilterId));
            }
        }

        /// <summary>
        /// Filtro tipo de pedidos
        /// </summary>
        int? _ordersTypeId;
        /// <summary>
        /// Compared with the row's TypeId; null or 0 leaves the type entry's condition false.
        /// </summary>
        public int? OrdersTypeId
        {
            get => _ordersTypeId;
            set
            {
                _ordersTypeId = value;
                NotifyPropertyChanged(nameof(OrdersTypeId));
            }
        }

        /// <summary>
        /// Filtra pedidos por número de confirmación
        /// </summary>
        string _confirmationNumber;
        public string ConfirmationNumber
        {
            get => _confirmationNumber;
            set
            {
                _confirmationNumber = value;
                NotifyPropertyChanged(nameof(ConfirmationNumber));
            }
        }

        /// <summary>
        /// Criterio de mostrar solo pedidos no imprimidos
        /// </summary>
        bool _onlyNotPrinted;
        public bool OnlyNotPrinted
        {
            get => _onlyNotPrinted;
            set
            {
                _onlyNotPrinted = value;
                NotifyPropertyChanged(nameof(OnlyNotPrinted));
            }
        }

        /// <summary>
        /// Usuario que lo ha cerrado
        /// </summary>
        int? _userId;
        /// <summary>
        /// Compared with the row's UserId; null or 0 counts as unset.
        /// </summary>
        public int? UserId
        {
            get => _userId;
            set
            {
                _userId = value;
                NotifyPropertyChanged(nameof(UserId));
            }
        }

        /// <summary>
        /// Compared with the row's ProductionQualityId; null or 0 counts as unset.
        /// </summary>
        int? _productionQualityId;
        public int? ProductionQualityId
        {
            get => _productionQualityId;
            set
            {
                _productionQualityId = value;
                NotifyPropertyChanged(nameof(ProductionQualityId));
            }
        }

        /// <summary>
        /// Compared with the row's RequestQualityId; null or 0 counts as unset.
        /// </summary>
        int? _requestQualityId;
        public int? RequestQualityId
        {
            get => _requestQualityId;
            set
            {
                _requestQualityId = value;
                NotifyPropertyChanged(nameof(RequestQualityId));
            }
        }

        /// <summary>
        /// Ondas
        /// </summary>
        int? _fluteDefinitionId;
        public int? FluteDefinitionId
        {
            get => _fluteDefinitionId;
            set
            {
                _fluteDefinitionId = value;
                NotifyPropertyChanged(nameof(FluteDefinitionId));
            }
        }

        /// <summary>
        /// Longitud del pliego
        /// </summary>
        int? _sheetLength;
        /// <summary>
        /// Target length for the exact-dimensions entry, widened by Tollerance percent on each
        /// side; null drops the length check.
        /// </summary>
        public int? SheetLength
        {
            get => _sheetLength;
            set
            {
                _sheetLength = value;
                NotifyPropertyChanged(nameof(SheetLength));
            }
        }

        /// <summary>
        /// Anchura del pliego
        /// </summary>
        int? _sheetWidth;
        /// <summary>
        /// Target width for the exact-dimensions entry, widened by Tollerance percent on each side;
        /// null drops the width check.
        /// </summary>
        public int? SheetWidth { 
            get => _sheetWidth; 
            set
            {
                _sheetWidth = value;
                NotifyPropertyChanged(nameof(SheetWidth));
            }
        }

        /// <summary>
        /// Exclusive lower bound on the row's SheetWidth for the min/max entry; null drops that
        /// side.
        /// </summary>
        int? _sheetWidthMin;
        public int? SheetWidthMin
        {
            get => _sheetWidthMin;
            set
            {
                _sheetWidthMin = value;
                NotifyPropertyChanged(nameof(SheetWidthMin));
            }
        }

        /// <summary>
        /// Exclusive upper bound on the row's SheetWidth for the min/max entry; null drops that
        /// side.
        /// </summary>
        int? _sheetWidthMax;
        public int? SheetWidthMax
        {
            get => _sheetWidthMax;
            set
            {
                _sheetWidthMax = value;
                NotifyPropertyChanged(nameof(SheetWidthMax));
            }
        }

        /// <summary>
        /// Tolerancia
        /// </summary>
        int? _tollerance;
        public int? Tollerance
        {
            // A null backing value is replaced by 0 before it is returned, so the dimension
            // arithmetic never reads a null tolerance.
            get => _tollerance ?? (_tollerance = 0);

            set
            {
                // Null assignments are stored as 0, which is how CleanUpProperties resets the
                // tolerance to zero.
                _tollerance = value ?? (value = 0);
                NotifyPropertyChanged(nameof(Tollerance));
            }
        }

        /// <summary>
        /// Id de color
        /// </summary>
        int? _colorId;
        /// <summary>
        /// Compared with ProductionQualityOuterlinerColorId; null passes every row.
        /// </summary>
        public int? ColorId
        {
            get => _colorId;
            set 
            { 
                _colorId = value;
                NotifyPropertyChanged(nameof(ColorId));
            }
        }

        /// <summary>
        /// Referencia cliente del producto
        /// </summary>
        string _productCustomerReference;
        /// <summary>
        /// Substring match against the row's ProductCustomerReference; null or empty leaves the
        /// entry's condition false.
        /// </summary>
        public string ProductCustomerReference
        {
            get => _productCustomerReference;
            set
            {
                _productCustomerReference = value;
                NotifyPropertyChanged(nameof(ProductCustomerReference));
            }
        }

        /// <summary>
        /// 1 and 2 select the two shipping-date comparisons in
        /// _getShowDeliveryOnTimeOrNotTypePredicate; 0 or any other value shows every row.
        /// </summary>
        int _selectedShowDeliveryOnTimeOrNotType;
        public int SelectedShowDeliveryOnTimeOrNotType
        {
            get => _selectedShowDeliveryOnTimeOrNotType;
            set
            {
                _selectedShowDeliveryOnTimeOrNotType = value;
                NotifyPropertyChanged(nameof(SelectedShowDeliveryOnTimeOrNotType));
            }
        }

        /// <summary>
        /// Selects the date the shipping range compares: 0 for ShippingDate, 1 for
        /// FirstOutboundDate, 2 for LastOutboundDate. Any other value leaves the range unfiltered.
        /// </summary>
        int _selectedShippingType;
        public int SelectedShippingType
        {
            get => _selectedShippingType;
            set
            {
                _selectedShippingType = value;
                NotifyPropertyChanged(nameof(SelectedShippingType));
            }
        }

        int? _vatId;
        /// <summary>
        /// Null passes every row in the VAT entry; otherwise the row's VatId must match.
        /// </summary>
        public int? VatId { get => _vatId; set { _vatId = value; NotifyPropertyChanged(nameof(VatId)); } }
        int? _businessUnitId;
        /// <summary>
        /// Null passes every row in the business-unit entry; otherwise the row's BusinessUnitId
        /// must match.
        /// </summary>
        public int? BusinessUnitId { get => _businessUnitId; set { _businessUnitId = value; NotifyPropertyChanged(nameof(BusinessUnitId)); } }

        int? _productCategoryId;
        /// <summary>
        /// Compared with the row's ProductCategoryId; null or 0 counts as unset.
        /// </summary>
        public int? ProductCategoryId { get => _productCategoryId; set { _productCategoryId = value; NotifyPropertyChanged(nameof(ProductCategoryId)); } }

        int? _productionOrderRowRoutingsModeId;
        /// <summary>
        /// Null passes every row; otherwise the row's ProductionOrderRowRoutingsModeId must be
        /// equal.
        /// </summary>
        public int? ProductionOrderRowRoutingsModeId { get => _productionOrderRowRoutingsModeId; set { _productionOrderRowRoutingsModeId = value; NotifyPropertyChanged(nameof(ProductionOrderRowRoutingsModeId)); } }

        int? _supplierSubContractorId;
        /// <summary>
        /// Rows whose SupplierSubContractorId is null never match once this is set to a non-zero
        /// value.
        /// </summary>
        public int? SupplierSubContractorId { get => _supplierSubContractorId; set { _supplierSubContractorId = value; NotifyPropertyChanged(nameof(SupplierSubContractorId)); } }

        int? _cutterId;
        /// <summary>
        /// Turned into text and searched for inside the row's CuttersIds string.
        /// </summary>
        public int? CutterId { get => _cutterId; set { _cutterId = value; NotifyPropertyChanged(nameof(CutterId)); } }

        CommercialSelectionViewModel _commercialSelectionViewModel;
        /// <summary>
        /// Created lazily with its label. Its SelectedIds keep a row when CommercialId,
        /// Commercial2Id or Commercial3Id is selected, or when nothing is selected.
        /// </summary>
        public CommercialSelectionViewModel CommercialSelectionViewModel => _commercialSelectionViewModel ?? (_commercialSelectionViewModel = new CommercialSelectionViewModel(Resources.EntityTypes_Commercial_Label));

        SalesAgentSelectionViewModel _salesAgentSelectionViewModel;
        /// <summary>
        /// Created lazily with its label. Its SelectedIds keep a row when SalesAgentId or
        /// SalesAgent2Id is selected, or when nothing is selected.
        /// </summary>
        public SalesAgentSelectionViewModel SalesAgentSelectionViewModel => _salesAgentSelectionViewModel ?? (_salesAgentSelectionViewModel = new SalesAgentSelectionViewModel(Resources.EntityTypes_SalesAgent_Label));
        FluteDefinitionSelectionViewModel _fluteDefinitionSelectionViewModel;
        /// <summary>
        /// Created lazily with its label. Its SelectedIds are checked against the row's
        /// FluteDefinitionId, and an empty selection passes every row.
        /// </summary>
        public FluteDefinitionSelectionViewModel FluteDefinitionSelectionViewModel => _fluteDefinitionSelectionViewModel ?? (_fluteDefinitionSelectionViewModel = new FluteDefinitionSelectionViewModel(Resources.Views_MainWindow_Menu_Items_FluteDefinitions_Text));

        public Expression<Func<OrderRowItem, bool>> GetDimensionsExpression()
        {
            // Seeding with an always-true expression lets LinqKit's And combine the checks into
            // one expression tree instead of nested delegates.
            Expression<Func<OrderRowItem, bool>> filterByDimensions = x => true;

            return filterByDimensions.And(_getSheetDimensionsExpression());
        }
        private Expression<Func<OrderRowItem, bool>> _getSheetDimensionsExpression()
        {
            // Integer arithmetic on nullable ints. With SheetWidth 1000 and Tollerance 5, the
            // margin is 1000*5/100 = 50, so widths 950 to 1050 inclusive pass. With SheetWidth 30
            // the margin truncates to 150/100 = 1, giving 29 to 31.
            Expression<Func<OrderRowItem, bool>> sheetWidthExpression = OrderRow => SheetWidth == null ||
                                                                    (OrderRow.SheetWidth >= SheetWidth - ((SheetWidth * Tollerance) / 100) &&
                                                                     OrderRow.SheetWidth <= SheetWidth + ((SheetWidth * Tollerance) / 100));

            // Same tolerance band for length, computed independently. With SheetLength 800 and
            // Tollerance 10, lengths 720 to 880 pass.
            Expression<Func<OrderRowItem, bool>> sheetLengthExpression = OrderRow => SheetLength == null ||
                                                                     (OrderRow.SheetLength >= SheetLength - ((SheetLength * Tollerance) / 100) &&
                                                                      OrderRow.SheetLength <= SheetLength + ((SheetLength * Tollerance) / 100));

            // Both checks must hold, but each passes on its own when its target is null, so
            // leaving both null keeps every row.
            return sheetWidthExpression.And(sheetLengthExpression);
        }

        /// <summary>
        /// Width-only range with strict bounds. With SheetWidthMin 500 and SheetWidthMax 800,
        /// widths 501 to 799 pass, while 500 and 800 do not. Sheet length is not checked here.
        /// </summary>
        public Expression<Func<OrderRowItem, bool>> GetDimensionsExpressionMinMax()
        {
            Expression<Func<OrderRowItem, bool>> filterByDimmensionsMinMax = x => true;
            return filterByDimmensionsMinMax.And(_getSheetDimensionsExpressionMinMax());
        }
        private Expression<Func<OrderRowItem, bool>> _getSheetDimensionsExpressionMinMax()
        {
            Expression<Func<OrderRowItem, bool>> sheetWidthExpressionMinMax = OrderRow => SheetWidthMin == null ||
                                                                                                    (OrderRow.SheetWidth > SheetWidthMin);

            Expression<Func<OrderRowItem, bool>> sheetWidthExpressionMinMax2 = OrderRow => SheetWidthMax == null ||
                                                                                                    (OrderRow.SheetWidth < SheetWidthMax);
            return sheetWidthExpressionMinMax.And(sheetWidthExpressionMinMax2);
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Inicializa una nueva instancia de <see cref="OrderRowsViewFilterViewModel"/>
        /// </summary>
        public OrderRowsViewFilterViewModel(Func<Task> filter) : base(filter)
        {
            // Sets the default mode before FilterableFields is first built, so the lazily created
            // IsClosed entry starts with the open-production-or-sales rule.
            OrdersFilterId = OrderFilterModel.OpenProductionsOrSales;
        }

        #endregion

        #region Methods
        /// <summary>
        /// Inicializa los elementos necesarios del Filtro View-ViewModel
        /// </summary>
        public override void InitializeViewModel()
        {
        }

        /// <summary>
        /// Actualiza los Filtros de los campos que lo necesiten
        /// </summary>
        public override void UpdateFilterableFields()
        {
            // Rebuilds the predicates whose shape is chosen by branching on a property when they
            // are created. Every index here must match a position in _getFilterableFields. The
            // other entries read their properties live through the captured instance.
            FilterableFields[8].Predicate = _getIsClosedExpression();
            FilterableFields[18].Predicate = GetDimensionsExpression();
            FilterableFields[19].Predicate = GetDimensionsExpressionMinMax();
            FilterableFields[20].Predicate = GetStartShippingDateExpression();
            FilterableFields[21].Predicate = GetEndShippingDateExpression();
            FilterableFields[25].Predicate = _getShowDeliveryOnTimeOrNotTypePredicate();
        }

        /// <summary>
        /// Obtiene la consulta con respecto a si el pedido está cerrado
        /// </summary>
        /// <returns></returns>
        private Expression<Func<OrderRowItem, bool>> _getIsClosedExpression()
        {
            // A null or 0 mode, or any value not matched below, yields the always-true predicate.
            // A null flag never counts as open in any branch.
            if (!OrdersFilterId.IsNullOrZero())
            {
                // Passes when either side has a flag that is present and false.
                if (OrdersFilterId == OrderFilterModel.OpenProductionsOrSales) //| pedido producción abiertos || pedido de venta abiertos |
                {
                    return x => (x.ProductionOrderRowIsClosed.HasValue && !x.ProductionOrderRowIsClosed.Value) ||
                    (x.SalesOrderRowIsClosed.HasValue && !x.SalesOrderRowIsClosed.Value);
                }
                else if (OrdersFilterId == OrderFilterModel.OpenProductionsAndSales) //& pedido producción abiertos & pedido de venta abiertos &
                {
                    // Both flags must be present and false.
                    return x => x.ProductionOrderRowIsClosed.HasValue && !x.ProductionOrderRowIsClosed.Value &&
                    (x.SalesOrderRowIsClosed.HasValue && !x.SalesOrderRowIsClosed.Value);
                }
                else if (OrdersFilterId == OrderFilterModel.OpenProductions) //& pedido producción abiertos & solo pedido de venta
                {
                    // Production must be open; the sales flag must be absent or true.
                    return x => x.ProductionOrderRowIsClosed.HasValue && !x.ProductionOrderRowIsClosed.Value &&
                    (!x.SalesOrderRowIsClosed.HasValue || (x.SalesOrderRowIsClosed.HasValue && x.SalesOrderRowIsClosed.Value));
                }
                else if (OrdersFilterId == OrderFilterModel.OpenSales) //& pedido venta abiertos & solo pedido de producción
                {
                    // Sales must be open; the production flag must be absent or true.
                    return x => x.SalesOrderRowIsClosed.HasValue && !x.SalesOrderRowIsClosed.Value &&
                    (!x.ProductionOrderRowIsClosed.HasValue || (x.ProductionOrderRowIsClosed.HasValue && x.ProductionOrderRowIsClosed.Value));
                }
                else if (OrdersFilterId == OrderFilterModel.Closed) //| pedido producción cerrados || pedido de venta cerrados |
                {
                    // A row counts as closed when its only present flag is true, or when both
                    // flags are present and true. A row with one side closed and the other open,
                    // or with both flags null, is excluded.
                    return x => (x.ProductionOrderRowIsClosed.HasValue && x.SalesOrderRowIsClosed == null && x.ProductionOrderRowIsClosed.Value) ||
                    (x.SalesOrderRowIsClosed.HasValue && x.ProductionOrderRowIsClosed == null && x.SalesOrderRowIsClosed.Value) ||
                    (x.ProductionOrderRowIsClosed.HasValue && x.ProductionOrderRowIsClosed.Value &&
                    x.SalesOrderRowIsClosed.HasValue && x.SalesOrderRowIsClosed.Value);
                }
            }
            return x => true;
        }

        private Expression<Func<OrderRowItem, bool>> _getShowDeliveryOnTimeOrNotTypePredicate()
        {
            // Rows with no ShippingDate fail both comparisons, so they are hidden when 1 or 2 is
            // chosen. DateTime.Today sits inside the expression, so it is evaluated when the query
            // runs, not when the predicate is built.
            if (SelectedShowDeliveryOnTimeOrNotType == 1)  //mostrar solo fuera de fecha
                return x => x.ShippingDate > DateTime.Today;
            else if (SelectedShowDeliveryOnTimeOrNotType == 2)  //mostrar solo en fecha
                return x => x.ShippingDate <= DateTime.Today;

            return x => true;
        }

        /// <summary>
        /// The comparison is chosen once, from StartShippingDate having a value and from
        /// SelectedShippingType. UpdateFilterableFields therefore has to rebuild this predicate
        /// after either changes. The bound's value is still read from StartShippingDate when the
        /// query runs.
        /// </summary>
        public Expression<Func<OrderRowItem, bool>> GetStartShippingDateExpression()
        {
            Expression<Func<OrderRowItem, bool>> filterByShippingDateExpression = x => true;
            if (StartShippingDate.HasValue)
            {
                switch (SelectedShippingType)
                {
                    case 0:
                        filterByShippingDateExpression = x => x.ShippingDate.HasValue && StartShippingDate <= x.ShippingDate;
                        break;
                    case 1:
                        // The outbound-date modes also require Id3 to be non-zero and the chosen
                        // date to be present; rows failing either are excluded.
                        filterByShippingDateExpression = x => x.Id3 != 0 && x.FirstOutboundDate.HasValue && StartShippingDate <= x.FirstOutboundDate;
                        break;
                    case 2:
                        filterByShippingDateExpression = x => x.Id3 != 0 && x.LastOutboundDate.HasValue && StartShippingDate <= x.LastOutboundDate;
                        break;
                }
            }
            return filterByShippingDateExpression;
        }

        /// <summary>
        /// Upper-bound counterpart with the same three modes: the row's chosen date must be on or
        /// before EndShippingDate. A null EndShippingDate or an unknown mode keeps every row.
        /// </summary>
        public Expression<Func<OrderRowItem, bool>> GetEndShippingDateExpression()
        {
            Expression<Func<OrderRowItem, bool>> filterByShippingDateExpression = x => true;
            if (EndShippingDate.HasValue)
            {
                switch (SelectedShippingType)
                {
                    case 0:
                        filterByShippingDateExpression = x => x.ShippingDate.HasValue && EndShippingDate >= x.ShippingDate;
                        break;
                    case 1:
                        filterByShippingDateExpression = x => x.Id3 != 0 && x.FirstOutboundDate.HasValue && EndShippingDate >= x.FirstOutboundDate;
                        break;
                    case 2:
                        filterByShippingDateExpression = x => x.Id3 != 0 && x.LastOutboundDate.HasValue && EndShippingDate >= x.LastOutboundDate;
                        break;
                }
            }
            return filterByShippingDateExpression;
        }

        /// <summary>
        /// Limpia los valores de el filtro
        /// </summary>
        public override void CleanUpProperties()
        {
            // Base clean-up runs first, then each criterion is reset. Clearing StartDate before
            // EndDate is harmless, because the date setters always store null when given null.
            base.CleanUpProperties();
            StartDate = null;
            StartShippingDate = null;
            EndDate = null;
            EndShippingDate = null;
            ProductId = null;
            CustomerId = null;
            DestinationId = null;
            ConfirmationNumber = null;
            // Restores the constructor's default mode; the IsClosed predicate reflects it only
            // after UpdateFilterableFields rebuilds index 8.
            OrdersFilterId = OrderFilterModel.OpenProductionsOrSales;
            UserId = null;
            ProductionQualityId = null;
            RequestQualityId = null;
            FluteDefinitionId = null;
            SheetLength = null;
            SheetWidth = null;
            ProductCustomerReference = null;
            // Stored as 0 by the Tollerance setter.
            Tollerance = null;
            BusinessUnitId = null;
            ProductionOrderRowRoutingsModeId = null;
            SupplierSubContractorId = null;
            // Properties not assigned here keep their current values across a clean-up. These
            // include PalletTypeId, ColorId, VatId, ProductCategoryId, CutterId, OrdersTypeId,
            // SheetWidthMin, SheetWidthMax and the three selection view models.
            SelectedShowDeliveryOnTimeOrNotType = 0;
            SelectedShippingType = 0;
        }

        #endregion
    }
}
