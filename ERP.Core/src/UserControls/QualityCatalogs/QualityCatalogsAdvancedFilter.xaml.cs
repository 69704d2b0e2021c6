/*
 * Code-behind for the quality catalogs advanced filter panel. It wraps the view's filter view
 * model in an advanced-filter view model that serves as the DataContext.
 */
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.QualityCatalogs;
using ERP.Database.Views;
using System.Windows.Controls;

namespace ERP.Core.UserControls.QualityCatalogs
{
    public partial class QualityCatalogsAdvancedFilter : UserControl, DynaUserControl
    {
        public QualityCatalogsAdvancedFilter()
        {
            InitializeComponent();
        }
        public QualityCatalogsAdvancedFilter(BaseViewFilterViewModel<QualityCatalogItem> filterViewModel)
        {
            // The "as" cast yields null when the filter is not a
            // QualityCatalogsViewFilterViewModel, and that null is what the advanced filter view
            // model receives.
            DataContext = new QualityCatalogsViewAdvancedFilterViewModel(filterViewModel as QualityCatalogsViewFilterViewModel);
            InitializeComponent();
        }
    }
}
