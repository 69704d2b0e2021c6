/*
 * Advanced filter for purchase order rows whose one action is clearing: the command resets the
 * current list's filter model and then re-runs that list's filter.
 */
using System.ComponentModel;
using System.Windows.Controls;

using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;

namespace ERP.Core.ViewModels.PurchaseOrderRows
{
    public class PurchaseOrderRowsAdvancedFilterViewModel : BaseAdvancedFilterViewModel<PurchaseOrderRowModel, PurchaseOrderRow>
    {
        private DelegateCommand _clearFilterCommand;


        /// <summary>
        /// Created on first read and cached, so every read returns the same command instance; the
        /// command parameter is ignored.
        /// </summary>
        public DelegateCommand ClearFilterCommand
        {
            get
            {
                if (this._clearFilterCommand == null)
                {
                    this._clearFilterCommand = new DelegateCommand(
                        param =>
                        {
                            this.ClearFilter();
                        }
                    );
                }

                return this._clearFilterCommand;
            }
        }

        /// <summary>
        /// Must be set before ClearFilter runs, because ClearFilter dereferences it without a null
        /// check.
        /// </summary>
        public PurchaseOrderRowsEditableListViewModel CurrentList { get; set; }

        public PurchaseOrderRowsAdvancedFilterViewModel()
        {
        }

        public PurchaseOrderRowsAdvancedFilterViewModel(BaseFilterViewModel<PurchaseOrderRowModel, PurchaseOrderRow> searchViewModel) : base(searchViewModel)
        {
        }

        /// <summary>
        /// Clears the filter model's properties, then calls Filter so the list reloads with the
        /// emptied criteria. If the model is not a PurchaseOrderRowFilterModel, the as cast yields
        /// null and the call throws.
        /// </summary>
        public void ClearFilter()
        {
            (this.CurrentList.FilterViewModel.FilterModel as PurchaseOrderRowFilterModel).ClearProperties();
            this.CurrentList.Filter();
        }

        /// <summary>
        /// Left empty, so a culture change triggers nothing in this view model.
        /// </summary>
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target,
            System.ComponentModel.PropertyChangedEventArgs args)
        {
        }
    }
}
