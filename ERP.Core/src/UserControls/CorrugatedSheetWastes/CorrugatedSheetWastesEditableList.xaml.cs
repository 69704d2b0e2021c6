/*
 * Shows the corrugated sheet waste list as a user control, giving each instance its own new list
 * view model.
 */
using ERP.Core.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.CorrugatedSheetWastes
{
    /// <summary>
    /// Interaction logic for CorrugatedSheetWastesEditableList.xaml
    /// </summary>
    public partial class CorrugatedSheetWastesEditableList : UserControl, DynaUserControl
    {
        public CorrugatedSheetWastesEditableList()
        {
            // Set before InitializeComponent so the XAML bindings resolve against this view model
            // on their first pass.
            DataContext = new CorrugatedSheetWastesEditableListViewModel();
            InitializeComponent();
        }
    }
}
