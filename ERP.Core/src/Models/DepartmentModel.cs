using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using FluentValidation;
using Database = ERP.Database;
using Domain = ERP.Domain;

namespace ERP.Core.Models
{
	/// <summary>
	/// Classe "modello di dominio" per la gestione di una unità operativa.
	/// </summary>
	public class DepartmentModel : Domain.BaseModel<Database.Department, Database.IGenericTable<Database.ITableField>>
	{
		#region Fields

		/// <summary>
		/// Cached table definition, loaded once per model instance.
		/// </summary>
		private Database.IGenericTable<Database.ITableField> _table;

		#endregion

		#region Properties

		/// <summary>
		/// Ottiene la definizione della tabella.
		/// </summary>
		public override ERP.Database.IGenericTable<ERP.Database.ITableField> Table
		{
			// Not thread-safe; concurrent first reads may each query the database.
			get
			{
				if (this._table == null)
				{
					using (var dbContext = new ERP.Database.ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
					{
						// Lazy loading is disabled so the table definition's navigation properties
						// do not load recursively without includes.
						dbContext.Configuration.LazyLoadingEnabled = false;     // Disabilita senza inclusione non comporta stack overflow
						// First throws when no table definition named Department exists.
						this._table = dbContext.Tables.Where(x => x.EntityName == "Department").First();
					}
				}
				return this._table;
			}
		}

		/// <summary>
		/// Ottiene il modello corrispondente alla tabella del database.
		/// </summary>
		public TableModel TableModel
		{
			// A new TableModel wraps the cached table on every read; the as cast yields null if
			// the definition is not a Database.Table.
			get => new TableModel(this.Table as Database.Table);
		}

		#endregion

		#region Constructors

		/// <summary>
		/// Inizializza una nuova istanza della classe <see cref="DepartmentModel"/>.
		/// </summary>
		public DepartmentModel() : base()
		{ }

		/// <summary>
		/// Inietta le informazioni relative all'informazione a cui punta l'identifiativo specificato.
		/// </summary>
		/// <param name="departmentId">Identificativo dell'informazione da utilizzare per iniettare il modello.</param>
		/// <param name="dbContext">DbContext di utilizzare per iniettare il modello.</param>
		public DepartmentModel(int departmentId, Database.ErpDatabaseContainer dbContext) : base(departmentId, dbContext) { }

		/// <summary>
		/// Inietta le informazioni relative all'informazione a cui punta l'identifiativo specificato inizializzando le proprietà di navigazione indicate.
		/// </summary>
		/// <param name="departmentId">Identificativo dell'informazione da utilizzare per iniettare il modello.</param>
		/// <param name="dbContext">DbContext di utilizzare per iniettare il modello.</param>
		/// <param name="includes">Proprietà di navigazione da inizializzare.</param>
		public DepartmentModel(int departmentId, Database.ErpDatabaseContainer dbContext, List<string> includes) : base(departmentId, dbContext, includes) { }

		/// <summary>
		/// Inizializza una nuova istanza della classe <see cref="DepartmentModel"/>.
		/// </summary>
		/// <param name="entity">Entità su cui basare il nuovo modello.</param>
		public DepartmentModel(Database.Department entity = null) : base(entity ?? new Database.Department())
		{
		}

		#endregion

		#region Methods

		/// <summary>
		/// Salva su database le informazioni del modello di dominio corrente.
		/// </summary>
		/// <param name="dbContext">Contesto del database da utilizzare per l'operazione di salvataggio.</param>
		/// <returns>Informazione salvata.</returns>
		public override Database.Department Save(Database.ErpDatabaseContainer dbContext)
		{
			#region Add or Edit

			// A detached entity is new to this context and is added; an entity already attached is
			// saved with whatever changes the context tracks.
			if (dbContext.Entry(base.Entity).State == System.Data.Entity.EntityState.Detached)
				dbContext.Departments.Add(base.Entity);

			#endregion

			// SaveChanges returns the number of affected rows, including related entities saved
			// with it.
			int output = dbContext.SaveChanges();

			// Exactly one row counts as success; zero, or more rows from related changes, returns
			// null even though the changes were written.
			if (output == 1)
				return base.Entity;

			return null;
		}

		/// <summary>
		/// Cancella l'informazione corrente da database.
		/// </summary>
		/// <param name="dbContext">Contesto del database da utilizzare per l'operazione di cancellazione.</param>
		/// <returns><strong>True</strong> se la cancellazione ha avuto successo; Altrimenti <strong>False</strong>.</returns>
		public override bool Delete(Database.ErpDatabaseContainer dbContext)
		{
			// Deletes by id and does not use the passed entity instance itself.
			return this.Delete(base.Entity.Id, dbContext);
		}

		/// <summary>
		/// Cancella l'informazione corrispondente all'identificativo specificato da database.
		/// </summary>
		/// <param name="id">Identificativo dell'informazione da cancellare.</param>
		/// <param name="dbContext">Contesto del database da utilizzare per l'operazione di cancellazione.</param>
		/// <returns><strong>True</strong> se la cancellazione ha avuto successo; Altrimenti <strong>False</strong>.</returns>
		public override bool Delete(int id, Database.ErpDatabaseContainer dbContext = null)
		{
			// Tracks ownership so only a context created here is disposed; a caller's context
			// stays open.
			bool disposeDbContext = false;

			if (dbContext == null)
			{
				dbContext = new ERP.Database.ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
				disposeDbContext = true;
			}

			// First throws when the id does not exist, so a missing department raises instead of
			// returning false.
			Database.Department entityToDelete = dbContext.Departments.Where(x => x.Id == id).First();
			dbContext.Departments.Remove(entityToDelete);

			// If this throws, a context created here is not disposed, since there is no
			// try/finally.
			int result = dbContext.SaveChanges();

			if (disposeDbContext)
				dbContext.Dispose();

			// Success requires exactly one affected row; cascades counted in the total make this
			// return false.
			if (result == 1)
				return true;

			return false;
		}

		/// <summary>
		/// Ottiene l'informazione corrispondente all'identificativo specificato.
		/// </summary>
		/// <param name="id">Identificativo dell'informazione da ottenere.</param>
		/// <param name="defaultIncludes">Collection di stringhe che indica le proprietà di navigazione da caricare.</param>
		/// <returns>Informazione corrispondente all'identificativo specificato, oppure null se l'identificativo non esiste.</returns>
		public override Database.Department GetEntity(int id, IEnumerable<string> defaultIncludes = null)
		{
			// Per-call context disposed before returning; the department is detached.
			using (Database.ErpDatabaseContainer dbContext = new Database.ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
			{
				System.Linq.IQueryable<ERP.Database.Department> dbSetQuery = dbContext.Departments;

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
		public override IEnumerable<Database.Department> GetEntities(System.Linq.Expressions.Expression<System.Func<Database.Department, bool>> predicate, IEnumerable<string> defaultIncludes = null)
		{
			// Same pattern as GetEntity; results are materialized inside the using block.
			using (Database.ErpDatabaseContainer dbContext = new Database.ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
			{
				System.Linq.IQueryable<ERP.Database.Department> dbSetQuery = dbContext.Departments;

				if (defaultIncludes != null)
					foreach (string include in defaultIncludes)
						dbSetQuery = dbSetQuery.Include(include);

				// ToList runs the query before disposal.
				return dbSetQuery.Where(predicate).AsNoTracking().ToList().AsEnumerable();
			}
		}

		/// <summary>
		/// Valida le informazioni inserite dall'utente.
		/// </summary>
		/// <returns><strong>True</strong> se la validazione ha avuto successo; Altrimenti <strong>False</strong>.</returns>
		public override bool Validate()
		{
			// A validator already set on the model is kept; the default one is created only when
			// none is assigned.
			if (base.Validator == null)
				base.Validator = new DepartmentValidator();

			return base.Validate();
		}

		#endregion
	}

	/// <summary>
	/// Rappresenta le regole di validazione per il modello di dominio <see cref="DepartmentModel"/>.
	/// </summary>
	public class DepartmentValidator : FluentValidation.AbstractValidator<ERP.Domain.BaseModel<Database.Department, Database.IGenericTable<Database.ITableField>>>
	{
		/// <summary>
		/// Inizializza una nuova istanza della classe <see cref="DepartmentValidator"/>.
		/// </summary>
		public DepartmentValidator()
		{
			// Code must be non-empty and at most 5 characters; the display name comes from
			// resources.
			RuleFor(departmentModel => departmentModel.Entity.Code)
				.NotEmpty().WithName(App.Resources.GetByKey("Entities.Default.Properties.Code.Label"))
				.MaximumLength(5);

			// Description must be non-empty and at most 40 characters.
			RuleFor(departmentModel => departmentModel.Entity.Description)
				.NotEmpty().WithName(App.Resources.GetByKey("Entities.Default.Properties.Description.Label"))
				.MaximumLength(40);
		}
	}
}
