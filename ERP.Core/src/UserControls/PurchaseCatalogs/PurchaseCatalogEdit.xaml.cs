/*
 * Code-behind for a purchase catalog edit form. It builds an edit view model from the owning list
 * view model and a catalog id, which the view model uses to load the record, and suppresses combo
 * box drop-downs.
 */
using ERP.Core.UserControls.PurchaseCatalogs;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.PurchaseCatalogs;
using System;
using System.Windows.Controls;
using System.Windows;

namespace ERP.Core.UserControls.PurchaseCatalogs
{
    public partial class PurchaseCatalogEdit : UserControl, DynaUserControl
    {
        public PurchaseCatalogEdit()
        {
            InitializeComponent();
        }

        public PurchaseCatalogEdit(PurchaseCatalogsEditableListViewModel editableListViewModel, int purchaseCatalogId)
        {
            // Only the id is passed, unlike the add form, which receives a whole model; the
            // DataContext is set before the XAML loads so its bindings see it.
            DataContext = new PurchaseCatalogEditViewModel(editableListViewModel, purchaseCatalogId);
            InitializeComponent();
        }

        /// <summary>
        /// Immediately shuts any combo drop-down that opens; the sender is assumed to be a
        /// ComboBox.
        /// </summary>
        private void Combo_DropDownOpened(object sender, EventArgs e)
        {
            var combo = sender as ComboBox;
            combo.IsDropDownOpen = false;
        }
    }
}
