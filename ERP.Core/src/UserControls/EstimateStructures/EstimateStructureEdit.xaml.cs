/*
 * Code-behind for a WPF control that edits an estimate structure, identified by its id rather than
 * a model instance and passed with the list view model into a new edit view model.
 */
namespace ERP.Core.UserControls.EstimateStructures
{
    using ERP.Core.ViewModels;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for EstimateStructureEdit.xaml
    /// </summary>
    public partial class EstimateStructureEdit : UserControl, DynaUserControl
    {
        public EstimateStructureEdit(EstimateStructuresEditableListViewModel editableListViewModel, int estimateStructureId)
        {
            base.DataContext = new EstimateStructureEditViewModel(editableListViewModel, estimateStructureId);
            this.InitializeComponent();
        }
    }
}
