/*
 * Code-behind for the table edit form, backed by a TableEditViewModel built from the list view
 * model and the TableModel.
 */
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Tables
{
    /// <summary>
    /// Logica di interazione per TableEdit.xaml
    /// </summary>
    public partial class TableEdit : UserControl, DynaUserControl
    {
        public TableEdit()
        {
            InitializeComponent();
        }

        public TableEdit(TablesEditableListViewModel editableListViewModel, Models.TableModel model)
        {

            // Set before InitializeComponent, so bindings find it as the XAML loads.
            DataContext = new TableEditViewModel(editableListViewModel, model);
            InitializeComponent();
        }
    }
}
