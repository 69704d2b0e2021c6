/*
 * Searchable list of table field application functionalities, backed by a view model built from an
 * id and an optional window; focusing the list selects its first row.
 */
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels;
using System.Windows.Controls;
using System.Windows.Input;

namespace ERP.Core.UserControls.TableFieldsApplicationFunctionalities
{
    public partial class TableFieldsApplicationFunctionalitiesSearchList : UserControl, DynaUserControl
    {
        /// <summary>
        /// This constructor sets no DataContext.
        /// </summary>
        public TableFieldsApplicationFunctionalitiesSearchList()
        {
            InitializeComponent();
        }

        public TableFieldsApplicationFunctionalitiesSearchList(int tableFieldApplicationFunctionalityId, DynaWindow dynaWindow = null)
        {
            DataContext = new TableFieldsApplicationFunctionalitiesSearchListViewModel(tableFieldApplicationFunctionalityId, dynaWindow);

            InitializeComponent();
        }

        /// <summary>
        /// Resets the selection to row one on each focus gain. An empty list is left untouched,
        /// because Items[0] would throw.
        /// </summary>
        private void List_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (List.Items.Count > 0) List.SelectedItem = List.Items[0];
        }
    }
}
