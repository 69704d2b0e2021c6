/*
 * Code-behind for adding a driver. Given the list view model and a driver model, it creates a
 * DriverAddViewModel as DataContext, and it keeps the cities combo box from showing its drop-down.
 */
using System;
using System.Windows.Controls;
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using MaterialDesignThemes.Wpf;

namespace ERP.Core.UserControls.Drivers
{
    /// <summary>
    /// Logica di interazione per DriverAdd.xaml
    /// </summary>
    public partial class DriverAdd : UserControl, DynaUserControl
    {
        /// <summary>
        /// Loads the markup without assigning a DataContext.
        /// </summary>
        public DriverAdd()
        {
            InitializeComponent();
        }

        public DriverAdd(DriversEditableListViewModel editableListViewModel, DriverModel model)
        {
            DataContext = new DriverAddViewModel(editableListViewModel, model);
            InitializeComponent();
        }


        /// <summary>
        /// Closes the list as soon as it opens, so the cities drop-down never stays open.
        /// </summary>
        private void CitiesCombo_DropDownOpened(object sender, EventArgs e)
        {
            var comboBox = sender as ComboBox;
            comboBox.IsDropDownOpen = false;
        }
    }
}
