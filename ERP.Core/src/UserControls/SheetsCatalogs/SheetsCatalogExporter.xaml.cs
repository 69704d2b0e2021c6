/*
 * Code-behind for an export user control whose view model is built from a list of loaded catalog
 * models and a database context.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Database;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace ERP.Core.UserControls.SheetsCatalogs
{
    /// <summary>
    /// Interaction logic for SheetsCatalogExporter.xaml
    /// </summary>
    public partial class SheetsCatalogExporter : UserControl, DynaUserControl
    {
        public SheetsCatalogExporter()
        {
            InitializeComponent();
        }

        public SheetsCatalogExporter(List<SheetsCatalogModel> models, ErpDatabaseContainer dbContext)
        {
            // Set before InitializeComponent, so the bindings declared in the XAML see the view
            // model as soon as they are built.
            DataContext = new SheetsCatalogExporterViewModel(models, dbContext);

            InitializeComponent();
        }


    }
}
