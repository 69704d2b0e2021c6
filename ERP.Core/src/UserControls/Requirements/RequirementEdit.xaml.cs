/*
 * Code-behind for a requirement edit form that builds a RequirementEditViewModel from the owning
 * list's view model and a requirement id.
 */
using ERP.Core.ViewModels;
using System;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Requirements
{

    /// <summary>
    /// Interaction logic for RequirementEdit.xaml
    /// </summary>
    public partial class RequirementEdit : UserControl, DynaUserControl
    {
        public RequirementEdit()
        {
            InitializeComponent();
        }

        public RequirementEdit(RequirementsEditableListViewModel editableListViewModel, int requirementId)
        {
            DataContext = new RequirementEditViewModel(editableListViewModel, requirementId);
            InitializeComponent();
        }

        private void Combo_DropDownOpened(object sender, EventArgs e)
        {
            ComboBox comboBox = sender as ComboBox;
            // Closing the drop-down as soon as it opens stops the user from picking a value, so a
            // combo box wired to this handler shows its bound value read-only.
            comboBox.IsDropDownOpen = false;
        }
    }
}
