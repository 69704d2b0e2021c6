/*
 * Wraps a Deposit entity for editing, loading and saving, and checks it with DepositValidator
 * before it is saved. Reads open their own short-lived database context, while Save and Delete
 * work through a context the caller may pass in. The four deposit type ids come from application
 * settings, and the IsDepositTypeId flags compare the entity's type against them. The UDC and WMS
 * properties keep the rule that a deposit shown on WMS must be UDC handled. Save writes the
 * deposit first and its default inbound location in a second pass, both through the caller's
 * context.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Interfaces;
using FluentValidation;
using System;
using System.Linq;
using System.Linq.Expressions;
using ERP.Core.Properties;
using Humanizer;
using System.Collections.Generic;
using System.Data.Entity;
using System.Runtime.ConstrainedExecution;

namespace ERP.Core.Models
{
    public class DepositModel : BaseModel<Deposit, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Cache for the Table getter; it stays null until the first read and then holds the table
        /// row for this instance.
        /// </summary>
        private IGenericTable<ITableField> _table;

        /// <summary>
        /// Each of these calls AppSettings on every access; nothing is stored in the class.
        /// </summary>
        public static int InternalDepositTypesId => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.DepositTypes:Internal");
        public static int ExternDepositTypesId => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.DepositTypes:Extern");
        public static int QualityDepositTypesId => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.DepositTypes:Quality");
        public static int SubcontractorWorkDepositTypesId => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.DepositTypes:SubcontractorWork");

        /// <summary>
        /// Each flag is true only when the entity's type id equals the matching configured id.
        /// </summary>
        public bool IsDepositTypeIdInternal => Entity.DepositTypeId == InternalDepositTypesId;
        public bool IsDepositTypeIdExtern => Entity.DepositTypeId == ExternDepositTypesId;
        public bool IsDepositTypeIdQuality => Entity.DepositTypeId == QualityDepositTypesId;
        public bool IsDepositTypeIdSubcontractor => Entity.DepositTypeId == SubcontractorWorkDepositTypesId;

        public override IGenericTable<ITableField> Table
        {
            get
            {
                // Loaded once per model instance from a context that is disposed right away. Lazy
                // loading is off so the returned row does not try to reach that disposed context
                // later. First throws if no table row has EntityName equal to Deposit.
                if (_table is null)
                {
                    using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        context.Configuration.LazyLoadingEnabled = false;
                        _table = context.Tables.Where(x => x.EntityName == nameof(Deposit)).First();
                    }
                }
                return _table;
            }
        }
        /// <summary>
        /// Builds a new TableModel on every read, around the cached table.
        /// </summary>
        public TableModel TableModel => new TableModel(Table as Table);
        /// <summary>
        /// Turning UDC handling off also turns ShowOnWMS off through its setter, so a deposit is
        /// never left shown on WMS but not UDC handled.
        /// </summary>
        public bool IsUdcHandled
        {
            get => Entity.IsUdcHandled;

            set
            {
                Entity.IsUdcHandled = value;
                
                if (!Entity.IsUdcHandled)
                {
                    ShowOnWMS = false;
                }
                NotifyPropertyChanged();
            }
        }
        public bool ShowOnWMS
        {
            get => Entity.ShowOnWMS;

            set
            {
                Entity.ShowOnWMS = value;

                // A true value is undone when the deposit is not UDC handled. When setting both
                // flags, IsUdcHandled must be set first or ShowOnWMS stays false.
                if (Entity.ShowOnWMS && !Entity.IsUdcHandled)
                {
                    Entity.ShowOnWMS = false;
                }
                NotifyPropertyChanged();
            }
        }

        public DepositModel()
        {

        }

        public DepositModel(int depositId, ErpDatabaseContainer dbContext) : base(depositId, dbContext)
        {

        }

        public DepositModel(int depositId, ErpDatabaseContainer dbContext, List<string> includes) : base(depositId, dbContext, includes)
        {

        }

        public DepositModel(Deposit entity = null) : base(entity ?? new Deposit())
        {

        }

        public override Deposit Duplicate(ErpDatabaseContainer dbContext)
        {
            throw new NotImplementedException();
        }

        public override Deposit Duplicate(int id, ErpDatabaseContainer dbContext = null)
        {
            throw new NotImplementedException();
        }

        public override Deposit Duplicate(Deposit entity, ErpDatabaseContainer dbContext = null)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Uses its own context rather than a caller's and applies each include path in the order
        /// given. It returns an untracked entity, or null when no deposit has the id.
        /// </summary>
        public override Deposit GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<Deposit> set = context.Deposits;

                if (defaultIncludes != null)
                {
                    foreach (string path in defaultIncludes)
                    {
                        set = set.Include(path);
                    }
                }

                return set.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        public override IEnumerable<Deposit> GetEntities(Expression<Func<Deposit, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<Deposit> set = context.Deposits;

                if (defaultIncludes != null)
                {
                    foreach (string path in defaultIncludes)
                    {
                        set = set.Include(path);
                    }
                }

                // ToList runs the query before the using block disposes the context, because a
                // deferred query would fail when enumerated later.
                return set.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        /// <summary>
        /// Expects a non-null context owned by the caller. The default inbound location is taken
        /// off the entity before the first SaveChanges, so the deposit row is written without it.
        /// </summary>
        public override Deposit Save(ErpDatabaseContainer dbContext)
        {
            DepositLocation defaultInboundLocation = Entity.DefaultInboundLocation;
            Entity.DefaultInboundLocation = null;

            // A new entity is added. One already tracked by this context is saved with whatever
            // changes it carries.
            if (dbContext.Entry(Entity).State == System.Data.Entity.EntityState.Detached)
            {
                dbContext.Deposits.Add(Entity);
            }
            int numSaved = dbContext.SaveChanges();

            // SaveChanges throws on failure, so any row count, including none or added child
            // rows, moves on.
            if(numSaved >= 0)
            {
                // Second pass: the deposit is read back by its id, which is set after the first
                // save, and the location is assigned to it and saved. Null is returned if that
                // save changes no row.
                if(defaultInboundLocation is not null)
                {
                    Deposit deposit = dbContext.Deposits.Where(x => x.Id == Entity.Id).FirstOrDefault();
                    deposit.DefaultInboundLocation = defaultInboundLocation;
                    numSaved = dbContext.SaveChanges();

                    if(numSaved >= 1)
                    {
                        return Entity;
                    }
                } 
                else
                {
                    return Entity;
                }
            }
            return null;
        }

        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            return Delete(Entity.Id, dbContext);
        }

        /// <summary>
        /// Soft delete: the deposit and every one of its locations are marked IsDeleted in a single
        /// SaveChanges, and no row is removed. First throws when no deposit has the id.
        /// </summary>
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            bool isDisposable = false;

            // A context is created only when none is passed, and only that one is disposed here; a
            // caller's context stays open.
            if (dbContext is null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                isDisposable = true;
            }

            var data = dbContext.Deposits.Include(nameof(Deposit.DepositLocations)).Where(x => x.Id == id).First();
            data.IsDeleted = true;
            
            foreach(var element in data.DepositLocations)
            {
                element.IsDeleted = true;
            }
            
            int numSaved = dbContext.SaveChanges();
            
            if (isDisposable)
            {
                dbContext.Dispose();
            }

            // Returns true when at least one row changed, including a warehouse with locations,
            // which updates several rows.
            if (numSaved >= 1)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Assigns DepositValidator on the first call, keeping any validator already set, then lets
        /// the base class run it.
        /// </summary>
        public override bool Validate()
        {
            if (Validator is null)
            {
                Validator = new DepositValidator();
            }

            return base.Validate();
        }
    }

    /// <summary>
    /// Code, ExternalCode and Description are required and have length limits. DepositTypeId and
    /// CityId must be set and not 0. Cap and Address may be empty but have maximum lengths. Field
    /// names in the messages come from resource labels.
    /// </summary>
    public class DepositValidator : AbstractValidator<BaseModel<Deposit, IGenericTable<ITableField>>>
    {
        public DepositValidator()
        {
            RuleFor(depositModel => depositModel.Entity.Code).NotEmpty().MaximumLength(10).WithName(App.Resources.GetByKey("Entities.Default.Properties.Code.Label"));
            RuleFor(depositModel => depositModel.Entity.ExternalCode).NotEmpty().MaximumLength(20).WithName(App.Resources.GetByKey("Entities.Default.Properties.ExternalCode.Label"));
            RuleFor(depositModel => depositModel.Entity.Description).NotEmpty().MaximumLength(40).WithName(App.Resources.GetByKey("Entities.Default.Properties.Description.Label"));
            RuleFor(depositModel => depositModel.Entity.DepositTypeId).NotNull().NotEqual(0).WithName(App.Resources.GetByKey("Entities.Deposit.Properties.DepositType.Label"));
            RuleFor(depositModel => depositModel.Entity.Cap).MaximumLength(30).WithName(App.Resources.GetByKey("Entities.Customer.Properties.Cap.Label"));
            RuleFor(depositModel => depositModel.Entity.Address).MaximumLength(300).WithName(App.Resources.GetByKey("Entities.Default.Properties.Address.Label"));
            RuleFor(depositModel => depositModel.Entity.CityId).NotNull().NotEqual(0).WithName(App.Resources.GetByKey("Entities.Default.Properties.City.Label"));
            RuleFor(depositModel => depositModel.Entity).Custom((Entity, context) =>
            {
                // A UDC handled deposit needs at least one location; for example, IsUdcHandled
                // true with an empty DepositLocations list adds this failure.
                if (Entity.IsUdcHandled && Entity.DepositLocations.Count < 1)
                {
                    context.AddFailure(Resources.Validation_ValidationRules_Custom_Deposit_UDCHandled_Label.ToString());
                }
            });  
        }
    }
}
