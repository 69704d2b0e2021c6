/*
 * Code-behind for the editable list of estimate structures, which creates its own list view model
 * before loading the XAML.
 */
namespace ERP.Core.UserControls.EstimateStructures
{
    using ERP.Core.ViewModels;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for EstimateStructureEditableList.xaml
    /// </summary>
    public partial class EstimateStructuresEditableList : UserControl, DynaUserControl
    {
        public EstimateStructuresEditableList()
        {
            // The list view model is built with the argument true.
            this.DataContext = new EstimateStructuresEditableListViewModel(true);
            this.InitializeComponent();
        }
    }
}
