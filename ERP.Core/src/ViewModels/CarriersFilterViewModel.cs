/*
 * Filters carriers by building a list of fields, each pairing a predicate on a carrier with a
 * label read from the app's resources. The text fields test whether a carrier's value contains
 * MixedFilterString, and one more field keeps only active carriers. The filter action given to the
 * constructor goes to the base class together with a fixed true.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Filter for carriers; the text can match description, register, licence plate, VAT number,
    /// supplier name or owner name.
    /// </summary>
    public class CarriersFilterViewModel : BaseFilterViewModel<CarrierModel, Carrier>
    {
        public CarriersFilterViewModel(Action filter) : base(filter, true)
        {
        }

        /// <summary>
        /// Each call swaps in a new list. The lambdas read MixedFilterString whenever a predicate
        /// runs, not when the list is built, so later edits to the filter text still apply without
        /// rebuilding. The labels, by contrast, are fixed to the text the resources give at this
        /// call.
        /// </summary>
        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            // Only description and the active-state field are built with true; the other text
            // fields are built with false.
            FilterableFields = new List<FilterableField<Carrier>>
            {
                new FilterableField<Carrier>(carrier => carrier.Description.Contains(MixedFilterString),
                    App.Resources.GetByKey("Entities.Default.Properties.Description.Label"), true),                
                new FilterableField<Carrier>(carrier => carrier.Register.Contains(MixedFilterString),
                    App.Resources.GetByKey("Entities.Carrier.Properties.Register.Label"), false),
                new FilterableField<Carrier>(carrier => carrier.LicensePlate.Contains(MixedFilterString),
                    App.Resources.GetByKey("Entities.Carrier.Properties.LicensePlate.Label"), false),               
                new FilterableField<Carrier>(carrier => carrier.VatNumber.Contains(MixedFilterString),
                    App.Resources.GetByKey("Entities.Customer.Properties.VatNumber.Label"), false),
                new FilterableField<Carrier>(carrier => carrier.Supplier.Name1.Contains(MixedFilterString),
                    App.Resources.GetByKey("Entities.Product.Properties.Supplier.Label"), false),
                new FilterableField<Carrier>(carrier => carrier.OwnerName.Contains(MixedFilterString),
                    App.Resources.GetByKey("Entities.Carrier.Properties.OwnerName.Label"), false),
                new FilterableField<Carrier>(carrier => carrier.IsActive == true,
                    App.Resources.GetByKey("Entities.QualityCatalog.Properties.OnlyShowActives.Label"), true)
            };
        }
        /// <summary>
        /// This override does nothing, so a change of culture does not rebuild FilterableFields
        /// here. The labels keep the text they had when InitializeViewModel last ran.
        /// </summary>
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
        {
        }
    }
}
