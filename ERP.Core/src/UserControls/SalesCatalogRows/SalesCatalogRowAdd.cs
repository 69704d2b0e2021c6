/*
 * Wraps the add form for a single sales catalog row, binding it to a view model that holds the
 * editable list view model, the row model and an optional database context.
 */
using System.Windows.Controls;
using System.Windows;
using ERP.Core.ViewModels.SalesCatalogRows;
using ERP.Core.ViewModels;
using ERP.Core.Models;

using ERP.Database;

namespace ERP.Core.UserControls.SalesCatalogRows
{
    public partial class SalesCatalogRowAdd : UserControl, DynaUserControl
    {
        /// <summary>
        /// With this constructor no DataContext is set, so the control inherits its parent's data
        /// context.
        /// </summary>
        public SalesCatalogRowAdd()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A dbContext that is left out is passed on to the view model as null.
        /// </summary>
        public SalesCatalogRowAdd(SalesCatalogRowsEditableListViewModel editableListViewModel, SalesCatalogRowModel model, ErpDatabaseContainer dbContext = null)
        {
            DataContext = new SalesCatalogRowAddViewModel(editableListViewModel, model, dbContext);
            InitializeComponent();
        }
    }
}
