/*
 * Defines the filters for the driver list. A lazily built list of FilterableField pairs each
 * predicate on Driver with a resource label. Ten of them test whether a text field contains
 * MixedFilterString, and the last is marked advanced and compares IsActive with the status chosen
 * in the filter model. The filter model, a DriverFilterModel, and the advanced filter control, a
 * DriversAdvancedFilter bound to this instance, are each created on first access and reused.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ERP.Core.Models;
using ERP.Core.UserControls.Drivers;
using ERP.Core.Properties;
using System.Windows.Controls;
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Represents the Drivers list filter view model
    /// </summary>
    public class DriversFilterViewModel : BaseFilterViewModel<DriverModel, Driver>
    {
        #region Private Fields

        /// <summary>
        /// Caches backing the lazy properties below; each is filled once per instance.
        /// </summary>
        private List<FilterableField<Driver>> _filterableFields;
        private DriverFilterModel _filterModel;
        private UserControl _advancedFilter;

        #endregion

        #region Enums

        /// <summary>
        /// Status choices held by DriverFilterModel.SelectedDriverStatus; All places no restriction
        /// on IsActive.
        /// </summary>
        public enum DriverStatus
        {
            All = 0,
            Active = 1,
            Inactive = 2
        }

        #endregion
        
        #region Public Properties

        /// <summary>
        /// Gets the filterable fields for filters
        /// </summary>
        public override List<FilterableField<Driver>> FilterableFields
        {
            get
            {
                // Built only once, but each lambda captures this, so MixedFilterString and
                // FilterModel are read when a predicate is evaluated, not when the list is built.
                if (_filterableFields == null)
                    _filterableFields = new List<FilterableField<Driver>>()
                    {
                        new FilterableField<Driver>(driver => driver.Code.Contains(MixedFilterString), Resources.Entities_Default_Properties_Code_Label),
                        new FilterableField<Driver>(driver => driver.Name1.Contains(MixedFilterString), Resources.Entities_Default_Properties_Name_Label),
                        new FilterableField<Driver>(driver => driver.Name2.Contains(MixedFilterString), Resources.Entities_Default_Properties_Name2_Label),
                        new FilterableField<Driver>(driver => driver.Name3.Contains(MixedFilterString), Resources.Entities_Default_Properties_Name3_Label),
                        new FilterableField<Driver>(driver => driver.Address.Contains(MixedFilterString), Resources.Entities_Default_Properties_Address_Label),
                        new FilterableField<Driver>(driver => driver.PhoneNumber.Contains(MixedFilterString), Resources.Entities_Customer_Properties_PhoneNumber_Label),
                        new FilterableField<Driver>(driver => driver.FiscalCode.Contains(MixedFilterString), Resources.Entities_Customer_Properties_FiscalCode_Label),
                        new FilterableField<Driver>(driver => driver.VatNumber.Contains(MixedFilterString), Resources.Entities_Customer_Properties_VatNumber_Label),
                        new FilterableField<Driver>(driver => driver.Cap.Contains(MixedFilterString), Resources.Entities_Customer_Properties_Cap_Label),
                        new FilterableField<Driver>(driver => driver.City.Name.Contains(MixedFilterString), Resources.Entities_Default_Properties_City_Label),

                        new FilterableField<Driver>(driver => ((DriverFilterModel)FilterModel).SelectedDriverStatus == DriverStatus.All || ((DriverFilterModel)FilterModel).SelectedDriverStatus == null || (((DriverFilterModel)FilterModel).SelectedDriverStatus == DriverStatus.Active && driver.IsActive == true) || (((DriverFilterModel)FilterModel).SelectedDriverStatus == DriverStatus.Inactive && driver.IsActive == false), Resources.Entities_Default_Properties_Status_Label, isAdvanced: true)
                    };

                // Example for the status field: Active keeps only drivers with IsActive true,
                // Inactive only false, and All or a null selection lets every driver through.
                return _filterableFields;
            }
        }

        /// <summary>
        /// Exposed as the base type, but the backing object is always a DriverFilterModel, which is
        /// why the status predicate can cast FilterModel.
        /// </summary>
        public override BaseFilterModel<Driver, IGenericTable<ITableField>> FilterModel
        {
            get
            {
                if (_filterModel == null)
                    _filterModel = new DriverFilterModel();

                return _filterModel;
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="DriversFilterViewModel" /> class.
        /// </summary>
        public DriversFilterViewModel(Action filter) : base(filter)
        {
        }
        #endregion

        #region Public Methods

        public override UserControl AdvancedFilter
        {
            get
            {
                // Created on first access with this instance, then the same control is returned
                // each time.
                if (_advancedFilter == null)
                    _advancedFilter = new DriversAdvancedFilter(this);

                return _advancedFilter;
            }
        }

        /// <summary>
        /// Initializes the view model.
        /// </summary>
        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Raises the current culture property changed event.
        /// </summary>
        /// <param name="target">The target.</param>
        /// <param name="args">The arguments.</param>
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
        {
        }

        #endregion
    }
}
