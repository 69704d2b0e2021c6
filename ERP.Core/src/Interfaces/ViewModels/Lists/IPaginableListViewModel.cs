using ERP.Core.Interfaces.ViewModels.Commands;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Interfaces.Paginator;
using System.Collections.Generic;


namespace ERP.Core.Interfaces.ViewModels.Lists
{
    /// <summary>
    /// Defines the <see cref="IPaginableListViewModel{EntityModel, Entity}" />.
    /// </summary>
    /// <typeparam name="EntityModel"></typeparam>
    /// <typeparam name="Entity"></typeparam>
    public interface IPaginableListViewModel<EntityModel, Entity> :
        IPaginateViewModel<Entity>,
        ISortableListViewModel<EntityModel, Entity>,
        ISelectionListViewModel<EntityModel, Entity>,
        IListViewModel<EntityModel, Entity>
        where EntityModel : class
        where Entity : class
    {
        /// <summary>
        /// Gets or sets the Paginator.
        /// </summary>
        IPaginator<Entity> Paginator { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether ShouldPaginate.
        /// </summary>
        bool ShouldPaginate { get; set; }

        /// <summary>
        /// The BuildListAsync.
        /// </summary>
        /// <param name="page">The page<see cref="Page"/>.</param>
        /// <param name="orderAscExpressions">The orderAscExpressions<see cref="List{Func{Entity, object}}"/>.</param>
        /// <param name="orderDescExpressions">The orderDescExpressions<see cref="List{Func{Entity, object}}"/>.</param>
        void BuildListAsync(Page page, List<System.Func<Entity, object>> orderAscExpressions = null, List<System.Func<Entity, object>> orderDescExpressions = null);

        /// <summary>
        /// The BuildList.
        /// </summary>
        /// <param name="page">The page<see cref="Page"/>.</param>
        /// <param name="orderAscExpressions">The orderAscExpressions<see cref="List{Func{Entity, object}}"/>.</param>
        /// <param name="orderDescExpressions">The orderDescExpressions<see cref="List{Func{Entity, object}}"/>.</param>
        void BuildList(Page page, List<System.Func<Entity, object>> orderAscExpressions = null, List<System.Func<Entity, object>> orderDescExpressions = null);
    }
}
