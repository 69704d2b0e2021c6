/*
 * Form for editing one iter, identified by its id; unlike the add form, the edit view model is
 * assigned after InitializeComponent, so the XAML loads before this data context replaces any
 * inherited one.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.Iters
{
    /// <summary>
    ///     Interaction logic for IterEdit.xaml
    /// </summary>
    public partial class IterEdit : UserControl, DynaUserControl
    {
        public IterEdit()
        {
            InitializeComponent();
        }

        public IterEdit(ItersEditableListViewModel editableListViewModel,
            int iterId)
        {
            InitializeComponent();

            //bind data context
            DataContext = new IterEditViewModel(editableListViewModel, iterId);
        }
    }
}
