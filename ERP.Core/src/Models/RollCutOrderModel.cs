using ERP.Core.Helpers;
using ERP.Core.Properties;
using ERP.Core.ViewModels;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;
using FluentValidation;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Net.Mail;
using Attachment = System.Net.Mail.Attachment;

namespace ERP.Core.Models
{
	/// <summary>
	/// The model for roll cut orders.
	/// </summary>
	public class RollCutOrderModel : BaseModel<Order, IGenericTable<ITableField>>
	{
		#region Properties & Attributes

		private int? _counterId;

		/// <summary>
		/// Gets or sets the order counter identifier.
		/// </summary>
		public int? CounterId
		{
			get { return _counterId; }
			set
			{
				_counterId = value;
				NotifyPropertyChanged("CounterId");
			}
		}

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="RollCutOrderModel"/> class.
		/// </summary>
		public RollCutOrderModel() : base()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RollCutOrderModel"/> class.
		/// </summary>
		/// <param name="orderId">The order Id.</param>
		/// <param name="dbContext">The database context.</param>
		public RollCutOrderModel(int orderId, ErpDatabaseContainer dbContext) : base(orderId, dbContext)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RollCutOrderModel"/> class.
		/// </summary>
		/// <param name="orderId">The order id.</param>
		/// <param name="dbContext">The database context.</param>
		/// <param name="includes">The included tables list.</param>
		public RollCutOrderModel(int orderId, ErpDatabaseContainer dbContext, List<string> includes) : base(orderId, dbContext, includes)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RollCutOrderModel"/> class.
		/// </summary>
		/// <param name="entity">The database entity.</param>
		public RollCutOrderModel(Order entity) : base(entity)
		{
		}
		#endregion

		#region Methods

		/// <summary>
		/// Initializes the model's entity.
		/// </summary>
		public void Initialize()
		{
			// New roll cut orders default to today, the current session user (0 without a
			// session), the roll cut type, and the locked state.
			Entity.Date = DateTime.Today;
			Entity.UserId = SessionHandler.CurrentSession?.UserId ?? 0;
			Entity.TypeId = OrderModel.RollCutOrderId;
			Entity.IsLocked = true;
		}

		/// <summary>
		/// Gets entity.
		/// </summary>
		/// <param name="id">The identifier.</param>
		/// <param name="defaultIncludes">The default includes.</param>
		/// <returns>Order.</returns>
		public override Order GetEntity(int id, IEnumerable<string> defaultIncludes = null)
		{
			using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
			{
				IQueryable<Order> dbOrder = dbContext.Orders;

				if (defaultIncludes != null)
				{
					foreach (string include in defaultIncludes)
					{
						dbOrder = dbOrder.Include(include);
					}
				}

				// AsNoTracking detaches the result, and the context is disposed before returning,
				// so lazy navigation properties will not load. Any navigation that is needed must
				// be passed as an include.
				var dbEntity = dbOrder.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();

				return dbEntity;
			}
		}

		/// <summary>
		/// Gets entity by a predicate.
		/// </summary>
		/// <param name="predicate">The predicate.</param>
		/// <param name="defaultIncludes">The default includes.</param>
		/// <returns>Order.</returns>
		public override IEnumerable<Order> GetEntities(System.Linq.Expressions.Expression<Func<Order, bool>> predicate, IEnumerable<string> defaultIncludes = null)
		{
			using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
			{
				IQueryable<Order> dbOrder = dbContext.Orders;

				if (defaultIncludes != null)
				{
					foreach (string include in defaultIncludes)
					{
						dbOrder = dbOrder.Include(include);
					}
				}

				// ToList materialises the query before the context is disposed. Deferred
				// enumeration would fail after the using block.
				var dbEntity = dbOrder.Where(predicate).AsNoTracking().ToList().AsEnumerable();

				return dbEntity;
			}
		}

		/// <summary>
		/// Saves the current entity within the specified database context.
		/// </summary>
		/// <param name="dbContext">The database context.</param>
		/// <returns>Order.</returns>
		public override Order Save(ErpDatabaseContainer dbContext)
		{
			// A model built from a loaded or new entity arrives detached. A new entity is attached
			// as an addition and a loaded one as a modification. An entity that is already
			// tracked keeps its state.
			if (dbContext.Entry(Entity).State == System.Data.Entity.EntityState.Detached)
			{
				if (Entity.Id == 0)
					dbContext.Orders.Add(Entity);
				else
					dbContext.Entry(Entity).State = System.Data.Entity.EntityState.Modified;
			}

			// A document number is only assigned once, on the first save. An explicit counter
			// takes precedence over the default counter for this table.
			if (string.IsNullOrEmpty(Entity.DocumentNumber))
			{
				if (!CounterId.IsNullOrZero())
				{
					using (var counter = new CounterModel(CounterId.Value, dbContext))
					{
						Entity.DocumentNumber = counter.GetNextAvailableCode();
					}
				}
				else
				{
					Entity.DocumentNumber = CountersViewModel.GetCounter(Table.Id, dbContext).GetNextAvailableCode();
				}
			}

			// Ids of rows that already existed are captured before SaveChanges, because the save
			// assigns ids to new rows and the sync needs to tell pre-existing rows from added
			// ones.
			List<int> productionOrderRowsIds = Entity.ProductionOrderRows.Where(x => !x.IsNew).Select(x => x.Id).ToList();
			List<int> salesOrderRowsIds = Entity.SalesOrderRows.Where(x => !x.IsNew).Select(x => x.Id).ToList();

			var saved = dbContext.SaveChanges();

			// Success is reported when at least one row was written, including saves that also
			// write child rows.
			if (saved > 0)
			{
				OrderInterfacesHelper.SyncOrder(Entity, productionOrderRowsIds, salesOrderRowsIds);
				return Entity;
			}

			return null;
		}

		/// <summary>
		/// Deletes the current entity.
		/// </summary>
		/// <param name="dbContext">The database context.</param>
		/// <returns>True if the deletion is successful, False otherwise.</returns>
		public override bool Delete(ErpDatabaseContainer dbContext)
		{
			return Delete(Entity.Id, dbContext);
		}

		/// <summary>
		/// Deletes an entity with the specified identifier.
		/// </summary>
		/// <param name="id">The identifier.</param>
		/// <param name="dbContext">The database context.</param>
		/// <returns>True if the deletion is successful, False otherwise.</returns>
		public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
		{
			var closeConnection = false;

			if (dbContext == null)
			{
				dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
				closeConnection = true;
			}

			// This throws if no order has the given id. First is used rather than FirstOrDefault.
			var entity = dbContext.Orders.Where(x => x.Id == id).Include("ProductionOrderRows").First();

			// The rows iterated here come from the freshly loaded entity for the given id.
			foreach (var productionOrderRow in entity.ProductionOrderRows.Where(x => !x.IsDeleted).ToList().Select(x => new RollCutProductionOrderRowModel(x)))
				productionOrderRow.Delete(dbContext);

			// This is a soft delete: the order row stays in the database and is only flagged.
			entity.IsDeleted = true;

			int saved = dbContext.SaveChanges();

			// The context is only disposed when this method created it. A context passed in by the
			// caller stays open.
			if (closeConnection)
				dbContext.Dispose();

			// As with Save, any count other than one is reported as failure.
			if (saved == 1)
				return true;

			return false;
		}

		/// <summary>
		/// Validates the current entity.
		/// </summary>
		/// <returns>False if the entity is valid or True otherwise.</returns>
		public override bool Validate()
		{
			// Prepare validators.
			if (Validator == null)
				Validator = new RollCutOrderValidator();
			if (WarningValidator == null)
				WarningValidator = new RollCutOrderWarningValidator();

			return base.Validate();
		}

		/// <summary>
		/// Builds an email model.
		/// </summary>
		/// <param name="attachmentPath">The attachment path.</param>
		/// <param name="type">The email type.</param>
		/// <param name="deliveryIds">The delivery ids.</param>
		/// <returns>EmailModel.</returns>
		public EmailModel BuildEmail(string attachmentPath, string type, List<int> deliveryIds = null)
		{
			// ConfirmationPrintDateTime must already be set, or Value throws. The type selects
			// both the subject and body resource keys.
			var emailSubject = string.Format(App.Resources.GetByKey("Orders.OrderAdd.Email." + type + ".Subject"), Entity.ConfirmationNumber,
				Entity.ConfirmationPrintDateTime.Value.ToLongDateString());

			var configuredEmailBody = AppSettings.GetValue($"MailSettings.{type}:Body");

			// A body configured in the app settings overrides the resource text. Only a null or
			// empty setting falls back to the resource.
			var emailBody = string.IsNullOrEmpty(configuredEmailBody) ? App.Resources.GetByKey("Orders.OrderAdd.Email." + type + ".Body"): configuredEmailBody;
			var emailAttachments = new List<Attachment> { new Attachment(attachmentPath) };

			EmailModel emailBuild = new EmailModel(RecipientType.Customer, Entity.CustomerId, AddressBookModel.CustomerOrderConfirmationTypeId, new Email(emailSubject, emailBody, emailAttachments), deliveryIds, null, type, "Order", Entity.Id);

			return emailBuild;
		}

		/// <summary>
		/// Parses the inherited notes.
		/// </summary>
		/// <param name="noteUsageLinkingRules">The note usage/entity linking rules.</param>
		/// <param name="dbContext">The dB context.</param>
		/// <returns>The inherited notes.</returns>
		public override List<Note> ParseInheritedNotes(List<NoteUsageLinkingRule> noteUsageLinkingRules, ErpDatabaseContainer dbContext)
		{
			var parsedNotes = new List<Note>();

			// Without a customer no notes are collected, and an empty list is returned.
			if (!((int?)Entity.CustomerId).IsNullOrZero())
			{
				// Only rules whose usage targets the Customer entity apply. The notes are matched
				// by the customer id and exclude deleted ones.
				List<int> noteUsageIds = noteUsageLinkingRules.Where(x => x.NoteUsage.EntityName == "Customer").Select(x => x.NoteUsageId).ToList();
				parsedNotes = parsedNotes.Concat(dbContext.Notes.Where(x => noteUsageIds.Contains(x.UsageId) && !x.IsDeleted && x.TableRecordId == Entity.CustomerId).ToList()).ToList();
			}

			return parsedNotes;
		}

		#endregion
	}
}
