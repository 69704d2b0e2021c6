/*
 * Code-behind for a purchase catalog export view. It hands the catalogs to export and a database
 * context to the exporter view model, which becomes the data context for the XAML.
 */
using ERP.Core.Data;
using ERP.Core.Models;
using ERP.Core.ViewModels;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using ERP.Core.UserControls.Styles.Components.Grids;

namespace ERP.Core.UserControls.PurchaseCatalogs
{
    public partial class PurchaseCatalogExporter : UserControl, DynaUserControl
    {
        public PurchaseCatalogExporter()
        {
            InitializeComponent();
        }
      

        public PurchaseCatalogExporter(List<PurchaseCatalogModel> models, ERP.Database.ErpDatabaseContainer dbContext)
        {

            // The models list and the database context are passed through as given; the view model
            // does the export work.
            DataContext = new PurchaseCatalogExporterViewModel(models, dbContext);

            InitializeComponent();
        }
    }
}
