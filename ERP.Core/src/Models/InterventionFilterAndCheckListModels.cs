/*
 * Provides bindable models for interventions and their checklists: a filter model that holds
 * optional search criteria, and models that wrap checklist and checklist-row entities. Each read
 * (GetEntity, GetEntities and the Product and DecimalsNumber getters) opens its own short-lived
 * ErpDatabaseContainer on the selected connection string and returns no-tracking results. Save
 * instead works on a context passed in by the caller and adds the entity only when that context
 * does not track it. Setting ProductId on a row also raises a change notice for DecimalsNumber,
 * and Validate installs a FluentValidation validator the first time it is needed.
 */
using System.Collections.Generic;
using System;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using ERP.Database;
using ERP.Domain;
using FluentValidation;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Core.Models
{
    /// <summary>
    /// Holds the intervention search criteria. Each setter stores its value and then calls
    /// NotifyPropertyChanged, so every change is announced.
    /// </summary>
    public class InterventionFilterModel : BaseFilterModel<Intervention, IGenericTable<ITableField>>
    {
        /// <summary>
        /// The base always gets a non-null entity, because a new Intervention is built when none is
        /// passed.
        /// </summary>
        public InterventionFilterModel(Intervention entity = null)
            : base(entity ?? new Intervention())
        {
            // These assignments go through the setters, so each criterion raises a notice during
            // construction even though its field already holds null.
            StartDate = null;
            EndDate = null;
            StateId = null;
            MachineId = null;
            MachineSectionId = null;
            UserId = null;
        }

        #region Filter Properties

        private DateTime? _startDate;
        public DateTime? StartDate
        {
            get => _startDate;
            set
            {
                _startDate = value;
                NotifyPropertyChanged(nameof(StartDate));
            }
        }

        private DateTime? _endDate;
        public DateTime? EndDate
        {
            get => _endDate;
            set
            {
                _endDate = value;
                NotifyPropertyChanged(nameof(EndDate));
            }
        }

        private int? _stateId;
        public int? StateId
        {
            get => _stateId;
            set
            {
                _stateId = value;
                NotifyPropertyChanged(nameof(StateId));
            }
        }

        private int? _machineId;
        public int? MachineId
        {
            get => _machineId;
            set
            {
                _machineId = value;
                NotifyPropertyChanged(nameof(MachineId));
            }
        }

        private int? _machineSectionId;
        public int? MachineSectionId
        {
            get => _machineSectionId;
            set
            {
                _machineSectionId = value;
                NotifyPropertyChanged(nameof(MachineSectionId));
            }
        }

        private int? _userId;
        public int? UserId
        {
            get => _userId;
            set
            {
                _userId = value;
                NotifyPropertyChanged(nameof(UserId));
            }
        }

        #endregion
    }

    public class InterventionCheckListModel : BaseModel<InterventionCheckList, IGenericTable<ITableField>>
    {
        /// <summary>
        /// `new InterventionCheckListModel()` binds here rather than to the optional-parameter
        /// constructor, because C# prefers the overload that needs no default arguments. As a
        /// result, this path never builds an entity itself.
        /// </summary>
        public InterventionCheckListModel()
        {
        }

        public InterventionCheckListModel(InterventionCheckList entity = null)
            : base(entity ?? new InterventionCheckList()) { }

        #region Methods

        /// <summary>
        /// Each include is a navigation path given by name, and a null list loads none. The method
        /// returns the first row with the given Id, or null if there is none, detached from a
        /// context that is disposed on return.
        /// </summary>
        public override InterventionCheckList GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                DbQuery<InterventionCheckList> dbQuery = dbContext.InterventionCheckLists;
                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    { dbQuery = dbQuery.Include(include); }
                }
                return dbQuery.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        /// <summary>
        /// ToList runs the query while the context is still open. A deferred query returned from
        /// here would be enumerated only after the using block had disposed its context.
        /// </summary>
        public override IEnumerable<InterventionCheckList> GetEntities(Expression<Func<InterventionCheckList, bool>> predicate,
            IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                DbQuery<InterventionCheckList> dbQuery = dbContext.InterventionCheckLists;
                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    { dbQuery = dbQuery.Include(include); }
                }
                return dbQuery.Where(predicate).AsNoTracking().ToList();
            }
        }

        #endregion
    }

    public class InterventionCheckListRowModel : BaseModel<InterventionCheckListRow, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Called with the row's entity whenever a setter changes its checked state. It may be
        /// null, and the setters guard for that.
        /// </summary>
        public Action<InterventionCheckListRow> OnChecked;

        /// <summary>
        /// Runs a fresh query on every read, with ProductCategory loaded. It returns null when no
        /// product matches ProductId.
        /// </summary>
        public Product Product
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                { return dbContext.Products.Include("ProductCategory").Where(x => x.Id == Entity.ProductId).AsNoTracking().FirstOrDefault(); }
            }
        }

        /// <summary>
        /// Derived from ProductId. When ProductId is set, it reads the linked product's
        /// ProductGroup.DecimalsNumber from the database on every access.
        /// </summary>
        public int DecimalsNumber
        {
            get
            {
                // If IsNullOrZero holds for ProductId, this returns 0 without querying. Otherwise
                // First throws when no product has that id.
                if (Entity.ProductId.IsNullOrZero()) return 0;
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                { return dbContext.Products.Include("ProductGroup").Where(x => x.Id == Entity.ProductId).AsNoTracking().First().ProductGroup.DecimalsNumber; }
            }
        }

        public int? ProductId
        {
            get => Entity.ProductId;
            // DecimalsNumber has no setter and depends on ProductId, so its notice is raised here
            // to make bound views read it again.
            set
            {
                Entity.ProductId = value;
                NotifyPropertyChanged(nameof(ProductId));
                NotifyPropertyChanged(nameof(DecimalsNumber));
            }
        }

        /// <summary>
        /// Any assignment resets IsFailed to false rather than null. Example: on a failed row,
        /// setting true leaves IsChecked true and IsFailed false, fires OnChecked, and then
        /// notifies both properties.
        /// </summary>
        public bool IsChecked
        {
            get => Entity.IsChecked;
            set
            {
                Entity.IsChecked = value;
                Entity.IsFailed = false;
                // The callback runs before the notices, so a listener already sees the updated
                // flags on the entity.
                if (OnChecked != null)
                {
                    OnChecked(Entity);
                }
                NotifyPropertyChanged(nameof(IsChecked));
                NotifyPropertyChanged(nameof(IsFailed));
            }
        }

        /// <summary>
        /// The getter reports false for a null failure flag. Assigning either value to a checked
        /// row unchecks it and fires OnChecked.
        /// </summary>
        public bool IsFailed
        {
            get => Entity.IsFailed ?? false;
            set
            {
                Entity.IsFailed = value;
                // The callback fires only when this setter clears a check. Marking an unchecked
                // row as failed does not invoke it.
                if (Entity.IsChecked)
                {
                    Entity.IsChecked = false;
                    OnChecked?.Invoke(Entity);
                }
                NotifyPropertyChanged(nameof(IsFailed));
                NotifyPropertyChanged(nameof(IsChecked));
            }
        }

        public InterventionCheckListRowModel() { }

        /// <summary>
        /// With one argument, C# picks this overload over the two-parameter one, which needs no
        /// defaults filled in. That leaves OnChecked null.
        /// </summary>
        public InterventionCheckListRowModel(InterventionCheckListRow entity = null)
            : base(entity ?? new InterventionCheckListRow()) { }

        /// <summary>
        /// Binds only when onChecked is passed explicitly, and it is the only constructor here that
        /// sets the callback.
        /// </summary>
        public InterventionCheckListRowModel(InterventionCheckListRow entity = null, Action<InterventionCheckListRow> onChecked = null)
            : base(entity ?? new InterventionCheckListRow())
        {
            OnChecked = onChecked;
        }

        #region Methods

        /// <summary>
        /// A detached entity is added, so SaveChanges inserts it. An entity the context already
        /// tracks is saved through its tracked changes. SaveChanges counts every state entry it
        /// writes: 1 returns the entity, while 0 (nothing changed) or 2 (a related entity written
        /// too) returns null.
        /// </summary>
        public override InterventionCheckListRow Save(ErpDatabaseContainer dbContext)
        {
            if (dbContext.Entry(Entity).State == System.Data.Entity.EntityState.Detached) //quando não esta presente no dbContext
                dbContext.InterventionCheckListRows.Add(Entity);
            var result = dbContext.SaveChanges();
            if (result == 1) return Entity;
            return null;
        }

        public override InterventionCheckListRow GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                DbQuery<InterventionCheckListRow> dbQuery = dbContext.InterventionCheckListRows;
                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    { dbQuery = dbQuery.Include(include); }
                }
                return dbQuery.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        public override IEnumerable<InterventionCheckListRow> GetEntities(Expression<Func<InterventionCheckListRow, bool>> predicate,
            IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                DbQuery<InterventionCheckListRow> dbQuery = dbContext.InterventionCheckListRows;
                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    { dbQuery = dbQuery.Include(include); }
                }
                return dbQuery.Where(predicate).AsNoTracking().ToList();
            }
        }

        /// <summary>
        /// Installs the validator only when none is set, which keeps one assigned earlier, and then
        /// returns base.Validate().
        /// </summary>
        public override bool Validate()
        {
            if (Validator == null) Validator = new InterventionCheckListRowValidatorValidator();
            return base.Validate();
        }

        #endregion
        #region Private Classes

        /// <summary>
        /// Validates through the base model type, so each rule reaches into Entity. The display
        /// names come from resource keys.
        /// </summary>
        public class InterventionCheckListRowValidatorValidator : AbstractValidator<BaseModel<InterventionCheckListRow, IGenericTable<ITableField>>>
        {
            public InterventionCheckListRowValidatorValidator()
            {
                // NotEmpty rejects a Description that is null, empty or whitespace.
                RuleFor(interventionCheckListRowModel => interventionCheckListRowModel.Entity.Description).NotEmpty()
                    .WithName(App.Resources.GetByKey("Entities.Default.Properties.Description.Label"));

                // NotEqual(0) fails only for 0, so a null ProductId passes this rule.
                RuleFor(interventionCheckListRowModel => interventionCheckListRowModel.Entity.ProductId).NotEqual(0)
                    .WithName(App.Resources.GetByKey("Entities.Default.Properties.Product.Label"));
            }
        }

        #endregion
    }

    /// <summary>
    /// Mirrors InterventionCheckListRowModel for checklist rows, with the same product lookups,
    /// persistence and validation but with no checked or failed state and no callback.
    /// </summary>
    public class CheckListRowModel : BaseModel<CheckListRow, IGenericTable<ITableField>>
    {
        public Product Product
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                { return dbContext.Products.Include("ProductCategory").Where(x => x.Id == Entity.ProductId).AsNoTracking().FirstOrDefault(); }
            }
        }

        /// <summary>
        /// Also raises the DecimalsNumber notice, because that value is derived from this id.
        /// </summary>
        public int? ProductId
        {
            get => Entity.ProductId;
            set
            {
                Entity.ProductId = value;
                NotifyPropertyChanged(nameof(ProductId));
                NotifyPropertyChanged(nameof(DecimalsNumber));
            }
        }

        /// <summary>
        /// Gives 0 when IsNullOrZero holds for ProductId. Otherwise it queries the product's group
        /// on each read, and First throws if the id matches no product.
        /// </summary>
        public int DecimalsNumber
        {
            get
            {
                if (Entity.ProductId.IsNullOrZero()) return 0;
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                { return dbContext.Products.Include("ProductGroup").Where(x => x.Id == Entity.ProductId).AsNoTracking().First().ProductGroup.DecimalsNumber; }
            }
        }

        /// <summary>
        /// `new CheckListRowModel()` resolves here rather than to the optional-parameter overload,
        /// so no CheckListRow is created in this class.
        /// </summary>
        public CheckListRowModel() { }

        public CheckListRowModel(CheckListRow entity = null)
            : base(entity ?? new CheckListRow()) { }

        #region Methods

        /// <summary>
        /// Adds the row only when the given context does not track it. It returns the entity only
        /// when SaveChanges reports exactly one written entry, and null for 0 or more than 1.
        /// </summary>
        public override CheckListRow Save(ErpDatabaseContainer dbContext)
        {
            if (dbContext.Entry(Entity).State == System.Data.Entity.EntityState.Detached) //quando não esta presente no dbContext
                dbContext.CheckListRows.Add(Entity);
            var result = dbContext.SaveChanges();
            if (result == 1) return Entity;
            return null;
        }

        /// <summary>
        /// Loads the named includes, if any, and returns the matching row detached, or null when
        /// the Id is absent.
        /// </summary>
        public override CheckListRow GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                DbQuery<CheckListRow> dbQuery = dbContext.CheckListRows;
                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    { dbQuery = dbQuery.Include(include); }
                }
                return dbQuery.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        /// <summary>
        /// The list is built before the context is disposed, and its rows are untracked.
        /// </summary>
        public override IEnumerable<CheckListRow> GetEntities(Expression<Func<CheckListRow, bool>> predicate,
            IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                DbQuery<CheckListRow> dbQuery = dbContext.CheckListRows;
                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    { dbQuery = dbQuery.Include(include); }
                }
                return dbQuery.Where(predicate).AsNoTracking().ToList();
            }
        }

        /// <summary>
        /// Creates the validator on first use only, leaving one assigned beforehand in place.
        /// </summary>
        public override bool Validate()
        {
            if (Validator == null) Validator = new CheckListRowValidatorValidator();
            return base.Validate();
        }

        #endregion
        #region Private Classes

        /// <summary>
        /// Requires a Description that is not empty and a ProductId other than 0, and a null
        /// ProductId passes. The labels come from localized resources.
        /// </summary>
        public class CheckListRowValidatorValidator : AbstractValidator<BaseModel<CheckListRow, IGenericTable<ITableField>>>
        {
            public CheckListRowValidatorValidator()
            {
                RuleFor(checkListRowModel => checkListRowModel.Entity.Description).NotEmpty()
                    .WithName(App.Resources.GetByKey("Entities.Default.Properties.Description.Label"));

                RuleFor(checkListRowModel => checkListRowModel.Entity.ProductId).NotEqual(0)
                    .WithName(App.Resources.GetByKey("Entities.Default.Properties.Product.Label"));
            }
        }

        #endregion
    }
}
