using ERP.Core.ViewModels.Base;
using ERP.Database;

namespace ERP.Core.ViewModels.QualityCatalogs
{
    /// <summary>
    /// View model behind the quality catalogue rows recalculation window, opened from the quality
    /// catalogues lists on their context.
    /// </summary>
    public class QualityCatalogsRecalculatorViewModel : BaseViewModel
    {
        public QualityCatalogsRecalculatorViewModel(ErpDatabaseContainer dbContext) : base(true)
        {
            DbContext = dbContext;
        }
    }
}
