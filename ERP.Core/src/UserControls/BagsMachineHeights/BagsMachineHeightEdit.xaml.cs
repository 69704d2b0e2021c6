/*
 * Hosts the edit form for a bags machine height, binding it to a view model that also receives a
 * database context from the caller.
 */
namespace ERP.Core.UserControls.BagsMachineHeights
{
    using System.Windows;
    using System.Windows.Controls;
    using ERP.Core.Models;
    using ERP.Core.ViewModels;
    using ERP.Database;

    public partial class BagsMachineHeightEdit : DynaUserControl
    {
        public BagsMachineHeightEdit()
        {
            this.InitializeComponent();
        }

        public BagsMachineHeightEdit(BagsMachineHeightsInnerEditableListViewModel editableListViewModel, BagsMachineHeightModel model, ErpDatabaseContainer dbContext)
        {
            // Assigned before InitializeComponent so XAML bindings start against this view model.
            this.DataContext = new BagsMachineHeightEditViewModel(editableListViewModel, model, dbContext);
            this.InitializeComponent();
        }
    }
}
