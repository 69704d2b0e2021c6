/*
 * List control whose code-behind loads its XAML and sets no DataContext, so its view model comes
 * from the parent; its one handler closes a combo box's drop-down the moment it opens.
 */
using ERP.Core.UserControls.Styles;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.ToolsMachines;
using ERP.Database;
using Infralution.Localization.Wpf;
using Microsoft.Win32;
using Notification.Wpf;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace ERP.Core.UserControls.MachinesMaterials
{
    /// <summary>
    /// Lógica de interacción para MachinesMaterialsEditableList.xaml
    /// </summary>
    public partial class MachinesMaterialsEditableList : UserControl, DynaUserControl
    {
        public MachinesMaterialsEditableList()
        {
            InitializeComponent();
        }

        private void CitiesCombo_DropDownOpened(object sender, EventArgs e)
        {
            var combo = sender as System.Windows.Controls.ComboBox;

            // Setting IsDropDownOpen to false inside DropDownOpened stops the list from being
            // shown.
            combo.IsDropDownOpen = false;
        }
    }
}
