/*
 * Wraps an Incident entity for editing, loading, saving and deleting against the ERP database.
 * Setting ProductionOrderRowId looks up that production order row and fills in the customer, the
 * product and a list of related product ids gathered from BOMs, reservations and purchases.
 * Initialize puts the placeholder "######" in the document number when an Incidents counter
 * exists, and Save swaps that placeholder for the counter's next code in the same SaveChanges.
 * Reads of single or many incidents open their own short-lived context and return untracked
 * entities, while Save and Delete work in a context the caller supplies or, for Delete by id, one
 * they create.
 */
using ERP.Core.ViewModels;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities;
using ERP.Domain.Utilities.MathExtensions;
using FluentValidation;
using FluentValidation.Results;
using Humanizer;
using MahApps.Metro.Controls.Dialogs;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Transactions;
using ERP.Database.DynaSearchs;
using System.Windows;

namespace ERP.Core.Models
{
	public class IncidentModel : BaseModel<Incident, IGenericTable<ITableField>>
	{
		/// <summary>
		/// Cached after the first read of Table, so the Tables lookup runs once per model instance.
		/// </summary>
		private IGenericTable<ITableField> _table;
		public override IGenericTable<ITableField> Table
		{
			get
			{
				if (_table == null)
				{
					using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
					{
						db.Configuration.LazyLoadingEnabled = false;
						// First throws if no Tables row has EntityName "Incident".
						_table = db.Tables.Where(x => x.EntityName == nameof(Incident)).First();
					}
				}
				return _table;
			}
		}

		/// <summary>
		/// Filled by the ProductionOrderRowId setter: the related ids for a non-zero row, an empty
		/// list for zero.
		/// </summary>
		public List<int> ProductionOrderRowProductIds { get; set; }
		public ProductionOrderRow StoredProductionOrderRow { get; set; }
		public int ProductionOrderRowId
		{
			get => Entity.ProductionOrderRowId;
			set
			{
				Entity.ProductionOrderRowId = value;
				// A zero id means no production order row, so no lookup runs. For a non-zero id,
				// First throws if the row does not exist.
				if (!((int?)Entity.ProductionOrderRowId).IsNullOrZero())
				{
					using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
					{
						// Include loads the Order here because the context is disposed before
						// Order.CustomerId would otherwise be read.
						var productionOrderRow = db.ProductionOrderRows.Where(x => x.Id == this.Entity.ProductionOrderRowId).Include(x=>x.Order).First();
						StoredProductionOrderRow = productionOrderRow;
						CustomerId = productionOrderRow.Order.CustomerId;
						ProductId = productionOrderRow.ProductId;
						// Runs in the same open context, so all of its queries share this
						// connection.
						ProductionOrderRowProductIds = GetProductionOrderRowRelatedProductIds(db, productionOrderRow);

					}
				}
				else {
					ProductionOrderRowProductIds = new List<int>();
				}
				NotifyPropertyChanged(nameof(ProductionOrderRowId));
			}
		}

		public int? CustomerId
		{
			get => Entity.CustomerId;
			set
			{
				Entity.CustomerId = value;
				NotifyPropertyChanged(nameof(CustomerId));
			}
		}

		public int ProductId
		{
			get => Entity.ProductId;
			set
			{
				Entity.ProductId = value;
				NotifyPropertyChanged(nameof(ProductId));
			}
		}

		public bool IsClosed
		{
			get => Entity.IsClosed;
			set
			{
				Entity.IsClosed = value;
				// Closing stamps the current time. Setting IsClosed to false leaves ClosingDate
				// unchanged.
				if (value) { ClosingDate = DateTime.Now; }
				NotifyPropertyChanged(nameof(IsClosed));
			}
		}
		public DateTime? ClosingDate
		{
			get => Entity.ClosingDate;
			set
			{
				Entity.ClosingDate = value;
				NotifyPropertyChanged(nameof(ClosingDate));
			}
		}
		/// <summary>
		/// Each read opens a DynaSearchs context and queries again, returning a new list.
		/// </summary>
		public List<ProductTransactionRowDynaSearchItem> IncidentProductTransactionRows
		{
			get
			{
				using (var dynaSearchsDb = new DynaSearchsDbContext(DatabaseContextManager.ConnectionStringsManager.SelectedDynaSearchsConnectionString))
				{
					// Reads the link rows already on Entity, skipping soft-deleted ones, and keeps
					// only the transaction row ids for the lookup below.
					var ids = Entity.IncidentProductTransactionRows.Where(x=>!x.IsDeleted).Select(x => x.ProductTransactionRowId).ToList();
					var incidentProductTransactionRows = dynaSearchsDb.Set<ProductTransactionRowDynaSearchItem>()
						.Where(x => ids.Contains(x.Id))
						.ToList();
					return incidentProductTransactionRows;
				}
			}
		}
		public IncidentModel() : base()
		{

		}
		public IncidentModel(int incidentId, ErpDatabaseContainer dbContext)
			: base(incidentId, dbContext)
		{

		}
		public IncidentModel(int incidentId, ErpDatabaseContainer dbContext, List<string> includes) 
			: base(incidentId, dbContext, includes)
		{
		}
		public IncidentModel(Incident entity) : base(entity)
		{
			if (Entity != null && Entity.IsNew)
			{
				using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString)) { Entity = entity; }
			}

		}

		/// <summary>
		/// Collects ids from five sources and returns them without duplicates. The sources are the
		/// components of the produced product's BOM that have a product and a routing, the
		/// reservation rows and purchase order rows of this production order row, and the materials
		/// and stereo products of those components' routings. Example: components give [5, 7] and
		/// reservations hold products 7 and 9, so only 9 is added, giving [5, 7, 9].
		/// </summary>
		public List<int> GetProductionOrderRowRelatedProductIds(ErpDatabaseContainer dbContext, ProductionOrderRow productionOrderRow)
		{
			List<int> relatedProductIds = new List<int>();
			var relatedProductIdsFromBomComponents = dbContext.BomComponents
				.Where(x => !x.IsDeleted)
				.Where(x => x.Bom.ProductId == productionOrderRow.ProductId)
				.Where(x => x.ProductId != null)
				.Where(x => x.BomRoutingId != null)
				.Select(x => x.ProductId.Value)
				.Distinct()
				.ToList();
			relatedProductIds.AddRange(relatedProductIdsFromBomComponents);

			var relatedProductIdsFromReservations = dbContext.ReservationRows
				.Where(x => x.ProductionOrderRowId == productionOrderRow.Id)
				.Where(x => !relatedProductIds.Contains(x.ProductId))
				.Where(x => !x.IsDeleted)
				.Select(x => x.ProductId)
				.Distinct()
				.ToList();
			relatedProductIds.AddRange(relatedProductIdsFromReservations);

			var relatedProductIdsFromPurchaseOrderRows = dbContext.PurchaseOrderRows
				.Where(x => x.ProductionOrderRowId == productionOrderRow.Id)
				.Where(x => !relatedProductIds.Contains(x.ProductId))
				.Where(x => !x.IsDeleted)
				.Select(x => x.ProductId)
				.Distinct()
				.ToList();
			relatedProductIds.AddRange(relatedProductIdsFromPurchaseOrderRows);

			// Applies the same component filter as the first query, then reads the materials of
			// each component's routing.
			var relatedProductIdsFromBomComponentsAndBomRoutingMateriales = dbContext.BomComponents
				.Where(x => !x.IsDeleted)
				.Where(x => x.Bom.ProductId == productionOrderRow.ProductId)
				.Where(x => x.ProductId != null)
				.Where(x => x.BomRoutingId != null)
				.SelectMany(x => x.BomRouting.BomRoutingMaterials)
				.Where(x => !x.IsDeleted)
				.Where(x => x.ProductId != null)
				.Select(x => x.ProductId)
				.Distinct()
				.ToList();
			relatedProductIds.AddRange(relatedProductIdsFromBomComponentsAndBomRoutingMateriales);

			var relatedProductIdsFromStereoProductIds = dbContext.BomComponents
				.Where(x => !x.IsDeleted)
				.Where(x => x.Bom.ProductId == productionOrderRow.ProductId)
				.Where(x => x.ProductId != null)
				.Where(x => x.BomRoutingId != null)
				.SelectMany(x => x.BomRouting.BomRoutingMaterials)
				.Where(x => !x.IsDeleted)
				.Where(x => x.StereoProductId != null)
				.Select(x => x.StereoProductId.Value)
				.Distinct()
				.ToList();
			relatedProductIds.AddRange(relatedProductIdsFromStereoProductIds);

			// Distinct is still needed because the two routing-material queries do not exclude ids
			// collected earlier.
			return relatedProductIds.Distinct().ToList();
		}

		public void SetIncidentDocumentNumber(ErpDatabaseContainer dbContext)
		{
			if (ExistIncidentCounterModel(dbContext))
			{
				int counterId;
				// Only the code is kept; the counter id returned through out is not used.
				Entity.DocumentNumber = GetIncidentCounterModel(dbContext).GetNextAvailableCodeAndId(out counterId);
			}
		}
		public bool ExistIncidentCounterModel(ErpDatabaseContainer dbContext)
		{
			if (GetIncidentCounterModel(dbContext) != null) { return true; }
			return false;
		}
		public CounterModel GetIncidentCounterModel(ErpDatabaseContainer dbContext)
		{
			// The counter is keyed by the Tables row whose Name is "Incidents"; First throws if
			// there is none.
			int tableId = dbContext.Tables.Where(x => x.Name == "Incidents").First().Id;
			CounterModel counterModel = CountersViewModel.GetCounter(tableId, dbContext);
			if (counterModel != null)
				return counterModel;
			return null;
		}
		public void Initialize(ErpDatabaseContainer dbContext)
		{
			if (ExistIncidentCounterModel(dbContext))
			{
				// Placeholder that Save recognises and replaces with the counter's next code.
				Entity.DocumentNumber = "######";
			}
			Entity.DocumentDate = DateTime.Today;
			Entity.Description = string.Empty;

		}

		#region Métodos

		#region Entity Framework

		/// <summary>
		/// Includes are navigation paths as strings. AsNoTracking returns an entity detached from
		/// the disposed context. Returns null when no incident has the id.
		/// </summary>
		public override Incident GetEntity(int id, IEnumerable<string> defaultIncludes = null)
		{
			using (ErpDatabaseContainer db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
			{
				IQueryable<Incident> query = db.Incidents;

				if (defaultIncludes != null)
				{
					foreach (string include in defaultIncludes)
					{
						query = query.Include(include);
					}
				}
				return query.Where(x => x.Id == id).AsNoTracking().FirstOrDefault<Incident>();
			}
		}
		public override IEnumerable<Incident> GetEntities(Expression<Func<Incident, bool>> predicate, IEnumerable<string> defaultIncludes)
		{
			using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
			{
				IQueryable<Incident> query = db.Incidents;

				if (defaultIncludes != null)
				{
					foreach (string include in defaultIncludes)
					{
						query = query.Include(include);
					}
				}
				// ToList runs the query before the context is disposed, so the result can be
				// enumerated afterwards.
				return query.Where(predicate).AsNoTracking().ToList().AsEnumerable<Incident>();
			}
		}
		#endregion

		#region Fluent Validation
		public override bool Validate()
		{
			if (Validator == null)
			{
				// The validator is created on first validation and reused after that.
				Validator = new IncidentValidator();
			}
			return base.Validate();
		}
		#endregion

		public override Incident Save(ErpDatabaseContainer dbContext)
		{
			// An entity the context is not tracking is added, which marks it for insert.
			if (dbContext.Entry(this.Entity).State == EntityState.Detached)
			{
				dbContext.Incidents.Add(this.Entity);
			}
			// The number is taken only while the placeholder remains, so an incident that already
			// has a number keeps it.
			if (this.Entity.DocumentNumber == "######")
			{
				SetIncidentDocumentNumber(dbContext);
			}
			int count = dbContext.SaveChanges();
			// Any positive count means success: child rows saved with it count too.
			if (count > 0)
			{
				return this.Entity;
			}
			return null;
		}

		public override bool Delete(ErpDatabaseContainer dbContext)
		{
			return Delete(this.Entity.Id, dbContext);
		}
		public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
		{
			bool contextCreated = false;
			if (dbContext == null)
			{
				dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
				contextCreated = true;
			}
			// Both child collections are loaded because their rows are removed before the incident
			// itself. First throws if the id does not exist.
			Incident item = dbContext.Incidents.Include("IncidentProductTransactionRows").Include("IncidentHiddenCosts").Where(x => x.Id == id).First();
			// ToList copies each collection so removing rows does not change the collection being
			// looped over.
			foreach (var incidentProductTransactionRow in item.IncidentProductTransactionRows.ToList())
			{
				dbContext.IncidentsProductTransactionRows.Remove(incidentProductTransactionRow);
			}
			foreach (var incidenHiddenCosts in item.IncidentHiddenCosts.ToList())
			{
				dbContext.IncidentHiddenCosts.Remove(incidenHiddenCosts);
			}
			dbContext.Incidents.Remove(item);
			int count = dbContext.SaveChanges();
			// Only a context created here is disposed; a context passed in stays open for the
			// caller.
			if (contextCreated) dbContext.Dispose();
			// Any positive count means success: loaded child rows removed or changed with it count too.
			if (count > 0)
			{
				return true;
			}
			return false;
		}
		#endregion
	}

}
