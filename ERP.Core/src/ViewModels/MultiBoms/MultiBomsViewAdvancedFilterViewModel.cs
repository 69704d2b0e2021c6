/*
 * Supplies the lookup sources for the multi-BOM view's advanced filter panel: customer and product
 * search lists plus combo maps for BOM statuses and business units. Each is created on first
 * access and cached for the life of the view model. The two search lists receive the inherited
 * Window and have adding disabled. Each map is filled by one database query that skips deleted
 * rows and is not refreshed afterwards.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels.CustomersView;
using ERP.Core.ViewModels.ProductsView;
using ERP.Database;
using ERP.Database.Views;
using System.Collections.Generic;
using System.Linq;

namespace ERP.Core.ViewModels.MultiBoms
{
    public class MultiBomsViewAdvancedFilterViewModel : BaseViewAdvancedFilterViewModel<MultiBomItem>
    {
        #region Atributos

        private CustomersDynaSearchListViewModel _customersSearchListViewModel;
        private ProductsDynaSearchListViewModel _productsSearchListViewModel;
        private Dictionary<int, string> _bomStatusComboItems;
        private Dictionary<int, string> _businessUnitsComboItems;

        #endregion Atributos

        #region Propriedades

        public CustomersDynaSearchListViewModel CustomersSearchListViewModel
        {
            get
            {
                // Built only once, with CanAddPermission cleared before the first caller receives
                // it.
                if (_customersSearchListViewModel == null)
                {
                    _customersSearchListViewModel = new CustomersDynaSearchListViewModel(Window);
                    _customersSearchListViewModel.CanAddPermission = false;
                }

                return _customersSearchListViewModel;
            }
        }

        public ProductsDynaSearchListViewModel ProductsSearchListViewModel
        {
            get
            {
                // Same pattern as the customer list: created once, bound to Window, adding
                // disabled.
                if (_productsSearchListViewModel == null)
                {
                    _productsSearchListViewModel = new ProductsDynaSearchListViewModel(Window);
                    _productsSearchListViewModel.CanAddPermission = false;
                }

                return _productsSearchListViewModel;
            }
        }

        public Dictionary<int, string> BomStatusComboItems
        {
            get
            {
                if (_bomStatusComboItems == null)
                {
                    // The model is disposed only after ToDictionary has already run the query.
                    using (var bomStatusModel = new BomStatusModel())
                    {
                        // Keyed by Id, with values such as "A1 - Open" formed from Code and
                        // Description. ToDictionary throws on a duplicate Id.
                        _bomStatusComboItems = bomStatusModel.GetEntities(x => !x.IsDeleted).Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Description }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _bomStatusComboItems;
            }
        }

        public Dictionary<int, string> BusinessUnitsComboItems
        {
            get
            {
                if (_businessUnitsComboItems == null)
                {
                    // The query runs only when the cache is null, so business units added later
                    // appear only in a new instance.
                    using (var businessUnitModel = new BusinessUnitModel())
                    {
                        // Non-deleted business units become Id keys mapped to "Code - Description"
                        // text.
                        _businessUnitsComboItems = businessUnitModel.GetEntities(x => !x.IsDeleted).Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Description }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _businessUnitsComboItems;
            }
        }
        #endregion Propriedades

        #region Construtor

        public MultiBomsViewAdvancedFilterViewModel(MultiBomsViewFilterViewModel filterViewModel) : base(filterViewModel) { }

        #endregion Construtor
    }
}
