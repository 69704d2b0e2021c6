using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// One row of an inner editable list, edited in place: its model, the window and database
    /// context of the screen it belongs to, and the list it sits in.
    /// </summary>
    public abstract class BaseCollectionItemViewModel<EntityModel, Entity> : BaseViewModel
        where EntityModel : BaseModel<Entity, IGenericTable<ITableField>>
        where Entity : BaseEntity
    {
        protected BaseCollectionItemViewModel(EntityModel model, DynaWindow window, ErpDatabaseContainer dbContext) : base(true)
        {
            Model = model;
            DbContext = dbContext;
            Window = window;
        }

        protected BaseCollectionItemViewModel(EntityModel model, DynaWindow window, ErpDatabaseContainer dbContext, BaseInnerEditableListViewModel<EntityModel, Entity> sourceInnerEditableListViewModel)
            : this(model, window, dbContext)
        {
            SourceInnerEditableListViewModel = sourceInnerEditableListViewModel;
        }

        public EntityModel Model { get; set; }

        /// <summary>
        /// The inner list the row belongs to; null for rows shown on their own.
        /// </summary>
        public BaseInnerEditableListViewModel<EntityModel, Entity> SourceInnerEditableListViewModel { get; set; }
    }
}
