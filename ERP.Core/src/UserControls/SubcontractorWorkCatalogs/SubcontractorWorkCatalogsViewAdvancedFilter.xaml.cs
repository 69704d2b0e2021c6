/*
 * Advanced filter for the subcontractor work catalogs view. The given filter view model is wrapped
 * in an advanced filter view model, which becomes the DataContext before the XAML loads.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels.SubcontractorWorkCatalogs;

namespace ERP.Core.UserControls.SubcontractorWorkCatalogs
{
    /// <summary>
    /// Interaction logic for SubcontractorWorkCatalogsViewAdvancedFilter.xaml
    /// </summary>
    public partial class SubcontractorWorkCatalogsViewAdvancedFilter : UserControl
    {
        public SubcontractorWorkCatalogsViewAdvancedFilter(SubcontractorWorkCatalogsViewFilterViewModel filterViewModel)
        {
            DataContext = new SubcontractorWorkCatalogsViewAdvancedFilterViewModel(filterViewModel);
            InitializeComponent();
        }
    }
}
