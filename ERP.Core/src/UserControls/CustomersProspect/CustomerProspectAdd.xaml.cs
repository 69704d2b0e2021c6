/*
 * Code-behind for the customer prospect add form: the two-argument constructor makes a
 * CustomerProspectAddViewModel from the list view model and customer model its DataContext, while
 * the parameterless one inherits one.
 */
using ERP.Core.UserControls.Styles.Components;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.CustomersProspect;
using System;
using System.Windows;
using System.Windows.Controls;
using DC = ERP.Core.Models;

namespace ERP.Core.UserControls.CustomersProspect
{
    public partial class CustomerProspectAdd : UserControl, DynaUserControl
    {
        public CustomerProspectAdd()
        {
            InitializeComponent();

        }

        public CustomerProspectAdd(CustomersEditableListViewModel editableListViewModel, DC.CustomerModel model)
        {
            DataContext = new CustomerProspectAddViewModel(editableListViewModel, model);
            InitializeComponent();
        }

      

        private void CitiesCombo_DropDownOpened(object sender, EventArgs e)
        {
            var cityCombo = sender as ComboBox;
            // Closing the list inside its own Opened handler shuts the drop-down as soon as it
            // opens, so its list is never left showing.
            cityCombo.IsDropDownOpen = false;
        }
    }
}
