/*
 * Code-behind for splitting a requirement: a RequirementSplitViewModel for the given id becomes
 * the DataContext before the XAML is loaded.
 */
using ERP.Core.ViewModels.Requirements;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Requirements
{
    public partial class RequirementSplit : UserControl
    {
        public RequirementSplit(int requirementId)
        {
            DataContext = new RequirementSplitViewModel(requirementId);
            InitializeComponent();
        }
    }
}
