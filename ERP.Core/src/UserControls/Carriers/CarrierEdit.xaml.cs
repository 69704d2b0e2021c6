using System;
using System.Windows;
using System.Windows.Controls;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.Carriers
{
    /// <summary>
    /// Logica di interazione per CarrierEdit.xaml
    /// </summary>
    public partial class CarrierEdit : DynaUserControl
    {

        public CarrierEdit()
        {
            InitializeComponent();
        }

        public CarrierEdit(CarriersEditableListViewModel editableListViewModel, int carrierId)
        {
            // The editable list is passed in so the view model can work with the list that opened
            // this editor.
            DataContext = new CarrierEditViewModel(editableListViewModel,carrierId);
            InitializeComponent();
        }

        //evento per uscire dallo stato selected della tendina vehicle

        private void Combo_DropDownOpened(object sender, EventArgs e)
        {
            var comboxSender = sender as ComboBox;
            // Closes the vehicle drop-down at once; the sender must be a ComboBox or this throws.
            comboxSender.IsDropDownOpen = false;
        }
    }
}
