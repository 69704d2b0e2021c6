/*
 * Code-behind for a requirement editing control; the parameterless constructor only loads the
 * XAML, while the other builds a NewRequirementEditViewModel from the owning editable list and
 * requirement id.
 */
using ERP.Core.UserControls.ApplicationFunctionalities.Templates;
using ERP.Core.UserControls.Styles.Components.Grids;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.Requirements;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Requirements
{
    public partial class NewRequirementEdit : UserControl
    {
        public NewRequirementEdit()
        {
            InitializeComponent();
        }

        public NewRequirementEdit(RequirementsEditableListViewModel editableListViewModel, int requirementId, bool viewMode = false)
        {
            DataContext = new NewRequirementEditViewModel(editableListViewModel, requirementId);
            InitializeComponent();

            // In view mode the main grid is disabled and the window actions become a plain
            // WindowActions; this runs after InitializeComponent, which assigns MainGrid.
            if(viewMode)
            {
                MainGrid.IsEnabled = false;
                (DataContext as NewRequirementEditViewModel).WindowActions = new WindowActions();
            }
        }
    }
}
