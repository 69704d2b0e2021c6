/*
 * Builds ancestor chains for grupo records and collects the codes of their descendants. A record
 * points to its parent through grupopadre, which is matched against another record's codigo.
 * GetJerarqGrupos does the upward walk for the other chain methods. It finds each parent either in
 * a preloaded list or with GetById, and it stores every parent it finds in grupo_grupopadre along
 * the way.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ERP.Entities.Mobile;
using System.Linq.Expressions;
using System.Security.Cryptography;
using Fennetix.Common.Data.Core;
using System.Data.Common;
using Fennetix.Common.Data.Core.Repositories;
using Fennetix.Common.Core;
using ERP.DAL.Mobile.Repositories;
using ERP.DAL.Mobile.Extensions;

namespace ERP.DAL.Mobile.Repositories
{
	public class GrupoRepositorySL : RepositorySL<grupo>, IGrupoRepository
	{
		public GrupoRepositorySL (IUnitOfWorkSL Uow) : base ((UnitOfWorkSL) Uow)
		{
		}

		/// <summary>
		/// Loads every group once and passes that list to the walk, so all parents are found in
		/// memory. Each item's JerarqIds gets its own code followed by its ancestors' codes. For
		/// example, C under B under A gives [C, B, A].
		/// </summary>
		public async Task<List<grupo>> GetAllWithHierarchy ()
		{
			var data = await UOW.grupoRep.GetQuery ().ToListAsync ();
			foreach (var item in data)
			{
				var jerarquia = new List<string> ();
				var jerarquiaList = GetJerarqGrupos (item, data);
				foreach (var itemHijo in jerarquiaList)
				{
					jerarquia.Add (itemHijo.codigo);
				}
				item.JerarqIds = jerarquia;
			}
			return data;
		}

		/// <summary>
		/// With no preloaded list, the walk issues one GetById for each level of the chain.
		/// </summary>
		public List<string> GetJerarqIds (grupo grupo)
		{
			var lis = new List<String> ();
			var children = GetJerarqGrupos (grupo);
			foreach (var item in children)
			{
				lis.Add (item.codigo);
			}
			return lis;
		}

		/// <summary>
		/// Fills JerarqIds on each passed group and returns the union of all the chains without
		/// repeats. For example, chains [C, B, A] and [D, B, A] give [C, B, A, D]. All groups are
		/// loaded before the first element is checked for null.
		/// </summary>
		public List<string> SetJerarqIds (List<grupo> grupos)
		{
			var todos = GetQuery ().ToList ();
			var lis = new List<String> ();
			foreach (var item in grupos)
			{
				if (item == null)
				{
					throw new ArgumentException ("La lista de grupos tiene elementos null.", nameof (grupos));

				}
				var lisIr = new List<String> ();
				var children = GetJerarqGrupos (item, todos);
				foreach (var itemHijo in children)
				{
					lisIr.Add (itemHijo.codigo);
				}
				lis.AddRange (lisIr);
				item.JerarqIds = lisIr;
			}

			return lis.Distinct ().ToList ();
		}


		/// <summary>
		///	Se obtiene una lista con los nodos padres y el mismo que se pasa en el parámetro
		/// </summary>
		/// <returns>The jerarquia.</returns>
		/// <param name="grupo">Grupo.</param>
		/// <param name="gruposTodo">Todos los grupos.</param>
		public List<grupo> GetJerarqGrupos (grupo grupo, List<grupo> gruposTodo = null)
		{
			if (grupo == null)
			{
				throw new ArgumentNullException (nameof (grupo));
			}

			// Busca el agrupador superior
			grupo.grupo_grupopadre = gruposTodo != null
				? gruposTodo.FirstOrDefault (g => g.codigo == grupo.grupopadre)
				: GetById (grupo.grupopadre);

			var lis = new List<grupo> ();
			lis.Add (grupo);

			var grupHijo = grupo.grupo_grupopadre;
			// The walk ends at the first grupopadre that matches no group, which is how a root
			// ends the chain.
			while (grupHijo != null)
			{
				lis.Add (grupHijo);
				grupHijo.grupo_grupopadre = gruposTodo != null
					? gruposTodo.SingleOrDefault (t => t.codigo == grupHijo.grupopadre)
					: GetById (grupHijo.grupopadre);
				grupHijo = grupHijo.grupo_grupopadre;
			}
			return lis;
		}

		public List<String> GetHijosIds (grupo grupo)
		{
			var lis = new List<String> ();
			GethijosIdsRecur (lis, grupo);
			return lis;
		}

		/// <summary>
		/// Goes depth-first and adds a parent before its children. It reads only the in-memory
		/// grupos collections and issues no query.
		/// </summary>
		private void GethijosIdsRecur (List<string> lis, grupo g)
		{
			lis.Add (g.codigo);
			foreach (var item in g.grupos)
			{
				GethijosIdsRecur (lis, item);

			}
		}

	}
}
