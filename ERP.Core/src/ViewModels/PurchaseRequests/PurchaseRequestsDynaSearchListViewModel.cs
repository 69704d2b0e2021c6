using ERP.Core.ViewModels.BomsViews;
using ERP.Core.ViewModels.DynaDeposits;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels.Base;
using ERP.Database.DynaSearchs;

namespace ERP.Core.ViewModels.PurchaseRequests
{
    /// <summary>
    /// Search list of purchase requests. It is read-only: adding and opening items are disabled.
    /// </summary>
    public class PurchaseRequestsDynaSearchListViewModel : BaseDynaSearchListViewModel<PurchaseRequestDynaSearchItem>
    {
        /// <summary>
        /// Initializes a new instance of the class <see cref="PurchaseRequestsDynaSearchListViewModel"/>
        /// </summary>
        /// <param name="id">The element identifier</param>
        /// <param name="dynaWindow">The source window</param>
        public PurchaseRequestsDynaSearchListViewModel(int id, DynaWindow dynaWindow = null) : base(id, dynaWindow, true)
        {
        }

        /// <summary>
        /// Initializes a new instance of the class <see cref="PurchaseRequestsDynaSearchListViewModel"/>
        /// </summary>
        /// <param name="dynaWindow">The source window</param>
        public PurchaseRequestsDynaSearchListViewModel(DynaWindow dynaWindow = null) : base(dynaWindow, true)
        {
        }

        private PurchaseRequestsDynaSearchFilterViewModel _filterViewModel;

        /// <summary>
        /// Gets the desired criteria viewmodel
        /// </summary>
        public override BaseDynaSearchFilterViewModel<PurchaseRequestDynaSearchItem> FilterViewModel
        {
            get
            {
                if (_filterViewModel == null)
                {
                    _filterViewModel = new PurchaseRequestsDynaSearchFilterViewModel(BuildList);
                }

                return _filterViewModel;
            }
        }

        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            // By default the list is ordered by document number, newest first.
            DefaultOrderExpressions.Add(new OrderExpression(name: $"{nameof(PurchaseRequestDynaSearchItem.DocumentNumber)}", orderMode: OrderMode.DESC));
        }

        #region Commands Methods

        /// <summary>
        /// Determines whether this instance can add using the specified parameter
        /// </summary>
        /// <param name="param">The parameter</param>
        public override bool CanAdd(object param)
        {
            //Não adiciona nenhum item
            return false;
        }

        /// <summary>
        /// Adding is not supported by this list
        /// </summary>
        /// <param name="param">The parameter</param>
        public override void Add(object param)
        {
        }

        #endregion

        /// <summary>
        /// Determines whether this instance can open window using the specified search item
        /// </summary>
        /// <param name="searchItem">The search item</param>
        /// <returns>true if can open window</returns>
        public override bool CanOpenWindow(PurchaseRequestDynaSearchItem searchItem)
        {
            // Search items never open a detail window from this list.
            return false;
        }

        public override DynaSearchListWindow GetSearchListWindow()
        {
            return new DynaSearchListWindow(new UserControls.PurchaseRequests.PurchaseRequestsDynaSearchList() { DataContext = this });
        }
    }
}
