/*
 * Wraps the edit form for one sales catalog row, identified by its id and bound to a view model
 * that also holds the editable list view model.
 */
using System.Windows.Controls;
using System.Windows;
using ERP.Core.ViewModels.SalesCatalogRows;
using ERP.Core.ViewModels;
using ERP.Core.Models;


namespace ERP.Core.UserControls.SalesCatalogRows
{
    public partial class SalesCatalogRowEdit : UserControl, DynaUserControl
    {
        /// <summary>
        /// No DataContext is set here, so bindings use the inherited parent context.
        /// </summary>
        public SalesCatalogRowEdit()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Only the row id is handed over, not a row model, so the view model works from the id
        /// alone.
        /// </summary>
        public SalesCatalogRowEdit(SalesCatalogRowsEditableListViewModel editableListViewModel, int salesCatalogRowId)
        {
            DataContext = new SalesCatalogRowEditViewModel(editableListViewModel, salesCatalogRowId);
            InitializeComponent();
        }
    }
}
