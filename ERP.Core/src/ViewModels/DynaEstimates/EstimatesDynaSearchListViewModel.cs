/*
 * Makes the estimate search list view-only: CanAdd and CanOpenWindow return false and Add does
 * nothing. Its filter view model is created lazily with BuildList as the callback, so applying a
 * filter rebuilds this list. GetSearchListWindow hosts the estimates list control with this view
 * model as DataContext.
 */
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels.Base;
using ERP.Database.DynaSearchs;
using System.Windows.Controls;

namespace ERP.Core.ViewModels.DynaEstimates
{
    public class EstimatesDynaSearchListViewModel : BaseDynaSearchListViewModel<EstimateDynaSearchItem>
    {
        private EstimatesDynaSearchFilterViewModel _filterViewModel;
        public override BaseDynaSearchFilterViewModel<EstimateDynaSearchItem> FilterViewModel
        {
            get
            {
                if (_filterViewModel == null)
                {
                    _filterViewModel = new EstimatesDynaSearchFilterViewModel(BuildList);
                }
                return _filterViewModel;
            }
        }
        public override bool CanAdd(object param)
        {
            return false;
        }
        public override bool CanOpenWindow(EstimateDynaSearchItem searchItem)
        {
            return false;
        }
        public EstimatesDynaSearchListViewModel(int id, DynaWindow dynaWindow = null) : base(id, dynaWindow, true)
        {
        }

        public EstimatesDynaSearchListViewModel(DynaWindow dynaWindow = null) : base(dynaWindow, true)
        {
            // Clears the cached filter and raises the change notice, so bindings read
            // FilterViewModel again and the getter builds a new instance.
            this._filterViewModel = null;
            this.NotifyPropertyChanged(nameof(FilterViewModel));
        }
        public override DynaSearchListWindow GetSearchListWindow()
        {
            return new DynaSearchListWindow(new UserControls.DynaEstimates.Estimates.EstimatesDynaSearchList() { DataContext = this });
        }

        public override void Add(object param)
        {
        }
    }
}
