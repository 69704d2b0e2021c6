/*
 * Runs the product-transaction search list shown inside a dynamic-search window. Its filter view
 * model is created on first read and calls back into BuildList. Both adding an item and opening an
 * item's window are refused.
 */
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Database;
using ERP.Database.DynaSearchs;
using System.Linq.Expressions;
using ERP.Core.UserControls.ProductTransactions;
using ERP.Core.ViewModels.Base;

namespace ERP.Core.ViewModels.ProductTransactions
{
    public class ProductTransactionsDynaSearchListViewModel : BaseDynaSearchListViewModel<ProductTransactionDynaSearchItem>
    {
        private ProductTransactionsDynaSearchFilterViewModel _filterViewModel;
        public override BaseDynaSearchFilterViewModel<ProductTransactionDynaSearchItem> FilterViewModel
        {
            get
            {
                if (_filterViewModel == null)
                {
                    // Passing BuildList lets a change in the filter rebuild this list.
                    _filterViewModel = new ProductTransactionsDynaSearchFilterViewModel(BuildList);
                }
                return _filterViewModel;
            }
        }

        public ProductTransactionsDynaSearchListViewModel(int id, DynaWindow dynaWindow = null) : base(id, dynaWindow)
        {
        }

        public ProductTransactionsDynaSearchListViewModel(DynaWindow dynaWindow = null) : base(dynaWindow)
        {
        }

        /// <summary>
        /// Returns false for every parameter, and Add below has an empty body.
        /// </summary>
        public override bool CanAdd(object param)
        {
            return false;
        }

        public override bool CanOpenWindow(ProductTransactionDynaSearchItem searchItem)
        {
            return false;
        }

        public override DynaSearchListWindow GetSearchListWindow()
        {
            // The list control gets this view model as its DataContext, so its bindings read from
            // this instance.
            return new DynaSearchListWindow(new ProductTransactionsDynaSearchList { DataContext = this });
        }

        public override void Add(object param)
        {

        }
    }
}
