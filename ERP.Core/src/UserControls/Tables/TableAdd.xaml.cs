/*
 * Shows the form for adding a table: the two-argument constructor wraps the owning list's view
 * model and the table model in a TableAddViewModel and makes it the DataContext.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Tables
{
    public partial class TableAdd : UserControl, DynaUserControl
    {
        /// <summary>
        /// Leaves DataContext unset, so bindings resolve against a value inherited from the parent
        /// element or assigned later.
        /// </summary>
        public TableAdd()
        {
            InitializeComponent();
        }

        public TableAdd(TablesEditableListViewModel editableListViewModel, TableModel model)
        {
            DataContext = new TableAddViewModel(editableListViewModel, model);
            InitializeComponent();
        }
    }
}
