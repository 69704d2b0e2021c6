/*
 * Searchable table field list whose DataContext is a TableFieldsSearchListViewModel built from a
 * field id and an optional window.
 */
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels;
using System.Windows.Controls;
using System.Windows.Input;

namespace ERP.Core.UserControls.TableFields
{
    public partial class TableFieldsSearchList : UserControl, DynaUserControl
    {
        public TableFieldsSearchList()
        {
            InitializeComponent();
        }

        public TableFieldsSearchList(int tableFieldId, DynaWindow dynaWindow = null)
        {
            DataContext = new TableFieldsSearchListViewModel(tableFieldId, dynaWindow);

            InitializeComponent();
        }

        /// <summary>
        /// On every keyboard focus the selection resets to the first row, even if another row was
        /// picked. The count check skips empty lists, where Items[0] would throw.
        /// </summary>
        private void List_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (List.Items.Count > 0) List.SelectedItem = List.Items[0];
        }
    }
}
