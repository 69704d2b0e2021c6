/*
 * Holds a list of database resources and answers whether access is allowed. Each IsAllowed
 * overload takes a predicate over DatabaseOperation and returns the allowed operations through an
 * out list.
 */
using ERP.Database;
using System;
using System.Collections.Generic;

namespace ERP.Domain.Interfaces.ViewModels
{
	public interface IDatabaseResourceViewModel
	{
		List<BaseEntity> DatabaseResources { get; set; }

		bool IsAllowed(out List<DatabaseOperation> allowedDatabaseOperations, Func<DatabaseOperation, bool> databaseOperationsFilter);
		bool IsAllowed(object resource, out List<DatabaseOperation> allowedDatabaseOperations, Func<DatabaseOperation, bool> databaseOperationsFilter);
	}
}
