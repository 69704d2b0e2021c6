/*
 * Hosts the add form for a bags machine height, binding it to a view model built from the owning
 * list view model and a model.
 */
namespace ERP.Core.UserControls.BagsMachineHeights
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Forms;
    using ERP.Core.Models;
    using ERP.Core.ViewModels;
    using ERP.Database;

    public partial class BagsMachineHeightAdd : DynaUserControl
    {
        /// <summary>
        /// Leaves DataContext to be inherited from the parent element.
        /// </summary>
        public BagsMachineHeightAdd()
        {
            this.InitializeComponent();
        }

        public BagsMachineHeightAdd(BagsMachineHeightsInnerEditableListViewModel editableListViewModel, BagsMachineHeightModel model)
        {
            this.DataContext = new BagsMachineHeightAddViewModel(editableListViewModel,model);
            this.InitializeComponent();
        }
    }
}
