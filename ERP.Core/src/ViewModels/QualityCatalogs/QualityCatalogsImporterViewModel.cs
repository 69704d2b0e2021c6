using ERP.Core.ViewModels.Base;
using ERP.Database;

namespace ERP.Core.ViewModels.QualityCatalogs
{
    /// <summary>
    /// View model behind the quality catalogues import window, opened on the csv file chosen in
    /// the quality catalogues list.
    /// </summary>
    public class QualityCatalogsImporterViewModel : BaseViewModel
    {
        public string FilePath { get; }

        public QualityCatalogsImporterViewModel(string filePath, ErpDatabaseContainer dbContext) : base(true)
        {
            FilePath = filePath;
            DbContext = dbContext;
        }
    }
}
