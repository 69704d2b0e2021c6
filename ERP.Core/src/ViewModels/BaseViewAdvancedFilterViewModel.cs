/*
 * Abstract base for view models that show an advanced filter panel: it keeps the filter view model
 * it was built for, and both constructors pass true to the base view model.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels.Base;
using ERP.Database.Views;

namespace ERP.Core.ViewModels
{
    public abstract class BaseViewAdvancedFilterViewModel<ViewItem> :
        BaseViewModel where
        ViewItem : BaseViewItem
    {
        public BaseViewFilterViewModel<ViewItem> FilterViewModel { get; set; }

        #region Base Methods

        public BaseViewAdvancedFilterViewModel() : base(true) { }

        /// <summary>
        /// Chains to the parameterless constructor first, so the base setup runs before
        /// FilterViewModel is assigned.
        /// </summary>
        public BaseViewAdvancedFilterViewModel(BaseViewFilterViewModel<ViewItem> filterViewModel) : this() {
            FilterViewModel = filterViewModel;
        }

        #endregion
    }
}
