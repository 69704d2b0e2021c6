using ERP.Database.DynaSearchs;

namespace ERP.Core.ViewModels.Base
{
    /// <summary>
    /// Holds the advanced filter panel of a search list and the filter whose criteria it edits.
    /// </summary>
    public abstract class BaseDynaSearchAdvancedFilterViewModel<DynaSearchItem> : BaseViewModel
        where DynaSearchItem : BaseDynaSearchItem
    {
        public BaseDynaSearchFilterViewModel<DynaSearchItem> FilterViewModel { get; set; }

        protected BaseDynaSearchAdvancedFilterViewModel(BaseDynaSearchFilterViewModel<DynaSearchItem> filterViewModel) : base(true)
        {
            ApplicationFunctionalityString = "AdvancedFilter";
            FilterViewModel = filterViewModel;
        }
    }
}
