/*
 * Backs the editable list of problems, creating its own list view model as DataContext before the
 * markup is loaded.
 */
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Problems
{
    /// <summary>
    /// Logica di interazione per ProblemsEditableList.xaml
    /// </summary>
    public partial class ProblemsEditableList : UserControl, DynaUserControl
    {
        public ProblemsEditableList()
        {
            DataContext = new ProblemsEditableListViewModel(true);

            InitializeComponent();
        }
    }
}
