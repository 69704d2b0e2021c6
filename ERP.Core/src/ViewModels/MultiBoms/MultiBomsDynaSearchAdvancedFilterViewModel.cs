/*
 * Supplies the lookup sources for the multi-BOM search list's advanced filter panel: a customer
 * search list, a product search list and a map of BOM statuses. Each one is built on first access
 * and then cached for the life of the view model. The two search lists share the inherited Window
 * and have adding turned off. The status map is read once from the database. The constructor only
 * hands the filter view model on to the base class.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.CustomersView;
using ERP.Core.ViewModels.ProductsView;
using ERP.Database;
using ERP.Database.DynaSearchs;
using System.Collections.Generic;
using System.Linq;

namespace ERP.Core.ViewModels.MultiBoms
{
    public class MultiBomsDynaSearchAdvancedFilterViewModel : BaseDynaSearchAdvancedFilterViewModel<MultiBomDynaSearchItem>
    {
        #region Atributos

        private CustomersDynaSearchListViewModel _customersSearchListViewModel;
        private ProductsDynaSearchListViewModel _productsSearchListViewModel;
        private Dictionary<int, string> _bomStatusComboItems;

        #endregion Atributos

        #region Propriedades

        public CustomersDynaSearchListViewModel CustomersSearchListViewModel
        {
            get
            {
                // The list is created once, with CanAddPermission cleared before the first caller
                // gets it, so every later get returns the same configured instance.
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
                    // The using block disposes the model only after ToDictionary has materialized
                    // the query. Because the result is cached, status rows changed later do not
                    // appear here until a new instance is made.
                    using (var bomStatusModel = new BomStatusModel())
                    {
                        // Non-deleted rows are keyed by Id, with text such as "A1 - Open" built
                        // from Code and Description. ToDictionary throws if two rows share an Id.
                        _bomStatusComboItems = bomStatusModel.GetEntities(x => !x.IsDeleted).Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Description }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _bomStatusComboItems;
            }
        }

        #endregion Propriedades

        #region Construtor

        public MultiBomsDynaSearchAdvancedFilterViewModel(MultiBomsDynaSearchFilterViewModel filterViewModel) : base(filterViewModel) { }
        #endregion Construtor
    }
}
