/*
 * Code-behind for the control that edits a contract. The second constructor hands the owning
 * contracts list view model and a contract id to a ContractEditViewModel. Combo boxes wired to the
 * handler below are kept closed.
 */
using ERP.Core.ViewModels;
using System;
using System.Windows.Controls;
using ERP.Core.Models;
using Application = System.Windows.Application;

namespace ERP.Core.UserControls.Contracts
{
    public partial class ContractEdit : UserControl, DynaUserControl
    {
        public ContractEdit()
        {
            InitializeComponent();
        }

        public ContractEdit(ContractsEditableListViewModel editableListViewModel, int contractId)
        {
            // Only the id reaches the view model, and this control does no lookup of the contract
            // itself.
            DataContext = new ContractEditViewModel(editableListViewModel, contractId);
            InitializeComponent();
        }

        private void Combo_DropDownOpened(object sender, EventArgs e)
        {
            var comboBox = (ComboBox)sender;
            // Shutting the drop-down right after it opens blocks picking a value from its list.
            comboBox.IsDropDownOpen = false;
        }
    }
}
