/*
 * Code-behind for editing a customer prospect: the view model is built from the editable list view
 * model and the customer's id, and the cities combo's drop-down is shut as soon as it opens.
 */
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.CustomersProspect;
using System;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.CustomersProspect
{
    public partial class CustomerProspectEdit : UserControl, DynaUserControl
    {
        public CustomerProspectEdit()
        {
            InitializeComponent();
        }

        public CustomerProspectEdit(CustomersEditableListViewModel editableListViewModel, int customerId)
        {
            DataContext = new CustomerProspectEditViewModel(editableListViewModel, customerId);
            InitializeComponent();
        }

        private void CitiesCombo_DropDownOpened(object sender, EventArgs e)
        {
            var cityCombo = sender as ComboBox;
            // The handler expects sender to be a ComboBox; any other sender gives null here and
            // this assignment throws.
            cityCombo.IsDropDownOpen = false;
        }
    }
}
