/*
 * Builds the filter conditions for the sales catalog rows list, and creates the advanced filter
 * control those conditions read from. Four conditions match the shared free text against row text
 * fields. Seven conditions each pair an "is active" check with a row predicate on one id. Those
 * ids are read from the advanced filter's view model, which is reached through the control's
 * DataContext. The conditions capture properties rather than values, so each evaluation sees the
 * current text and selections.
 */
using ERP.Core.UserControls.SalesCatalogRowsView;
using ERP.Database.Views;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Controls;

namespace ERP.Core.ViewModels.SalesCatalogRowsView
{
    /// <summary>
    /// Filter of the sales catalog rows list: the free text on customer, product, destination and
    /// references, and the customer, destination, product, qualities, FEFCO box and customer
    /// group picked in the advanced filter (each left unpicked sets no condition).
    /// </summary>
    public class SalesCatalogRowsViewFilterViewModel : BaseViewFilterViewModel<SalesCatalogRowItem>
    {
        private List<FilterableViewField<SalesCatalogRowItem>> _filterableFields;
        public override List<FilterableViewField<SalesCatalogRowItem>> FilterableFields
        {
            get
            {
                // The list is built once and then reused. This is sound because every lambda reads
                // MixedFilterString and the id properties each time it runs, not when the list is
                // built.
                if (_filterableFields == null)
                {
                    // The customer label appears twice: once for the free-text match on code or
                    // name, and once for the advanced-filter condition on the picked customer id.
                    // For example, if customer 12 is picked, CustomerId returns 12 and HasValue is
                    // true, so only rows whose CustomerId equals 12 are kept.
                    _filterableFields = new List<FilterableViewField<SalesCatalogRowItem>>
                    {
                        new FilterableViewField<SalesCatalogRowItem>(x => x.CustomerCode.Contains(MixedFilterString) || x.CustomerName1.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Customer.Label")),
                        new FilterableViewField<SalesCatalogRowItem>(x => x.ProductCode.Contains(MixedFilterString) || x.ProductDescription.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Code.Label")),
                        new FilterableViewField<SalesCatalogRowItem>(x => x.DestinationCode.Contains(MixedFilterString) || x.DestinationName.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Destination.Label")),
                        new FilterableViewField<SalesCatalogRowItem>(x => x.ProductCustomerReferences.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Order.Properties.CustomerReference.Label")),
                        new FilterableViewField<SalesCatalogRowItem>(() => CustomerId.HasValue, x => x.CustomerId == CustomerId, App.Resources.GetByKey("Entities.Default.Properties.Customer.Label"), true, true),
                        new FilterableViewField<SalesCatalogRowItem>(() => DestinationId.HasValue, x => x.DestinationId == DestinationId, App.Resources.GetByKey("Entities.Default.Properties.Destination.Label"), true, true),
                        new FilterableViewField<SalesCatalogRowItem>(() => ProductId.HasValue, x => x.ProductId == ProductId, App.Resources.GetByKey("Entities.Product.Properties.Product.Label"), true, true),
                        new FilterableViewField<SalesCatalogRowItem>(() => RequestQualityId.HasValue, x => x.RequestQualityId == RequestQualityId, App.Resources.GetByKey("Entities.BomDetail.Properties.RequestQuality.Label"), true, true),
                        new FilterableViewField<SalesCatalogRowItem>(() => ProductionQualityId.HasValue, x => x.ProductionQualityId == ProductionQualityId, App.Resources.GetByKey("Entities.BomDetail.Properties.ProductionQuality.Label"), true, true),
                        new FilterableViewField<SalesCatalogRowItem>(() => FefcoBoxId.HasValue, x => x.FefcoBoxId == FefcoBoxId, App.Resources.GetByKey("Entities.BomDetail.Properties.FefcoBox.Label"), true, true),
                        new FilterableViewField<SalesCatalogRowItem>(() => CustomerStatisticalGroupId.HasValue, x => x.CustomerStatisticalGroupId == CustomerStatisticalGroupId, App.Resources.GetByKey("Entities.Customer.Properties.StatisticalGroup.Label"), true, true)
                    };
                }
                return _filterableFields;
            }
        }

        private SalesCatalogRowsViewAdvancedFilter _advancedFilter;
        /// <summary>
        /// The control is created on the first read and given this view model. Every later read
        /// returns that same instance, so the selections made in it persist between reads.
        /// </summary>
        public override UserControl AdvancedFilter => _advancedFilter ??= new SalesCatalogRowsViewAdvancedFilter(this);

        /// <summary>
        /// This is null until AdvancedFilter has been read at least once, and also when the
        /// control's DataContext is not of this type. In both cases every id property below returns
        /// null, so none of the seven advanced conditions is active.
        /// </summary>
        private SalesCatalogRowsViewAdvancedFilterViewModel AdvancedFilterViewModel => _advancedFilter?.DataContext as SalesCatalogRowsViewAdvancedFilterViewModel;

        // The values picked in the advanced filter's search lists.
        private int? CustomerId => AdvancedFilterViewModel?.CustomersSearchListViewModel.SelectedModel?.Entity.Id;
        /// <summary>
        /// Unlike the other ids, this takes DestinationId from the selected customer-destination
        /// entity rather than that entity's Id.
        /// </summary>
        private int? DestinationId => AdvancedFilterViewModel?.CustomersDestinationsSearchListViewModel.SelectedModel?.Entity.DestinationId;
        private int? ProductId => AdvancedFilterViewModel?.ProductsSearchListViewModel.SelectedModel?.Entity.Id;
        private int? RequestQualityId => AdvancedFilterViewModel?.RequestQualitiesSearchListViewModel.SelectedModel?.Entity.Id;
        private int? ProductionQualityId => AdvancedFilterViewModel?.ProductionQualitiesSearchListViewModel.SelectedModel?.Entity.Id;
        private int? FefcoBoxId => AdvancedFilterViewModel?.FefcoBoxesSearchListViewModel.SelectedModel?.Entity.Id;
        private int? CustomerStatisticalGroupId => AdvancedFilterViewModel?.CustomersStatisticalGroupsSearchListViewModel.SelectedModel?.Entity.Id;

        /// <summary>
        /// The filter callback is passed to the base class unchanged.
        /// </summary>
        public SalesCatalogRowsViewFilterViewModel(Func<Task> filter) : base(filter)
        {
        }

        /// <summary>
        /// Nothing is prepared here, because the conditions and the advanced filter control are
        /// both created on first access.
        /// </summary>
        public override void InitializeViewModel()
        {
        }
    }
}
