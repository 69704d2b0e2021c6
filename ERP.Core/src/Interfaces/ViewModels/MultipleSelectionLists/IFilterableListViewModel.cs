using System.Collections.Generic;
using System.Linq.Expressions;
using Commands = ERP.Core.Interfaces.ViewModels.Commands;

namespace ERP.Core.Interfaces.ViewModels.MultipleSelectionLists
{
    /// <summary>
    /// Defines the <see cref="IFilterableListViewModel{EntityModel, Entity}" />.
    /// </summary>
    /// <typeparam name="EntityModel"></typeparam>
    /// <typeparam name="Entity"></typeparam>
    public interface IFilterableListViewModel<EntityModel, Entity> :
        IMultipleSelectionListViewModel<EntityModel, Entity>,
        Lists.IListViewModel<EntityModel, Entity>,
        Commands.IFilterViewModel<EntityModel, Entity>
        where EntityModel : Domain.BaseModel<Entity, Database.IGenericTable<Database.ITableField>>
        where Entity : Database.BaseEntity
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
    }
}
