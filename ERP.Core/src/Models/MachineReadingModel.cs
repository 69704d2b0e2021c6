/*
 * Wraps one MachineReading entity in the shared BaseModel, loading rows through short-lived
 * contexts and returning untracked results. A new reading gets today's date when none is set. Two
 * computed properties query the same product's history on every read: the latest transaction row,
 * and the change from the previous reading in date order. Validate installs a
 * MachineReadingValidator on first use before calling the base validation.
 */
namespace ERP.Core.Models
{
    using ERP.Database;
    using ERP.Domain;

    using FluentValidation;
    using FluentValidation.Validators;

    using System;
    using System.Collections.Generic;
    using System.Data.Entity;
    using System.Linq;

    #region Enumerations


    #endregion

    public class MachineReadingModel : BaseModel<MachineReading, IGenericTable<ITableField>>
    {
        #region Properties
        /// <summary>
        /// Gets the table model.
        /// </summary>
        public TableModel TableModel
        {
            // A new TableModel is built on every read. The `as` cast passes null when Table is not
            // a Table.
            get { return new TableModel(Table as Table); }
        }

        public DynaOutboundProductTransactionRowModel LastProductTransactionRowModel
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Rows are sorted by descending id, so the newest non-deleted row for the
                    // product comes first. Because Select is deferred, FirstOrDefault builds a
                    // model only for that row, and does so while the context is still open. The
                    // result is null when the product has no rows.
                    return dbContext.ProductTransactionRows.Where(x => x.ProductId == Entity.ProductId && !x.IsDeleted).OrderByDescending(x => x.Id).ToList().Select(x => { return new DynaOutboundProductTransactionRowModel(x.Id, dbContext, DynaOutboundProductTransactionRowModel.DefaultIncludes); }).FirstOrDefault();
                }
            }
        }

        public int DifferenceWithPrevValue
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // The readings for the same product are ordered by date, so the previous value
                    // is the one just before this reading in that order.
                    List<MachineReading> machineReadings = dbContext.MachineReadings.Where(x => x.ProductId == Entity.ProductId && !x.IsDeleted).OrderBy(x => x.Date).ToList();
                    int index = machineReadings.IndexOf(machineReadings.Where(x => x.Id == Entity.Id).FirstOrDefault());

                    // Index 0 (the earliest reading) and -1 (not found, for example an unsaved
                    // entity) both give 0. For example, with values 100, 130 and 175, the third
                    // reading yields 175 − 130 = 45.
                    if (index != 0 && index != -1)
                        return Entity.Value - machineReadings[index - 1].Value;

                }
                return 0;
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="MachineReadingModel"/> class.
        /// </summary>
        public MachineReadingModel()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MachineReadingModel"/> class.
        /// </summary>
        /// <param name="entity">The entity.</param>
        public MachineReadingModel(MachineReading entity = null) : base(entity ?? new MachineReading())
        {
            // The date is filled in only for a new entity whose Date is still the default. Note
            // that new MachineReadingModel() binds to the parameterless constructor instead, which
            // skips this step.
            if (Entity.IsNew && Entity.Date.Equals(default(DateTime)))
                Entity.Date = DateTime.Today;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Gets the entity.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <param name="defaultIncludes">The default includes.</param>
        /// <returns></returns>
        /// <remarks>2020-08-26</remarks>
        public override MachineReading GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<MachineReading> dbSet = dbContext.MachineReadings;

                if (defaultIncludes != null)
                    foreach (string include in defaultIncludes)
                        dbSet = dbSet.Include(include);

                // Untracked, with includes applied before the context is disposed. The result is
                // null when the id is absent.
                return dbSet.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        public override IEnumerable<MachineReading> GetEntities(System.Linq.Expressions.Expression<Func<MachineReading, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<MachineReading> dbSet = dbContext.MachineReadings;

                if (defaultIncludes != null)
                    foreach (string include in defaultIncludes)
                        dbSet = dbSet.Include(include);

                // The list is materialized inside the using block, so the returned sequence does
                // not depend on the disposed context.
                return dbSet.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        public override MachineReading Duplicate(ErpDatabaseContainer dbContext)
        {
            throw new NotImplementedException();
        }

        public override MachineReading Duplicate(int id, ErpDatabaseContainer dbContext = null)
        {
            throw new NotImplementedException();
        }

        public override MachineReading Duplicate(MachineReading entity, ErpDatabaseContainer dbContext = null)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Validates this instance.
        /// </summary>
        /// <returns></returns>
        /// <remarks>2020-08-26</remarks>
        public override bool Validate()
        {
            // The validator is assigned once on first validation and reused afterwards.
            if (Validator == null)
                Validator = new MachineReadingValidator();
            return base.Validate();
        }
        #endregion
    }
    #region Validator

    public class MachineReadingValidator : AbstractValidator<BaseModel<MachineReading, IGenericTable<ITableField>>>
    {
        public MachineReadingValidator()
        {
        }
    }
    #endregion
}
