/*
 * The second constructor sets a DeadlineEditViewModel, built from the list view model and a
 * deadline id, as data context; the parameterless one only loads the XAML.
 */
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Deadlines
{
    public partial class DeadlineEdit : UserControl, DynaUserControl
    {
        public DeadlineEdit() => this.InitializeComponent();

        public DeadlineEdit(DeadlinesEditableListViewModel editableListViewModel, int deadlineId) 
        {
            this.DataContext = new DeadlineEditViewModel(editableListViewModel, deadlineId);
            this.InitializeComponent();
        }
    }
}
