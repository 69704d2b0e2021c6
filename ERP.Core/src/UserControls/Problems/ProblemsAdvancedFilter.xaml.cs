/*
 * Backs an advanced filter panel for problems: it wraps the given BaseFilterViewModel over
 * ProblemModel and Problem in its own filter view model, which becomes the DataContext.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Database;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Problems
{
    /// <summary>
    /// Logica di interazione per ProblemsAdvancedFilter.xaml
    /// </summary>
    public partial class ProblemsAdvancedFilter : UserControl, DynaUserControl
    {
        public ProblemsAdvancedFilter()
        {
            InitializeComponent();
        }

        public ProblemsAdvancedFilter(BaseFilterViewModel<ProblemModel, Problem> searchViewModel)
        {
            DataContext = new ProblemsAdvancedFilterViewModel(searchViewModel);

            InitializeComponent();
        }
    }
}
