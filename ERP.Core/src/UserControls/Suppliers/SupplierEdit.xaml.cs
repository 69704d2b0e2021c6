/*
 * Code-behind for a WPF view that edits the supplier with the given id through a
 * SupplierEditViewModel. Its cities combo box closes as soon as it opens.
 */
using ERP.Core.ViewModels;
using System;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Suppliers
{
    public partial class SupplierEdit : UserControl, DynaUserControl
    {
        public SupplierEdit()
        {
            InitializeComponent();
        }

        public SupplierEdit(SuppliersEditableListViewModel editableListViewModel, int supplierId)
        {
            DataContext = new SupplierEditViewModel(editableListViewModel, supplierId);
            InitializeComponent();
        }

        private void CitiesCombo_DropDownOpened(object sender, EventArgs e)
        {
            var comboBox = sender as ComboBox;
            comboBox.IsDropDownOpen = false;
        }
        /// <summary>
        /// When a field loses focus, this asks SaveAsyncCommand to re-query CanExecute, so controls
        /// bound to it refresh their enabled state.
        /// </summary>
        private void FieldLostFocus(object sender, RoutedEventArgs e)
        {
            (DataContext as SupplierEditViewModel).SaveAsyncCommand.RaiseCanExecuteChanged();
        }
    }
}
