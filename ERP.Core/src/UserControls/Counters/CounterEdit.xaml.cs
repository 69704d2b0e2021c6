/*
 * Counter edit form that is also a DynaUserControl. Without arguments, it only loads the markup.
 * Otherwise, its view model gets the owning editable list's view model and the counter id.
 */
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Counters
{
    public partial class CounterEdit : UserControl, DynaUserControl
    {
        public CounterEdit()
        {
            InitializeComponent();
        }

        public CounterEdit(CountersEditableListViewModel editableListViewModel, int counterId)
        {
            DataContext = new CounterEditViewModel(editableListViewModel, counterId);

            InitializeComponent();
        }
    }
}
