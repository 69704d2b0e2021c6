/*
 * Code-behind for the table field add form: the two-argument constructor wraps the given list view
 * model and TableFieldModel in a TableFieldAddViewModel used as DataContext.
 */
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.TableFields
{
    /// <summary>
    /// Logica di interazione per TableFieldAdd.xaml
    /// </summary>
    public partial class TableFieldAdd : UserControl, DynaUserControl
    {
        public TableFieldAdd()
        {
            InitializeComponent();
        }

        public TableFieldAdd(TableFieldsEditableListViewModel editableListViewModel, Models.TableFieldModel model)
        {

            DataContext = new TableFieldAddViewModel(editableListViewModel, model);
            InitializeComponent();
        }
    }
}
