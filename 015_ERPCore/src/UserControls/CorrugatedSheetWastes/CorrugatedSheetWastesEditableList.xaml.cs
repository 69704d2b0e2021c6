using ERP.Core.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.CorrugatedSheetWastes
{
    /// <summary>
    /// Interaction logic for CorrugatedSheetWastesEditableList.xaml
    /// </summary>
    public partial class CorrugatedSheetWastesEditableList : UserControl, System.Windows.Controls.DynaUserControl
    {
        /// <summary>
        /// Passing isGridInEditMode true opens the grid in its editable state, not as a read-only
        /// list.
        /// </summary>
        public CorrugatedSheetWastesEditableList()
        {
            DataContext = new CorrugatedSheetWastesEditableListViewModel(isGridInEditMode: true);
            InitializeComponent();
        }
    }
}
