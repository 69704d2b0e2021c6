using System.Windows.Controls;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.CheckLists
{
    /// <summary>
    /// Lógica de interacción para CheckListsSearchList.xaml
    /// </summary>
    public partial class CheckListsSearchList : UserControl, DynaUserControl
    {
        public CheckListsSearchList()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Sets the DataContext before InitializeComponent so the bindings see it.
        /// </summary>
        public CheckListsSearchList(int checkListId, DynaWindow dynaWindow = null)
        {
            // dynaWindow defaults to null and is passed through unchanged; the view model receives
            // the id it is to search for.
            DataContext = new CheckListsSearchListViewModel(checkListId, dynaWindow);

            InitializeComponent();
        }
    }
}
