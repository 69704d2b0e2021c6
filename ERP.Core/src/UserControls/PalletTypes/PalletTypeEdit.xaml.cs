/*
 * Edit form for one pallet type: the pallet type id and the owning editable list view model are
 * passed to a new edit view model that serves as DataContext.
 */
using System;
using System.Windows.Controls;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.PalletTypes
{
    /// <summary>
    /// Logica di interazione per PalletTypeEdit.xaml
    /// </summary>
    public partial class PalletTypeEdit : UserControl, DynaUserControl
    {
        /// <summary>
        /// DataContext stays unset here, so bindings take the value inherited from the parent
        /// element.
        /// </summary>
        public PalletTypeEdit()
        {
            InitializeComponent();
        }

        public PalletTypeEdit(PalletTypesEditableListViewModel editableListViewModel, int palletTypeId)
        {
            DataContext = new PalletTypeEditViewModel(editableListViewModel, palletTypeId);
            InitializeComponent();
        }

        /// <summary>
        /// Forces the drop-down shut each time it opens, so the combo's list stays closed. This
        /// relies on the sender being a ComboBox.
        /// </summary>
        private void Combo_DropDownOpened(object sender, EventArgs e)
        {
            var combo = sender as ComboBox;
            combo.IsDropDownOpen = false;
        }
    }
}
