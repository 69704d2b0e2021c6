/*
 * Builds the free-text filter for the purchase-quality list. The list passes its own Filter method
 * in as filterAction, and InitializeViewModel supplies the fields whose predicates test
 * MixedFilterString.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.Filters;
using ERP.Database;

using static System.Windows.Input.Keyboard;

namespace ERP.Core.ViewModels.PurchaseQualities
{
    class PurchaseQualitiesFilterViewModel : BaseFilterViewModel<PurchaseQualityModel, PurchaseQuality>
    {
        #region  Constructors

        /// <summary>
        /// Forwards the callback and the flag true to the base; the flag's meaning is set by
        /// BaseFilterViewModel.
        /// </summary>
        public PurchaseQualitiesFilterViewModel(Action filterAction) : base(filterAction, true)
        {
        }


        #endregion


        #region Methods

        /// <summary>
        /// The shouldLoadAdvancedFilters argument is not read here. Each predicate refers to
        /// MixedFilterString rather than a copied value, so the text is read when the predicate is
        /// evaluated, not when the list is built.
        /// </summary>
        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            // Both fields start selected, so free text is matched against code and description by
            // default.
            FilterableFields = new List<FilterableField<PurchaseQuality>>()
            {
                new FilterableField<PurchaseQuality>(predicate: (x => x.Code.Contains(MixedFilterString)),
                                                       fieldDisplayName: App.Resources.GetByKey("Entities.Default.Properties.Code.Label"), isActive: true),

                   new FilterableField<PurchaseQuality>(predicate: (x => x.Description.Contains(MixedFilterString)),
                                                       fieldDisplayName: App.Resources.GetByKey("Entities.Default.Properties.Description.Label"), isActive: true),

            };
        }

        #endregion
    }
}
