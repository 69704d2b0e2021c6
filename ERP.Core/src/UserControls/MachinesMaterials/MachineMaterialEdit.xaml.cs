/*
 * Edit control for a machine material: the two-argument constructor builds its view model from the
 * inner list view model and the model, the parameterless one leaves DataContext unset, and a
 * handler keeps combo drop-downs closed.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.ToolsMachines;
using Infralution.Localization.Wpf;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace ERP.Core.UserControls.MachinesMaterials
{
    /// <summary>
    /// Lógica de interacción para MachineMaterialEdit.xaml
    /// </summary>
    public partial class MachineMaterialEdit : UserControl, DynaUserControl
    {
        public MachineMaterialEdit()
        {
            InitializeComponent();
        }

        public MachineMaterialEdit(MachineMaterialsInnerEditableListViewModel innerEditableListViewModel, MachineMaterialModel model)
        {
            // Assigned before InitializeComponent so bindings resolve against this view model
            // while the XAML loads.
            DataContext = new MachineMaterialEditViewModel(innerEditableListViewModel, model);
            InitializeComponent();
        }

        private void Combo_DropDownOpened(object sender, EventArgs e)
        {
            var combo = sender as ComboBox;

            // Resetting IsDropDownOpen as soon as it opens keeps the list from showing, so no
            // value can be picked through it.
            combo.IsDropDownOpen = false;
        }
    }
}
