/*
 * Deposit search list in which adding and opening item windows are switched off. The list is
 * sorted by Code, descending, unless another order is given. Its filter view model is created on
 * first access and receives BuildList as its callback. GetSearchListWindow wraps a
 * DepositsDynaSearchList control whose DataContext is this instance.
 */
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels.BomsViews;
using ERP.Database.DynaSearchs;
using ERP.Core.ViewModels.Base;

namespace ERP.Core.ViewModels.DynaDeposits
{
    public class DepositsDynaSearchListViewModel : BaseDynaSearchListViewModel<DepositDynaSearchItem>
    {
        private DepositsDynaSearchFilterViewModel _filterViewModel;
        public override BaseDynaSearchFilterViewModel<DepositDynaSearchItem> FilterViewModel
        {
            get
            {
                if (_filterViewModel == null)
                {
                    // BuildList is handed over as a delegate, so the filter view model can rebuild
                    // this list; the instance is cached, so every caller shares one filter.
                    _filterViewModel = new DepositsDynaSearchFilterViewModel(BuildList);
                }
                return _filterViewModel;
            }
        }

        public DepositsDynaSearchListViewModel(int id, DynaWindow dynaWindow = null) : base(id, dynaWindow, true)
        {

        }

        public DepositsDynaSearchListViewModel(DynaWindow dynaWindow = null) : base(dynaWindow, true)
        {

        }

        #region Methods
        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            // Appends to DefaultOrderExpressions without clearing it first, so any order
            // expressions already present stay ahead of this one.
            DefaultOrderExpressions.Add(new OrderExpression("Code", OrderMode.DESC));
        }

        /// <summary>
        /// Always false, so the Add command stays disabled and the empty Add below does nothing.
        /// </summary>
        public override bool CanAdd(object param)
        {
            return false;
        }

        public override void Add(object param)
        {
        }

        /// <summary>
        /// Always false for every item, so rows in this list never open a detail window.
        /// </summary>
        public override bool CanOpenWindow(DepositDynaSearchItem searchItem)
        {
            return false;
        }

        public override DynaSearchListWindow GetSearchListWindow()
        {
            var dynaSearchListwindow = new DynaSearchListWindow(new UserControls.DepositsView.DepositsDynaSearchList { DataContext = this });
            return dynaSearchListwindow;
        }
        #endregion
    }
}
