/*
 * Code-behind for a WPF form that edits a credit note reason: the constructor binds the control to
 * an edit view model built from the owning list view model and an integer.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.CreditNoteReasons
{
    /// <summary>
    /// Interaction logic for CreditNoteReasonEdit.xaml
    /// </summary>
    public partial class CreditNoteReasonEdit : UserControl, DynaUserControl
    {
        public CreditNoteReasonEdit(CreditNoteReasonsEditableListViewModel editableListViewModel, int creditNoteReason)
        {
            // Assigned before InitializeComponent, so bindings created while the XAML loads
            // resolve against this view model.
            this.DataContext = new CreditNoteReasonEditViewModel(editableListViewModel, creditNoteReason);

            InitializeComponent();
        }
    }
}
