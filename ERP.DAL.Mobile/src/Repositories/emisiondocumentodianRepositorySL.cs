/*
 * Reads DIAN document emission records filtered by their numeric estado value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Fennetix.Common.Data.Core.Repositories;
using ERP.Entities.Mobile;

namespace ERP.DAL.Mobile.Repositories
{
	public class emisiondocumentodianRepositorySL : RepositorySL<emisiondocumentodian>, IEmisionDocumentoDianRepository
	{
		public emisiondocumentodianRepositorySL (UnitOfWorkSL uow) : base (uow)
		{
		}

		/// <summary>
		/// Returns the records whose estado equals any value in the array. An empty array matches
		/// no record.
		/// </summary>
		public List<emisiondocumentodian> GetDocumentsByStatus (int[] estados)
		{
				var query = GetQuery (t => estados.Contains(t.estado));
				return query.ToList();
		}
	}
}
