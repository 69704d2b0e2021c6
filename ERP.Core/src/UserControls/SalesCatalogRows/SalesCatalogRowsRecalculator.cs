/*
 * Hosts the view that recalculates sales catalog rows for the given source list ids.
 */
using System.Windows;
using System.Windows.Controls;
using ERP.Core.ViewModels.SalesCatalogRows;
using System.Collections.Generic;
using ERP.Database;


namespace ERP.Core.UserControls.SalesCatalogRows
{
    /// <summary>
    /// Lógica de interacción para SalesCatalogRowsRecalculator.xaml
    /// </summary>
    public partial class SalesCatalogRowsRecalculator : UserControl
    {
        public SalesCatalogRowsRecalculator(List<int> sourceListIds)
        {
            // Only the id list is passed on; unlike the delete view, no database context is given
            // to this view model.
            DataContext = new SalesCatalogRowsRecalculatorViewModel(sourceListIds);
            InitializeComponent();
        }
    }
}
