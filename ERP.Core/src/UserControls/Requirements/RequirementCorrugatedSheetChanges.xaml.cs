/*
 * Code-behind for a control showing corrugated sheet changes, whose view model is created from the
 * requirement id and stock flag before the XAML is loaded.
 */
using ERP.Core.ViewModels.Requirements;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Requirements
{
    public partial class RequirementCorrugatedSheetChanges : UserControl
    {
        public RequirementCorrugatedSheetChanges(int requirementId, bool isStock)
        {
            DataContext = new RequirementCorrugatedSheetChangesViewModel(requirementId, isStock);
            InitializeComponent();
        }
    }
}
