/*
 * Drives the read-only search list of sales order rows: it supplies the filter view model and the
 * window that shows the list, and refuses to add or open items. The filter view model is created
 * lazily with BuildList as its callback, so running a filter rebuilds this list.
 */
using System.Windows;
using ERP.Core.ViewModels.Base;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.SalesOrderRows;
using ERP.Database;
using ERP.Database.DynaSearchs;
using System.Windows.Controls;

namespace ERP.Core.ViewModels.SalesOrderRows
{
    public class SalesOrderRowsDynaSearchListViewModel : BaseDynaSearchListViewModel<SalesOrderRowDynaSearchItem>
    {
        SalesOrderRowsDynaSearchFilterViewModel _filterViewModel;
        public override BaseDynaSearchFilterViewModel<SalesOrderRowDynaSearchItem> FilterViewModel
        {
            get
            {
                if (this._filterViewModel == null)
                {
                    this._filterViewModel = new SalesOrderRowsDynaSearchFilterViewModel(this.BuildList);
                }

                return this._filterViewModel;
            }
        }

        #region access
        /// <summary>
        /// Adding and opening a detail window are both switched off, which matches Add below doing
        /// nothing.
        /// </summary>
        public override bool CanAdd(object param)
        {
            return false;
        }

        public override bool CanOpenWindow(SalesOrderRowDynaSearchItem searchItem)
        {
            return false;
        }
        #endregion access

        public SalesOrderRowsDynaSearchListViewModel(int id, DynaWindow dynaWindow = null) : base(id, dynaWindow, true)
        {
        }

        public SalesOrderRowsDynaSearchListViewModel(DynaWindow dynaWindow = null) : base(dynaWindow, true)
        {
        }

        /// <summary>
        /// Each call builds a new window around a new list control bound to this view model.
        /// </summary>
        public override DynaSearchListWindow GetSearchListWindow()
        {
            return new DynaSearchListWindow(new SalesOrderRowsDynaSearchList() { DataContext = this });
        }

        public override void Add(object param)
        {
        }
    }
}
