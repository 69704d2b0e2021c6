/*
 * Hosts the sales catalog row export view, whose view model is built from the given database
 * context.
 */
using System.Windows.Controls;
using System.Windows;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.SalesCatalogRows;
using ERP.Database;


namespace ERP.Core.UserControls.SalesCatalogRows
{
    /// <summary>
    /// Lógica de interacción para SalesCatalogRowExporter.xaml
    /// </summary>
    public partial class SalesCatalogRowExporter : UserControl, DynaUserControl
    {
        /// <summary>
        /// This constructor sets no DataContext, so bindings go to whatever context the control
        /// inherits.
        /// </summary>
        public SalesCatalogRowExporter()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The database context passes straight to the view model, which is set before the XAML
        /// loads.
        /// </summary>
        public SalesCatalogRowExporter( ErpDatabaseContainer dbContext)
        {
            DataContext = new SalesCatalogRowExporterViewModel(dbContext);
            InitializeComponent();
        }
    }
}
