using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using Database = ERP.Database;
using Domain = ERP.Domain;

namespace ERP.Core.Models
{
	/// <summary>
	/// Classe "modello di dominio" per la gestione di un Menu dell'applicazione.
	/// </summary>
	public class MenuModel : Domain.BaseModel<Database.Menu, Database.IGenericTable<Database.ITableField>>
	{
		#region Fields

		/// <summary>
		/// Cached after the first read so the table definition is loaded from the database at most
		/// once per model instance.
		/// </summary>
		private Database.IGenericTable<Database.ITableField> _table;
		/// <summary>
		/// Built on first access from the entity name and the conditions set at that moment; later
		/// changes to MenuItemsConditions do not reach an already built list.
		/// </summary>
		private ViewModels.MenuItemsEditableListViewModel _items;

		#endregion

		#region Properties

		/// <summary>
		/// Ottiene la definizione della tabella.
		/// </summary>
		public override ERP.Database.IGenericTable<ERP.Database.ITableField> Table
		{
			get
			{
				// The check and assignment are not synchronized, so concurrent first reads may
				// each query the database.
				if (this._table is null)
				{
					using (var dbContext = new ERP.Database.ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
					{
						// Turning lazy loading off keeps navigation properties of the table
						// definition from loading one another in a loop when no include is given.
						dbContext.Configuration.LazyLoadingEnabled = false;     // Disabilita senza inclusione non comporta stack overflow
						// First throws if no table definition named Menu exists, so that row is
						// required in the database.
						this._table = dbContext.Tables.Where(x => x.EntityName == "Menu").First();
					}
				}
				return this._table;
			}
		}

		/// <summary>
		/// Ottiene un'istanza del ViewModel corrispondente alla collezione di Elementi di questo Menu.
		/// </summary>
		public ViewModels.MenuItemsEditableListViewModel Items
		{
			// Needs base.Entity.Name at first access; the list is tied to the name held at that
			// moment.
			get
			{
				if (this._items is null)
					this._items = new ERP.Core.ViewModels.MenuItemsEditableListViewModel(base.Entity.Name, null, false, this.MenuItemsConditions);
				return this._items;
			}
		}

		/// <summary>
		/// Ottiene o imposta la funziona che rappresenta le condizioni da utilizzare per determinare se un determinato MenuItem sia visualizzabile o meno.
		/// </summary>
		public System.Func<Models.MenuItemModel, bool> MenuItemsConditions;

		#endregion

		#region Constructor

		/// <summary>
		/// Inizializza una nuova istanza della classe <see cref="MenuModel"/>.
		/// </summary>
		public MenuModel() : base()
		{
		}

		/// <summary>
		/// Inizializza una nuova istanza della classe <see cref="MenuModel"/>.
		/// </summary>
		/// <param name="entity">Entità su cui basare il nuovo modello.</param>
		/// <param name="menuItemsConditions">Funziona contenente le condizioni da utilizzare per determinare se un determinato MenuItem sia visualizzabile o meno.</param>
		public MenuModel(Database.Menu entity = null, System.Func<Models.MenuItemModel, bool> menuItemsConditions = null) : base(entity ?? new Database.Menu())
		{
			// Stored as given, possibly null; the parameterless constructor leaves it null as
			// well.
			this.MenuItemsConditions = menuItemsConditions;
		}

		#endregion

		#region Methods

		/// <summary>
		/// Ottiene l'informazione corrispondente all'identificativo specificato.
		/// </summary>
		/// <param name="id">Identificativo dell'informazione da ottenere.</param>
		/// <param name="defaultIncludes">Collection di stringhe che indica le proprietà di navigazione da caricare.</param>
		/// <returns>Informazione corrispondente all'identificativo specificato, oppure null se l'identificativo non esiste.</returns>
		public override Database.Menu GetEntity(int id, IEnumerable<string> defaultIncludes = null)
		{
			// Per-call context disposed before returning; the menu comes back detached with only
			// the listed includes loaded.
			using (Database.ErpDatabaseContainer dbContext = new Database.ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
			{
				System.Linq.IQueryable<ERP.Database.Menu> dbSetQuery = dbContext.Menus;

				if (defaultIncludes != null)
					foreach (string include in defaultIncludes)
						dbSetQuery = dbSetQuery.Include(include);

				return dbSetQuery.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
			}
		}

		/// <summary>
		/// Ottiene le informazioni che soddisfano il predicato specificato.
		/// </summary>
		/// <param name="predicate">Predicato per filtrare le informazioni da ottenere.</param>
		/// <param name="defaultIncludes">Collection di stringhe che indicano le proprietà di navigazione da caricare.</param>
		/// <returns>Le informazioni che soddisfano il predicato specificato.</returns>
		public override IEnumerable<Database.Menu> GetEntities(System.Linq.Expressions.Expression<System.Func<Database.Menu, bool>> predicate, IEnumerable<string> defaultIncludes = null)
		{
			// Same pattern as GetEntity; the results must be materialized before the context
			// closes.
			using (Database.ErpDatabaseContainer dbContext = new Database.ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
			{
				System.Linq.IQueryable<ERP.Database.Menu> dbSetQuery = dbContext.Menus;

				if (defaultIncludes != null)
					foreach (string include in defaultIncludes)
						dbSetQuery = dbSetQuery.Include(include);

				// ToList forces execution inside the using block; deferring would hit a disposed
				// context.
				return dbSetQuery.Where(predicate).AsNoTracking().ToList().AsEnumerable();
			}
		}

		#endregion
	}
}
