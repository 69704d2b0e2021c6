/*
 * Advanced filter view model for StereoDefinitionCatalogItem lists; all its behaviour comes from
 * the base class, which receives the owning filter view model.
 */
using ERP.Database.Views;

namespace ERP.Core.ViewModels.StereoDefinitionCatalogsView
{
    public class StereoDefinitionCatalogsViewAdvancedFilterViewModel : BaseViewAdvancedFilterViewModel<StereoDefinitionCatalogItem>
    {
        #region Constructor
        public StereoDefinitionCatalogsViewAdvancedFilterViewModel(BaseViewFilterViewModel<StereoDefinitionCatalogItem> filterViewModel) : base(filterViewModel) { }
        #endregion
    }
}
