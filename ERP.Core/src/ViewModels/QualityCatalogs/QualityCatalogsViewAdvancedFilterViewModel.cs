using ERP.Database.Views;

namespace ERP.Core.ViewModels.QualityCatalogs
{
    /// <summary>
    /// Advanced filter of the quality catalogues list; its fields are those of the list's filter.
    /// </summary>
    public class QualityCatalogsViewAdvancedFilterViewModel : BaseViewAdvancedFilterViewModel<QualityCatalogItem>
    {
        public QualityCatalogsViewAdvancedFilterViewModel(QualityCatalogsViewFilterViewModel filterViewModel) : base(filterViewModel)
        {
        }
    }
}
