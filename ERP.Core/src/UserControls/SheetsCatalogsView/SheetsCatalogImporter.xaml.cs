/*
 * WPF code-behind whose only constructor binds the control to a SheetsCatalogImporterViewModel
 * created from a file path and a database context supplied by the caller.
 */
namespace ERP.Core.UserControls.SheetsCatalogsView
{
    using ERP.Database.Views;
    using Infralution.Localization.Wpf;
    using System.Windows;
    using System.Windows.Controls;
    /// <summary>
    /// Lógica de interacción para SheetsCatalogImporter.xaml
    /// </summary>
    public partial class SheetsCatalogImporter : UserControl, DynaUserControl
    {

        public SheetsCatalogImporter(string filePath, ERP.Database.ErpDatabaseContainer dbContext)
        {
            // The dbContext is handed straight to the view model, and nothing in this control
            // disposes it.
            this.DataContext = new ViewSheetsCatalogItems.SheetsCatalogImporterViewModel(filePath, dbContext);
            InitializeComponent();
        }


    }
}
