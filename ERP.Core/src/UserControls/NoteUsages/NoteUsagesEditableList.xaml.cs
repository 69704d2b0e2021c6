/*
 * WPF control showing the editable note usage list, bound to a new list view model created with
 * true.
 */
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.NoteUsages
{
    public partial class NoteUsagesEditableList : UserControl, DynaUserControl
    {
        public NoteUsagesEditableList()
        {
            DataContext = new NoteUsagesEditableListViewModel(true);
            InitializeComponent();
        }
    }
}
