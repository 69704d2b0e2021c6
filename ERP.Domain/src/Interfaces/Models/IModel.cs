/*
 * Contract for a model that wraps one entity and its table, and combines property-change
 * notification with editable validation errors. It loads an entity by id or a set by predicate,
 * with optional include paths, and can save, delete or duplicate. The model can also be locked and
 * validated.
 */
using ERP.Database;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Windows;

namespace ERP.Domain.Interfaces.Models
{
	public interface IModel<EntityClass, TableEntityClass>
					: INotifyPropertyChangedExtension, INotifyDataErrorInfoExtension
			where EntityClass : IEntity
			where TableEntityClass : IGenericTable<ITableField>
	{
		EntityClass Entity
		{
			get;
			set;
		}

		IGenericTable<ITableField> Table { get; }

		EntityClass GetEntity(int id, IEnumerable<string> defaultIncludes = null);
		IEnumerable<EntityClass> GetEntities(Expression<Func<EntityClass, bool>> predicate, IEnumerable<string> defaultIncludes = null);

		/// <summary>
		/// Overloads that take only a context take no target; those that take an id or an entity
		/// make the context optional, defaulting to null.
		/// </summary>
		EntityClass Save(ErpDatabaseContainer dbContext);
		EntityClass Save(EntityClass entity, ErpDatabaseContainer dbContext = null);

		bool Delete(ErpDatabaseContainer dbContext);
		bool Delete(int id, ErpDatabaseContainer dbContext = null);
		bool Delete(EntityClass entity, ErpDatabaseContainer dbContext = null);

		EntityClass Duplicate(ErpDatabaseContainer dbContext);
		EntityClass Duplicate(int id, ErpDatabaseContainer dbContext = null);
		EntityClass Duplicate(EntityClass entity, ErpDatabaseContainer dbContext = null);

		/// <summary>
		/// IsLocked has no setter in this contract; Lock and Unlock are its counterparts.
		/// </summary>
		bool IsLocked { get; }

		void Lock();
		void Unlock();

		bool Validate();

		bool IsEdited(ErpDatabaseContainer DbContext);

		string ToString();
	}
}
