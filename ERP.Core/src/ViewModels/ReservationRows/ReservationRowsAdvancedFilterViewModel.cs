/*
 * Advanced filter panel view model for reservation rows whose one action is resetting the filter.
 * The clear command calls ClearFilter, which empties the filter model held by the attached list's
 * filter view model and then re-runs that list's filter. CurrentList has to be assigned before the
 * command runs.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.UserControls.ReservationRows;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.Products;
using ERP.Database;
using ERP.Domain.Utilities.MathExtensions;
using System.ComponentModel;
using System.Data.SqlTypes;

namespace ERP.Core.ViewModels.ReservationRows
{
    public class ReservationRowsAdvancedFilterViewModel : BaseAdvancedFilterViewModel<ReservationRowModel, ReservationRow>
    {
        #region Fields

        private DelegateCommand _clearFilterCommand;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Created on first read and reused afterwards; the command parameter is ignored.
        /// </summary>
        public DelegateCommand ClearFilterCommand
        {
            get
            {
                if (_clearFilterCommand == null)
                {
                    _clearFilterCommand = new DelegateCommand(
                        param => ClearFilter()
                        );
                }
                return _clearFilterCommand;
            }
        }

        public ReservationRowsEditableListViewModel CurrentList { get; set; }

        #endregion Properties

        #region Constructors

        public ReservationRowsAdvancedFilterViewModel(BaseFilterViewModel<ReservationRowModel, ReservationRow> searchViewModel) : base(searchViewModel)
        {
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Relies on the filter model being a ReservationRowFilterModel, because the as-cast yields
        /// null for any other type. Properties are cleared before Filter runs so the list reloads
        /// with no criteria.
        /// </summary>
        public void ClearFilter()
        {
            (CurrentList.FilterViewModel.FilterModel as ReservationRowFilterModel).ClearProperties();
            CurrentList.Filter();
        }

        private void OnBaseFilterModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {           
        }

        #endregion Methods

        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
        {
        }
    }
}
