using System.Collections.Generic;
using System.Linq.Expressions;
using Commands = ERP.Core.Interfaces.ViewModels.Commands;
using Components = ERP.Domain.Components.Paginator;
using Interfaces = ERP.Domain.Interfaces.Paginator;

namespace ERP.Core.Interfaces.ViewModels.MultipleSelectionLists
{
    /// <summary>
    /// Defines the <see cref="IPaginableListViewModel{EntityModel, Entity}" />.
    /// </summary>
    /// <typeparam name="EntityModel"></typeparam>
    /// <typeparam name="Entity"></typeparam>
    public interface
        IPaginableListViewModel<EntityModel, Entity> :
        Commands::IPaginateViewModel<Entity>,
        ISortableListViewModel<EntityModel, Entity>
        where EntityModel : class
        where Entity : class
    {
        /// <summary>
        /// Gets or sets the Paginator.
        /// </summary>
        Interfaces::IPaginator<Entity> Paginator { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether ShouldPaginate.
        /// </summary>
        bool ShouldPaginate { get; set; }

        /// <summary>
        /// The BuildListAsync.
        /// </summary>
        /// <param name="page">The page<see cref="Components.Page"/>.</param>
        /// <param name="orderAscExpressions">The orderAscExpressions<see cref="List{Expression{Func{Entity, object}}}"/>.</param>
        /// <param name="orderDescExpressions">The orderDescExpressions<see cref="List{Expression{Func{Entity, object}}}"/>.</param>
        void BuildListAsync(Components::Page page, List<Expression<System.Func<Entity, object>>> orderAscExpressions = null, List<Expression<System.Func<Entity, object>>> orderDescExpressions = null);

        /// <summary>
        /// The BuildList.
        /// </summary>
        /// <param name="page">The page<see cref="Components.Page"/>.</param>
        /// <param name="orderAscExpressions">The orderAscExpressions<see cref="List{Expression{Func{Entity, object}}}"/>.</param>
        /// <param name="orderDescExpressions">The orderDescExpressions<see cref="List{Expression{Func{Entity, object}}}"/>.</param>
        void BuildList(Components::Page page, List<Expression<System.Func<Entity, object>>> orderAscExpressions = null, List<Expression<System.Func<Entity, object>>> orderDescExpressions = null);
    }
}
