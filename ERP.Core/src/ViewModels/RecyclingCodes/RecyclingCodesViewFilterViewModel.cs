/*
 * Provides the filter fields for the recycling-codes view. The code, description and
 * registration-code fields each test whether that column contains the shared MixedFilterString.
 * The list is built on first read and cached. The lambdas read MixedFilterString when they run, so
 * new filter text applies without rebuilding the list. The callback given to the constructor goes
 * to the base class.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ERP.Core.Interfaces;
using ERP.Core.ViewModels.Base;
using ERP.Database.Views;

namespace ERP.Core.ViewModels.RecyclingCodes
{
    internal class RecyclingCodesViewFilterViewModel : BaseViewFilterViewModel<RecyclingCodeItem>
    {
        private List<FilterableViewField<RecyclingCodeItem>> _filterableFields;

        public override List<FilterableViewField<RecyclingCodeItem>> FilterableFields
        {
            get
            {
                if (_filterableFields == null)
                {
                    // Each predicate reads MixedFilterString when it is evaluated, not when the
                    // list is built.
                    _filterableFields = new List<FilterableViewField<RecyclingCodeItem>>
                    {
                        new FilterableViewField<RecyclingCodeItem>(recyclingCodeItem => recyclingCodeItem.Code.Contains(MixedFilterString),
                            App.Resources.GetByKey("Entities.Default.Properties.Code.Label")),
                        new FilterableViewField<RecyclingCodeItem>(recyclingCodeItem => recyclingCodeItem.Description.Contains(MixedFilterString),
                            App.Resources.GetByKey("Entities.Default.Properties.Description.Label")),
                        new FilterableViewField<RecyclingCodeItem>(recyclingCodeItem => recyclingCodeItem.RegistrationCode.Contains(MixedFilterString),
                            App.Resources.GetByKey("Entities.Certification.Properties.RegistrationCode.Label"))
                    };
                }
                // Every read after the first returns this same cached instance.
                return _filterableFields;
            }
        }

        public RecyclingCodesViewFilterViewModel(Func<Task> filter) : base(filter)
        {
        }

        public override void InitializeViewModel()
        {
        }
    }
}
