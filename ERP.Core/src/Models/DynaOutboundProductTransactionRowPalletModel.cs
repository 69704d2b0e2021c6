/*
 * Wraps one link between an outbound product transaction row and a pallet (a
 * ProductTransactionRowPallet) and exposes data about its pallet. Most of that data is loaded
 * lazily through short-lived database contexts and cached in private fields. The logic methods
 * work in the caller's context instead: RowPalletLoad attaches the pallet to the row, setting its
 * outbound row or moving it into a deposit location, and RowPalletUnload reverses that. Split and
 * UndoSplit break a row's pallet into child pallets and take them back.
 * GetNextProductTransactionRowPalletStep rebuilds the ordered chain of rows a pallet went through;
 * HasBeenDownloaded, HasBeenTransferred and HasBeenReturned use it to classify the step that
 * follows this link. GetAvailablePallets composes the query of pallets an outbound row may still
 * pick.
 */
using ERP.Core.Components;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.ComboBoxItems;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using DatabaseContextManager = ERP.Domain.DatabaseContextManager;

namespace ERP.Core.Models
{
	public class DynaOutboundProductTransactionRowPalletModel : BaseModel<ProductTransactionRowPallet, IGenericTable<ITableField>>
	{
		#region Fields and properties

		/// <summary>
		/// Cache for the Pallet property; it is filled on the first read and never reset.
		/// </summary>
		public Pallet _pallet;
		private string _productionOrderNumber;
		private ProductTransactionRow _inboundProductTransactionRow;
		private string _holderDescription;
		private DepositLocation _depositLocation;
		private bool? _isUsedInTrips;
		private bool? _hasLaterMovements; 

		/// <summary>
		/// Only the non-deleted ghost children are listed, so IsGhostPalletFull ignores deleted
		/// ones.
		/// </summary>
		public List<Pallet> GhostChildrenPallets => Pallet.GhostChildrenPallets.Where(x => !x.IsDeleted).ToList();
		/// <summary>
		/// True when the children's quantities add up exactly to the pallet's quantity. For
		/// example, a pallet of 100 with children of 60 and 40 is full, while 60 and 30 is not.
		/// </summary>
		public bool IsGhostPalletFull => Pallet.Quantity == GhostChildrenPallets.Select(x => x.Quantity).Sum();

		/// <summary>
		/// Resolves the pallet from the entity's navigation property. When PalletId is null or
		/// zero, as for row-pallets made by Split, it walks up FatherPallet to the topmost pallet
		/// instead of returning the entity's own pallet.
		/// </summary>
		public Pallet Pallet
		{
			get
			{
				if (_pallet == null)
				{
					if (!MathExtensions.IsNullOrZero(Entity.PalletId))
					{
						_pallet = Entity.Pallet;
					}
					else
					{
						_pallet = GetFirstAncestor(Entity.Pallet);
					}
				}

				return _pallet;
			}
		}

		public string ProductionOrderNumber
		{
			get
			{
				// Pallets without a production order row get null, and nothing is cached for them.
				if (Pallet.ProductionOrderRowId.IsNullOrZero())
				{
					return null;
				}

				if (_productionOrderNumber == null)
				{
					using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
					{
						// First throws if the production order row is missing. Order is included
						// because its DocumentNumber is read after the query.
						var productionOrderRow = dbContext.ProductionOrderRows.Where(x => x.Id == Pallet.ProductionOrderRowId).Include(x => x.Order).First();
						// The row number is zero-based in storage and shown one-based with two
						// digits. For example, document 123 with RowNumber 4 gives "123.05".
						_productionOrderNumber = string.Format("{0}.{1:00}", productionOrderRow.Order.DocumentNumber, productionOrderRow.RowNumber + 1);
					}
				}

				return _productionOrderNumber;
			}
		}

		public ProductTransactionRow InboundProductTransactionRow
		{
			get
			{
				if (_inboundProductTransactionRow == null)
				{
					using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
					{
						// The row is loaded detached, with its transaction's type, customer,
						// supplier, machine and holder deposit, so HolderDescription can read them
						// after the context is disposed. First throws when the pallet has no
						// inbound row.
						_inboundProductTransactionRow =
							dbContext.Pallets.Where(x => x.Id == Pallet.Id)
										   .Select(x => x.InboundProductTransactionRow)
										   .Include("ProductTransaction.TransactionType")
										   .Include("ProductTransaction.Customer")
										   .Include("ProductTransaction.Supplier")
										   .Include("ProductTransaction.Machine")
										   .Include("ProductTransaction.HolderDeposit")
										   .AsNoTracking()
										   .First();
					}
				}

				return _inboundProductTransactionRow;
			}
		}

		public string HolderDescription
		{
			get
			{
				// The test is IsNullOrEmpty, so a row with no holder keeps its null and is
				// evaluated again on every read.
				if (string.IsNullOrEmpty(_holderDescription))
				{
					// This reads the cached field directly, so InboundProductTransactionRow must
					// have been read once before. The holder is chosen in a fixed priority:
					// customer, then supplier, then machine, then holder deposit.
					if (_inboundProductTransactionRow.ProductTransaction.CustomerId.HasValue)
					{
						_holderDescription = _inboundProductTransactionRow.ProductTransaction.Customer.Name1;
					}
					else if (_inboundProductTransactionRow.ProductTransaction.SupplierId.HasValue)
					{
						_holderDescription = _inboundProductTransactionRow.ProductTransaction.Supplier.Name1;
					}
					else if (_inboundProductTransactionRow.ProductTransaction.MachineId.HasValue)
					{
						_holderDescription = _inboundProductTransactionRow.ProductTransaction.Machine.Description;
					}
					else if (_inboundProductTransactionRow.ProductTransaction.HolderDepositId.HasValue)
					{
						_holderDescription = _inboundProductTransactionRow.ProductTransaction.HolderDeposit.Description;
					}
				}

				return _holderDescription;
			}
		}

		public DepositLocation DepositLocation
		{
			get
			{
				if (_depositLocation == null)
				{
					using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
					{
						// An unsaved pallet cannot be looked up by its id, so its in-memory
						// DepositLocationId is used. A saved pallet gets the location stored in
						// the database, which ignores unsaved edits. A FirstOrDefault result of
						// null is not cached and triggers a new query on the next read.
						if (Pallet.IsNew)
						{
							_depositLocation = dbContext.DepositLocations
													  .Where(x => x.Id == Pallet.DepositLocationId)
													  .AsNoTracking()
													  .FirstOrDefault();
						}
						else
						{
							_depositLocation = dbContext.Pallets
													  .Where(x => x.Id == Pallet.Id)
													  .Select(x => x.DepositLocation)
													  .AsNoTracking()
													  .First();
						}
					}
				}

				return _depositLocation;
			}
		}

		/// <summary>
		/// Not cached: each read opens a context and asks PalletModel by pallet id. The static
		/// GetFirstAncestor below instead walks the navigation properties that are already loaded.
		/// </summary>
		public Pallet FirstAncestor
		{
			get
			{
				using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
				{
					return PalletModel.GetFirstAncestor(Pallet.Id, dbContext);
				}
			}
		}

		public bool IsUsedInTrips
		{
			get
			{
				if (!_isUsedInTrips.HasValue)
				{
					using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
					{
						// Only non-deleted trip row-pallets count, and only when their trip is not
						// in TripModel.ClosedStatusId. The match uses Entity.PalletId, so a
						// row-pallet whose PalletId is 0 is matched against that value.
						_isUsedInTrips = dbContext.TripRowPallets.Any(x => x.PalletId == Entity.PalletId && x.TripRow.Trip.StatusId != TripModel.ClosedStatusId && !x.IsDeleted);
					}
				}

				return _isUsedInTrips.Value;
			}
			// Lets callers override the cached answer without a query and notifies bindings of the
			// change.
			set
			{
				_isUsedInTrips = value;
				NotifyPropertyChanged(nameof(IsUsedInTrips));
			}
		}

		/// <summary>
		/// Row-pallets created by Split point to new Pallet objects that have no id yet, so their
		/// PalletId stays 0 until saved.
		/// </summary>
		public bool HasJustBeenSplitted => Entity.PalletId == 0;

		public bool HasLaterMovements
		{
			get
			{
				if (!_hasLaterMovements.HasValue)
				{
					using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
					{
						// Cached after the first call; later changes in the database are not seen
						// by this instance.
						_hasLaterMovements = ProductTransactionHelpers.HasLaterMovements(dbContext, Entity);
					}
				}

				return _hasLaterMovements.Value;
			}
		}

		public bool HasLaterTransactions
		{
			get
			{
				// Each of the three properties runs its own GetNextProductTransactionRowPalletStep
				// lookup plus a query, and evaluation stops at the first true.
				return HasBeenTransferred || HasBeenReturned || HasBeenDownloaded;
			}
		}

		public bool HasBeenSplitted
		{
			get
			{
				using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
				{
					// The child-pallet query runs only after HasBeenDownloaded is true, and it
					// looks for any pallet naming this pallet as its father.
					return HasBeenDownloaded && dbContext.Pallets.Any(x => x.FatherPalletId == Entity.PalletId);
				}
			}
		}

		public bool HasBeenDownloaded
		{
			get
			{
				// Null means this link is the last known step of the pallet, so nothing can have
				// happened after it.
				var nextStep = GetNextProductTransactionRowPalletStep(Entity.Id);

				if (!nextStep.HasValue)
				{
					return false;
				}

				using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
				{
					var pallet = dbContext.Pallets.Where(x => x.Id == Entity.PalletId).AsNoTracking().First();
					// Downloaded means the next step is the row that the stored pallet names as
					// its outbound row.
					return pallet.OutboundProductTransactionRowId == nextStep;
				}
			}
		}

		public bool HasBeenTransferred
		{
			get
			{
				var nextProductTransactionRowStep = GetNextProductTransactionRowPalletStep(Entity.Id);

				if (!nextProductTransactionRowStep.HasValue)
				{
					return false;
				}

				using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
				{
					var nextProductTransactionRow = dbContext.ProductTransactionRows.Include("ProductTransaction")
														  .Include("ProductTransaction.TransactionType")
														  .Where(x => x.Id == nextProductTransactionRowStep)
														  .AsNoTracking()
														  .First();

					// Transferred means the row after this one belongs to a transaction whose type
					// has the deposit account type.
					return nextProductTransactionRow.ProductTransaction.TransactionType.AccountTypeId == DynaTransactionTypeModel.DepositAccountTypeId;
				}
			}
		}

		public bool HasBeenReturned
		{
			get
			{
				var nextProductTransactionRowStep = GetNextProductTransactionRowPalletStep(Entity.Id);

				if (!nextProductTransactionRowStep.HasValue)
				{
					return false;
				}

				using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
				{
					var hasBeenReturned = dbContext.ProductTransactionRows.Where(x => x.Id == nextProductTransactionRowStep).First().ReturnType;
					// Returned means the row after this one has ReturnType.Total; a partial return
					// does not count.
					return hasBeenReturned == ReturnType.Total;
				}
			}
		}

		public ProductTransactionRow NextProductTransactionRow
		{
			get
			{
				// This depends on the cached HasLaterMovements, so a stale cache can hide or show
				// the next row.
				if (!HasLaterMovements)
				{
					return null;
				}

				var nextProductTransactionRowId = GetNextProductTransactionRowPalletStep(Entity.Id);

				using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
				{
					// The next row is loaded detached, with its transaction type and
					// TreatmentIdComboBoxItem. It is null when the next step id is null or the row
					// is not found.
					return dbContext.ProductTransactionRows.Include("ProductTransaction.TransactionType.TreatmentIdComboBoxItem")
														 .Where(x => x.Id == nextProductTransactionRowId)
														 .AsNoTracking()
														 .FirstOrDefault();
				}
			}
		}

		#endregion Fields and properties

		#region Constructors

		public DynaOutboundProductTransactionRowPalletModel(int outboundProductTransactionRowPalletId, ErpDatabaseContainer dbContext)
			: base(outboundProductTransactionRowPalletId, dbContext)
		{
		}

		public DynaOutboundProductTransactionRowPalletModel(int outboundProductTransactionRowPalletId, ErpDatabaseContainer dbContext, List<string> includes)
			: base(outboundProductTransactionRowPalletId, dbContext, includes)
		{
		}

		public DynaOutboundProductTransactionRowPalletModel()
			: base()
		{
		}

		/// <summary>
		/// A null argument is replaced by a new empty ProductTransactionRowPallet, so Entity is
		/// never null through this constructor.
		/// </summary>
		public DynaOutboundProductTransactionRowPalletModel(ProductTransactionRowPallet entity = null)
			: base(entity ?? new ProductTransactionRowPallet())
		{
		}

		#endregion Constructors

		#region Static

		/// <summary>
		/// Each include path is applied by name before filtering. The result is detached from the
		/// disposed context, and null is returned when the id is unknown.
		/// </summary>
		public override ProductTransactionRowPallet GetEntity(int id, IEnumerable<string> defaultIncludes = null)
		{
			using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
			{
				IQueryable<ProductTransactionRowPallet> entities = dbContext.ProductTransactionRowPallets;
				if (defaultIncludes != null)
				{
					foreach (var include in defaultIncludes)
					{
						entities = entities.Include(include);
					}
				}

				return entities.Where(x => x.Id == id)
							   .AsNoTracking()
							   .FirstOrDefault();
			}
		}

		public override IEnumerable<ProductTransactionRowPallet> GetEntities(Expression<Func<ProductTransactionRowPallet, bool>> predicate, IEnumerable<string> defaultIncludes = null)
		{
			using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
			{
				IQueryable<ProductTransactionRowPallet> entities = dbContext.ProductTransactionRowPallets;
				if (defaultIncludes != null)
				{
					foreach (var include in defaultIncludes)
					{
						entities = entities.Include(include);
					}
				}

				// ToList runs the query before the context is disposed. Returning the deferred
				// query would fail once the using block ends.
				return entities.Where(predicate).AsNoTracking().ToList();
			}
		}

		/// <summary>
		/// Recursive over the loaded FatherPallet references; a pallet with no father is returned
		/// as it is.
		/// </summary>
		public static Pallet GetFirstAncestor(Pallet pallet)
		{
			if (pallet.FatherPallet == null)
			{
				return pallet;
			}
			return GetFirstAncestor(pallet.FatherPallet);
		}

		#endregion Static

		#region Logic

		/// <summary>
		/// Callers pass their own tracked context, so the pallet changes made here are saved by
		/// that context.
		/// </summary>
		public void RowPalletLoad(ErpDatabaseContainer dbContext, ProductTransactionRow productTransactionRow)
		{
			Pallet pallet = null;

			// Only the pallet id is known here, so the pallet is loaded as a tracked entity from
			// the caller's context. Otherwise the pallet already on the entity is used.
			if (!MathExtensions.IsNullOrZero(Entity.PalletId) && Entity.Pallet == null)
			{
				pallet = dbContext.Pallets.Where(x => x.Id == Entity.PalletId).First();
			}
			else
			{
				pallet = Entity.Pallet;
			}

			// A transaction whose type has the deposit account type moves the pallet into a
			// deposit instead of sending it out.
			bool palletIsDeposited = dbContext.TransactionTypes.Where(x => x.Id == productTransactionRow.ProductTransaction.TransactionTypeId).AsNoTracking().First().AccountTypeId == DynaTransactionTypeModel.DepositAccountTypeId;

			if (palletIsDeposited)
			{
				var holderDeposit = dbContext.Deposits.Where(x => x.Id == productTransactionRow.ProductTransaction.HolderDepositId).AsNoTracking().FirstOrDefault();

				// In a deposit with IsUdcHandled, the pallet gets a location: the deposit's
				// default inbound location, or else the first non-deleted location of that deposit
				// (First throws if it has none). Its outbound row is not set in this case.
				if (holderDeposit.IsUdcHandled)
				{
					if (!holderDeposit.DefaultInboundLocationId.IsNullOrZero())
					{
						pallet.DepositLocationId = (int)holderDeposit.DefaultInboundLocationId;
					}
					else
					{
						pallet.DepositLocationId = dbContext.DepositLocations.Where(x => x.DepositId == holderDeposit.Id && !x.IsDeleted).First().Id;
					}
				}
				
				// A deposit without IsUdcHandled treats the pallet like a normal outbound: it is
				// tied to this row and flagged as downloaded.
				if (!holderDeposit.IsUdcHandled)
				{
					pallet.OutboundProductTransactionRow = productTransactionRow;
					pallet.HasBeenDownloaded = true;
				}
			}
			else
			{
				pallet.OutboundProductTransactionRow = productTransactionRow;
				pallet.HasBeenDownloaded = true;
			}

			// Restores a link that was removed earlier in the same context and is now loaded
			// again. EF6 does not allow CurrentValues on a Deleted entry, so the entry goes to
			// Modified first, gets its original values back, and then becomes Unchanged, which
			// cancels both the delete and any edits.
			if (!MathExtensions.IsNullOrZero(Entity.Id) && dbContext.Entry(Entity).State == System.Data.Entity.EntityState.Deleted)
			{
				dbContext.Entry(Entity).State = System.Data.Entity.EntityState.Modified;
				dbContext.Entry(Entity).CurrentValues.SetValues(dbContext.Entry(Entity).OriginalValues);
				dbContext.Entry(Entity).State = System.Data.Entity.EntityState.Unchanged;
			}

			// The Contains check keeps a second load from adding the same link twice to the row.
			if (!productTransactionRow.ProductTransactionRowPallets.Contains(Entity))
			{
				productTransactionRow.ProductTransactionRowPallets.Add(Entity);
			}
		}

		/// <summary>
		/// The reverse of RowPalletLoad. It frees the pallet from this row, detaches the link, and
		/// returns an unattached copy of the link, or null when the context was not tracking it.
		/// </summary>
		public ProductTransactionRowPallet RowPalletUnload(ErpDatabaseContainer dbContext, ProductTransactionRow productTransactionRow)
		{
			Pallet pallet = null;

			if (!MathExtensions.IsNullOrZero(Entity.PalletId) && Entity.Pallet == null)
			{
				pallet = dbContext.Pallets.Where(x => x.Id == Entity.PalletId).First();
			}
			else
			{
				pallet = Entity.Pallet;
			}

			// These are cleared for every transaction type, including deposit ones where
			// RowPalletLoad may not have set them.
			pallet.OutboundProductTransactionRow = null;
			pallet.HasBeenDownloaded = false;

			bool palletIsDeposited = dbContext.TransactionTypes.Where(x => x.Id == productTransactionRow.ProductTransaction.TransactionTypeId)
																			  .AsNoTracking()
																			  .First()
																			  .AccountTypeId == DynaTransactionTypeModel.DepositAccountTypeId;

			if (palletIsDeposited)
			{
				// This uses the transaction's DepositId, whereas RowPalletLoad used
				// HolderDepositId, so the pallet is relocated inside the deposit it is unloaded
				// into.
				var holderDeposit = dbContext.Deposits.Where(x => x.Id == productTransactionRow.ProductTransaction.DepositId).AsNoTracking().FirstOrDefault();

				if (CustomizedCode.IsZaldaren())
				{
					// The last non-deleted location the pallet had in this deposit, found by the
					// newest DateTime; 0 when it has none.
					var wasInLocation = dbContext.PalletLocations.Where(x => x.PalletId == pallet.Id && x.DepositLocation.DepositId == holderDeposit.Id && !x.IsDeleted)
																 .OrderByDescending(x => x.DateTime)
																 .Select(x => x.DepositLocationId)
																 .FirstOrDefault();

					// Si la descarga es en almacén global, tenemos que cargar la última ubicación
					// del pallet en ese almacén o la ubicación de acopio si no tiene registro de haber estado en ninguna
					if (!MathExtensions.IsNullOrZero(wasInLocation))
					{
						pallet.DepositLocationId = wasInLocation;
					}
					else if (!holderDeposit.DefaultInboundLocationId.IsNullOrZero())
					{
						pallet.DepositLocationId = (int)holderDeposit.DefaultInboundLocationId;
					}
					else
					{
						pallet.DepositLocationId = dbContext.DepositLocations.Where(x => x.DepositId == holderDeposit.Id && !x.IsDeleted).First().Id;
					}
				}
				else
				{
					// Outside the CustomizedCode branch the pallet's history is ignored: the
					// default inbound location is used, or else the first non-deleted location of
					// the deposit.
					if (!holderDeposit.DefaultInboundLocationId.IsNullOrZero())
					{
						pallet.DepositLocationId = (int)holderDeposit.DefaultInboundLocationId;
					}
					else
					{
						pallet.DepositLocationId = dbContext.DepositLocations.Where(x => x.DepositId == holderDeposit.Id && !x.IsDeleted).First().Id;
					}
				}
			}

			productTransactionRow.ProductTransactionRowPallets.Remove(Entity);

			// Only an entry the context tracks is marked for deletion. A detached, never-saved
			// link is simply dropped from the row.
			if (dbContext.Entry(Entity).State != System.Data.Entity.EntityState.Detached)
			{
				// The pallet reference is read before Remove, so the returned copy keeps it
				// whatever Remove does to the entity's references.
				Pallet pallet2 = Entity.Pallet;
				dbContext.ProductTransactionRowPallets.Remove(Entity);

				// PalletId is copied only when it is set. A split child without an id is carried
				// by its Pallet reference alone.
				if (!MathExtensions.IsNullOrZero(Entity.PalletId))
				{
					return new ProductTransactionRowPallet()
					{
						PalletId = Entity.PalletId,
						Pallet = pallet2,
						Quantity = Entity.Quantity
					};
				}
				else
				{
					return new ProductTransactionRowPallet()
					{
						Pallet = pallet2,
						Quantity = Entity.Quantity
					};
				}
			}

			return null;
		}
		#endregion Logic

		/// <summary>
		/// Returns the id of the row that follows the given row-pallet's own row in its pallet's
		/// history, or null when there is none or the id is null or zero. For example, with inbound
		/// row 10, links on rows 10, 15 and 22, and outbound row 30, the history is [10, 15, 22,
		/// 30]. The link on row 15 yields 22, and the link on row 22 yields 30.
		/// </summary>
		public static int? GetNextProductTransactionRowPalletStep(int productTransactionRowPalletId)
		{
			if (MathExtensions.IsNullOrZero(productTransactionRowPalletId))
			{
				return null;
			}

			using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
			{
				var productTransactionRowPallet = dbContext.ProductTransactionRowPallets.Include("Pallet")
					.Where(x => x.Id == productTransactionRowPalletId && !x.IsDeleted)
					.AsNoTracking()
					.FirstOrDefault();

				// History is ordered by link id, and deleted links are left out.
				var palletProductTransactionRowIds = dbContext.ProductTransactionRowPallets
					.Where(x => !x.IsDeleted && x.PalletId == productTransactionRowPallet.PalletId)
					.OrderBy(x => x.Id)
					.AsNoTracking()
					.Select(x => x.ProductTransactionRowId)
					.ToList();

				// The inbound row is put first and the outbound row last, unless they already
				// appear among the links, so that each appears once.
				if (!productTransactionRowPallet.Pallet.InboundProductTransactionRowId.IsNullOrZero() && !palletProductTransactionRowIds.Any(x => x == productTransactionRowPallet.Pallet.InboundProductTransactionRowId.Value))
				{
					palletProductTransactionRowIds.Insert(0, productTransactionRowPallet.Pallet.InboundProductTransactionRowId.Value);
				}
				if (!productTransactionRowPallet.Pallet.OutboundProductTransactionRowId.IsNullOrZero() && !palletProductTransactionRowIds.Any(x => x == productTransactionRowPallet.Pallet.OutboundProductTransactionRowId.Value))
				{
					palletProductTransactionRowIds.Add(productTransactionRowPallet.Pallet.OutboundProductTransactionRowId.Value);
				}

				// IndexOf returns the first occurrence. The row-pallet's own row is in the list,
				// because its non-deleted link was fetched by the query above.
				var sngIndex = palletProductTransactionRowIds.IndexOf(productTransactionRowPallet.ProductTransactionRowId);

				// Elimino todas las sng anteriores a la que estamos viendo
				palletProductTransactionRowIds.RemoveRange(0, sngIndex + 1);

				// An empty remainder means this row-pallet is the pallet's latest step.
				return palletProductTransactionRowIds.Any() ? palletProductTransactionRowIds.First() : (int?)null;
			}
		}

		/// <summary>
		/// Returns a deferred query bound to the caller's context. Each filter below narrows it
		/// further, and it is ordered by Sscc at the end.
		/// </summary>
		public static IQueryable<Pallet> GetAvailablePallets(
			DynaOutboundProductTransactionRowModel model,
			ErpDatabaseContainer dbContext,
			int? salesOrderRowId = null)
		{
			var isAccountTypeIdDeposit = model.OutboundProductTransactionModel.TransactionTypeModel.IsAccountTypeIdDeposit;

			// Base rules: same product, not downloaded, not deleted, not yet sent out, received by
			// a row that is not suspended, located in this transaction's deposit, and received on
			// or before this document date. Pallets with any non-deleted link in a transaction
			// dated later are also left out.
			IQueryable<Pallet> availablePallets = dbContext.Pallets.Where(x => x.ProductId == model.Entity.ProductId
                                                                               && !x.HasBeenDownloaded
                                                                               && !x.IsDeleted
                                                                               && x.OutboundProductTransactionRowId == null
                                                                               && x.InboundProductTransactionRowId != null
                                                                               && !x.InboundProductTransactionRow.IsSuspended
                                                                               && x.DepositLocation.DepositId == model.Entity.ProductTransaction.DepositId
                                                                               && x.InboundProductTransactionRow.ProductTransaction.DocumentDate <= model.Entity.ProductTransaction.DocumentDate

                                                                               // Cuando es un producto con cq necesario y es una salida por albarán/pedido, el que es de tipo 'Pendiente comprobar' es en ese caso cuando si se tiene que poder seleccionar.
                                                                               // Para las de tipo depósito, lo que hay que controlar es si están o no inmovilizadas
                                                                               && (!x.Product.ProductGroup.IsCQNeeded || ((x.Product.ProductGroup.IsCQNeeded && (isAccountTypeIdDeposit || (!isAccountTypeIdDeposit && x.CQControlId != PalletModel.ToCheckCQControlId)))))
                                                                               && !x.ProductTransactionRowPallets.Any(
                                                                                   xx => !xx.IsDeleted
                                                                                         && xx.ProductTransactionRow.ProductTransaction.DocumentDate > model.Entity.ProductTransaction.DocumentDate));

			// A row tied to a production order row narrows the list to that row's pallets. This
			// happens only when the product is the one that production row makes, or is a
			// semifinished material. Any other product is not narrowed.
			if (!model.Entity.ProductionOrderRowId.IsNullOrZero())
			{
				if (model.Entity.ProductId == model.ProductionOrderRow.ProductId)
				{
					availablePallets = availablePallets.Where(x => x.ProductionOrderRowId == model.Entity.ProductionOrderRowId);
				}
				else if (ProductGroupProductTypes.IsSemifinishedMaterial(model.Product.ProductGroup.Material.ProductTypeId))
				{
					availablePallets = availablePallets.Where(x => x.ProductionOrderRowId == model.Entity.ProductionOrderRowId);
				}
			}

			if (!model.Entity.DeliveryId.IsNullOrZero()
				&& model.OutboundProductTransactionModel.TransactionTypeModel.IsReferenceIdSalesOrder)
			{
				// For a locked sales order, production and sales orders are paired by the same id
				// and row number. So only pallets made for that exact sales order row qualify.
				if (!model.Delivery.SalesOrderRowId.IsNullOrZero()
					&& model.Delivery.SalesOrderRow.Order.IsLocked)
				{
					availablePallets = availablePallets.Where(x => x.ProductionOrderRowId != null
					                                               && x.ProductionOrderRow.ProductionOrderId == model.Delivery.SalesOrderRow.SalesOrderId
					                                               && x.ProductionOrderRow.RowNumber == model.Delivery.SalesOrderRow.RowNumber);
				}
				else
				{
					// El NULL es para el caso de las octavillas, que no hay numero de orden de fabricación registrado todavía pero no está bloqueado el pedido
					availablePallets = availablePallets.Where(x => x.ProductionOrderRowId == null || (x.ProductionOrderRowId != null && !x.ProductionOrderRow.Order.IsLocked));
				}
			}

			// Same rule as the delivery case, for a sales order row passed in directly. First
			// throws if the id is unknown.
			if (!salesOrderRowId.IsNullOrZero())
			{
				var salesOrderRow = dbContext.SalesOrderRows.Where(x => x.Id == salesOrderRowId)
															.Include(x => x.Order)
															.AsNoTracking()
															.First();

				if (salesOrderRow.Order.IsLocked)
				{
					availablePallets = availablePallets.Where(x => x.ProductionOrderRowId != null && x.ProductionOrderRow.ProductionOrderId == salesOrderRow.SalesOrderId && x.ProductionOrderRow.RowNumber == salesOrderRow.RowNumber);
				}
				else
				{
					// El NULL es para el caso de las octavillas, que no hay numero de orden de fabricación registrado todavía pero no está bloqueado el pedido
					availablePallets = availablePallets.Where(x => x.ProductionOrderRowId == null || (x.ProductionOrderRowId != null && !x.ProductionOrderRow.Order.IsLocked));
				}
			}

			if (!model.Entity.PurchaseOrderRowId.IsNullOrZero())
			{
				// The && operators bind tighter than ||, giving three alternatives. The purchase
				// order row matches on the pallet's own inbound row, its father's, or its
				// grandfather's; deeper ancestors are not checked.
				availablePallets = availablePallets.Where(x => (x.InboundProductTransactionRow.PurchaseOrderRowId != null
																&& x.InboundProductTransactionRow.PurchaseOrderRowId == model.Entity.PurchaseOrderRowId)
																|| x.FatherPalletId != null
																&& x.FatherPallet.InboundProductTransactionRow.PurchaseOrderRowId != null
																&& x.FatherPallet.InboundProductTransactionRow.PurchaseOrderRowId == model.Entity.PurchaseOrderRowId
																|| x.FatherPallet.FatherPalletId != null
																&& x.FatherPallet.FatherPallet.InboundProductTransactionRow.PurchaseOrderRowId != null
																&& x.FatherPallet.FatherPallet.InboundProductTransactionRow.PurchaseOrderRowId == model.Entity.PurchaseOrderRowId);
			}

			// Pallets already linked to any non-deleted row of this outbound transaction are left
			// out. Only links saved in the database are seen. The id list is materialized and sent
			// as a list filter.
			var palletIds = dbContext.ProductTransactionRowPallets.Where(x => x.ProductTransactionRow.ProductTransactionId == model.OutboundProductTransactionModel.Entity.Id && !x.IsDeleted).Select(x => x.PalletId).ToList();

			availablePallets = availablePallets.Where(x => !palletIds.Contains(x.Id));

			// Como no se puede discriminar, muestro también los pallets que ya están asociados a varios pedidos cuando todo es NULL
			if (model.Entity.ProductionOrderRowId.IsNullOrZero()
				&& model.Entity.DeliveryId.IsNullOrZero()
				&& salesOrderRowId.IsNullOrZero())
			{
				availablePallets = availablePallets.Where(x => x.ProductionOrderRowId == null || (x.ProductionOrderRowId != null && !x.ProductionOrderRow.Order.IsLocked));
			}

			availablePallets = availablePallets.OrderBy(x => x.Sscc);
			return availablePallets;

		}

		public static List<ProductTransactionRowPallet> Split(
			ProductTransactionRowPallet previousProductTransactionRowPallet,
			ProductTransactionRow previousProductTransactionRow,
			List<decimal> quantities,
			ErpDatabaseContainer dbContext)
		{
			// Each quantity becomes a new child pallet of the split one (a copy of it without SSCC
			// or barcode, as the pallet split screen builds them) on a new row-pallet of the row;
			// the split row-pallet leaves the row, and UndoSplit takes the children back.
			Pallet fatherPallet = previousProductTransactionRowPallet.Pallet;
			// With an empty quantities list, no child is made, yet the split link still leaves the
			// row and an empty list is returned. Quantities are not checked against the father's
			// quantity.
			var splittedProductTransactionRowPallets = new List<ProductTransactionRowPallet>();
			foreach (decimal quantity in quantities)
			{
				var pallet = new Pallet
				{
					FatherPallet = fatherPallet,
					Sscc = "",
					Barcode = "",
					ExternalReference = fatherPallet.ExternalReference,
					DepositLocationId = fatherPallet.DepositLocationId,
					ProductId = fatherPallet.ProductId,
					ProductionOrderRowId = fatherPallet.ProductionOrderRowId,
					CertificationId = fatherPallet.CertificationId,
					DeclarationId = fatherPallet.DeclarationId,
					ExpirationDate = fatherPallet.ExpirationDate,
					Quantity = quantity
				};
				// Children are attached to the father's collection and the row's collection, so a
				// context tracking them saves the new pallets and links as one graph.
				fatherPallet.ChildrenPallets.Add(pallet);

				var productTransactionRowPallet = new ProductTransactionRowPallet
				{
					Pallet = pallet,
					Quantity = quantity,
					ProductTransactionRow = previousProductTransactionRow
				};
				previousProductTransactionRow.ProductTransactionRowPallets.Add(productTransactionRowPallet);
				splittedProductTransactionRowPallets.Add(productTransactionRowPallet);
			}

			previousProductTransactionRow.ProductTransactionRowPallets.Remove(previousProductTransactionRowPallet);
			// Only a tracked link is deleted in the context; a detached one is simply dropped.
			if (dbContext.Entry(previousProductTransactionRowPallet).State != System.Data.Entity.EntityState.Detached)
			{
				dbContext.ProductTransactionRowPallets.Remove(previousProductTransactionRowPallet);
			}

			return splittedProductTransactionRowPallets;
		}

		/// <summary>
		/// Returns every descendant pallet that was removed, each branch's deepest pallets before
		/// their parent, and leaves the father free to leave on a row again.
		/// </summary>
		public static List<Pallet> UndoSplit(
			Pallet fatherPallet,
			ProductTransactionRow productTransactionRow,
			ErpDatabaseContainer dbContext,
			Action<Pallet> uncheckCollectionItem = null)
		{
			var totalUndoneSplitPallets = new List<Pallet>();

			// The children are copied with ToList because the loop removes them from
			// ChildrenPallets, and changing a collection while enumerating it throws.
			foreach (Pallet childPallet in fatherPallet.ChildrenPallets.Where(x => !x.IsDeleted).ToList())
			{
				// The row's link for this child is found by reference to the Pallet object, which
				// also matches children that have no id yet.
				ProductTransactionRowPallet productTransactionRowPallet = productTransactionRow.ProductTransactionRowPallets.FirstOrDefault(x => x.Pallet == childPallet);
				if (productTransactionRowPallet != null)
				{
					// When a callback is given, it replaces RowPalletUnload, so that child's
					// outbound row, flag and location are left as they are.
					if (uncheckCollectionItem != null)
					{
						uncheckCollectionItem(childPallet);
					}
					else
					{
						using (var oParPallet = new DynaOutboundProductTransactionRowPalletModel(productTransactionRowPallet))
						{
							oParPallet.RowPalletUnload(dbContext, productTransactionRow);
						}
					}
					// RowPalletUnload already removed the link from the row; calling Remove again
					// on a missing item just returns false.
					productTransactionRow.ProductTransactionRowPallets.Remove(productTransactionRowPallet);
				}

				// Grandchildren are undone before the child is removed, so links for pallets at
				// any depth leave the row.
				totalUndoneSplitPallets.AddRange(UndoSplit(childPallet, productTransactionRow, dbContext, uncheckCollectionItem));
				totalUndoneSplitPallets.Add(childPallet);

				fatherPallet.ChildrenPallets.Remove(childPallet);
				if (dbContext.Entry(childPallet).State != System.Data.Entity.EntityState.Detached)
				{
					dbContext.Pallets.Remove(childPallet);
				}
			}

			// The father is reset to not sent out, whatever row it had been attached to.
			fatherPallet.OutboundProductTransactionRow = null;
			fatherPallet.HasBeenDownloaded = false;

			return totalUndoneSplitPallets;
		}
	}
}
