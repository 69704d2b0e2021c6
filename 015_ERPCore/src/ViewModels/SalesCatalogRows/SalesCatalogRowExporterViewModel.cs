using ERP.Core.ViewModels.Base;
using ERP.Database;

namespace ERP.Core.ViewModels.SalesCatalogRows
{
    /// <summary>
    /// View model of the sales catalog export window: it reads through the context of the list
    /// that opens it.
    /// </summary>
    public class SalesCatalogRowExporterViewModel : BaseViewModel
    {
        public SalesCatalogRowExporterViewModel(ErpDatabaseContainer dbContext) : base(true)
        {
            DbContext = dbContext;
        }
    }
}
