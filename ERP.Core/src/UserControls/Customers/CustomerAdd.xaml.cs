using System;
using System.Windows;
using System.Windows.Controls;
using ERP.Core.Helpers;
using ERP.Core.Models;
using ERP.Core.UserControls.Styles.Components;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.Customers
{
    public partial class CustomerAdd : UserControl, DynaUserControl
    {

        #region Constructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="CustomerAdd" /> class.
        /// </summary>
        public CustomerAdd()
        {
            InitializeComponent();
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="CustomerAdd" /> class.
        /// </summary>
        /// <param name="editableListViewModel">The editable list view model.</param>
        /// <param name="model">The model.</param>
        public CustomerAdd(CustomersEditableListViewModel editableListViewModel, CustomerModel model)
        {
            // Setting DataContext before InitializeComponent lets the XAML bindings find the view
            // model on first load.
            DataContext = new CustomerAddViewModel(editableListViewModel, model);
            InitializeComponent();
        }

        #endregion


        #region Methods

        /// <summary>
        /// Closes the cities combo as soon as it opens, so its drop-down list never shows.
        /// </summary>
        private void CitiesCombo_DropDownOpened(object sender, EventArgs e)
        {
            // Assumes the handler is attached only to a ComboBox; any other sender makes comboBox
            // null and throws.
            var comboBox = sender as ComboBox;

            comboBox.IsDropDownOpen = false;
        }

        #endregion
    }
}
