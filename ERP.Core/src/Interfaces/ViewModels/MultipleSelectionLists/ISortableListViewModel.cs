using System.Collections.Generic;
using System.Linq.Expressions;
using Commands = ERP.Core.Interfaces.ViewModels.Commands;
using Lists = ERP.Core.Interfaces.ViewModels.Lists;

namespace ERP.Core.Interfaces.ViewModels.MultipleSelectionLists
{
    /// <summary>
    /// Defines the <see cref="ISortableListViewModel{EntityModel, Entity}" />.
    /// </summary>
    /// <typeparam name="EntityModel"></typeparam>
    /// <typeparam name="Entity"></typeparam>
    public interface
        ISortableListViewModel<EntityModel, Entity> : IMultipleSelectionListViewModel<EntityModel, Entity>,
        Lists::IListViewModel<EntityModel, Entity>,
        Commands::ISortViewModel<Entity>
        where EntityModel : class
        where Entity : class
    {
        /// <summary>
        /// The BuildListAsync.
        /// </summary>
        /// <param name="orderAscExpressions">The orderAscExpressions<see cref="List{Expression{Func{Entity, object}}}"/>.</param>
        /// <param name="orderDescExpressions">The orderDescExpressions<see cref="List{Expression{Func{Entity, object}}}"/>.</param>
        void BuildListAsync(List<Expression<System.Func<Entity, object>>> orderAscExpressions, List<Expression<System.Func<Entity, object>>> orderDescExpressions);

        /// <summary>
        /// The BuildList.
        /// </summary>
        /// <param name="orderAscExpressions">The orderAscExpressions<see cref="List{Expression{Func{Entity, object}}}"/>.</param>
        /// <param name="orderDescExpressions">The orderDescExpressions<see cref="List{Expression{Func{Entity, object}}}"/>.</param>
        void BuildList(List<Expression<System.Func<Entity, object>>> orderAscExpressions, List<Expression<System.Func<Entity, object>>> orderDescExpressions);
    }
}
