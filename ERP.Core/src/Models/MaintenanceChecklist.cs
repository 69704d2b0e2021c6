/*
 * Wraps a CheckList entity in a model that saves, deletes and loads checklists through
 * ErpDatabaseContainer, and supplies the validator and filter used with it. Save adds a detached
 * entity before committing. Delete removes a checklist with its rows loaded, and opens its own
 * context when none is passed. GetEntity and GetEntities each open a short-lived context on the
 * selected connection string, apply optional include paths and return untracked results. Validate
 * assigns CheckListValidator on first use, and CheckListFilterModel holds nullable machine,
 * section and type criteria that raise change notifications.
 */
using ERP.Database;
using ERP.Domain;
using FluentValidation;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using Domain = ERP.Domain;

namespace ERP.Core.Models
{
    public class CheckListModel : Domain.BaseModel<CheckList, IGenericTable<ITableField>>
    {
        #region Public_Properties

        public bool IsDropping { get; set; }

        #endregion

        #region Public_Methods

        public CheckListModel() : base()
        {
        }

        public CheckListModel(int checkListId, ErpDatabaseContainer dbContext) : base(checkListId, dbContext)
        {
        }

        public CheckListModel(int checkListId, ErpDatabaseContainer dbContext, List<string> includes) : base(checkListId, dbContext, includes)
        {
        }

        /// <summary>
        /// A null argument gives the base a new CheckList instead of null.
        /// </summary>
        public CheckListModel(CheckList entity = null) : base(entity ?? new CheckList())
        {
        }

        /// <summary>
        /// Returns the entity when SaveChanges reports any affected row, the checklist's rows
        /// included; zero yields null.
        /// </summary>
        public override CheckList Save(ErpDatabaseContainer dbContext)
        {
            // A detached entity is added to CheckLists, so SaveChanges inserts it; an entity this
            // context already tracks keeps its state and is saved as it stands.
            if (dbContext.Entry(Entity).State == System.Data.Entity.EntityState.Detached)
            {
                dbContext.CheckLists.Add(Entity);
            }

            var operationResult = dbContext.SaveChanges();

            // An unchanged tracked entity yields 0 and so null even though nothing failed; a new
            // header with two new rows yields 3.
            if (operationResult > 0)
                return Entity;
            else
                return null;
        }

        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            // Deletes by the entity's Id, so Entity must carry the id of a stored checklist.
            return Delete(Entity.Id, dbContext);
        }

        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            // Without a context, one is opened on the selected connection string, the call
            // recurses with it, and it is disposed once the result returns.
            if (dbContext == null)
            {
                using (var ownContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return Delete(id, ownContext);
                }
            }

            // First throws when no checklist has this id, so a missing id surfaces as an exception
            // rather than false; the include loads CheckListRows into the context with their
            // parent before removal.
            var checkList = dbContext.CheckLists
                .Include(x => x.CheckListRows)
                .First(x => x.Id == id);

            dbContext.CheckLists.Remove(checkList);
            var operationResult = dbContext.SaveChanges();

            // Only a result of -1 reports failure; 0 or any positive count returns true.
            if (operationResult == -1)
                return false;

            return true;
        }

        /// <summary>
        /// Returns null when no checklist matches; related data must be named in defaultIncludes
        /// because the context is disposed before the entity reaches the caller.
        /// </summary>
        public override CheckList GetEntity(int id, IEnumerable<string> defaultIncludes = null)

        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<CheckList> checkLists = dbContext.CheckLists;

                // Each path, such as "CheckListRows", adds an eager load to the query; null leaves
                // the plain set.
                if (defaultIncludes != null)
                    foreach (var includePath in defaultIncludes)
                        checkLists = checkLists.Include(includePath);

                var result = checkLists
                    .Where(x => x.Id == id)
                    .AsNoTracking()
                    .FirstOrDefault();

                return result;
            }
        }

        /// <summary>
        /// The predicate is translated by the query provider, so it may use only expressions EF can
        /// translate; the list is materialized before the context is disposed.
        /// </summary>
        public override IEnumerable<CheckList> GetEntities(Expression<Func<CheckList, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<CheckList> checkLists = dbContext.CheckLists;

                if (defaultIncludes != null)
                    foreach (var includePath in defaultIncludes)
                        checkLists = checkLists.Include(includePath);

                var result = checkLists
                    .Where(predicate)
                    .AsNoTracking()
                    .ToList();

                return result.AsEnumerable();
            }
        }

        public override Boolean Validate()
        {
            // The validator is created only on first use, so one assigned earlier is kept and is
            // the one base.Validate runs.
            if (Validator == null)
            {
                Validator = new CheckListValidator();
            }

            return base.Validate();
        }

        #endregion

        #region Sub_Classes

        /// <summary>
        /// Description must be non-empty and TypeId non-null and non-zero; MachineId and
        /// MachineSectionId have only NotEqual(0), so 0 fails but no value is required.
        /// </summary>
        public class CheckListValidator : AbstractValidator<Domain.BaseModel<CheckList, IGenericTable<ITableField>>>
        {
            #region Public_Methods

            public CheckListValidator()
            {
                RuleFor(solutionModel => solutionModel.Entity.Description)
                    .NotEmpty()
                    .WithName(App.Resources.GetByKey("Entities.Default.Properties.Description.Label"));
                RuleFor(productTransactionModel => productTransactionModel.Entity.TypeId)
                    .NotNull()
                    .NotEqual(0)
                    .WithName(App.Resources.GetByKey("Entities.CheckList.Properties.CheckListTypes.Label"));
                RuleFor(productTransactionModel => productTransactionModel.Entity.MachineId)
                    .NotEqual(0)
                    .WithName(App.Resources.GetByKey("Entities.Problem.Properties.Machine.Label"));
                RuleFor(productTransactionModel => productTransactionModel.Entity.MachineSectionId)
                    .NotEqual(0)
                    .WithName(App.Resources.GetByKey("Entities.Problem.Properties.MachineSection.Label"));
            }

            #endregion
        }

        #endregion
    }

    public class CheckListFilterModel : Domain.BaseFilterModel<CheckList, IGenericTable<ITableField>>
    {
        #region Private_Fields

        private int? _machineId;
        private int? _machineSectionId;
        private int? _checkListTypeId;

        #endregion

        #region Public_Properties

        /// <summary>
        /// Each setter raises NotifyPropertyChanged with the property's name on every assignment,
        /// even when the value is unchanged.
        /// </summary>
        public int? MachineId
        {
            get => _machineId;
            set
            {
                _machineId = value;
                NotifyPropertyChanged("MachineId");
            }
        }

        public int? MachineSectionId
        {
            get => _machineSectionId;
            set
            {
                _machineSectionId = value;
                NotifyPropertyChanged("MachineSectionId");
            }
        }

        public int? CheckListTypeId
        {
            get => _checkListTypeId;
            set
            {
                _checkListTypeId = value;
                NotifyPropertyChanged("CheckListTypeId");
            }
        }

        #endregion

        #region Public_Methods

        /// <summary>
        /// A null entity becomes a new CheckList, and the three criteria are cleared through their
        /// setters, so three change notifications fire during construction.
        /// </summary>
        public CheckListFilterModel(CheckList entity = null) : base(entity ?? new CheckList())
        {
            MachineId = null;
            MachineSectionId = null;
            CheckListTypeId = null;
        }

        #endregion
    }

}
