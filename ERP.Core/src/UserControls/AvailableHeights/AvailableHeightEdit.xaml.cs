/*
 * Code-behind for the form that edits an available height: one constructor only loads the XAML,
 * and the other builds an AvailableHeightEditViewModel from the editable list's view model and the
 * height's id before loading it.
 */
using System.Windows;
using System.Windows.Controls;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.AvailableHeights
{
    /// <summary>
    /// Logica di interazione per AvailableHeightEdit.xaml
    /// </summary>
    public partial class AvailableHeightEdit : UserControl, DynaUserControl
    {
        public AvailableHeightEdit()
        {
            InitializeComponent();
        }

        public AvailableHeightEdit(AvailableHeightsEditableListViewModel editableListViewModel, int availableHeightId)
        {
            this.DataContext = new AvailableHeightEditViewModel(editableListViewModel, availableHeightId);

            InitializeComponent();
        }
    }
}
