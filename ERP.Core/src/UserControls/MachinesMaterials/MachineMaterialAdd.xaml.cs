/*
 * Code-behind for the control that adds a machine material. The two-argument constructor wraps the
 * parent list view model and the model in a MachineMaterialAddViewModel and sets it as DataContext
 * before InitializeComponent, so the XAML bindings start against it. The combo box handler closes
 * any drop-down the moment it opens.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.ToolsMachines;
using ERP.Database;
using System.Windows;
using System.Windows.Controls;
using ComboBox = System.Windows.Controls.ComboBox;

namespace ERP.Core.UserControls.MachinesMaterials
{
    /// <summary>
    /// Logica di interazione per MachineMaterialAdd.xaml
    /// </summary>
    public partial class MachineMaterialAdd : UserControl, DynaUserControl
    {
        /// <summary>
        /// Leaves DataContext unset here, so bindings use whatever DataContext is inherited from
        /// the parent element.
        /// </summary>
        public MachineMaterialAdd()
        {
            this.InitializeComponent();
        }

        public MachineMaterialAdd(
            MachineMaterialsInnerEditableListViewModel innerEditableListViewModel,
            MachineMaterialModel model)
        {
            this.DataContext = new MachineMaterialAddViewModel(innerEditableListViewModel, model);
            this.InitializeComponent();
        }

        private void Combo_DropDownOpened(object sender, System.EventArgs e)
        {
            var combo = sender as ComboBox;
            // Setting IsDropDownOpen back to false as soon as the list opens keeps the combo box
            // from ever showing its choices.
            combo.IsDropDownOpen = false;
        }
    }
}
