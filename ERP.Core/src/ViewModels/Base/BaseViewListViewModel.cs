using ERP.Database;
using ERP.Domain;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Read-only list of entities shown through their models: the paged, filtered and sorted list
    /// of <see cref="BaseEditableListViewModel{EntityModel, Entity}"/> in the view-list frame, where
    /// rows are only viewed and exported, never added, edited or deleted.
    /// </summary>
    public abstract class BaseViewListViewModel<EntityModel, Entity> : BaseEditableListViewModel<EntityModel, Entity>
        where EntityModel : BaseModel<Entity, IGenericTable<ITableField>>
        where Entity : BaseEntity
    {
        protected BaseViewListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            ApplicationFunctionalityString = "ViewList";
        }

        public override void Add(object param)
        {
        }

        public override bool CanAdd(object param) => false;

        /// <summary>
        /// Opening a row of a view list shows it.
        /// </summary>
        public override void Edit(EntityModel model)
        {
            View(model);
        }

        public override bool CanEdit(EntityModel model) => false;

        public override void Delete(EntityModel model)
        {
        }

        public override bool CanDelete(EntityModel model) => false;

        /// <summary>
        /// Exporting follows <see cref="BaseEditableListViewModel{EntityModel, Entity}.IsExportEnabled"/>;
        /// a list may decide otherwise.
        /// </summary>
        public new virtual bool CanExport() => IsExportEnabled;
    }
}
