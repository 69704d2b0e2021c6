/*
 * Configures a read-only search list of product transaction rows. Adding and opening a window for
 * a row are both disabled. The filter view model is wired to call back into BuildList. Both
 * constructors install a default where clause that hides division transactions unless App.IsF1 is
 * set, and the list is shown in a window whose user control uses this view model as its
 * DataContext.
 */
using ERP.Core.Helpers;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.DynaProductTransactionRows;
using ERP.Core.ViewModels.Base;
using ERP.Database.DynaSearchs;
using ERP.Domain.Extensions;

namespace ERP.Core.ViewModels.DynaProductTransactionRows
{
    public class DynaProductTransactionRowsDynaSearchListViewModel : BaseDynaSearchListViewModel<ProductTransactionRowDynaSearchItem>
    {
        private DynaProductTransactionDynaSearchFilterViewModel _filterViewModel;

        public override BaseDynaSearchFilterViewModel<ProductTransactionRowDynaSearchItem> FilterViewModel
        {
            get
            {
                if (_filterViewModel == null)
                {
                    // BuildList is passed as the filter callback, so applying the filter rebuilds
                    // this list. It is created on first access and then reused.
                    _filterViewModel = new DynaProductTransactionDynaSearchFilterViewModel(BuildList);
                }

                return _filterViewModel;
            }
        }

        public override bool CanAdd(object param)
        {
            return false;
        }

        public override bool CanOpenWindow(ProductTransactionRowDynaSearchItem searchItem)
        {
            return false;
        }

        public DynaProductTransactionRowsDynaSearchListViewModel(int id, DynaWindow dynaWindow = null) : base(id, dynaWindow, true)
        {
            // When App.IsF1 is true the clause lets every row through. Otherwise rows whose
            // transaction type is the division type are excluded from every search.
            DefaultWhereExpressions.Add(entity => App.IsF1 ? true : entity.TransactionTypeId != DivisionHelper.DivisionTransactionTypeId);
        }

        public DynaProductTransactionRowsDynaSearchListViewModel(DynaWindow dynaWindow = null) : base(dynaWindow, true)
        {
            // The same default clause as the id-based constructor, so both ways of creating the
            // list filter identically.
            DefaultWhereExpressions.Add(entity => App.IsF1 ? true : entity.TransactionTypeId != DivisionHelper.DivisionTransactionTypeId);
        }

        public override DynaSearchListWindow GetSearchListWindow()
        {
            return new DynaSearchListWindow(new DynaProductTransactionRowDynaSearchList()
            {
                DataContext = this
            });
        }

        /// <summary>
        /// Empty body, which matches CanAdd returning false.
        /// </summary>
        public override void Add(object param)
        {
        }
    }
}
