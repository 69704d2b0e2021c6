/*
 * Code-behind for the requirements advanced filter; the second constructor wraps the caller's
 * filter view model in a RequirementsAdvancedFilterViewModel set as DataContext, while the bare
 * one only loads XAML.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Database;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Requirements
{
    /// <summary>
    /// Interaction logic for RequirementsAdvancedFilter.xaml
    /// </summary>
    public partial class RequirementsAdvancedFilter : UserControl, DynaUserControl
    {
        public RequirementsAdvancedFilter()
        {
            InitializeComponent();
        }

        public RequirementsAdvancedFilter(BaseFilterViewModel<RequirementModel, Requirement> searchViewModel)
        {
            DataContext = new RequirementsAdvancedFilterViewModel(searchViewModel);
            InitializeComponent();
        }
    }
}
