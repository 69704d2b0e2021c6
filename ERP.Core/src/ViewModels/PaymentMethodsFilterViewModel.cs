/*
 * Builds the text filter for payment methods, matching one search string against three columns
 * through the predicates set up in InitializeViewModel.
 */
using ERP.Core.Models;
using ERP.Database;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Text search over payment method code, external code and description.
    /// </summary>
    public class PaymentMethodsFilterViewModel : BaseFilterViewModel<PaymentMethodModel, PaymentMethod>
    {

        public PaymentMethodsFilterViewModel(Action filter) : base(filter, true)
        {
        }

        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            #region Filterable Fields

            // Each entry pairs a Contains test on MixedFilterString with a label looked up by
            // resource key. Only the code entry passes true as its first flag; the external code
            // and description entries pass false.
            FilterableFields = new List<FilterableField<PaymentMethod>>()
            {
                new FilterableField<PaymentMethod> (paymentMethod => paymentMethod.Code.Contains(MixedFilterString),App.Resources.GetByKey("Entities.Default.Properties.Code.Label"),true,false),
                new FilterableField<PaymentMethod> (paymentMethod => paymentMethod.ExternalCode.Contains(MixedFilterString),App.Resources.GetByKey("Entities.Default.Properties.ExternalCode.Label"),false,false),
                new FilterableField<PaymentMethod> (paymentMethod => paymentMethod.Description.Contains(MixedFilterString),App.Resources.GetByKey("Entities.Default.Properties.Description.Label"),false,false),
            };

            #endregion
        }

        /// <summary>
        /// The body is empty, so this class adds no handling of its own when the culture changes.
        /// </summary>
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
        {
        }
    }
}
