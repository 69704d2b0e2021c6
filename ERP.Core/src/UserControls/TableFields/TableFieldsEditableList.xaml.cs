/*
 * Shows an editable list of table fields, giving each new control its own freshly created view
 * model as the binding source.
 */
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.TableFields
{
    public partial class TableFieldsEditableList : UserControl, DynaUserControl
    {
        public TableFieldsEditableList()
        {
            DataContext = new TableFieldsEditableListViewModel();
            InitializeComponent();
        }
    }
}
