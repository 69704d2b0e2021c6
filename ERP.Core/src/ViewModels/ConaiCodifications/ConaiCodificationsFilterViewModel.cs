/*
 * Supplies the search fields for filtering ConaiCodification records, matching on code or
 * description. InitializeViewModel builds the two fields, each a predicate that matches when its
 * column contains MixedFilterString, with a label looked up from the localized resources by key.
 * The constructor passes the filter action to the base class, and the culture-change handler is
 * left empty.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Database;

namespace ERP.Core.ViewModels.ConaiCodifications
{
    public class ConaiCodificationsFilterViewModel : BaseFilterViewModel<ConaiCodificationModel, ConaiCodification>
    {
        #region Constructors

        public ConaiCodificationsFilterViewModel(Action filter) : base(filter, true) { }

        #endregion

        #region Methods

        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            // The lambdas read MixedFilterString when each predicate is evaluated, not when this
            // list is built. So the same list follows whatever text is typed later. The
            // shouldLoadAdvancedFilters argument is not read here.
            FilterableFields = new List<FilterableField<ConaiCodification>>
            {
                new FilterableField<ConaiCodification>(conaiCodification => conaiCodification.Code.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Code.Label")),
                new FilterableField<ConaiCodification>(conaiCodification => conaiCodification.Description.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Description.Label")),
            };
        }

        #endregion

        #region Events handler

        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
        { }

        #endregion
    }
}
