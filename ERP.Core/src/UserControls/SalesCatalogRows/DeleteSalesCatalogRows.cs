/*
 * Hosts the view for deleting sales catalog rows, building its view model from a database context,
 * an optional collection of row models and an optional list of source list ids.
 */
using ERP.Core.ViewModels.SalesCatalogRows;
using System.Windows.Controls;
using System.Windows;
using ERP.Core.Models;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ERP.Database;

namespace ERP.Core.UserControls.SalesCatalogRows
{
    /// <summary>
    /// Lógica de interacción para DeleteSalesCatalogRows.xaml
    /// </summary>
    public partial class DeleteSalesCatalogRows : UserControl
    {
        public DeleteSalesCatalogRows(ErpDatabaseContainer dbContext, ObservableCollection<SalesCatalogRowModel> salesCatalogRowModel = null, List<int> sourceListIds = null)
        {
            // The view model is assigned before InitializeComponent, so the XAML elements inherit
            // it as their data context as they are created; either optional argument left out
            // reaches the view model as null.
            DataContext = new DeleteSalesCatalogRowsViewModel(dbContext, salesCatalogRowModel, sourceListIds);
            InitializeComponent();
        }
    }
}
