using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using Database = ERP.Database;
using Domain = ERP.Domain;

namespace ERP.Core.Models
{
	/// <summary>
	/// Classe "modello di dominio" per la gestione delle informazioni di un Routing.
	/// </summary>
	public class ProductionOrderRowRoutingModel : Domain.BaseModel<Database.ProductionOrderRowRouting, Database.IGenericTable<Database.ITableField>>
	{
		#region Properties

		/// <summary>
		/// Ottiene l'identificativo dell'elemento di gestione "In produzione".
		/// </summary>
		public static int ProducedId => ERP.Domain.Components.AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductionOrderRowRoutingsModes:Produced");

		/// <summary>
		/// Ottiene l'identificativo dell'elemento di gestione "Non gestita".
		/// </summary>
		public static int NotManagedId => ERP.Domain.Components.AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductionOrderRowRoutingsModes:NotManaged");

		/// <summary>
		/// Ottiene l'identificativo dell'elemento di gestione "Imballo acquistato".
		/// </summary>
		public static int PurchaseCartonId => ERP.Domain.Components.AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductionOrderRowRoutingsModes:PurchaseCarton");

		/// <summary>
		/// Ottiene l'identificativo dell'elemento di gestione "Prodotto finito acquistato".
		/// </summary>
		public static int PurchaseFinishedGoodId => ERP.Domain.Components.AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductionOrderRowRoutingsModes:PurchaseFinishedGood");

		/// <summary>
		/// Ottiene l'identificativo dell'elemento di gestione "Fornitura cliente".
		/// </summary>
		public static int CustomerSuppliedId => ERP.Domain.Components.AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductionOrderRowRoutingsModes:CustomerSupplied");

		/// <summary>
		/// Ottiene l'identificativo dell'elemento di gestione "Fornitura a terzista".
		/// </summary>
		public static int SubcontractorSuppliedId => ERP.Domain.Components.AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductionOrderRowRoutingsModes:SubcontractorSupplied");

		/// <summary>
		/// Ottiene l'identificativo dell'elemento di gestione "Da magazzino".
		/// </summary>
		public static int StockId => ERP.Domain.Components.AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductionOrderRowRoutingsModes:Stock");

		#endregion

		#region Constructors

		/// <summary>
		/// Inizializza una nuova istanza della classe <see cref="ProductionOrderRowRoutingModel"/>.
		/// </summary>
		public ProductionOrderRowRoutingModel() : base()
		{
		}

		/// <summary>
		/// Inizializza una nuova istanza della classe <see cref="ProductionOrderRowRoutingModel"/>.
		/// </summary>
		/// <param name="entity">Entità su cui basare il nuovo modello.</param>

		public ProductionOrderRowRoutingModel(Database.ProductionOrderRowRouting entity = null) : base(entity ?? new Database.ProductionOrderRowRouting())
		{
		}

		#endregion

		#region Methods

		/// <summary>
		/// Ottiene l'informazione corrispondente all'identificativo specificato.
		/// </summary>
		/// <param name="id">Identificativo dell'informazione da ottenere.</param>
		/// <param name="defaultIncludes">Collection di stringhe che indica le proprietà di navigazione da caricare.</param>
		/// <returns>Informazione corrispondente all'identificativo specificato, oppure null se l'identificativo non esiste.</returns>
		public override Database.ProductionOrderRowRouting GetEntity(int id, IEnumerable<string> defaultIncludes = null)
		{
			// Each call opens its own context on the selected connection string and disposes it
			// before returning, so the result is detached and any navigation property not listed
			// in defaultIncludes stays unloaded.
			using (Database.ErpDatabaseContainer dbContext = new Database.ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
			{
				// Typed as IQueryable so Include can be chained onto the set; each Include returns
				// a new query that must be reassigned.
				System.Linq.IQueryable<ERP.Database.ProductionOrderRowRouting> dbSetQuery = dbContext.ProductionOrderRowRoutings;

				// A null list loads only the routing row itself; include paths are passed as
				// strings, so a wrong path fails only when the query runs.
				if (defaultIncludes != null)
					foreach (string include in defaultIncludes)
						dbSetQuery = dbSetQuery.Include(include);

				// AsNoTracking keeps the context from tracking the row, which would be useless
				// after disposal; a missing id yields null rather than an exception.
				return dbSetQuery.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
			}
		}


		/// <summary>
		/// Ottiene le informazioni che soddisfano il predicato specificato.
		/// </summary>
		/// <param name="predicate">Predicato per filtrare le informazioni da ottenere.</param>
		/// <param name="defaultIncludes">Collection di stringhe che indicano le proprietà di navigazione da caricare.</param>
		/// <returns>Le informazioni che soddisfano il predicato specificato.</returns>
		public override IEnumerable<Database.ProductionOrderRowRouting> GetEntities(System.Linq.Expressions.Expression<Func<Database.ProductionOrderRowRouting, bool>> predicate, IEnumerable<string> defaultIncludes = null)
		{
			// Same per-call context as GetEntity, so the returned rows are detached from any
			// context the caller holds.
			using (Database.ErpDatabaseContainer dbContext = new Database.ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
			{
				System.Linq.IQueryable<ERP.Database.ProductionOrderRowRouting> dbSetQuery = dbContext.ProductionOrderRowRoutings;

				// Include paths apply to every row returned by the predicate.
				if (defaultIncludes != null)
					foreach (string include in defaultIncludes)
						dbSetQuery = dbSetQuery.Include(include);

				// ToList runs the query while the context is still open; returning the query
				// itself would fail once the using block disposes the context.
				return dbSetQuery.Where(predicate).AsNoTracking().ToList().AsEnumerable();
			}
		}

		#endregion
	}
}
