/*
 * Provides the searchable list of return reasons used to pick one. The filter view model is
 * created on first access and given BuildList, so changing a filter rebuilds the list.
 * GetSearchListWindow hosts the list control with this view model as its data context. Add opens a
 * window for a new return reason and, when that window completes, passes the new entity's Id to
 * AfterAdd and selects it in the list.
 */
using System.Windows;
using System.Windows.Threading;

using ERP.Database.DynaSearchs;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.ReturnReasons;
using ERP.Core.ViewModels.Base;

namespace ERP.Core.ViewModels.ReturnReasons
{
    public class ReturnReasonsDynaSearchListViewModel : BaseDynaSearchListViewModel<ReturnReasonDynaSearchItem>
    {
        #region Properties
        //---------------------------------------------------------------------------------------------------------------
        private ReturnReasonsDynaSearchFilterViewModel _filterViewModel;
        public override BaseDynaSearchFilterViewModel<ReturnReasonDynaSearchItem> FilterViewModel
        {
            get
            {
                if (this._filterViewModel == null)
                {
                    // BuildList is the callback the filter view model invokes to rebuild the
                    // results.
                    this._filterViewModel = new ReturnReasonsDynaSearchFilterViewModel(this.BuildList);
                }

                return this._filterViewModel;
            }
        }
        //---------------------------------------------------------------------------------------------------------------
        #endregion

        #region Constructors
        //---------------------------------------------------------------------------------------------------------------
        public ReturnReasonsDynaSearchListViewModel(int id, DynaWindow dynaWindow = null)
            : base(id, dynaWindow)
        {

        }

        public ReturnReasonsDynaSearchListViewModel(DynaWindow dynaWindow = null)
            : base(dynaWindow)
        {

        }
        //---------------------------------------------------------------------------------------------------------------
        #endregion

        #region Methods
        //---------------------------------------------------------------------------------------------------------------
        public override DynaSearchListWindow GetSearchListWindow()
        {
            // Binding the control to this view model lets the window show this list's results and
            // filters.
            return new DynaSearchListWindow(new ReturnReasonsDynaSearchList()
            {
                DataContext = this
            });
        }

        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
        }

        /// <summary>
        /// Returning false for every search item means no item opens its own window from this list.
        /// </summary>
        public override bool CanOpenWindow(ReturnReasonDynaSearchItem searchItem)
        {
            return false;
        }
        
        public override void Add(object param)
        {
            using (ReturnReasonModel entityModel = new ReturnReasonModel(new ERP.Database.ReturnReason()))
            {
                // The add dialog receives no source list, so it does not refresh anything itself;
                // this list reacts through the completion callback.
                WindowsManager.OpenWindow(new AddWindow(new ReturnReasonAdd(null, entityModel)), "ReturnReasons.ReturnReasonAdd.Title.Label", () =>
                {
                    // The Id is read inside the callback, after the save has assigned it to the
                    // entity.
                    this.AfterAdd?.Invoke(entityModel.Entity.Id);
                    this.SetSelectedModel(entityModel.Entity.Id);
                });
            }
        }
        //---------------------------------------------------------------------------------------------------------------
        #endregion
    }
}
