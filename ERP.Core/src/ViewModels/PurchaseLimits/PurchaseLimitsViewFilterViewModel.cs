/*
 * Supplies the purchase limits list filter: one cached predicate that matches rows whose Username
 * contains MixedFilterString. The constructor passes the filter callback to the base class.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ERP.Database.Views;

namespace ERP.Core.ViewModels.PurchaseLimits
{
    public class PurchaseLimitsViewFilterViewModel : BaseViewFilterViewModel<PurchaseLimitItem>
    {
        #region Attributes

        private List<FilterableViewField<PurchaseLimitItem>> _filterableFields;

        #endregion
        #region Properties

        public override List<FilterableViewField<PurchaseLimitItem>> FilterableFields
        {
            get
            {
                if (_filterableFields == null)
                {
                    _filterableFields = new List<FilterableViewField<PurchaseLimitItem>>()
                    {
                        new FilterableViewField<PurchaseLimitItem>(PurchaseLimit => PurchaseLimit.Username.Contains(MixedFilterString),
                            App.Resources.GetByKey("Entities.Default.Properties.User.Label"), true),
                    };
                }

                return _filterableFields;
            }
        }

        #endregion
        #region Constructors

        public PurchaseLimitsViewFilterViewModel(Func<Task> filter) : base(filter)
        {
        }

        #endregion
        #region Methods

        public override void InitializeViewModel()
        {
        }

        #endregion
    }
}
