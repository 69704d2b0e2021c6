/*
 * Code-behind that loads the edit form and, given the editable list view model and a validation
 * id, binds to an edit view model built from both.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.PrototypeValidations
{
    /// <summary>
    /// Interaction logic for PrototypeValidationEdit.xaml
    /// </summary>
    public partial class PrototypeValidationEdit : UserControl, DynaUserControl
    {
        /// <summary>
        /// Sets no DataContext of its own.
        /// </summary>
        public PrototypeValidationEdit()
        {
            InitializeComponent();
        }

        public PrototypeValidationEdit(PrototypeValidationsEditableListViewModel editableListViewModel, int PrototypeValidationId)
        {
            DataContext = new PrototypeValidationEditViewModel(editableListViewModel, PrototypeValidationId);
            InitializeComponent();
        }
    }
}
