/*
 * Searchable table list that either adopts a view model the caller already holds or builds its own
 * from a table id and an optional window. Focusing the list selects its first row.
 */
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels.Tables;
using System.Windows.Controls;
using System.Windows.Input;

namespace ERP.Core.UserControls.Tables
{
    public partial class TablesSearchList : UserControl, DynaUserControl
    {
        /// <summary>
        /// Uses the caller's instance as it is, instead of creating a new one.
        /// </summary>
        public TablesSearchList(TablesSearchListViewModel tablesSearchListViewModel)
        {
            DataContext = tablesSearchListViewModel;
            InitializeComponent();
        }

        public TablesSearchList(int tableId, DynaWindow dynaWindow = null)
        {

            DataContext = new TablesSearchListViewModel(tableId, dynaWindow);
            InitializeComponent();
        }

        /// <summary>
        /// The guard leaves an empty list alone. Otherwise the first row is selected on every focus
        /// gain.
        /// </summary>
        private void List_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (List.Items.Count > 0) List.SelectedItem = List.Items[0];
        }
    }
}
