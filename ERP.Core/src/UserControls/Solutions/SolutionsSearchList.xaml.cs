/*
 * Code-behind for a solutions search list: the second constructor passes the solution id and an
 * optional hosting window, null by default, to the search list view model that is set as data
 * context.
 */
using System.Windows.Controls;
using System.Windows.Markup;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.Solutions
{
    public partial class SolutionsSearchList : DynaUserControl
    {
        public SolutionsSearchList()
        {
            InitializeComponent();
        }

        public SolutionsSearchList(int solutionId, DynaWindow dynaWindow = null)
        {
            DataContext = new SolutionsSearchListViewModel(solutionId, dynaWindow);
            InitializeComponent();
        }
    }
}
