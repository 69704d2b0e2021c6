/*
 * Code-behind that builds its own RequirementsEditableListViewModel, passing true, sets it as
 * DataContext and then loads the XAML.
 */
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Requirements
{
    /// <summary>
    /// Interaction logic for RequirementsEditableList.xaml
    /// </summary>
    public partial class RequirementsEditableList : UserControl, DynaUserControl
    {
        public RequirementsEditableList()
        {
            DataContext = new RequirementsEditableListViewModel(true);
            InitializeComponent();
        }
    }
}
