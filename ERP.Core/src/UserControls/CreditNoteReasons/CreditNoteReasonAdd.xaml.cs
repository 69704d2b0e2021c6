/*
 * Code-behind for a WPF form that adds a credit note reason: the constructor binds the control to
 * a new add view model built from the owning list view model and the model.
 */
using System.Windows.Controls;
using ERP.Core.Models;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.CreditNoteReasons
{
    /// <summary>
    /// Interaction logic for CreditNoteReasonAdd.xaml
    /// </summary>
    public partial class CreditNoteReasonAdd : UserControl, DynaUserControl
    {
        public CreditNoteReasonAdd(CreditNoteReasonsEditableListViewModel editableListViewModel, CreditNoteReasonModel model)
        {
            // Assigned before InitializeComponent, so bindings created while the XAML loads
            // resolve against this view model.
            this.DataContext = new CreditNoteReasonAddViewModel(editableListViewModel, model);

            InitializeComponent();
        }
    }
}
