/*
 * Code-behind for an advanced filter control over StereoDefinitionCatalogItem rows; given a filter
 * view model, it wraps that in its own advanced filter view model and binds the result as
 * DataContext.
 */
namespace ERP.Core.UserControls.StereoDefinitionCatalogsView
{
    using System.Windows.Controls;
    using ERP.Core.ViewModels;
    using ERP.Database.Views;
    using ERP.Core.ViewModels.StereoDefinitionCatalogsView;

    /// <summary>
    /// Interaction logic for StereoDefinitionCatalogsViewAdvancedFilter.xaml
    /// </summary>
    public partial class StereoDefinitionCatalogsViewAdvancedFilter : UserControl, DynaUserControl
    {
        /// <summary>
        /// This parameterless form sets no DataContext, so one has to come from a parent element or
        /// the markup.
        /// </summary>
        public StereoDefinitionCatalogsViewAdvancedFilter()
        {
            this.InitializeComponent();
        }

        public StereoDefinitionCatalogsViewAdvancedFilter(BaseViewFilterViewModel<StereoDefinitionCatalogItem> filterViewModel)
        {
            this.DataContext = new StereoDefinitionCatalogsViewAdvancedFilterViewModel(filterViewModel);
            this.InitializeComponent();
        }
    }
}
