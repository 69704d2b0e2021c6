/*
 * Wraps an AddressBookDetail entity so it can be loaded, saved and validated through short-lived
 * ErpDatabaseContainer contexts opened on the selected connection string. Static properties read,
 * from application settings, the combo box item ids that classify customer address types, supplier
 * address types and document types. Two instance properties resolve the entity's DocumentTypeId
 * and AddressTypeId to their ComboBoxItem rows. Reads return untracked entities, while Save works
 * on a context the caller supplies, so it can share that context's unit of work. Validate installs
 * an AddressBookDetailValidator the first time it runs.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;

namespace ERP.Core.Models
{
	public class AddressBookDetailModel : BaseModel<AddressBookDetail, IGenericTable<ITableField>>
	{
		/// <summary>
		/// Metadata row for this entity, loaded by Table once per model instance and reused after
		/// that.
		/// </summary>
		private IGenericTable<ITableField> _table;

		/// <summary>
		/// Initializations AddressBookDetailModel class.
		/// </summary>
		public AddressBookDetailModel()
			: base()
		{
		}

		/// <summary>
		/// Initializations AddressBookDetailModel class.
		/// </summary>
		/// <param name="entity">The AddressBookDetail AddressBookDetail entity</param>
		public AddressBookDetailModel(AddressBookDetail entity = null)
			: base(entity ?? new AddressBookDetail())
		{
		}

		/// <summary>
		/// Each type id property calls AppSettings.GetValue on every access and caches nothing.
		/// Customer address types, supplier address types and document types come from three
		/// separate setting groups.
		/// </summary>
		public static int CustomerQuoteTypeId
		{
			get { return AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.AddressBookDetailCustomerAddressTypes:Quote"); }
		}

		public static int CustomerAdministrationTypeId
		{
			get { return AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.AddressBookDetailCustomerAddressTypes:Administration"); }
		}

		public static int CustomerOrderConfirmationTypeId
		{
			get { return AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.AddressBookDetailCustomerAddressTypes:OrderConfirmation"); }
		}

		public static int CustomerDespachAdviceTypeId
		{
			get { return AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.AddressBookDetailCustomerAddressTypes:DespatchAdvice"); }
		}

		public static int CustomerDespachAdviceValueTypeId
		{
			get { return AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.AddressBookDetailCustomerAddressTypes:DespatchAdviceValue"); }
		}

		public static int CustomerOtherTypeId
		{
			get { return AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.AddressBookDetailCustomerAddressTypes:Other"); }
		}

		public static int CustomerPalletRemindTypeId
		{
			get { return AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.AddressBookDetailCustomerAddressTypes:PalletRemind"); }
		}

		public static int SupplierPurchaseOrderTypeId
		{
			get { return AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.AddressBookDetailSupplierAddressTypes:PurchaseOrder"); }
		}

		public static int SupplierOtherTypeId
		{
			get { return AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.AddressBookDetailSupplierAddressTypes:Other"); }
		}

		public static int SupplierPalletRemindTypeId
		{
			get { return AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.AddressBookDetailSupplierAddressTypes:PalletRemind"); }
		}

		public static int SupplierWebordTypeId
		{
			get { return AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.AddressBookDetailSupplierAddressTypes:Webord"); }
		}

		public static int TelephoneTypeId
		{
			get { return AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.AddressBookDetailDocumentTypes:Telephone"); }
		}

		public static int FaxTypeId
		{
			get { return AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.AddressBookDetailDocumentTypes:Fax"); }
		}

		public static int EmailTypeId
		{
			get { return AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.AddressBookDetailDocumentTypes:Email"); }
		}

		/// <inheritdoc />
		public override IGenericTable<ITableField> Table
		{
			get
			{
				// The query runs only while the field is null, so a model does the lookup once and
				// then returns the stored row.
				if (_table == null)
				{
					using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
					{
						// Lazy loading is turned off because the context is disposed at the end of
						// this block. Otherwise a navigation property on the cached row could try
						// to load through the disposed context later.
						dbContext.Configuration.LazyLoadingEnabled = false;
						// First throws InvalidOperationException when no table row has the
						// EntityName "AddressBookDetail", so that metadata row must exist.
						_table = dbContext.Tables.Where(x => x.EntityName.Equals("AddressBookDetail")).First();
					}
				}

				return _table;
			}
		}

		public ComboBoxItem DocumentTypeIdComboBoxItem
		{
			get
			{
				// Nothing is cached here: every read opens a new context and queries again. The
				// result is null when no combo box item has the entity's DocumentTypeId, and
				// AsNoTracking leaves a found item detached.
				using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
				{
					return dbContext.ComboBoxItems.Where(x => x.Id == this.Entity.DocumentTypeId).AsNoTracking().FirstOrDefault();
				}
			}
		}

		public ComboBoxItem AddressTypeIdComboBoxItem
		{
			get
			{
				// Same lookup as DocumentTypeIdComboBoxItem but keyed by AddressTypeId, and it is
				// also repeated on each read.
				using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
				{
					return dbContext.ComboBoxItems.Where(x => x.Id == this.Entity.AddressTypeId).AsNoTracking().FirstOrDefault();
				}
			}
		}

		/// <inheritdoc />
		public override AddressBookDetail GetEntity(int id, IEnumerable<string> defaultIncludes = null)
		{
			using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
			{
				var query = dbContext.AddressBookDetails as IQueryable<AddressBookDetail>;

				// Each name in defaultIncludes is passed to Include as a navigation path, so those
				// related rows load eagerly. A null list loads the entity alone.
				if (defaultIncludes != null)
				{
					foreach (var item in defaultIncludes)
					{
						query = query.Include(item);
					}
				}

				// Returns null when no row has this id. AsNoTracking means the result is not
				// attached to any context.
				return query.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
			}
		}

		/// <inheritdoc />
		public override IEnumerable<AddressBookDetail> GetEntities(Expression<Func<AddressBookDetail, bool>> predicate, IEnumerable<string> defaultIncludes = null)
		{
			using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
			{
				var query = dbContext.AddressBookDetails as IQueryable<AddressBookDetail>;

				if (defaultIncludes != null)
				{
					foreach (var item in defaultIncludes)
					{
						query = query.Include(item);
					}
				}

				// ToList runs the query before the context is disposed at the end of the using
				// block. A deferred query returned from here would fail when enumerated.
				return query.Where(predicate).AsNoTracking().ToList();
			}
		}

		/// <inheritdoc />
		public override AddressBookDetail Save(ErpDatabaseContainer dbContext)
		{
			// An entity the context does not track is added and will be inserted. An entity this
			// context already tracks keeps its current state, so its changes are written as they
			// stand.
			if (dbContext.Entry(this.Entity).State == EntityState.Detached)
			{
				dbContext.AddressBookDetails.Add(Entity);
			}

			var rows = dbContext.SaveChanges();
			// SaveChanges returns the number of entries written, and only a count of exactly one
			// yields the entity. A count of zero, or a count above one such as when related
			// entities added with it are saved too, makes Save return null.
			if (rows == 1)
			{
				return this.Entity;
			}

			return null;
		}

		/// <inheritdoc />
		public override bool Validate()
		{
			// The validator is created on first use and kept, so later calls reuse the same
			// instance before base.Validate runs it.
			if (this.Validator == null)
			{
				this.Validator = new AddressBookDetailValidator();
			}

			return base.Validate();
		}
	}
}
