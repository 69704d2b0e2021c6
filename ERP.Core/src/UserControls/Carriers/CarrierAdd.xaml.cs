/*
 * Code-behind for the carrier-adding control: the full constructor wraps the list view model, the
 * carrier model and an optional callback taking an int in a CarrierAddViewModel set as DataContext
 * before the XAML loads, and a drop-down handler keeps combo boxes from opening.
 */
using ERP.Core.ViewModels;
using ERP.Database;
using System;
using System.Windows;
using System.Windows.Controls;
using ComboBox = System.Windows.Controls.ComboBox;

namespace ERP.Core.UserControls.Carriers
{
    /// <summary>
    /// Logica di interazione per CarrierAdd.xaml
    /// </summary>
    public partial class CarrierAdd : DynaUserControl
    {
        public CarrierAdd()
        {
            InitializeComponent();
        }

        public CarrierAdd(CarriersEditableListViewModel editableListViewModel, Models.CarrierModel model, Action<int> getNewCarrierId = null)
        {
            DataContext = new CarrierAddViewModel(editableListViewModel, model, getNewCarrierId);
            InitializeComponent();
        }

        //evento per uscire dallo stato selected della tendina vehicle
        private void Combo_DropDownOpened(object sender, EventArgs e)
        {
            ComboBox comboxSender = sender as ComboBox;
            // Closing the list the moment it opens means the box never shows its choices while
            // this handler is attached.
            comboxSender.IsDropDownOpen = false;
        }
    }
}
