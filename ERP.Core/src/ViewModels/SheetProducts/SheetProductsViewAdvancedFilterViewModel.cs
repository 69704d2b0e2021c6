/*
 * View model for the advanced filter over sheet product items, adding a production-quality search
 * list to the base filter. The search list is built on its first read with whatever Window holds
 * at that moment, and the setter can replace it. The constructor passes the simple filter view
 * model to the base and also stores it in FilterViewModel.
 */
using ERP.Core.UserControls.SheetProducts;
using ERP.Database.Views;
using ERP.Domain;
using System.Windows.Controls;

namespace ERP.Core.ViewModels.SheetProducts
{
    public class SheetProductsViewAdvancedFilterViewModel : BaseViewAdvancedFilterViewModel<SheetProductItem>
    {
        private QualitiesSearchListViewModel _productionQualitiesSearchListViewModel;
        public QualitiesSearchListViewModel ProductionQualitiesSearchListViewModel
        {
            get
            {
                // The list is created only while the field is null, so one instance is reused
                // after the first read unless the setter swaps it.
                if (_productionQualitiesSearchListViewModel == null)
                    _productionQualitiesSearchListViewModel = new QualitiesSearchListViewModel(Window);

                return _productionQualitiesSearchListViewModel;
            }
            set
            {
                _productionQualitiesSearchListViewModel = value;
            }
        }

        public SheetProductsViewAdvancedFilterViewModel(BaseViewFilterViewModel<SheetProductItem> filterViewModel) : base(filterViewModel)
        {
            FilterViewModel = filterViewModel;
        }
    }
}
