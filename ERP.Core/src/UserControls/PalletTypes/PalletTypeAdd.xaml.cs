/*
 * Add form for a pallet type, bound to a new add view model built from the owning editable list
 * view model and the model being created.
 */
using System;
using System.Windows.Controls;
using ERP.Core.ViewModels;
using ERP.Core.Models;

namespace ERP.Core.UserControls.PalletTypes
{
    /// <summary>
    /// Logica di interazione per PalletTypeAdd.xaml
    /// </summary>
    public partial class PalletTypeAdd : UserControl, DynaUserControl
    {
        /// <summary>
        /// Without arguments DataContext is left unset, so bindings use whatever value WPF inherits
        /// from the parent element.
        /// </summary>
        public PalletTypeAdd()
        {
            InitializeComponent();
        }

        public PalletTypeAdd(PalletTypesEditableListViewModel editableListViewModel, PalletTypeModel model)
        {

            DataContext = new PalletTypeAddViewModel(editableListViewModel, model);
            InitializeComponent();
        }

        /// <summary>
        /// Closes any combo box wired to this handler as soon as its list opens, so no item can be
        /// picked from the drop-down. The sender must be a ComboBox.
        /// </summary>
        private void Combo_DropDownOpened(object sender, EventArgs e)
        {
            var combo = sender as ComboBox;
            combo.IsDropDownOpen = false;
        }
    }
}
