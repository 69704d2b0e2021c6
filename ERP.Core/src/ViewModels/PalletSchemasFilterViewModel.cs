/*
 * Supplies the pallet schema list filter. The list can be filtered by the schema code, matched
 * against the mixed filter text, and the field label is taken from resources.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace ERP.Core.ViewModels {
    public class PalletSchemasFilterViewModel : BaseFilterViewModel<PalletSchemaModel, PalletSchema> {
        public PalletSchemasFilterViewModel(Action filter) : base(filter) { }

        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true) {
            // A single field: a schema matches when its Code contains the mixed filter string, as
            // a case-sensitive substring in memory.
            FilterableFields = new List<FilterableField<PalletSchema>> {
                new FilterableField<PalletSchema>((customer) => customer.Code.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Code.Label"))
            };
        }

        /// <summary>
        /// Left empty, so a culture change does not rebuild the filter fields and the label keeps
        /// the text read at initialisation.
        /// </summary>
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args) {
        }
    }
}
