using ERP.Core.Interfaces.ViewModels.Commands;
using ERP.Database;
using ERP.Domain;
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace ERP.Core.Interfaces.ViewModels.Lists
{
    /// <summary>
    /// Defines the <see cref="ISearchListViewModel{EntityModel, Entity}" />.
    /// </summary>
    /// <typeparam name="EntityModel"></typeparam>
    /// <typeparam name="Entity"></typeparam>
    public interface ISearchListViewModel<EntityModel, Entity> :
        IViewListViewModel<EntityModel, Entity>,
        Commands.IViewListViewModel<EntityModel, Entity>,
        IPaginableListViewModel<EntityModel, Entity>,
        Commands.IPaginateViewModel<Entity>,
        ISortableListViewModel<EntityModel, Entity>,
        ISelectionListViewModel<EntityModel, Entity>,
        IListViewModel<EntityModel, Entity>,
        Commands.ISortViewModel<Entity>,
        IFilterableListViewModel<EntityModel, Entity>,
        Commands.IFilterViewModel<EntityModel, Entity>
        where EntityModel : BaseModel<Entity, IGenericTable<ITableField>>
        where Entity : BaseEntity
    {
        /// <summary>
        /// Gets or sets the ModelsList.
        /// </summary>
        new ObservableCollection<EntityModel> ModelsList { get; set; }

        /// <summary>
        /// The Filter.
        /// </summary>
        /// <param name="isQuick">The isQuick<see cref="bool"/>.</param>
        void Filter(bool isQuick = false);
    }
}
