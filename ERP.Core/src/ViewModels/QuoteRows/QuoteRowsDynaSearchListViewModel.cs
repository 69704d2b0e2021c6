/*
 * A search list for quote rows that only browses: adding a row and opening a row's window are both
 * refused, and Add does nothing. Its filter view model is created lazily and is given BuildList as
 * a delegate.
 */
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels.Base;
using ERP.Database.DynaSearchs;

namespace ERP.Core.ViewModels.QuoteRows
{
    public class QuoteRowsDynaSearchListViewModel : BaseDynaSearchListViewModel<QuoteRowDynaSearchItem>
    {
        private QuoteRowsDynaSearchFilterViewModel _filterViewModel;
        public override BaseDynaSearchFilterViewModel<QuoteRowDynaSearchItem> FilterViewModel
        {
            get
            {
                // The filter receives the base BuildList method as a delegate when it is created.
                if (this._filterViewModel == null)
                    this._filterViewModel = new QuoteRowsDynaSearchFilterViewModel(BuildList);

                return this._filterViewModel;
            }
        }

        public override bool CanAdd(object param)
        {
            return false;
        }

        public override bool CanOpenWindow(QuoteRowDynaSearchItem searchItem)
        {
            return false;
        }

        #region CONSTRUCTOR
        public QuoteRowsDynaSearchListViewModel(int id, DynaWindow dynaWindow = null) : base(id, dynaWindow)
        {
        }

        public QuoteRowsDynaSearchListViewModel(DynaWindow dynaWindow = null) : base(dynaWindow)
        {
            // Clearing the field makes the next read of FilterViewModel build a fresh one, and the
            // notification prompts bindings to read it again. The constructor taking an id does
            // not do this.
            this._filterViewModel = null;
            NotifyPropertyChanged(nameof(FilterViewModel));
        }
        #endregion

        public override DynaSearchListWindow GetSearchListWindow()
        {
            // The window hosts a QuoteRowsDynaSearchList control whose DataContext is this view
            // model.
            return new DynaSearchListWindow(new UserControls.QuoteRows.QuoteRowsDynaSearchList() { DataContext = this });
        }
        public override void Add(object param)
        {
            
        }
    }
}
