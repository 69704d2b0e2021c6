/*
 * Provides a lookup-only search list of purchase order rows whose filter view model rebuilds the
 * list through BuildList. Adding rows and opening a row's own window are both disabled.
 * FilterAndGetResultIfUnivoque lets a caller run a build and auto-select the result when only one
 * row matches.
 */
using ERP.Core.UserControls.ApplicationFunctionalities.Templates;
using ERP.Core.UserControls.PurchaseOrderRows;
using ERP.Core.ViewModels.Base;
using ERP.Database.DynaSearchs;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Database;
using ERP.Core.Interfaces;
using ERP.Domain;
using System.Windows.Controls;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using Infralution.Localization.Wpf;
using System.Windows;
using System.Data.SqlClient;

namespace ERP.Core.ViewModels.PurchaseOrderRows
{
    public class PurchaseOrderRowDynaSearchListViewModel : BaseDynaSearchListViewModel<PurchaseOrderRowDynaSearchItem>
    {
        private PurchaseOrderRowsDynaSearchFilterViewModel _filterViewModel;
        /// <summary>
        /// Created on first access with BuildList as its callback, so filter changes rebuild this
        /// list; later reads return the same instance.
        /// </summary>
        public override BaseDynaSearchFilterViewModel<PurchaseOrderRowDynaSearchItem> FilterViewModel
        {
            get
            {
                if (_filterViewModel == null)
                {
                    _filterViewModel = new PurchaseOrderRowsDynaSearchFilterViewModel(BuildList);
                }

                return _filterViewModel;
            }
        }

        public PurchaseOrderRowDynaSearchListViewModel(int id, DynaWindow dynaWindow = null)
            : base(id, dynaWindow, true)
        {
        }

        public PurchaseOrderRowDynaSearchListViewModel(DynaWindow dynaWindow = null)
            : base(dynaWindow, true)
        {
        }

        #region AddCommand

        /// <summary>
        /// Returning false keeps the add command disabled, so the empty Add body is not reached
        /// through that command.
        /// </summary>
        public override bool CanAdd(object param)
        {
            return false;
        }

        public override void Add(object param)
        {

        }

        #endregion

        /// <summary>
        /// Returning false stops any search item from opening its own window from this list.
        /// </summary>
        public override bool CanOpenWindow(PurchaseOrderRowDynaSearchItem searchItem)
        {
            return false;
        }

        /// <summary>
        /// Builds the list with the default and filter predicates and selects its row when
        /// exactly one matches; false (selection untouched) otherwise.
        /// </summary>
        public async Task<bool> FilterAndGetResultIfUnivoque()
        {
            await BuildList();
            // Zero matches and several matches both end here and return false.
            if (ItemsCollection.Count != 1)
                return false;
            SelectedModel = ItemsCollection.First();
            return true;
        }

        /// <summary>
        /// The list control gets this instance as DataContext, so the window shows this view
        /// model's items and filter.
        /// </summary>
        public override DynaSearchListWindow GetSearchListWindow()
        {
            return new DynaSearchListWindow(new PurchaseOrderRowsDynaSearchList() { DataContext = this });
        }
    }
}
