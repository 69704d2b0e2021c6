/*
 * Code-behind for the quality catalog importer. Its only constructor passes the file path and
 * database container to the importer view model, which becomes the DataContext.
 */
using ERP.Core.UserControls.Styles.Components.Grids;
using ERP.Core.ViewModels.QualityCatalogs;
using ERP.Database;
using System.Windows.Controls;

namespace ERP.Core.UserControls.QualityCatalogs
{
    public partial class QualityCatalogsImporter : UserControl
    {
        public QualityCatalogsImporter(string filePath, ErpDatabaseContainer dbContext)
        {
            DataContext = new QualityCatalogsImporterViewModel(filePath, dbContext);
            InitializeComponent();
        }
    }
}
