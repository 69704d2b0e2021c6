/*
 * Defines the quick filters for the return reason list. Code and Description each match when they
 * contain MixedFilterString, and the base filter view model applies them and calls the supplied
 * filter action.
 */
using System;
using System.Collections.Generic;

using ERP.Database;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;

namespace ERP.Core.ViewModels.ReturnReasons
{
    public class ReturnReasonsFilterViewModel : BaseFilterViewModel<ReturnReasonModel, ReturnReason>
    {
        #region Constructors
        //---------------------------------------------------------------------------------------------------------------
        public ReturnReasonsFilterViewModel(Action filter)
            : base(filter)
        {

        }
        //---------------------------------------------------------------------------------------------------------------
        #endregion

        #region Methods
        //---------------------------------------------------------------------------------------------------------------
        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            // The expressions read MixedFilterString when evaluated, so the current text is used;
            // for example, typing AB matches a reason whose code is XAB1 or whose description
            // contains AB.
            this.FilterableFields = new List<FilterableField<ReturnReason>>
            {
                // Quick filters.
                new FilterableField<ReturnReason>(entity => entity.Code.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Code.Label")),
                new FilterableField<ReturnReason>(entity => entity.Description.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Description.Label")),
            };
        }
        //---------------------------------------------------------------------------------------------------------------
        #endregion
    }
}
