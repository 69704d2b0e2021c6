/*
 * Code-behind for a requirement view built on RequirementEditViewModel, whose window actions are a
 * RequirementViewWindowActions control that shares the same view model as its DataContext.
 */
using ERP.Core.ViewModels;
using System;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Requirements
{
    public partial class RequirementView : UserControl, DynaUserControl
    {
        public RequirementView()
        {
            InitializeComponent();
        }

        public RequirementView(RequirementsEditableListViewModel editableListViewModel, int requirementId)
        {
            DataContext = new RequirementEditViewModel(editableListViewModel, requirementId);
            var vm = DataContext as RequirementEditViewModel;
            (DataContext as RequirementEditViewModel).WindowActions = new RequirementViewWindowActions
            {
                DataContext = vm
            };

            InitializeComponent();
        }

        /// <summary>
        /// Closes a combo box's drop-down as soon as it opens, so the shown value cannot be changed
        /// through the list.
        /// </summary>
        private void Combo_DropDownOpened(object sender, EventArgs e)
        {
            ComboBox combo = sender as ComboBox;
            combo.IsDropDownOpen = false;
        }
    }
}
