using ERP.Core.Interfaces.ViewModels.Commands;
using ERP.Database;
using ERP.Domain;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace ERP.Core.Interfaces.ViewModels.Lists
{
    /// <summary>
    /// Defines the <see cref="IFilterableListViewModel{EntityModel, Entity}" />.
    /// </summary>
    /// <typeparam name="EntityModel"></typeparam>
    /// <typeparam name="Entity"></typeparam>
    public interface IFilterableListViewModel<EntityModel, Entity> :
        ISelectionListViewModel<EntityModel, Entity>,
        IListViewModel<EntityModel, Entity>,
        IFilterViewModel<EntityModel, Entity>
        where EntityModel : BaseModel<Entity, IGenericTable<ITableField>>
        where Entity : BaseEntity
    {
        /// <summary>
        /// The BuildListAsync.
        /// </summary>
        /// <param name="whereExpressions">The whereExpressions<see cref="List{Expression{Func{Entity, bool}}}"/>.</param>
        void BuildListAsync(List<Expression<System.Func<Entity, bool>>> whereExpressions = null);

        /// <summary>
        /// The BuildList.
        /// </summary>
        /// <param name="whereExpressions">The whereExpressions<see cref="List{Expression{Func{Entity, bool}}}"/>.</param>
        void BuildList(List<Expression<System.Func<Entity, bool>>> whereExpressions = null);

        /// <summary>
        /// Gets or sets a value indicating whether ShouldFilter.
        /// </summary>
        bool ShouldFilter { get; set; }
    }
}
