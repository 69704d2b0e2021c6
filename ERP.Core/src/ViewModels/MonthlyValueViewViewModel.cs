/*
 * Backs the read-only display of one monthly value record. It adds only a lazily built product
 * search list on top of the base view behaviour.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.MonthlyValues;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Classe responsável por implementar as funcionalidades de Visualização de MonthlyValue
    /// </summary>
    public class MonthlyValueViewViewModel : BaseViewViewModel<MonthlyValueModel, MonthlyValue>
    {
        #region Properties

        /// <summary>
        /// Stays null until the property below is first read.
        /// </summary>
        private ProductsSearchListViewModel _productsSearchListViewModel;

        public ProductsSearchListViewModel ProductsSearchListViewModel
        {
            get
            {
                if (_productsSearchListViewModel == null)
                {
                    // Built on first read with the record's product id and the window, then reused
                    // for the rest of the view model's life.
                    _productsSearchListViewModel = new ProductsSearchListViewModel(Model.Entity.ProductId, Window);
                }

                return _productsSearchListViewModel;
            }
        }
        #endregion

        #region Constructor

        /// <summary>
        /// Construtor padrão desta classe.
        /// </summary>
        public MonthlyValueViewViewModel(IEditableListViewModel<MonthlyValueModel, MonthlyValue> editableListViewModel, MonthlyValueModel model) : base(editableListViewModel, model)
        {
        }
        #endregion
    }
}
