using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using Commands = ERP.Core.Interfaces.ViewModels.Commands;
using Components = ERP.Domain.Components.Paginator;
namespace ERP.Core.Interfaces.ViewModels.MultipleSelectionLists
{
    /// <summary>
    /// Defines the <see cref="DelegateCommandsListViewModel{EntityModel, Entity}" />.
    /// </summary>
    /// <typeparam name="EntityModel"></typeparam>
    /// <typeparam name="Entity"></typeparam>
    public interface
        DelegateCommandsListViewModel<EntityModel, Entity> : Commands::DelegateCommandsListViewModel<EntityModel, Entity>,
        IMultipleSelectionListViewModel<EntityModel, Entity>
        where EntityModel : class
        where Entity : class
    {
        /// <summary>
        /// Gets or sets the ModelsList.
        /// </summary>
        new ObservableCollection<EntityModel> ModelsList { get; set; }
    }
    /// <summary>
    /// Defines the <see cref="IEditableListViewModel{EntityModel, Entity}" />.
    /// </summary>
    /// <typeparam name="EntityModel"></typeparam>
    /// <typeparam name="Entity"></typeparam>
    public interface
        IEditableListViewModel<EntityModel, Entity> :
        DelegateCommandsListViewModel<EntityModel, Entity>,
        IPaginableListViewModel<EntityModel, Entity>,
        Commands::IPaginateViewModel<Entity>,
        ISortableListViewModel<EntityModel, Entity>,
        Commands::ISortViewModel<Entity>,
        IFilterableListViewModel<EntityModel, Entity>,
        Commands::IFilterViewModel<EntityModel, Entity>
        where EntityModel : Domain.BaseModel<Entity, Database.IGenericTable<Database.ITableField>>
        where Entity : Database.BaseEntity
    {
        /// <summary>
        /// Gets or sets the ModelsList.
        /// </summary>
        new ObservableCollection<EntityModel> ModelsList { get; set; }

        /// <summary>
        /// The BuildListAsync.
        /// </summary>
        /// <param name="onResult">The onResult<see cref="Func{Entity, EntityModel}"/>.</param>
        /// <param name="page">The page<see cref="Components.Page"/>.</param>
        /// <param name="whereExpressions">The whereExpressions<see cref="List{Expression{Func{Entity, bool}}}"/>.</param>
        /// <param name="orderAscExpressions">The orderAscExpressions<see cref="List{Expression{Func{Entity, object}}}"/>.</param>
        /// <param name="orderDescExpressions">The orderDescExpressions<see cref="List{Expression{Func{Entity, object}}}"/>.</param>
        void BuildListAsync(Func<Entity, EntityModel> onResult, Components::Page page = null, List<Expression<Func<Entity, bool>>> whereExpressions = null, List<Expression<Func<Entity, object>>> orderAscExpressions = null, List<Expression<Func<Entity, object>>> orderDescExpressions = null);

        /// <summary>
        /// The BuildList.
        /// </summary>
        /// <param name="onResult">The onResult<see cref="Func{Entity, EntityModel}"/>.</param>
        /// <param name="page">The page<see cref="Components.Page"/>.</param>
        /// <param name="whereExpressions">The whereExpressions<see cref="List{Expression{Func{Entity, bool}}}"/>.</param>
        /// <param name="orderAscExpressions">The orderAscExpressions<see cref="List{Expression{Func{Entity, object}}}"/>.</param>
        /// <param name="orderDescExpressions">The orderDescExpressions<see cref="List{Expression{Func{Entity, object}}}"/>.</param>
        void BuildList(Func<Entity, EntityModel> onResult, Components::Page page = null, List<Expression<Func<Entity, bool>>> whereExpressions = null, List<Expression<Func<Entity, object>>> orderAscExpressions = null, List<Expression<Func<Entity, object>>> orderDescExpressions = null);
    }
}
