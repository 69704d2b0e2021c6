/*
 * Filter definitions for the transport area list: the shared filter text is matched as a substring
 * against the Code and Description columns.
 */
using ERP.Core.Models;
using ERP.Database;
using System;
using System.Collections.Generic;

namespace ERP.Core.ViewModels
{
    #region USING

    #endregion

    internal class TransportAreasFilterViewModel : BaseFilterViewModel<TransportAreaModel, TransportArea>
    {
        #region CONSTRUCTOR
        public TransportAreasFilterViewModel(Action filterAction) : base(filterAction, true)
        {}
        #endregion
        #region VIEWMODEL
        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            // Each field pairs a predicate reading MixedFilterString with a localized label. The
            // lambda parameter is named TransportArea, which shadows the entity type name inside
            // the lambda.
            FilterableFields = new List<FilterableField<TransportArea>>
            {
                new FilterableField<TransportArea>(TransportArea => TransportArea.Code.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Code.Label")),
                new FilterableField<TransportArea>(TransportArea => TransportArea.Description.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Description.Label"))
            };
        }
        #endregion
    }
}
