/*
 * Hosts the form for editing many sales catalog rows at once, backed by the editable list view
 * model and an optional row model.
 */
using System.Windows.Controls;
using System.Windows;
using ERP.Core.ViewModels.SalesCatalogRows;
using ERP.Core.ViewModels;
using ERP.Core.Models;



namespace ERP.Core.UserControls.SalesCatalogRows
{
    public partial class SalesCatalogRowMassiveEdit : UserControl
    {
        public SalesCatalogRowMassiveEdit(SalesCatalogRowsEditableListViewModel editableListViewModel, SalesCatalogRowModel model = null)
        {
            // When no model is given, null is passed on to the view model.
            DataContext = new SalesCatalogRowMassiveEditViewModel(editableListViewModel, model);
            InitializeComponent();
        }
    }
}
