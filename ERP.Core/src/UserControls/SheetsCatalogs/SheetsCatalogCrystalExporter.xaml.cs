/*
 * Code-behind for a WPF user control that sets a SheetsCatalogCrystalExporterViewModel as its
 * DataContext, built either from already loaded catalog models or from a list of record ids,
 * together with a database context.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Database;
using System.Collections.Generic;
using System.Windows.Controls;

namespace ERP.Core.UserControls.SheetsCatalogs
{
    /// <summary>
    /// Interaction logic for SheetsCatalogCrystalExporter.xaml
    /// </summary>
    public partial class SheetsCatalogCrystalExporter : UserControl, DynaUserControl
    {
        /// <summary>
        /// Leaves DataContext unset, so WPF inherits it from the parent element.
        /// </summary>
        public SheetsCatalogCrystalExporter()
        {
            InitializeComponent();
        }

        public SheetsCatalogCrystalExporter(List<SheetsCatalogModel> models, ErpDatabaseContainer dbContext)
        {
            // The view model is assigned before InitializeComponent, so the XAML bindings are
            // created against it from the start.
            DataContext = new SheetsCatalogCrystalExporterViewModel(models, dbContext);

            InitializeComponent();
        }

        public SheetsCatalogCrystalExporter(List<System.Int32> ids, ErpDatabaseContainer dbContext)
        {
            DataContext = new SheetsCatalogCrystalExporterViewModel(ids, dbContext);

            InitializeComponent();
        }
    }
}
