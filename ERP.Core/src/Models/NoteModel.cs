/*
 * Loads and validates notes, each read opening its own context and returning untracked entities.
 * The usage of a note is looked up by the note's UsageId each time it is read. A static helper
 * builds an unsaved note from text and a usage id.
 */
using ERP.Database;
using ERP.Domain;
using FluentValidation;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;

namespace ERP.Core.Models
{
    public class NoteModel : BaseModel<Note, IGenericTable<ITableField>>
    {
        public NoteModel() { }
        public NoteModel(Note entity = null) : base(entity ?? new Note()) { }

        public NoteUsage NoteUsage
        {
            get
            {
                // Opens a new context and queries on every read, so repeated reads each hit the
                // database; the result is null when no usage has this id.
                using(var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return dbContext.NoteUsages
                        .AsNoTracking()
                        .Where(x => x.Id == this.Entity.UsageId)
                        .FirstOrDefault();
                }
            }
        }

        public override Note GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // Include paths are applied in the order given; with null, only the Note row is
                // loaded.
                IQueryable<Note> list = dbContext.Notes;
                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        list = list.Include(include);
                    }
                }
                // AsNoTracking returns a detached entity, and FirstOrDefault gives null when no
                // note has this id.
                var results = list
                    .AsNoTracking()
                    .Where(x => x.Id == id)
                    .FirstOrDefault();

                return results;
            }
        }
        public override IEnumerable<Note> GetEntities(Expression<Func<Note, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<Note> list = dbContext.Notes;
                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        list = list.Include(include);
                    }
                }
                // ToList runs the query while the context is still open, since it is disposed when
                // the using block ends.
                var results = list
                    .AsNoTracking()
                    .Where(predicate)
                    .ToList();

                return results;
            }
        }
        public override Note Duplicate(ErpDatabaseContainer dbContext) 
        {
            throw new NotImplementedException();
        }
        public override Note Duplicate(int id, ErpDatabaseContainer dbContext = null)
        {
            throw new NotImplementedException(); 
        }
        public override Note Duplicate(Note entity, ErpDatabaseContainer dbContext = null) 
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Builds a new in-memory Note with TableRecordId set to -1; nothing is added to a context
        /// or saved, and Id keeps its default.
        /// </summary>
        public static Note Build (string text, int noteUsageId)
        {
            return new Note() { UsageId = noteUsageId, 
                                Text = text,
                                TableRecordId = -1
                              };
        }
        public override bool Validate()
        {
            // Keeps any validator already assigned and creates the default one only when none is
            // set.
            if (this.Validator == null)
            {
                this.Validator = new NoteValidator();
            }
            return base.Validate();
        }
    }
    public class NoteValidator : AbstractValidator<BaseModel<Note, IGenericTable<ITableField>>>
    {
        /// <summary>
        /// Declares no rules.
        /// </summary>
        public NoteValidator() { }
    }
}
