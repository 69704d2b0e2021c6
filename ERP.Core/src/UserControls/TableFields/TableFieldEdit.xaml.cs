/*
 * Code-behind for the table field edit form, backed by a TableFieldEditViewModel built from the
 * list view model and the field model.
 */
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.TableFields
{
    /// <summary>
    /// Logica di interazione per TableFieldEdit.xaml
    /// </summary>
    public partial class TableFieldEdit : UserControl, DynaUserControl
    {
        public TableFieldEdit()
        {
            InitializeComponent();
        }

        public TableFieldEdit(TableFieldsEditableListViewModel editableListViewModel, Models.TableFieldModel model)
        {

            // Assigned before InitializeComponent, so bindings resolve against this view model
            // when the XAML loads.
            DataContext = new TableFieldEditViewModel(editableListViewModel, model);
            InitializeComponent();
        }
    }
}
