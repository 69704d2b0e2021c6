/*
 * Wraps a TransactionType entity for the view layer: it reads transaction types from the ERP
 * database, saves and deletes them, and keeps a side-menu entry named after each type's
 * Description in step with the type. Reads open a short-lived context from the selected connection
 * string and return untracked entities. Save adds the entity when it is detached, writes it, and
 * then calls ManageMenuItem on the same context to create the menu entry under the Inbound,
 * Outbound or Transformation parent chosen by TreatmentId. Delete removes the type and its menu
 * entry in one SaveChanges, and the display flags are derived from ReferenceId only in the entity
 * constructor.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;
using FluentValidation;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;

namespace ERP.Core.Models
{
    public class TransactionTypeModel : BaseModel<TransactionType, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Cached after the first read of Table, so each model instance queries the Tables set only
        /// once and keeps returning that same object afterwards.
        /// </summary>
        private IGenericTable<ITableField> _table;
        public override IGenericTable<ITableField> Table
        {
            get
            {
                if (_table == null)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // The table is used after its context is disposed, so lazy loading is
                        // switched off and no navigation property tries to load through the
                        // disposed context.
                        dbContext.Configuration.LazyLoadingEnabled = false;

                        // First throws when no Tables row has EntityName "TransactionType"; the
                        // cache stays null and the next read retries.
                        _table = dbContext.Tables.Where(x => x.EntityName == "TransactionType").First();
                    }
                }

                return _table;
            }
        }
        /// <summary>
        /// Builds a new TableModel on every read; the as-cast passes null when Table is not a Table
        /// instance.
        /// </summary>
        public TableModel TableModel => new TableModel(Table as Table);
        private bool _isChecked;
        public bool IsChecked
        {
            get
            {
                return _isChecked;
            }
            set
            {
                _isChecked = value;
                NotifyPropertyChanged("IsChecked");
            }
        }
        private MenuItem _menuItem;
        public MenuItem MenuItem
        {
            get
            {
                return _menuItem;
            }
            set
            {
                _menuItem = value;
                NotifyPropertyChanged("MenuItem");
            }
        }
				/// <summary>
				/// Each account-type check reads its configured id on every evaluation and compares
				/// it with AccountTypeId; none raise change notifications, so they must be re-read
				/// after AccountTypeId changes.
				/// </summary>
				public bool IsCustomerRelated => Entity.AccountTypeId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeAccountTypes:Customer");
				public bool IsSupplierRelated => Entity.AccountTypeId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeAccountTypes:Supplier");
        public bool IsMachineRelated => Entity.AccountTypeId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeAccountTypes:Machine");
        public bool IsDepositRelated => Entity.AccountTypeId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeAccountTypes:Deposit");

        /// <summary>
        /// Derived value: true when ReferenceId differs from the configured NotReferred id and
        /// IsNullOrZero reports false for it; the cast to int? is what lets that extension apply.
        /// </summary>
        public bool IsReferenced => ReferenceId != AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeReferences:NotReferred") && !((int?)ReferenceId).IsNullOrZero();

        public int ReferenceId
        {
            get
            {
                return Entity.ReferenceId;
            }
            // IsReferenced is computed from ReferenceId, so both names are notified; the
            // visibility and enablement flags are not recalculated here.
            set
            {
                Entity.ReferenceId = value;
                NotifyPropertyChanged("ReferenceId");
                NotifyPropertyChanged("IsReferenced");
            }
        }

        /// <summary>
        /// These four flags have no column in the entity; they hold UI state that only the entity
        /// constructor or a caller sets.
        /// </summary>
        private bool _isPurchaseOrderEnabled;
        public bool IsPurchaseOrderEnabled
        {
            get
            {
                return _isPurchaseOrderEnabled;
            }
            set
            {
                _isPurchaseOrderEnabled = value;
                NotifyPropertyChanged("IsPurchaseOrderEnabled");
            }
        }

        private bool _isDeliveryEnabled;
        public bool IsDeliveryEnabled
        {
            get
            {
                return _isDeliveryEnabled;
            }
            set
            {
                _isDeliveryEnabled = value;
                NotifyPropertyChanged("IsDeliveryEnabled");
            }
        }

        private bool _orderElementVisibility;
        public bool OrderElementVisibility
        {
            get
            {
                return _orderElementVisibility;
            }
            set
            {
                _orderElementVisibility = value;
                NotifyPropertyChanged("OrderElementVisibility");
            }
        }

        private bool _orderSectionVisibility;
        public bool OrderSectionVisibility
        {
            get
            {
                return _orderSectionVisibility;
            }
            set
            {
                _orderSectionVisibility = value;
                NotifyPropertyChanged("OrderSectionVisibility");
            }
        }

        /// <summary>
        /// The ReferenceId branching lives only in the entity constructor, so models built through
        /// this one or the id-based constructors start with all four flags false.
        /// </summary>
        public TransactionTypeModel() : base()
        {
        }
        public TransactionTypeModel(int transactionTypeId, ErpDatabaseContainer dbContext) : base(transactionTypeId, dbContext) { }
        public TransactionTypeModel(int transactionTypeId, ErpDatabaseContainer dbContext, List<string> includes) : base(transactionTypeId, dbContext, includes) { }

        /// <summary>
        /// A null argument is replaced by a new TransactionType. NotReferred shows only the order
        /// section, PurchaseOrder also enables purchase orders, and SalesOrder enables delivery and
        /// shows the order element. Any other ReferenceId leaves all four flags false, and each
        /// assignment raises its notification.
        /// </summary>
        public TransactionTypeModel(TransactionType entity = null) : base(entity ?? new TransactionType())
        {
            if (Entity.ReferenceId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeReferences:NotReferred"))
            {
                OrderSectionVisibility = true;
                IsPurchaseOrderEnabled = false;
                IsDeliveryEnabled = false;
                OrderElementVisibility = false;
            }
            else if (Entity.ReferenceId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeReferences:PurchaseOrder"))
            {
                OrderSectionVisibility = true;
                IsPurchaseOrderEnabled = true;
                IsDeliveryEnabled = false;
                OrderElementVisibility = false;
            }
            else if (Entity.ReferenceId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeReferences:SalesOrder"))
            {
                OrderSectionVisibility = true;
                IsPurchaseOrderEnabled = false;
                IsDeliveryEnabled = true;
                OrderElementVisibility = true;
            }
        }

        /// <summary>
        /// Ignores the model's own entity and opens its own context, so the result is detached;
        /// each include is a navigation path string, and null comes back when no row has the id.
        /// </summary>
        public override TransactionType GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<TransactionType> includable = dbContext.TransactionTypes;
                if (defaultIncludes != null)
                {
                    foreach (string include in defaultIncludes)
                    {
                        includable = includable.Include(include);
                    }
                }
                // AsNoTracking means later edits to the returned entity are not seen by any
                // context until it is attached or added.
                return includable.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }
        /// <summary>
        /// The predicate is translated by Entity Framework, so it must use only expressions the
        /// provider can turn into SQL.
        /// </summary>
        public override IEnumerable<TransactionType> GetEntities(Expression<Func<TransactionType, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (ERP.Database.ErpDatabaseContainer dbContext = new ERP.Database.ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<TransactionType> includable = dbContext.TransactionTypes;
                if (defaultIncludes != null)
                {
                    foreach (string include in defaultIncludes)
                    {
                        includable = includable.Include(include);
                    }
                }
                // ToList runs the query while the context is still open; only the requested
                // includes are loaded, because lazy loading cannot run once the context is
                // disposed.
                return includable
                    .Where(predicate)
                    .AsNoTracking()
                    .ToList()
                    .AsEnumerable();
            }
        }

        /// <summary>
        /// An entity the given context does not track is marked Added and inserted; a tracked one
        /// is written with whatever changes the context has recorded.
        /// </summary>
        public override TransactionType Save(ErpDatabaseContainer dbContext)
        {
            if (dbContext.Entry(Entity).State == System.Data.Entity.EntityState.Detached)
            {
                dbContext.TransactionTypes.Add(Entity);
            }

            var changes = dbContext.SaveChanges();
            // The menu entry is managed when the save wrote anything; related rows written with
            // the type count too.
            if (changes > 0)
            {
                // The type is already committed here, so if ManageMenuItem throws the type stays
                // saved without its menu entry.
                ManageMenuItem(dbContext, Entity);
                return this.Entity;
            }
            else
            {
                // Null tells the caller that SaveChanges wrote no rows.
                return null;
            }
        }
        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            return Delete(Entity.Id, dbContext);
        }
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            // A context is created only when the caller passes none, and needsDispose makes sure
            // only that self-created context is disposed.
            bool needsDispose = false;
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                needsDispose = true;
            }

            // Loading both rule collections makes the context track those rows when the type is
            // removed; First throws when the id does not exist, before anything is written.
            var transactionType = dbContext.TransactionTypes.Include("TransactionTypeChildrenRules").Include("TransactionTypePalletRules").Where(x => x.Id == id).First();
            dbContext.TransactionTypes.Remove(transactionType);

            // The menu entry is found by the type's Description under one of the three
            // product-transaction parents, skipping deleted entries; First throws if none matches,
            // and nothing has been saved at that point.
            var menuItem = dbContext.MenuItems.Where(x => x.Name == transactionType.Description && x.MainMenuItemId != null && !x.IsDeleted && (x.MainMenuItem.Name == "InboundProductTransactions" || x.MainMenuItem.Name == "OutboundProductTransactions" || x.MainMenuItem.Name == "TransformationProductTransactions")).First();
            dbContext.MenuItems.Remove(menuItem);

            // Type and menu entry are removed in a single SaveChanges, so either both deletions
            // are written or neither is.
            int changes = dbContext.SaveChanges();
            if (needsDispose)
            {
                dbContext.Dispose();
            }

            if (changes > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public override bool Validate()
        {
            // A TransactionTypeValidator is created on the first call and reused for later calls.
            if (Validator == null) Validator = new TransactionTypeValidator();
            return base.Validate();
        }

        /// <summary>
        /// TreatmentId chooses the parent menu and the view to open: Inbound and Outbound get their
        /// own, and any other value falls through to Transformation. Each First throws if the
        /// parent or the SubLeft menu is missing or deleted.
        /// </summary>
        public static void ManageMenuItem(ErpDatabaseContainer dbContext, TransactionType transactionType)
        {
            string userControl = string.Empty;
            int mainMenuItemId = 0;
            if (transactionType.TreatmentId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeTreatments:Inbound"))
            {
                userControl = "ERP.Core.UserControls.DynaProductTransactions.DynaInboundProductTransactions.InboundProductTransactionsView.InboundProductTransactionsViewList";
                mainMenuItemId = dbContext.MenuItems.Where(x => x.Name == "InboundProductTransactions" && !x.IsDeleted).First().Id;
            }
            else if (transactionType.TreatmentId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeTreatments:Outbound"))
            {
                userControl = "ERP.Core.UserControls.DynaProductTransactions.DynaOutboundProductTransactions.OutboundProductTransactionsViewList";
                mainMenuItemId = dbContext.MenuItems.Where(x => x.Name == "OutboundProductTransactions" && !x.IsDeleted).First().Id;
            }
            else
            {
                userControl = "ERP.Core.UserControls.DynaProductTransactions.DynaTransformationProductTransactions.TransformationProductTransactionsView.TransformationProductTransactionsViewList";
                mainMenuItemId = dbContext.MenuItems.Where(x => x.Name == "TransformationProductTransactions" && !x.IsDeleted).First().Id;
            }

            // Matching is by Description under that parent, so an existing entry leaves the call
            // doing nothing, and a changed Description adds a second entry while the old one
            // stays.
            var menuItem = dbContext.MenuItems.Where(x => x.MainMenuItemId == mainMenuItemId && x.Name == transactionType.Description && !x.IsDeleted).FirstOrDefault();
            if (menuItem == null)
            {
                // SortIndex places the new entry after its siblings: with no undeleted siblings
                // DefaultIfEmpty gives 0, so the index is 1; with siblings at 1, 2 and 5 it is 6.
                var menuItemToAdd = new MenuItem
                {
                    Name = transactionType.Description,
                    MainMenuItemId = mainMenuItemId,
                    MenuId = dbContext.Menus.Where(x => x.Name == "SubLeft" && !x.IsDeleted).First().Id,
                    Options = "<Style><Icon></Icon><IconVisibility>Hidden</IconVisibility><Image></Image><ImageVisibility>Collapsed</ImageVisibility></Style>",
                    UserControlFullName = userControl,
                    SortIndex = dbContext.MenuItems.Where(x => x.MainMenuItemId == mainMenuItemId && !x.IsDeleted).Select(x => x.SortIndex).DefaultIfEmpty().Max() + 1
                };
                dbContext.MenuItems.Add(menuItemToAdd);
                // This is a second SaveChanges, separate from the one that wrote the transaction
                // type.
                dbContext.SaveChanges();
            }
        }

        /// <summary>
        /// Works on the shared App.DatabaseContext rather than a passed context, and names the
        /// entry after the Model argument's Description, not this instance's.
        /// </summary>
        public void AddMenuItem(string MainMenuName, MenuItem menuItem, TransactionTypeModel Model)
        {
            menuItem.Name = Model.Entity.Description;
            menuItem.MenuId = 3;
            menuItem.MainMenuItemId = App.DatabaseContext.MenuItems.Where(x => x.Name.Equals(MainMenuName)).First().Id;
            menuItem.Options = "<Style><Icon></Icon><IconVisibility>Hidden</IconVisibility><Image></Image><ImageVisibility>Collapsed</ImageVisibility></Style>";
            IEnumerable<MenuItem> all = App.DatabaseContext.MenuItems.Where(x => x.MainMenuItemId == menuItem.MainMenuItemId);
            // When the parent has no children SortIndex keeps whatever value menuItem already had;
            // otherwise it is one more than that of the last child as enumerated.
            if (all.Count() > 0)
                menuItem.SortIndex = all.AsEnumerable().Last().SortIndex + 1;
            menuItem.Options = "<Style><Icon></Icon><IconVisibility>Hidden</IconVisibility><Image></Image><ImageVisibility>Collapsed</ImageVisibility></Style>";
            // The view name is built from the parent name: "Inbound" yields
            // "ERP.Core.UserControls.ProductTransactions.InboundEditableList".
            menuItem.UserControlFullName = "ERP.Core.UserControls.ProductTransactions." + MainMenuName + "EditableList";
            App.DatabaseContext.MenuItems.Add(menuItem);
            // Saving here gives menuItem its database key, which the link row below needs as
            // MenuItemId.
            App.DatabaseContext.SaveChanges();
            var linked = new MenuItemTableApplicationFunctionality()
            {
                MenuItemId = menuItem.Id,
                TableApplicationFunctionalityId = App.DatabaseContext.TablesApplicationFunctionalities.Where(x => x.ApplicationFunctionality.Name == "EditableList" && x.Table.Name == "ProductTransactions").First().Id
            };
            // The link is only added to the shared context; it is written by the next SaveChanges
            // on App.DatabaseContext.
            App.DatabaseContext.MenuItemsTableApplicationFunctionalities.Add(linked);
        }
    }
}
