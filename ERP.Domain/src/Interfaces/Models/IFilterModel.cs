/*
 * Extends IModel with a filter string and a parameterless callback, keeping IModel's entity and
 * table constraints.
 */
using System.Linq.Expressions;

using ERP.Database;

namespace ERP.Domain.Interfaces.Models
{
	public interface IFilterModel<EntityClass, TableEntityClass> : IModel<EntityClass, TableEntityClass>
		where EntityClass : IEntity
		where TableEntityClass : IGenericTable<ITableField>
	{
		string MixedFilterString { get; set; }
		System.Action OnFilterCallback { get; set; }
	}
}
