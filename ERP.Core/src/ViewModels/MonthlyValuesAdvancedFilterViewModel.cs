/*
 * Supplies the advanced filter panel of the monthly value list with three search lists, for
 * product groups, products and product categories. Each list is created on first access and bound
 * to the same window. The base class receives the filter view model that owns the filter model.
 * The culture change handler is overridden with an empty body, so a culture change triggers no
 * extra work here.
 */
using ERP.Core.Models;
using ERP.Database;
using System.Windows.Controls;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Classe responsável por implementar as funcionalidades do filtro avançado de valores mensais.
    /// </summary>
    public class MonthlyValuesAdvancedFilterViewModel : BaseAdvancedFilterViewModel<MonthlyValueModel, MonthlyValue>
    {
        #region Properties

        /// <summary>
        /// These backing fields stay null until the matching property is first read.
        /// </summary>
        private ProductGroupsSearchListViewModel _productGroupsSearchListViewModel;
        private ProductsSearchListViewModel _productsSearchListViewModel;
        private ProductCategoriesSearchListViewModel _productCategoriesSearchListViewModel;

        public ProductGroupsSearchListViewModel ProductGroupsSearchListViewModel
        {
            get
            {
                if (_productGroupsSearchListViewModel == null)
                {
                    // Created with only the window; later reads return this same instance.
                    _productGroupsSearchListViewModel = new ProductGroupsSearchListViewModel(Window);
                }

                return _productGroupsSearchListViewModel;
            }
        }

        public ProductsSearchListViewModel ProductsSearchListViewModel
        {
            get
            {
                if (_productsSearchListViewModel == null)
                {
                    // Created without a product id, unlike the edit and view forms, which pass the
                    // record's current product.
                    _productsSearchListViewModel = new ProductsSearchListViewModel(Window);
                }

                return _productsSearchListViewModel;
            }
        }

        public ProductCategoriesSearchListViewModel ProductCategoriesSearchListViewModel
        {
            get
            {
                if (_productCategoriesSearchListViewModel == null)
                {
                    // Created once per filter view model, so its state persists across reads while
                    // this view model lives.
                    _productCategoriesSearchListViewModel = new ProductCategoriesSearchListViewModel(Window);
                }

                return _productCategoriesSearchListViewModel;
            }
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Construtor padrão desta classe.
        /// </summary>
        public MonthlyValuesAdvancedFilterViewModel(BaseFilterViewModel<MonthlyValueModel, MonthlyValue> searchViewModel) : base(searchViewModel)
        {
        }
        #endregion

        #region Methods

        /// <summary>
        /// Método executado ao chamar o evento de mudança de CurrentCulture.
        /// </summary>
        /// <param name="target">Alvo a ser atingido.</param>
        /// <param name="args">Argumentos do Event Handler de mudança de PropertyChanged.</param>
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, System.ComponentModel.PropertyChangedEventArgs args)
        {
        }

        #endregion
    }
}
