using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Database;
using ERP.Domain.Interfaces.Queries;
using System;

namespace ERP.Core.Interfaces.ViewModels
{
    /// <summary>
    /// Defines the <see cref="IComboBoxViewModel{EntityModel, Entity}" />.
    /// </summary>
    /// <typeparam name="EntityModel"></typeparam>
    /// <typeparam name="Entity"></typeparam>
    public interface IComboBoxViewModel<EntityModel, Entity> :
        IListViewModel<EntityModel, Entity>
        where EntityModel : class
        where Entity : class
    {
        /// <summary>
        /// Gets or sets the Type.
        /// </summary>
        string Type { get; set; }

        /// <summary>
        /// Gets or sets the QueryBuilder.
        /// </summary>
        IQueryBuilder<Entity> QueryBuilder { get; set; }
    }
}
