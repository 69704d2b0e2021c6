/*
 * Code-behind for an advanced filter control over solutions: the filter view model it receives is
 * wrapped in a SolutionsAdvancedFilterViewModel, which is set as data context before the XAML
 * loads.
 */
using System.Windows.Controls;
using System.Windows.Markup;
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Database;

namespace ERP.Core.UserControls.Solutions
{
    public partial class SolutionsAdvancedFilter : DynaUserControl
    {
        #region Constructors

        public SolutionsAdvancedFilter()
        {
            InitializeComponent();
        }

        public SolutionsAdvancedFilter(BaseFilterViewModel<SolutionModel, Solution> searchViewModel)
        {
            DataContext = new SolutionsAdvancedFilterViewModel(searchViewModel);
            InitializeComponent();
        }

        #endregion
    }
}
