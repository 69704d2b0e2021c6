using ERP.Core.Interfaces.ViewModels.Commands;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Components.Paginator;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq.Expressions;

namespace ERP.Core.Interfaces.ViewModels.Lists
{
    /// <summary>
    /// Defines the <see cref="IViewListViewModel{EntityModel, Entity}" />.
    /// </summary>
    /// <typeparam name="EntityModel"></typeparam>
    /// <typeparam name="Entity"></typeparam>
    public interface IViewListViewModel<EntityModel, Entity> :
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
        /// Gets or sets the ModelsListAsync.
        /// </summary>
        new NotifyTaskCompletion<ObservableCollection<EntityModel>> ModelsListAsync { get; set; }

        /// <summary>
        /// The BuildListAsync.
        /// </summary>
        /// <param name="onResult">The onResult<see cref="Func{Entity, EntityModel}"/>.</param>
        /// <param name="page">The page<see cref="Page"/>.</param>
        /// <param name="whereExpressions">The whereExpressions<see cref="List{Expression{Func{Entity, bool}}}"/>.</param>
        /// <param name="orderAscExpressions">The orderAscExpressions<see cref="List{Expression{Func{Entity, object}}}"/>.</param>
        /// <param name="orderDescExpressions">The orderDescExpressions<see cref="List{Expression{Func{Entity, object}}}"/>.</param>
        void BuildListAsync(Func<Entity, EntityModel> onResult, Page page = null, List<Expression<System.Func<Entity, bool>>> whereExpressions = null, List<Expression<Func<Entity, object>>> orderAscExpressions = null, List<Expression<Func<Entity, object>>> orderDescExpressions = null);

        /// <summary>
        /// The BuildList.
        /// </summary>
        /// <param name="onResult">The onResult<see cref="Func{Entity, EntityModel}"/>.</param>
        /// <param name="page">The page<see cref="Page"/>.</param>
        /// <param name="whereExpressions">The whereExpressions<see cref="List{Expression{Func{Entity, bool}}}"/>.</param>
        /// <param name="orderAscExpressions">The orderAscExpressions<see cref="List{Expression{Func{Entity, object}}}"/>.</param>
        /// <param name="orderDescExpressions">The orderDescExpressions<see cref="List{Expression{Func{Entity, object}}}"/>.</param>
        void BuildList(Func<Entity, EntityModel> onResult, Page page = null, List<Expression<System.Func<Entity, bool>>> whereExpressions = null, List<Expression<Func<Entity, object>>> orderAscExpressions = null, List<Expression<System.Func<Entity, object>>> orderDescExpressions = null);

    }
}
