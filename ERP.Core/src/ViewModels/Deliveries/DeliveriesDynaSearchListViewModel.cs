/*
 * Drives the delivery quick-search list and opens it in a DynaSearchListWindow. It builds its
 * filter view model on demand, passing BuildList as the callback and the flag that decides the
 * extra filter field. Adding items and opening an item's window are both turned off.
 */
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Deliveries;
using ERP.Core.ViewModels.Base;
using ERP.Database.DynaSearchs;

namespace ERP.Core.ViewModels.Deliveries
{
    public class DeliveriesDynaSearchListViewModel : BaseDynaSearchListViewModel<DeliveryDynaSearchItem>
    {
        private DeliveriesDynaSearchFilterViewModel _filterViewModel;
        private bool _shouldUseDefaultUserControl;
        public override BaseDynaSearchFilterViewModel<DeliveryDynaSearchItem> FilterViewModel
        { 
            get
            {
                // The filter view model is created on first read, so it picks up
                // _shouldUseDefaultUserControl as stored by then.
                if (_filterViewModel == null)
                {
                    _filterViewModel = new DeliveriesDynaSearchFilterViewModel(BuildList, _shouldUseDefaultUserControl);
                }
                return _filterViewModel;
            }
        }
        public override bool CanAdd(object param) => false;
        public override bool CanOpenWindow(DeliveryDynaSearchItem searchItem) => false;

        public DeliveriesDynaSearchListViewModel(int id, DynaWindow dynaWindow = null) : base(id, dynaWindow, true) { }
        public DeliveriesDynaSearchListViewModel(DynaWindow dynaWindow = null) : base(dynaWindow, true) { }

        public DeliveriesDynaSearchListViewModel(bool shouldUseDefaultUserControl, DynaWindow dynaWindow = null) : base(dynaWindow, true)
        {
            _shouldUseDefaultUserControl = shouldUseDefaultUserControl;
            // Dropping any filter view model made while the base constructor ran makes the next
            // read rebuild it with this flag. The notification makes bindings read it again.
            _filterViewModel = null;
            NotifyPropertyChanged("FilterViewModel");
        }
        public override DynaSearchListWindow GetSearchListWindow()
        {
            // Each call makes a new window whose list control uses this view model as its
            // DataContext.
            return new DynaSearchListWindow(new DeliveriesDynaSearchList { DataContext = this });
        }

        public override void Add(object param)
        {
        }
    }
}
