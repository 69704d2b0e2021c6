/*
 * Code-behind for a WPF control that edits an estimate structure detail, binding its XAML to a new
 * edit view model built from the list view model and the detail model.
 */
namespace ERP.Core.UserControls.EstimateStructureDetails
{
    using ERP.Core.Models;
    using ERP.Core.ViewModels;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for EstimateStructureDetailEdit.xaml
    /// </summary>
    public partial class EstimateStructureDetailEdit : UserControl, DynaUserControl
    {
        /// <summary>
        /// Leaves DataContext unset, so the control inherits whatever data context its parent
        /// element supplies.
        /// </summary>
        public EstimateStructureDetailEdit()
        {
            this.InitializeComponent();
        }

        public EstimateStructureDetailEdit(EstimateStructureDetailsEditableListViewModel editableListViewModel, EstimateStructureDetailModel model)
        {
            // Set before InitializeComponent so bindings resolve against this view model from the
            // start.
            base.DataContext = new EstimateStructureDetailEditViewModel(editableListViewModel, model);
            this.InitializeComponent();
        }
    }
}
