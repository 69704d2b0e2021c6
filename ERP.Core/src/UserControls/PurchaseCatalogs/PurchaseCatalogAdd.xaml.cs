/*
 * Code-behind for a purchase catalog add form. It wires an add view model, built from the owning
 * list view model and a catalog model, as the form's data context, and keeps bound combo boxes
 * from showing their drop-down lists.
 */
using ERP.Core.UserControls.PurchaseCatalogs;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.PurchaseCatalogs;
using System;
using System.Windows.Controls;
using ERP.Core.Models;

namespace ERP.Core.UserControls.PurchaseCatalogs
{
    public partial class PurchaseCatalogAdd : UserControl, DynaUserControl
    {
        public PurchaseCatalogAdd()
        {
            InitializeComponent();
        }

        public PurchaseCatalogAdd(PurchaseCatalogsEditableListViewModel editableListViewModel, PurchaseCatalogModel model)
        {
            // The DataContext is assigned before InitializeComponent, so the bindings created
            // while the XAML loads resolve against this view model.
            DataContext = new PurchaseCatalogAddViewModel(editableListViewModel, model);
            InitializeComponent();
        }

        /// <summary>
        /// Closes the drop-down as soon as it opens, so the list never stays visible; the sender
        /// must be a ComboBox for the cast to give a usable value.
        /// </summary>
        private void Combo_DropDownOpened(object sender, EventArgs e)
        {
            var combo = sender as ComboBox;
            combo.IsDropDownOpen = false;
        }
    }
}
