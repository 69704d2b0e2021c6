/*
 * List control whose code-behind only loads its XAML, taking its view model from the parent's
 * DataContext, and closes any combo box drop-down as soon as it opens.
 */
using ERP.Core.UserControls.Styles;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.ToolsMachines;
using Infralution.Localization.Wpf;
using Microsoft.Win32;
using Notification.Wpf;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace ERP.Core.UserControls.ToolMachines
{
    /// <summary>
    /// Lógica de interacción para ToolsMachinesEditableList.xaml
    /// </summary>
    public partial class ToolsMachinesEditableList : UserControl, DynaUserControl
    {
        public ToolsMachinesEditableList()
        {
            InitializeComponent();
        }

        private void CitiesCombo_DropDownOpened(object sender, EventArgs e)
        {
            var combo = sender as ComboBox;

            // Clearing IsDropDownOpen in the DropDownOpened handler keeps the list hidden, so
            // selection through the drop-down is blocked.
            combo.IsDropDownOpen = false;
        }
    }
}
