/*
 * Wraps a single PaperAdditionalCost entity for the shared base model and backs its reads, writes
 * and checks with the database. Reads open a short-lived context, apply any requested includes and
 * return rows detached from tracking. Save and Delete use the caller's context, and Delete creates
 * and disposes its own when none is given. The table metadata row is looked up once by entity name
 * and cached per instance, and the validator is created on first validation. Six flags raise
 * change notifications for the cost and percent pairs of starch, trim and tube, and duplication is
 * not supported.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Entity;
using ERP.Database;
using ERP.Domain;
using FluentValidation;

namespace ERP.Core.Models
{
    public class PaperAdditionalCostModel : BaseModel<PaperAdditionalCost, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Stays null until the first read of Table, then holds the loaded row for the life of this
        /// instance.
        /// </summary>
        private IGenericTable<ITableField> _table = null;
        public override IGenericTable<ITableField> Table
        {
            get
            {
                if (_table == null)
                {
                    // The context lives only inside this getter, and lazy loading is turned off so
                    // the cached row does not try to load related data after disposal. First
                    // throws InvalidOperationException if no table row has this entity name.
                    using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        dbContext.Configuration.LazyLoadingEnabled = false;
                        _table = dbContext.Tables.Where(x => x.EntityName == "PaperAdditionalCost").First();
                    }
                }
                return _table;
            }
        }

        public TableModel TableModel
        {
            // A new TableModel is built on each read, and the as cast passes null if Table is not
            // a Table instance.
            get { return new TableModel(Table as Table); }
        }

        /// <summary>
        /// Seven decimals, the same scale the validator below allows for TrimCost, StarchCost and
        /// TubeCost.
        /// </summary>
        public int PriceDecimalsNumber
        {
            get { return 7; }
        }

        /// <summary>
        /// Each flag setter notifies even when the new value equals the old one.
        /// </summary>
        private bool _isStarchCostEnabled;
        public bool IsStarchCostEnabled
        {
            get { return _isStarchCostEnabled; }
            set
            {
                _isStarchCostEnabled = value;
                NotifyPropertyChanged("IsStarchCostEnabled");
            }
        }
        private bool _isStarchPercentEnabled;
        public bool IsStarchPercentEnabled
        {
            get { return _isStarchPercentEnabled; }
            set
            {
                _isStarchPercentEnabled = value;
                NotifyPropertyChanged("IsStarchPercentEnabled");
            }
        }

        private bool _isTrimCostEnabled;
        public bool IsTrimCostEnabled
        {
            get { return _isTrimCostEnabled; }
            set
            {
                _isTrimCostEnabled = value;
                NotifyPropertyChanged("IsTrimCostEnabled");
            }
        }
        private bool _isTrimPercentEnabled;
        public bool IsTrimPercentEnabled
        {
            get { return _isTrimPercentEnabled; }
            set
            {
                _isTrimPercentEnabled = value;
                NotifyPropertyChanged("IsTrimPercentEnabled");
            }
        }

        private bool _isTubeCostEnabled;
        public bool IsTubeCostEnabled
        {
            get { return _isTubeCostEnabled; }
            set
            {
                _isTubeCostEnabled = value;
                NotifyPropertyChanged("IsTubeCostEnabled");
            }
        }
        private bool _isTubePercentEnabled;
        public bool IsTubePercentEnabled
        {
            get { return _isTubePercentEnabled; }
            set
            {
                _isTubePercentEnabled = value;
                NotifyPropertyChanged("IsTubePercentEnabled");
            }
        }

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="T:ERP.Core.Models.PaperAdditionalCostModel"/> class.
        /// </summary>
        public PaperAdditionalCostModel()
        {
        }

        public PaperAdditionalCostModel(int paperAdditionalCostId, ErpDatabaseContainer dbContext) : base(paperAdditionalCostId, dbContext)
        {
        }

        /// <summary>
        /// A null argument is replaced by a new blank PaperAdditionalCost, so the base always
        /// receives an entity.
        /// </summary>
        public PaperAdditionalCostModel(PaperAdditionalCost entity = null) : base(entity ?? new PaperAdditionalCost())
        {
        }

        #endregion Constructors

        #region Manage data

        /// <summary>
        /// Each include name is added in turn before filtering. AsNoTracking leaves the result
        /// detached from the disposed context, and FirstOrDefault gives null when no row has the
        /// id.
        /// </summary>
        public override PaperAdditionalCost GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<PaperAdditionalCost> query = dbContext.PaperAdditionalCosts;

                if (defaultIncludes != null)
                    foreach (var include in defaultIncludes)
                        query = query.Include(include);

                return query.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        public override IEnumerable<PaperAdditionalCost> GetEntities(System.Linq.Expressions.Expression<Func<PaperAdditionalCost, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<PaperAdditionalCost> query = dbContext.PaperAdditionalCosts;

                if (defaultIncludes != null)
                    foreach (var include in defaultIncludes)
                        query = query.Include(include);

                // ToList runs the query while the context is still open, because enumerating it
                // after the using block would hit a disposed context.
                return query.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        /// <summary>
        /// Every Duplicate overload throws NotSupportedException.
        /// </summary>
        public override PaperAdditionalCost Duplicate(ErpDatabaseContainer dbContext)
        {
            throw new NotSupportedException();
        }

        public override PaperAdditionalCost Duplicate(int id, ErpDatabaseContainer dbContext = null)
        {
            throw new NotSupportedException();
        }

        public override PaperAdditionalCost Duplicate(PaperAdditionalCost entity, ErpDatabaseContainer dbContext = null)
        {
            throw new NotSupportedException();
        }

        public override PaperAdditionalCost Save(ErpDatabaseContainer dbContext)
        {
            var entity = Entity;

            // Only a detached entity is added as new. One already attached to this context is
            // saved through its tracked state instead.
            if (dbContext.Entry(entity).State == EntityState.Detached)
            {
                dbContext.PaperAdditionalCosts.Add(entity);
            }

            var saveResult = dbContext.SaveChanges();
            // SaveChanges returns the number of entries written, so any count other than one gives
            // null, including zero when nothing changed.
            if (saveResult == 1)
            {
                return entity;
            }
            return null;
        }

        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            // Deletes by id, so the row is loaded again through the context rather than removing
            // Entity itself.
            return Delete(Entity.Id, dbContext);
        }

        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            // Marks whether this method owns the context and must dispose it.
            var createdContext = false;
            //Verify if the context was created in this function or if it came from the parameters
            //In case it came from parameters, it'll be disposed from where it came
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                createdContext = true;
            }

            // First throws when no row has the given id.
            var productPaperType = dbContext.PaperAdditionalCosts.Where(x => x.Id == id).First();
            dbContext.PaperAdditionalCosts.Remove(productPaperType);

            int saveResult = dbContext.SaveChanges();
            if (createdContext)
                dbContext.Dispose();
            // True only when exactly one entry was removed.
            if (saveResult == 1)
                return true;
            return false;
        }

        public override bool Validate()
        {
            // Built once and kept, so later calls reuse the same rule set.
            if (Validator == null)
            {
                Validator = new PaperAdditionalCostValidator();
            }

            return base.Validate();
        }

        #endregion Manage data
    }

    #region Validation

    /// <summary>
    /// FluentValidation's ScalePrecision takes scale, then precision, and with false trailing zeros
    /// count as digits. The cost rules allow 17 digits with at most 7 after the point. The percent
    /// rules allow 7 digits with at most 4 after the point: 123.4567 passes, while 1234.5678 has 8
    /// digits and fails. Display names come from resource keys.
    /// </summary>
    internal class PaperAdditionalCostValidator : AbstractValidator<BaseModel<PaperAdditionalCost, IGenericTable<ITableField>>>
    {
        public PaperAdditionalCostValidator()
        {
            // The flute id must be present and not zero.
            RuleFor(model => model.Entity.FluteId)
                            .NotNull().NotEqual(0)
                            .WithName(App.Resources.GetByKey("Entities.FluteDefinition.Properties.Flute.Label"));
            RuleFor(model => model.Entity.TrimCost)
                            .ScalePrecision(7, 17, false)
                            .WithName(App.Resources.GetByKey("Entities.PaperAdditionalCost.Properties.TrimCost.Label"));
            RuleFor(model => model.Entity.TrimPercent)
                            .ScalePrecision(4, 7, false)
                            .WithName(App.Resources.GetByKey("Entities.PaperAdditionalCost.Properties.TrimPercent.Label"));
            RuleFor(model => model.Entity.StarchCost)
                            .ScalePrecision(7, 17, false)
                            .WithName(App.Resources.GetByKey("Entities.PaperAdditionalCost.Properties.StarchCost.Label"));

            RuleFor(model => model.Entity.StarchPercent)
                            .ScalePrecision(4, 7, false)
                            .WithName(App.Resources.GetByKey("Entities.PaperAdditionalCost.Properties.StarchPercent.Label"));
            RuleFor(model => model.Entity.TubeCost)
                            .ScalePrecision(7, 17, false)
                            .WithName(App.Resources.GetByKey("Entities.PaperAdditionalCost.Properties.TubeCost.Label"));
            RuleFor(model => model.Entity.TubePercent)
                            .ScalePrecision(4, 7, false)
                            .WithName(App.Resources.GetByKey("Entities.PaperAdditionalCost.Properties.TubePercent.Label"));

        }
    }

    #endregion Validation
}
