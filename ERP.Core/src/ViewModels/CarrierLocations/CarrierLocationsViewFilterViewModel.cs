/*
 * Supplies the filter fields for the carrier location list. There are two fields: one tests
 * whether the code contains MixedFilterString and one tests the description. The delegate passed
 * in goes to the base class; the list view model passes its BuildList, so filtering rebuilds the
 * list.
 */
using ERP.Database.Views;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;
using ERP.Core.ViewModels.Base;

namespace ERP.Core.ViewModels.CarrierLocations
{
    public class CarrierLocationsViewFilterViewModel : BaseViewFilterViewModel<CarrierLocationItem>
    {
        #region Properties

        private List<FilterableViewField<CarrierLocationItem>> _filterableFields;
        public override List<FilterableViewField<CarrierLocationItem>> FilterableFields
        {
            get
            {
                // Built on first read and cached. Each expression reads MixedFilterString when it
                // is evaluated, not when it is built, so later edits to the filter text still take
                // effect.
                if (_filterableFields == null)
                {
                    _filterableFields = new List<FilterableViewField<CarrierLocationItem>>
                    {
                        new FilterableViewField<CarrierLocationItem>(CarrierLocation => CarrierLocation.Code.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Code.Label")),
                        new FilterableViewField<CarrierLocationItem>(CarrierLocation => CarrierLocation.Description.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Description.Label"))
                    };
                }

                return _filterableFields;
            }
        }

        #endregion Properties

        #region Constructors
        /// <summary>
        /// The filter delegate is stored by the base class; this class adds nothing to
        /// construction.
        /// </summary>
        public CarrierLocationsViewFilterViewModel(Func<Task> filter) : base(filter) { }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Nothing to set up, because FilterableFields builds its list lazily.
        /// </summary>
        public override void InitializeViewModel() { }

        #endregion Methods
    }
}
