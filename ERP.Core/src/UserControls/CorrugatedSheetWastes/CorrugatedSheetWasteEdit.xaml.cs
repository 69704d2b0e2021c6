/*
 * Code-behind for the corrugated sheet waste edit form, where the record is chosen by id rather
 * than by a model.
 */
using System.Windows;
using System.Windows.Controls;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.CorrugatedSheetWastes
{
    /// <summary>
    /// Interaction logic for CorrugatedSheetWasteEdit.xaml
    /// </summary>
    public partial class CorrugatedSheetWasteEdit : UserControl, DynaUserControl
    {
        /// <summary>
        /// Leaves DataContext unset, so any context must be inherited from a parent or assigned
        /// later.
        /// </summary>
        public CorrugatedSheetWasteEdit()
        {
            InitializeComponent();
        }

        public CorrugatedSheetWasteEdit(CorrugatedSheetWastesEditableListViewModel editableListViewModel, int CorrugatedSheetWasteId)
        {
            DataContext = new CorrugatedSheetWasteEditViewModel(editableListViewModel, CorrugatedSheetWasteId);
            InitializeComponent();
        }
    }
}
