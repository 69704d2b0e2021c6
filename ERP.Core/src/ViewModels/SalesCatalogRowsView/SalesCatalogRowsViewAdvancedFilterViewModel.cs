/*
 * Backs the advanced filter for sales catalog rows with search lists and lookup dictionaries that
 * are built on first read. Each search list is created with the view model's Window. The customer
 * list's selection callback links it to the destination list, which only then becomes filtered by
 * customer. The two quality lists are each created with a flag condition. The three combo
 * dictionaries load non-deleted entities once through a short-lived model and are cached for the
 * life of this view model, so later database changes are not seen. The setters replace a cached
 * search list directly.
 */
using System.Collections.Generic;
using System.Linq;
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Database.Views;
using Infralution.Localization.Wpf;

namespace ERP.Core.ViewModels.SalesCatalogRowsView
{
    public class SalesCatalogRowsViewAdvancedFilterViewModel : BaseViewAdvancedFilterViewModel<SalesCatalogRowItem>
    {
        #region SearchListViewModels

        private CustomersSearchListViewModel _customersSearchListViewModel;
        public CustomersSearchListViewModel CustomersSearchListViewModel
        {
            get
            {
                if (this._customersSearchListViewModel == null)
                {
                    _customersSearchListViewModel = new CustomersSearchListViewModel(this.Window);
                    // The callback is attached only when the getter creates the list, so a list
                    // assigned through the setter has no link to destinations unless it already
                    // carries one.
                    _customersSearchListViewModel.OnSelectedModelChanged = customerModel =>
                    {
                        // Clearing the selected destination drops a choice that may belong to the
                        // previous customer. Reading the destination property here also creates
                        // that list if it does not exist yet.
                        this.CustomersDestinationsSearchListViewModel.SelectedModel = null;
                        // The conditions are cleared before the new one is added, so only the
                        // latest customer restricts destinations. Without this, picking customer 5
                        // and then customer 8 would leave both conditions in place, and no
                        // destination could match both.
                        this.CustomersDestinationsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Clear();
                        this.CustomersDestinationsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.CustomerId == customerModel.Entity.Id);
                    };
                }
                return this._customersSearchListViewModel;
            }
            set
            {
                _customersSearchListViewModel = value;
            }
        }

        private CustomersDestinationsSearchListViewModel _customersDestinationsSearchListViewModel;
        public CustomersDestinationsSearchListViewModel CustomersDestinationsSearchListViewModel
        {
            get
            {
                if (this._customersDestinationsSearchListViewModel == null)
                {
                    _customersDestinationsSearchListViewModel = new CustomersDestinationsSearchListViewModel(this.Window);
                }
                return this._customersDestinationsSearchListViewModel;
            }
            set
            {
                _customersDestinationsSearchListViewModel = value;
            }
        }

        private ProductsSearchListViewModel _productsSearchListViewModel;
        public ProductsSearchListViewModel ProductsSearchListViewModel
        {
            get
            {
                if (this._productsSearchListViewModel == null)
                {
                    _productsSearchListViewModel = new ProductsSearchListViewModel(this.Window);
                }
                return this._productsSearchListViewModel;
            }
            set
            {
                _productsSearchListViewModel = value;
            }
        }

        private QualitiesSearchListViewModel _requestQualitiesSearchListViewModel;
        public QualitiesSearchListViewModel RequestQualitiesSearchListViewModel
        {
            get
            {
                if (this._requestQualitiesSearchListViewModel == null)
                {
                    _requestQualitiesSearchListViewModel = new QualitiesSearchListViewModel(this.Window);
                    // The condition is added only once, because the field is null only on first
                    // read; this list then offers only qualities marked as requested.
                    _requestQualitiesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.IsRequestedQuality == true);
                }
                return this._requestQualitiesSearchListViewModel;
            }
            set
            {
                _requestQualitiesSearchListViewModel = value;
            }
        }

        private QualitiesSearchListViewModel _productionQualitiesSearchListViewModel;
        public QualitiesSearchListViewModel ProductionQualitiesSearchListViewModel
        {
            get
            {
                if (this._productionQualitiesSearchListViewModel == null)
                {
                    _productionQualitiesSearchListViewModel = new QualitiesSearchListViewModel(this.Window);
                    // Same pattern as the request list, but it keeps only qualities marked for
                    // production.
                    _productionQualitiesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.IsProductionQuality == true);
                }
                return this._productionQualitiesSearchListViewModel;
            }
            set
            {
                _productionQualitiesSearchListViewModel = value;
            }
        }

        private FefcoBoxesSearchListViewModel _fefcoBoxesSearchListViewModel;
        public FefcoBoxesSearchListViewModel FefcoBoxesSearchListViewModel
        {
            get
            {
                if (this._fefcoBoxesSearchListViewModel == null)
                {
                    _fefcoBoxesSearchListViewModel = new FefcoBoxesSearchListViewModel(this.Window);
                }
                return this._fefcoBoxesSearchListViewModel;
            }
            set
            {
                _fefcoBoxesSearchListViewModel = value;
            }
        }

        private CustomersStatisticalGroupsSearchListViewModel _customersStatisticalGroupsSearchListViewModel;
        public CustomersStatisticalGroupsSearchListViewModel CustomersStatisticalGroupsSearchListViewModel
        {
            get
            {
                if (this._customersStatisticalGroupsSearchListViewModel == null)
                {
                    _customersStatisticalGroupsSearchListViewModel = new CustomersStatisticalGroupsSearchListViewModel(this.Window);
                }
                return this._customersStatisticalGroupsSearchListViewModel;
            }
            set
            {
                _customersStatisticalGroupsSearchListViewModel = value;
            }
        }

        #endregion

        #region ComboItems

        private Dictionary<int, string> _fluteDefinitionsComboItems;
        public Dictionary<int, string> FluteDefinitionsComboItems
        {
            get
            {
                if (this._fluteDefinitionsComboItems == null)
                {
                    using (FluteDefinitionModel model = new FluteDefinitionModel())
                    {
                        // Keys are entity Ids and values read "Code - Flute". ToDictionary throws
                        // on a duplicate key. The model is disposed as soon as the dictionary is
                        // built.
                        this._fluteDefinitionsComboItems = model.GetEntities(x => !x.IsDeleted, null).ToDictionary(x => x.Id, x => $"{x.Code} - {x.Flute}");
                    }
                }
                return this._fluteDefinitionsComboItems;
            }
        }


        private Dictionary<int, string> _salesAgentsComboItems;
        public Dictionary<int, string> SalesAgentsComboItems
        {
            get
            {
                if (this._salesAgentsComboItems == null)
                {
                    using (SalesAgentModel model = new SalesAgentModel())
                    {
                        // Built the same way from non-deleted sales agents, with values that read
                        // "Code - Description".
                        this._salesAgentsComboItems = model.GetEntities(x => !x.IsDeleted, null).ToDictionary(x => x.Id, x => $"{x.Code} - {x.Description}");
                    }
                }
                return this._salesAgentsComboItems;
            }
        }


        private Dictionary<int, string> _productStatusComboItems;
        public Dictionary<int, string> ProductStatusComboItems
        {
            get
            {
                if (this._productStatusComboItems == null)
                {
                    using (ProductStatusModel model = new ProductStatusModel())
                    {
                        // This builds the same kind of Id-to-"Code - Description" dictionary, but
                        // projects through an anonymous type first.
                        this._productStatusComboItems = model.GetEntities(x => !x.IsDeleted, null).Select(x => new { Key = x.Id, Value = $"{x.Code} - {x.Description}" }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return this._productStatusComboItems;
            }
        }

        #endregion

        // Konstruktor
        public SalesCatalogRowsViewAdvancedFilterViewModel(BaseViewFilterViewModel<SalesCatalogRowItem> filterViewModel) : base(filterViewModel) { }
    }
}
