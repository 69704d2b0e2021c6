/*
 * WPF control for editing a note usage by id; its second constructor creates the edit view model,
 * handing it the list view model as well.
 */
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.NoteUsages
{
    public partial class NoteUsageEdit : UserControl, DynaUserControl
    {
        public NoteUsageEdit()
        {
            InitializeComponent();
        }

        public NoteUsageEdit(NoteUsagesEditableListViewModel editableListViewModel, int noteUsageId)
        {
            DataContext = new NoteUsageEditViewModel(editableListViewModel, noteUsageId);
            InitializeComponent();
        }
    }
}
