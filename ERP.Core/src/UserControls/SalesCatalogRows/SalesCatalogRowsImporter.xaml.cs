/*
 * Hosts the sales catalog row import view for one file, using the given database context.
 */
using ERP.Core.ViewModels.SalesCatalogRows;
using ERP.Database;
using System.Windows.Controls;

namespace ERP.Core.UserControls.SalesCatalogRows
{
    public partial class SalesCatalogRowsImporter : UserControl
    {
        public SalesCatalogRowsImporter(string fileName, ErpDatabaseContainer dbContext)
        {
            // The file name and context both pass to the view model before InitializeComponent
            // runs.
            DataContext = new SalesCatalogRowsImporterViewModel(fileName, dbContext);
            InitializeComponent();
        }
    }
}
