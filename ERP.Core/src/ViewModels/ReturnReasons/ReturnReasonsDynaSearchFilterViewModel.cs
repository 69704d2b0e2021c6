/*
 * Supplies a return-reason search filter with two text criteria, matching the shared mixed filter
 * string against an item's Code and against its Description, each labelled from the application
 * resources. The filter callback given at construction goes to the base class, which runs the
 * search.
 */
using ERP.Core.ViewModels.Base;
using System.Collections.Generic;
using System;
using ERP.Database.DynaSearchs;
using System.Linq.Expressions;

namespace ERP.Core.ViewModels.ReturnReasons
{
    public class ReturnReasonsDynaSearchFilterViewModel : BaseDynaSearchFilterViewModel<ReturnReasonDynaSearchItem>
    {
        private List<FilterableDynaSearchField<ReturnReasonDynaSearchItem>> _filterableFields;
        public override List<FilterableDynaSearchField<ReturnReasonDynaSearchItem>> FilterableFields
        {
            get
            {
                // Built once on first read and cached. Each lambda reads MixedFilterString through
                // this instance, so the text in force when the expression is evaluated is used,
                // not the text present when the list was built.
                if (_filterableFields == null)
                    _filterableFields = new List<FilterableDynaSearchField<ReturnReasonDynaSearchItem>>()
                    {
                        new FilterableDynaSearchField<ReturnReasonDynaSearchItem>((Expression<Func<ReturnReasonDynaSearchItem, bool>>)(returnReason => returnReason.Code.Contains(MixedFilterString)), App.Resources.GetByKey("Entities.Default.Properties.Code.Label"), true, false),
                        new FilterableDynaSearchField<ReturnReasonDynaSearchItem>((Expression<Func<ReturnReasonDynaSearchItem, bool>>)(returnReason => returnReason.Description.Contains(MixedFilterString)), App.Resources.GetByKey("Entities.Product.Properties.Description.Label"), true, false)
                    };
                return _filterableFields;
            }
        }

        public ReturnReasonsDynaSearchFilterViewModel(Func<System.Threading.Tasks.Task> filter) : base(filter)
        {
        }

        public override void InitializeViewModel()
        {
        }
    }
}
