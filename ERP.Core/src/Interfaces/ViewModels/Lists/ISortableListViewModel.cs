using ERP.Core.Interfaces.ViewModels.Commands;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace ERP.Core.Interfaces.ViewModels.Lists
{
    /// <summary>
    /// Defines the <see cref="ISortableListViewModel{EntityModel, Entity}" />.
    /// </summary>
    /// <typeparam name="EntityModel"></typeparam>
    /// <typeparam name="Entity"></typeparam>
    public interface ISortableListViewModel<EntityModel, Entity> :
        ISelectionListViewModel<EntityModel, Entity>,
        IListViewModel<EntityModel, Entity>,
        ISortViewModel<Entity>
        where EntityModel : class
        where Entity : class
    {
        /// <summary>
        /// The BuildListAsync.
        /// </summary>
        /// <param name="orderAscExpressions">The orderAscExpressions<see cref="List{Func{Entity, object}}"/>.</param>
        /// <param name="orderDescExpressions">The orderDescExpressions<see cref="List{Func{Entity, object}}"/>.</param>
        void BuildListAsync(List<System.Func<Entity, object>> orderAscExpressions, List<System.Func<Entity, object>> orderDescExpressions);

        /// <summary>
        /// The BuildList.
        /// </summary>
        /// <param name="orderAscExpressions">The orderAscExpressions<see cref="List{Func{Entity, object}}"/>.</param>
        /// <param name="orderDescExpressions">The orderDescExpressions<see cref="List{Func{Entity, object}}"/>.</param>
        void BuildList(List<System.Func<Entity, object>> orderAscExpressions, List<System.Func<Entity, object>> orderDescExpressions);
    }
}
