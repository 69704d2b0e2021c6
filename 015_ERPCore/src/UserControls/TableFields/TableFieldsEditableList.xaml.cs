using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.TableFields
{
    public partial class TableFieldsEditableList : UserControl, DynaUserControl
    {
        public TableFieldsEditableList()
        {
            // Save context is requested here; the parameterless constructor is the only way this
            // list is built.
            DataContext = new TableFieldsEditableListViewModel(isSaveContext: true);
            InitializeComponent();
        }
    }
}
