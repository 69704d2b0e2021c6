/*
 * Code-behind for a WPF control that adds an estimate structure, whose only constructor binds its
 * XAML to an add view model built from the list view model and the model.
 */
namespace ERP.Core.UserControls.EstimateStructures
{
    using ERP.Core.Models;
    using ERP.Core.ViewModels;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for EstimateStructureAdd.xaml
    /// </summary>
    public partial class EstimateStructureAdd : UserControl, DynaUserControl
    {
        public EstimateStructureAdd(EstimateStructuresEditableListViewModel editableListViewModel, EstimateStructureModel model)
        {
            // Assigned before InitializeComponent so the XAML's bindings see it immediately.
            base.DataContext = new EstimateStructureAddViewModel(editableListViewModel, model);
            this.InitializeComponent();
        }
    }
}
