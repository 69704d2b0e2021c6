/*
 * Abstract base for advanced-filter view models over a model and entity pair, keeping a reference
 * to the filter view model it works with.
 */
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.ViewModels
{
    public abstract class BaseAdvancedFilterViewModel<EntityModel, Entity>
        : Base.BaseViewModel
        where EntityModel : BaseModel<Entity, IGenericTable<ITableField>>
        where Entity : BaseEntity
    {
        #region Properties

        public BaseFilterViewModel<EntityModel, Entity> SearchViewModel { get; set; }

        #endregion Properties

        #region Constructors

        public BaseAdvancedFilterViewModel() : base(shouldObserveErrors: true)
        {
            ApplicationFunctionalityString = "AdvancedFilter";
        }

        /// <summary>
        /// Chains to the parameterless constructor first, so error observation and the
        /// functionality string are set before the filter view model is stored.
        /// </summary>
        public BaseAdvancedFilterViewModel(BaseFilterViewModel<EntityModel, Entity> searchViewModel) : this()
        {
            SearchViewModel = searchViewModel;
        }

        #endregion Constructors
    }
}
