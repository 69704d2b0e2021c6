/*
 * Wraps a FluteDefinition entity for binding and persistence, keeping its flute, position and
 * take-up factor consistent. Setting Flute re-runs the Position setter so the stored position is
 * clamped to the new flute length, and it resets the take-up factor. It then raises change
 * notifications for the two editability flags. Reads open a short-lived context and return
 * untracked entities, while Save and Delete work on a context the caller supplies, or one Delete
 * creates and disposes itself. Validation lazily attaches a FluteDefinitionValidator before
 * deferring to the base model.
 */
using ERP.Database;
using ERP.Domain;
using FluentValidation;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;

namespace ERP.Core.Models
{
    public class FluteDefinitionModel : BaseModel<FluteDefinition, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Cached metadata row, filled on first access of Table and reused afterwards.
        /// </summary>
        private IGenericTable<ITableField> _table;
        private bool _isHighlighted;

        public override IGenericTable<ITableField> Table
        {
            get
            {
                if (_table == null)
                {
                    // The context lives only for this lookup, and lazy loading is off, so the
                    // cached row keeps no live link to the database.
                    using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        db.Configuration.LazyLoadingEnabled = false;
                        // First throws if no table row has the entity name "FluteDefinition";
                        // nothing is cached in that case, so the next access retries.
                        _table = db.Tables.Where(x => x.EntityName == "FluteDefinition").First();
                    }
                }
                return _table;
            }
        }

        /// <summary>
        /// A new TableModel is built on every read around the cached Table.
        /// </summary>
        public TableModel TableModel => new TableModel(Table as Table);

        /// <summary>
        /// Possibilita de editar la posición verdadera en un material o no.
        /// </summary>
        public bool CanEditPosition
        {
            get
            {
                // Editable when no flute is set or the flute has one or two characters, for
                // example "B" or "BC"; a three-character value such as "BCE" locks the position.
                if (Entity.Flute != null)
                    if (Entity.Flute.Length < 3)
                        return true;
                    else
                        return false;
                else
                    return true;
            }
        }

        /// <summary>
        /// Possibilita de editar el factor de absorción en un material o no. No se puede editar el factor de absorción cuando el material no es de una sola cara.
        /// </summary>
        public bool CanEditTakeUpFactor
        {
            get
            {
                // Only a single-character flute, or none, allows editing the take-up factor; this
                // matches the Flute setter, which forces the factor to 1 for any other length.
                if (Entity.Flute != null)
                    if (Entity.Flute.Length == 1)
                        return true;
                    else
                        return false;
                else
                    return true;
            }
        }

        public bool IsHighlighted
        {
            get { return _isHighlighted; }
            set
            {
                _isHighlighted = value;
                NotifyPropertyChanged();
            }
        }

        public string Flute
        {
            get
            {
                return Entity.Flute;
            }
            set
            {
                Entity.Flute = value;
                // Re-assigning the current position through the property applies the clamping
                // rules for the new flute length, for example position 3 becomes 2 when the flute
                // changes to two characters.
                this.Position = Entity.Position;
                if (Flute != null)
                {
                    switch (Flute.Length)
                    {
                        case 1:
                            break;
                        // Any length other than 1, including an empty string, resets the take-up
                        // factor to 1.
                        default:
                            Entity.TakeUpFactor = 1;
                            break;
                    }
                }
                NotifyPropertyChanged(nameof(CanEditPosition));
                NotifyPropertyChanged(nameof(CanEditTakeUpFactor));
                NotifyPropertyChanged();
            }
        }

        public int Position
        {
            get
            {
                return Entity.Position;
            }
            set
            {
                // The value is stored first and then clamped, so Entity.Position can briefly hold
                // an out-of-range value.
                Entity.Position = value;
                if (Flute != null)
                {
                    switch (Flute.Length)
                    {
                        case 1:
                            break;
                        case 2:
                            // A two-character flute allows positions up to 2; for example, 5
                            // becomes 2, while 0 or negative values are kept.
                            if (Entity.Position > 2)
                                Entity.Position = 2;
                            break;
                        case 3:
                            Entity.Position = 1;
                            break;
                        // Reached for lengths of four or more and for an empty string, which both
                        // fix the position at 1.
                        default:
                            Entity.Position = 1;
                            break;
                    }
                }
                NotifyPropertyChanged();
            }
        }

        public FluteDefinitionModel() : base() { }

        public FluteDefinitionModel(int fluteDefinitionId, ErpDatabaseContainer dbContext)
            : base(fluteDefinitionId, dbContext) { }

        public FluteDefinitionModel(int fluteDefinitionId, ErpDatabaseContainer dbContext, List<string> includes)
            : base(fluteDefinitionId, dbContext, includes) { }

        /// <summary>
        /// A null argument yields a fresh FluteDefinition, and this constructor subscribes to the
        /// entity's own change events.
        /// </summary>
        public FluteDefinitionModel(FluteDefinition entity = null) : base(entity ?? new FluteDefinition())
        {
            Entity.PropertyChanged += OnEntityPropertyChanged;
        }

        private void OnEntityPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Changes made directly on the entity, bypassing the Flute setter, still refresh
            // CanEditPosition, but not CanEditTakeUpFactor.
            if (e.PropertyName == nameof(FluteDefinition.Flute))
            {
                NotifyPropertyChanged(nameof(CanEditPosition));
            }
        }

        public override FluteDefinition GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<FluteDefinition> list = db.FluteDefinitions;
                if (defaultIncludes != null)
                    foreach (var i in defaultIncludes)
                        list = list.Include(i);

                // Returns a detached entity, or null when no row has the id; each include path
                // must name a navigation property or the query fails.
                return list.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        public override IEnumerable<FluteDefinition> GetEntities(Expression<Func<FluteDefinition, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<FluteDefinition> list = db.FluteDefinitions;
                if (defaultIncludes != null)
                    foreach (var i in defaultIncludes)
                        list = list.Include(i);

                // ToList materializes the results before the context is disposed, sorted by Code.
                return list.Where(predicate).OrderBy(x => x.Code).AsNoTracking().ToList().AsEnumerable();
            }
        }

        public override FluteDefinition Save(ErpDatabaseContainer dbContext)
        {
            // A detached entity, such as one from GetEntity, is added as new; this happens even if
            // a row with its id already exists.
            if (dbContext.Entry(Entity).State == EntityState.Detached)
            {
                dbContext.FluteDefinitions.Add(Entity);
            }
            // SaveChanges counts every pending change on the shared context, so other pending
            // edits make the count differ from 1 and the method returns null.
            var rows = dbContext.SaveChanges();
            if (rows == 1)
                return Entity;
            else
                return null;
        }

        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            return (Delete(Entity.Id, dbContext));
        }

        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            bool dbSelfHandled = false;
            // With no context supplied, one is created here and disposed after saving.
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                dbSelfHandled = true;
            }
            // First throws when no row has the id.
            var entity = dbContext.FluteDefinitions.Where(x => x.Id == id).First();
            dbContext.FluteDefinitions.Remove(entity);
            var rows = dbContext.SaveChanges();
            if (dbSelfHandled)
                dbContext.Dispose();
            if (rows == 1)
                return true;
            else
                return false;
        }

        /// <summary>
        /// The validator is created once and kept for later calls.
        /// </summary>
        public override bool Validate()
        {
            if (Validator == null)
                Validator = new FluteDefinitionValidator();

            return base.Validate();
        }

        public override string ToString()
        {
            return Entity.Code;
        }
    }
}
