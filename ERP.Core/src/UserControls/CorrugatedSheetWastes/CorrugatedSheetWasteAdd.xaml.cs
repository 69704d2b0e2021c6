/*
 * Code-behind for the corrugated sheet waste add form, which only connects the XAML to a view
 * model.
 */
using System.Windows;
using System.Windows.Controls;
using ERP.Core.Models;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.CorrugatedSheetWastes
{
    /// <summary>
    /// Interaction logic for CorrugatedSheetWasteAdd.xaml
    /// </summary>
    public partial class CorrugatedSheetWasteAdd : UserControl, DynaUserControl
    {
        /// <summary>
        /// Leaves DataContext unset, so any context must be inherited from a parent or assigned
        /// later.
        /// </summary>
        public CorrugatedSheetWasteAdd()
        {
            InitializeComponent();
        }

        public CorrugatedSheetWasteAdd(CorrugatedSheetWastesEditableListViewModel editableListViewModel, CorrugatedSheetWasteModel model)
        {
            DataContext = new CorrugatedSheetWasteAddViewModel(editableListViewModel, model);
            InitializeComponent();
        }
    }
}
