/*
 * WPF control for adding a note usage, bound by its second constructor to a new add view model
 * holding the list view model and model.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.NoteUsages
{
    public partial class NoteUsageAdd : UserControl, DynaUserControl
    {
        public NoteUsageAdd()
        {
            InitializeComponent();
        }

        public NoteUsageAdd(NoteUsagesEditableListViewModel editableListViewModel, NoteUsageModel model)
        {
            DataContext = new NoteUsageAddViewModel(editableListViewModel, model);
            InitializeComponent();
        }
    }
}
