/*
 * Backs a search list of problems whose view model receives the problem id and an optional window.
 */
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Problems
{
    /// <summary>
    /// Logica di interazione per ProblemsSearchList.xaml
    /// </summary>
    public partial class ProblemsSearchList : UserControl, DynaUserControl
    {
        public ProblemsSearchList()
        {
            InitializeComponent();
        }

        /// <summary>
        /// dynaWindow defaults to null, so callers without a window can omit it, and that null is
        /// passed on unchanged to the view model.
        /// </summary>
        public ProblemsSearchList(int problemId, ApplicationFunctionalities.Templates.Windows.DynaWindow dynaWindow = null)
        {
            DataContext = new ProblemsSearchListViewModel(problemId, dynaWindow);

            InitializeComponent();
        }
    }
}
