/*
 * Code-behind for a WPF control that adds an estimate structure detail, binding its XAML to a new
 * add view model built from the list view model and the detail model.
 */
namespace ERP.Core.UserControls.EstimateStructureDetails
{
    using ERP.Core.Models;
    using ERP.Core.ViewModels;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for EstimateStructureDetailAdd.xaml
    /// </summary>
    public partial class EstimateStructureDetailAdd : UserControl, DynaUserControl
    {
        public EstimateStructureDetailAdd()
        {
            this.InitializeComponent();
        }

        public EstimateStructureDetailAdd(EstimateStructureDetailsEditableListViewModel editableListViewModel, EstimateStructureDetailModel model)
        {
            // Assigned before InitializeComponent so the XAML's bindings find this view model as
            // soon as they are created.
            base.DataContext = new EstimateStructureDetailAddViewModel(editableListViewModel, model);
            this.InitializeComponent();
        }
    }
}
