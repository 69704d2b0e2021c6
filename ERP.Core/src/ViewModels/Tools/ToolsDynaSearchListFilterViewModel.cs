/*
 * Supplies the filter fields for the tool search list. There are two fields, one for code and one
 * for description, and each is a predicate testing whether that column of a ToolDynaSearchItem
 * contains MixedFilterString. The list is built on first read of FilterableFields and cached,
 * which is why InitializeViewModel is empty. The Func<Task> passed in is the base class's filter
 * callback.
 */
using System.Collections.Generic;
using ToolModel = ERP.Core.Models.ToolModel;
using System.Linq.Expressions;
using ERP.Core.ViewModels.Base;
using System.Threading.Tasks;
using ERP.Database.DynaSearchs;

namespace ERP.Core.ViewModels.Tools
{
    public class ToolsDynaSearchListFilterViewModel : BaseDynaSearchFilterViewModel<ToolDynaSearchItem>
    {
        #region Private attributes
        private List<FilterableDynaSearchField<ToolDynaSearchItem>> _filterableFields;
        #endregion

        #region Public properties
        public override List<FilterableDynaSearchField<ToolDynaSearchItem>> FilterableFields
        {
            get
            {
                // Built once only. The predicates read MixedFilterString at evaluation time, so
                // the cached list stays valid as the text changes. Only the code field is flagged
                // true.
                if(_filterableFields == null )
                {
                    _filterableFields = new List<FilterableDynaSearchField<ToolDynaSearchItem>>
                    {
                        new FilterableDynaSearchField<ToolDynaSearchItem>(tool => tool.ToolCode.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Code.Label"), true),
                        new FilterableDynaSearchField<ToolDynaSearchItem>(tool => tool.Description1.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Description.Label"), false)
                    };
                }
                return _filterableFields;
            }
        }
        #endregion

        #region Constructors
        public ToolsDynaSearchListFilterViewModel(System.Func<Task> filter) : base(filter)
        {
        }
        #endregion
        #region Public Methods
        public override void InitializeViewModel() { }
        #endregion
    }
}
