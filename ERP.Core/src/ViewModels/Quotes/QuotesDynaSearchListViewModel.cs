/*
 * Drives the quote search list. It lazily creates the quote filter view model with BuildList as
 * its search callback, and it turns off adding and opening quote windows. It also supplies the
 * window that shows the list bound to this view model.
 */
namespace ERP.Core.ViewModels.Quotes
{
    using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
    using ERP.Core.UserControls.Quotes;
    using ERP.Core.ViewModels.BomsViews;
    using ERP.Core.ViewModels.Base;
    using ERP.Database.DynaSearchs;

    using System.Windows.Controls;

    public class QuotesDynaSearchListViewModel : BaseDynaSearchListViewModel<QuoteDynaSearchItem>
    {
        private QuotesDynaSearchFilterViewModel _filterViewModel;

        public override BaseDynaSearchFilterViewModel<QuoteDynaSearchItem> FilterViewModel
        {
            get
            {
                if (_filterViewModel is null)
                {
                    // BuildList is given to the filter as its callback, so applying a filter
                    // rebuilds this list.
                    _filterViewModel = new QuotesDynaSearchFilterViewModel(BuildList);
                }

                return _filterViewModel;
            }
        }

        public override bool CanAdd(object param)
        {
            return false;
        }

        public override bool CanOpenWindow(QuoteDynaSearchItem searchItem)
        {
            return false;
        }

        public QuotesDynaSearchListViewModel(int id, DynaWindow dynaWindow = null)
            : base(id, dynaWindow, true)
        {
            // Only this constructor sets a default order, with the newest QuoteDate first.
            DefaultOrderExpressions.Add(new OrderExpression(nameof(QuoteDynaSearchItem.QuoteDate), OrderMode.DESC));
        }

        public QuotesDynaSearchListViewModel(DynaWindow dynaWindow = null)
            : base(dynaWindow, true)
        {
            _filterViewModel = null;
            // Raising the change makes bindings read FilterViewModel again, and its getter then
            // creates the filter on demand.
            NotifyPropertyChanged(nameof(FilterViewModel));
        }

        public override DynaSearchListWindow GetSearchListWindow()
        {
            // The list control gets this instance as its DataContext, so its bindings resolve
            // against this view model.
            return new DynaSearchListWindow(new QuotesDynaSearchList
            {
                DataContext = this
            });
        }

        public override void Add(object param)
        {
        }
    }
}
