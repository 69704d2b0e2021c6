/*
 * Form for adding a sheets order row, and it can only be built with arguments. The row model, its
 * parent order model, the inner list view model and an optional callback all go to
 * SheetsOrderRowAddViewModel.
 */
using ERP.Core.UserControls.Styles.Components;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.SheetsOrderRows;
using ERP.Core.Models;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System;

namespace ERP.Core.UserControls.DynaSheetsOrderRows {
    /// <summary>
    /// Interaction logic for SheetsOrderRowAdd.xaml
    /// </summary>
    public partial class SheetsOrderRowAdd : UserControl {
        /// <summary>
        /// refreshCustomerRisk defaults to null and is passed on to the view model unchanged.
        /// </summary>
        public SheetsOrderRowAdd(SheetsOrderRowsInnerEditableListViewModel editableListViewModel, DynaSheetsOrderRowModel entityModel, DynaSheetsOrderModel sheetsOrderModel, Action refreshCustomerRisk = null)
        {
            DataContext = new SheetsOrderRowAddViewModel(editableListViewModel, entityModel, sheetsOrderModel, refreshCustomerRisk);

            InitializeComponent();
        }

        private void ScoreValue_KeyDown(object sender, KeyEventArgs e)
        {
            // Pressing Return clears the score text box. The cast requires this handler to be
            // attached to a TextBox.
            if(e.Key == Key.Return)
            {
                ((System.Windows.Controls.TextBox)sender).Text = string.Empty;
            }
        }
    }
}
