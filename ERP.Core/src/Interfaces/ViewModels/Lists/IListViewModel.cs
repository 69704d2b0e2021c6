using ERP.Domain.Interfaces.Queries;
using System;
using System.Collections.ObjectModel;

namespace ERP.Core.Interfaces.ViewModels.Lists
{
    /// <summary>
    /// Defines the <see cref="IListViewModel{EntityModel, Entity}" />.
    /// </summary>
    /// <typeparam name="EntityModel"></typeparam>
    /// <typeparam name="Entity"></typeparam>
    public interface IListViewModel<EntityModel, Entity>
        where EntityModel : class
        where Entity : class
    {
        /// <summary>
        /// The ModelBuilder.
        /// </summary>
        /// <param name="entity">The entity<see cref="Entity"/>.</param>
        /// <returns>The <see cref="EntityModel"/>.</returns>
        EntityModel ModelBuilder(Entity entity = null);

        /// <summary>
        /// Gets or sets the QueryBuilder.
        /// </summary>
        IQueryBuilder<Entity> QueryBuilder { get; set; }

        /// <summary>
        /// Gets or sets the ModelsList.
        /// </summary>
        ObservableCollection<EntityModel> ModelsList { get; set; }

        /// <summary>
        /// The BuildListAsync.
        /// </summary>
        /// <param name="onResult">The onResult<see cref="Func{Entity, EntityModel}"/>.</param>
        void BuildListAsync(Func<Entity, EntityModel> onResult);

        /// <summary>
        /// The BuildList.
        /// </summary>
        /// <param name="onResult">The onResult<see cref="Func{Entity, EntityModel}"/>.</param>
        void BuildList(Func<Entity, EntityModel> onResult);
    }
}
