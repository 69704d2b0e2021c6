/*
 * Defines the search criteria for the multi-BOM search list. A lazily built list of filterable
 * fields pairs predicates over MultiBomDynaSearchItem with localized labels. Nullable customer,
 * product and status ids hold the values that some of those predicates compare against. The
 * predicates capture this instance and read MixedFilterString and the id properties when they are
 * evaluated, not when the list is built, so values set later still reach the next search. The
 * filter callback passed to the constructor goes to the base class; the list view model supplies
 * its BuildList there.
 */
using ERP.Core.UserControls.MultiBoms;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.CustomersView;
using ERP.Core.ViewModels.ProductsView;
using ERP.Database.DynaSearchs;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Controls;

namespace ERP.Core.ViewModels.MultiBoms
{
    public class MultiBomsDynaSearchFilterViewModel : BaseDynaSearchFilterViewModel<MultiBomDynaSearchItem>
    {
        #region Atributos

        /// <summary>
        /// Cached on first read of FilterableFields; holds six entries.
        /// </summary>
        private List<FilterableDynaSearchField<MultiBomDynaSearchItem>> _filterableFields;
        private UserControl _advancedFilter;
        private int? _customerId;
        private int? _productId;
        private int? _bomStatusId;

        #endregion Atributos

        #region Propriedades

        public override List<FilterableDynaSearchField<MultiBomDynaSearchItem>> FilterableFields
        {
            get
            {
                if (_filterableFields == null)
                {
                    // The first three fields match by substring of MixedFilterString. The product
                    // field matches if any of the three descriptions contains it. The last three
                    // compare a row's ids for equality with CustomerId, ProductId and BomStatusId.
                    _filterableFields = new List<FilterableDynaSearchField<MultiBomDynaSearchItem>>
                    {
                        new FilterableDynaSearchField<MultiBomDynaSearchItem>(multiBom => multiBom.Code.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Code.Label"), true),
                        new FilterableDynaSearchField<MultiBomDynaSearchItem>(multiBom => multiBom.CustomerName.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Customer.Properties.Name1.Label"), true),
                        new FilterableDynaSearchField<MultiBomDynaSearchItem>(multiBom => multiBom.ProductDescription1.Contains(MixedFilterString) || multiBom.ProductDescription2.Contains(MixedFilterString) || multiBom.ProductDescription3.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Bom.ProductFilter.Label")),
                        new FilterableDynaSearchField<MultiBomDynaSearchItem>(multiBom => multiBom.CustomerId == CustomerId, App.Resources.GetByKey("Entities.Default.Properties.Customer.Label")),
                        new FilterableDynaSearchField<MultiBomDynaSearchItem>(multiBom => multiBom.ProductId == ProductId, App.Resources.GetByKey("Entities.Product.Properties.Product.Label")),
                        new FilterableDynaSearchField<MultiBomDynaSearchItem>(multiBom => multiBom.BomStatusId == BomStatusId, App.Resources.GetByKey("Entities.Bom.Properties.BomStatus.Label"))
                    };
                }

                return _filterableFields;
            }
        }

        public MultiBomsDynaSearchFilterViewModel(System.Func<Task> filter) : base(filter) { }

        public override UserControl AdvancedFilter
        {
            get
            {
                // Created once with this instance as its argument, so the control and this view
                // model stay paired for this instance's lifetime.
                if (_advancedFilter == null)
                {
                    _advancedFilter = new MultiBomsDynaSearchAdvancedFilter(this);
                }
                return _advancedFilter;
            }
        }

        /// <summary>
        /// Each assignment raises change notification, even when the value is unchanged; null means
        /// no customer has been chosen.
        /// </summary>
        public int? CustomerId
        {
            get { return _customerId; }
            set
            {
                _customerId = value;
                NotifyPropertyChanged(nameof(CustomerId));
            }

        }

        public int? ProductId
        {
            get { return _productId; }
            set
            {
                _productId = value;
                NotifyPropertyChanged(nameof(ProductId));
            }

        }

        public int? BomStatusId
        {
            get { return _bomStatusId; }
            set
            {
                _bomStatusId = value;
                NotifyPropertyChanged(nameof(BomStatusId));
            }

        }
        #endregion Propriedades

        #region Construtor
        #endregion Construtor

        public override void InitializeViewModel()
        {
        }
    }
}
