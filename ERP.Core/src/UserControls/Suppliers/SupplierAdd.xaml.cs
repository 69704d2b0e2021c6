/*
 * Code-behind for a WPF view that adds a supplier. The second constructor binds the view to a
 * SupplierAddViewModel built from the owning list view model and a supplier model. The cities
 * combo box is kept from staying open.
 */
using ERP.Core.ViewModels;
using System;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Suppliers
{
    public partial class SupplierAdd : UserControl, DynaUserControl
    {
        public SupplierAdd()
        {
            InitializeComponent();
        }

        public SupplierAdd(SuppliersEditableListViewModel editableListViewModel, Models.SupplierModel model)
        {
            DataContext = new SupplierAddViewModel(editableListViewModel, model);
            InitializeComponent();
        }

        private void CitiesCombo_DropDownOpened(object sender, EventArgs e)
        {
            var comboBox = sender as ComboBox;
            comboBox.IsDropDownOpen = false;
        }
        private void FieldLostFocus(object sender, RoutedEventArgs e)
        {
        }
    }
}
