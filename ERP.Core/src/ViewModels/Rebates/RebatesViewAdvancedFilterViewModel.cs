using ERP.Database.Views;

namespace ERP.Core.ViewModels.Rebates
{
    /// <summary>
    /// Advanced filter of the rebates list; its fields are those of the list's filter.
    /// </summary>
    public class RebatesViewAdvancedFilterViewModel : BaseViewAdvancedFilterViewModel<RebateItem>
    {
        public RebatesViewAdvancedFilterViewModel(BaseViewFilterViewModel<RebateItem> filterViewModel) : base(filterViewModel)
        {
        }
    }
}
