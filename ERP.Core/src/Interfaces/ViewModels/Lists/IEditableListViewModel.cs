using ERP.Core.Interfaces.ViewModels.Commands;
using ERP.Database;
using ERP.Domain;
using System.Linq.Expressions;

namespace ERP.Core.Interfaces.ViewModels.Lists
{
    /// <summary>
    /// Defines the <see cref="IEditableListViewModel{EntityModel, Entity}" />.
    /// </summary>
    /// <typeparam name="EntityModel"></typeparam>
    /// <typeparam name="Entity"></typeparam>
    public interface IEditableListViewModel<EntityModel, Entity> :
        Commands.DelegateCommandsListViewModel<EntityModel, Entity>,
        ISelectionListViewModel<EntityModel, Entity>,
        IListViewModel<EntityModel, Entity>,
        IViewListViewModel<EntityModel, Entity>,
        Commands.IViewListViewModel<EntityModel, Entity>,
        IPaginableListViewModel<EntityModel, Entity>,
        Commands.IPaginateViewModel<Entity>,
        ISortableListViewModel<EntityModel, Entity>,
        Commands.ISortViewModel<Entity>,
        IFilterableListViewModel<EntityModel, Entity>,
        Commands.IFilterViewModel<EntityModel, Entity>
        where EntityModel : BaseModel<Entity, IGenericTable<ITableField>>
        where Entity : BaseEntity
    {
        /// <summary>
        /// The ReloadEntity.
        /// </summary>
        /// <param name="entity">The entity<see cref="Entity"/>.</param>
        void ReloadEntity(Entity entity);
    }
}
