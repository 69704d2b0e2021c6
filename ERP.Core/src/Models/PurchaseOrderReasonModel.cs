using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using ERP.Database;
using ERP.Domain;
using FluentValidation;

namespace ERP.Core.Models
{
	/// <summary>
	/// Model for a purchase order reason; deleting one also removes its links to transaction types.
	/// </summary>
	public class PurchaseOrderReasonModel : BaseModel<PurchaseOrderReason, IGenericTable<ITableField>>
	{
		private IGenericTable<ITableField> _table;
		public override IGenericTable<ITableField> Table
		{
			get
			{
				// Cached per instance; throws if no "PurchaseOrderReason" table row exists.
				if (_table == null)
				{
					using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
					{
						dbContext.Configuration.LazyLoadingEnabled = false;
						_table = dbContext.Tables.Where(x => x.EntityName == "PurchaseOrderReason").First();
					}
				}
				return _table;
			}
		}

		public TableModel TableModel => new TableModel(Table as Table);

		public PurchaseOrderReasonModel() { }
		public PurchaseOrderReasonModel(int purchaseOrderReasonId, ErpDatabaseContainer dbContext) : base(purchaseOrderReasonId, dbContext) { }
		/// <summary>
		/// A null entity becomes an empty PurchaseOrderReason, so Entity is never null here.
		/// </summary>
		public PurchaseOrderReasonModel(PurchaseOrderReason entity = null) : base(entity ?? new PurchaseOrderReason()) { }

		#region Methods

		/// <summary>
		/// Obtiene una PurchaseOrderReasonModel de la base de datos
		/// </summary>
		/// <param name="id">identificador de la PurchaseOrderReasonModel en base de datos</param>
		/// <returns>objeto consultado de la base de datos</returns>
		public override PurchaseOrderReason GetEntity(int id, IEnumerable<string> defaultIncludes = null)
		{
			using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
			{
				IQueryable<PurchaseOrderReason> entity = dbContext.PurchaseOrderReasons;
				if (defaultIncludes != null)
					foreach (var i in defaultIncludes)
						entity = entity.Include(i);

				return entity.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
			}
		}

		/// <summary>
		/// Obtiene lista de PurchaseOrderReasonsModel de la base de datos de acuerdo a un predicado
		/// </summary>
		/// <param name="predicate">Predicado a evaluar</param>
		/// <returns>Lista de elementos consultados en base de datos</returns>
		public override IEnumerable<PurchaseOrderReason> GetEntities(System.Linq.Expressions.Expression<Func<PurchaseOrderReason, bool>> predicate, IEnumerable<string> defaultIncludes = null)
		{
			using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
			{
				IQueryable<PurchaseOrderReason> entity = dbContext.PurchaseOrderReasons;
				if (defaultIncludes != null)
					foreach (var i in defaultIncludes)
						entity = entity.Include(i);

				// Materialized with ToList so the results outlive the disposed context.
				return entity.Where(predicate).AsNoTracking().ToList().AsEnumerable();
			}
		}

		/// <summary>
		/// Guarda el modelo actual en la base de datos
		/// </summary>
		/// <param name="dbContext">Conexión ya establecida con la base da datos</param>
		public override PurchaseOrderReason Save(ErpDatabaseContainer dbContext)
		{
			// Detached means new and is inserted; a tracked entity is updated.
			if (dbContext.Entry(Entity).State == System.Data.Entity.EntityState.Detached)
				dbContext.PurchaseOrderReasons.Add(Entity);
			var result = dbContext.SaveChanges();
			// Any positive count means success: child rows saved with it count too.
			return result > 0 ? Entity : null;
		}

		/// <summary>
		/// Elimina un registro de la base de datos
		/// </summary>
		/// <param name="dbContext">Conexión ya establecida con la base da datos</param>
		/// <returns>True si se eliminó correctamente el registro, false en caso contrario</returns>
		public override bool Delete(ErpDatabaseContainer dbContext)
		{
			return Delete(Entity.Id, dbContext);
		}

		/// <summary>
		/// Elimina un registro de la base de datos
		/// </summary>
		/// <param name="dbContext">Conexión ya establecida con la base da datos</param>
		/// <returns>True si se eliminó correctamente el registro, false en caso contrario</returns>
		public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
		{
			// Disposes the context afterwards only if it was created here.
			var newContext = false;
			if (dbContext == null)
			{
				dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
				newContext = true;
			}
			// The link rows are loaded eagerly so they can be removed before their parent; First
			// throws for an unknown id.
			var entity = dbContext.PurchaseOrderReasons.Include("PurchaseOrderReasonTransactionTypes").Where(x => x.Id == id).First();
			// ToList copies the collection because removing links changes it during the loop.
			foreach(var i in entity.PurchaseOrderReasonTransactionTypes.ToList())
			{
				dbContext.PurchaseOrderReasonsTransactionTypes.Remove(i);
			}
			dbContext.PurchaseOrderReasons.Remove(entity);
			var result = dbContext.SaveChanges();
			if (newContext)
				dbContext.Dispose();
			// Any positive count means success: loaded child rows removed or changed with it count too.
			if (result > 0)
				return true;
			else
				return false;
		}

		#endregion

		#region Validation
		/// <summary>
		/// Valida la información de propiedades de un modelo con las reglas de negocio definidas en la capa de modelos
		/// </summary>
		/// <returns>True si el modelo es valido, false en caso contrario</returns>
		public override bool Validate()
		{
			if (Validator == null)
				Validator = new PurchaseOrderReasonValidator();

			return base.Validate();
		}

		#endregion
	}

	/// <summary>
	/// Code and description are both required; code is at most 20 characters, description at most
	/// 50.
	/// </summary>
	public class PurchaseOrderReasonValidator: AbstractValidator<BaseModel<PurchaseOrderReason, IGenericTable<ITableField>>>
	{
		public PurchaseOrderReasonValidator()
		{
			RuleFor(purchaseOrderReason => purchaseOrderReason.Entity.Code).MaximumLength(20).NotEmpty()
				.WithName(App.Resources.GetByKey("Entities.Default.Properties.Code.Label"));
			RuleFor(purchaseOrderReason => purchaseOrderReason.Entity.Description).MaximumLength(50).NotEmpty()
				.WithName(App.Resources.GetByKey("Entities.Default.Properties.Description.Label"));
		}
	}
}
