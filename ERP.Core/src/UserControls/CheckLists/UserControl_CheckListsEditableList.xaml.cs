/*
 * List control for check lists that always creates and owns its list view model before it loads
 * its markup.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels;
using ERP.Core.UserControls.Styles.Components.Grids;

namespace ERP.Core.UserControls.CheckLists
{
    /// <summary>
    /// Lógica de interacción para CheckListsEditableList.xaml
    /// </summary>
    public partial class CheckListsEditableList : UserControl, DynaUserControl
    {
        public CheckListsEditableList()
        {
            DataContext = new CheckListsEditableListViewModel(true);

            InitializeComponent();
        }
    }
}
