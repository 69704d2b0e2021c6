using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using ERP.Database;
using ERP.Domain.Interfaces.Models;
using FluentValidation;
using FluentValidation.Results;

namespace ERP.Domain
{
    /// <summary>
    /// Base of the models that wrap one entity for a screen: reading and writing it through its
    /// set, validation with the model's validators, errors for the bound controls, and the
    /// record lock that keeps two users from editing the same row.
    /// </summary>
    /// <typeparam name="EntityClass"> The wrapped entity. </typeparam>
    /// <typeparam name="TableEntityClass"> The table description of the entity. </typeparam>
    public class BaseModel<EntityClass, TableEntityClass> : IModel<EntityClass, TableEntityClass>, IDisposable
        where EntityClass : BaseEntity
        where TableEntityClass : IGenericTable<ITableField>
    {
        private const int ValidationDelayMilliseconds = 500;

        private EntityClass _entity;
        private IGenericTable<ITableField> _table;
        private readonly Dictionary<string, List<ValidationFailure>> _errors = new Dictionary<string, List<ValidationFailure>>();
        private System.Timers.Timer _validationTimer;

        public BaseModel()
        {
            PropertyChanged += (sender, e) => OnPropertyChanged(sender, e);
        }

        public BaseModel(EntityClass entity) : this()
        {
            Entity = entity;
            InitializeModel();
        }

        public BaseModel(int id, ErpDatabaseContainer dbContext) : this(id, dbContext, null)
        {
        }

        public BaseModel(int id, ErpDatabaseContainer dbContext, List<string> includes) : this()
        {
            IQueryable<EntityClass> query = dbContext.Set<EntityClass>();
            foreach (string include in includes ?? Enumerable.Empty<string>())
                query = query.Include(include);
            Entity = query.FirstOrDefault(x => x.Id == id);
            InitializeModel();
        }

        #region Entity and table

        public EntityClass Entity
        {
            get => _entity;
            set
            {
                if (_entity != null)
                    _entity.PropertyChanged -= EntityPropertyChanged;
                _entity = value;
                if (_entity != null)
                    _entity.PropertyChanged += EntityPropertyChanged;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// The table description whose EntityName is the entity's type name, read once.
        /// </summary>
        public virtual IGenericTable<ITableField> Table
        {
            get
            {
                if (_table == null)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        dbContext.Configuration.LazyLoadingEnabled = false;
                        string entityName = typeof(EntityClass).Name;
                        _table = dbContext.Tables.AsNoTracking().FirstOrDefault(x => x.EntityName == entityName);
                    }
                }
                return _table;
            }
        }

        /// <summary>
        /// The entity's set in the context shared by the process: the authentication database's
        /// for its entities (users, roles...), else the selected company database's.
        /// </summary>
        public static DbSet<EntityClass> DbSet => BaseEntity.IsAuthentication<EntityClass>()
            ? DatabaseContextManager.GetAuthentication().Set<EntityClass>()
            : DatabaseContextManager.Get().Set<EntityClass>();

        /// <summary>
        /// The navigation paths lists of this entity load with it; none unless a model adds them.
        /// </summary>
        public static List<string> DefaultComplexInclude { get; } = new List<string>();

        /// <summary>
        /// Runs once the entity is set by a constructor.
        /// </summary>
        public virtual void InitializeModel()
        {
        }

        #endregion

        #region Reading and writing

        public virtual EntityClass GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                return Include(dbContext.Set<EntityClass>(), defaultIncludes).AsNoTracking().FirstOrDefault(x => x.Id == id);
            }
        }

        public virtual IEnumerable<EntityClass> GetEntities(Expression<Func<EntityClass, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                return Include(dbContext.Set<EntityClass>(), defaultIncludes).Where(predicate).AsNoTracking().ToList();
            }
        }

        /// <summary>
        /// The same read under the names other callers give the filter and the includes.
        /// </summary>
        public IEnumerable<EntityClass> GetEntities(Expression<Func<EntityClass, bool>> filter) => GetEntities(filter, (IEnumerable<string>)null);

        public IEnumerable<EntityClass> GetEntities(Expression<Func<EntityClass, bool>> predicate, IList<string> includes) => GetEntities(predicate, (IEnumerable<string>)includes);

        /// <summary>
        /// Adds a new entity or writes the changes of a stored one; null when nothing was written.
        /// </summary>
        public virtual EntityClass Save(ErpDatabaseContainer dbContext)
        {
            var entry = dbContext.Entry(Entity);
            DateTime now = DateTime.Now;
            if (entry.State == EntityState.Detached)
            {
                if (Entity.IsNew)
                {
                    if (Entity.CreatedAt == default)
                        Entity.CreatedAt = now;
                    dbContext.Set<EntityClass>().Add(Entity);
                }
                else
                {
                    dbContext.Set<EntityClass>().Attach(Entity);
                    entry.State = EntityState.Modified;
                }
            }
            Entity.UpdatedAt = now;
            SetFatherUpdatedAt(dbContext);
            return dbContext.SaveChanges() > 0 ? Entity : null;
        }

        public virtual EntityClass Save(EntityClass entity, ErpDatabaseContainer dbContext = null)
        {
            Entity = entity;
            return WithContext(dbContext, Save);
        }

        /// <summary>
        /// Marks the row that owns this one as changed; models of child rows override it.
        /// </summary>
        public virtual void SetFatherUpdatedAt(ErpDatabaseContainer dbContext)
        {
        }

        public virtual bool Delete(ErpDatabaseContainer dbContext) => Delete(Entity.Id, dbContext);

        public virtual bool Delete(int id, ErpDatabaseContainer dbContext = null) =>
            WithContext(dbContext, context =>
            {
                var entity = context.Set<EntityClass>().FirstOrDefault(x => x.Id == id);
                if (entity == null)
                    return false;
                context.Set<EntityClass>().Remove(entity);
                return context.SaveChanges() > 0;
            });

        public virtual bool Delete(EntityClass entity, ErpDatabaseContainer dbContext = null) => Delete(entity.Id, dbContext);

        public virtual EntityClass Duplicate(ErpDatabaseContainer dbContext) => Duplicate(Entity.Id, dbContext);

        /// <summary>
        /// Stores a copy of the row with the given id as a new row.
        /// </summary>
        public virtual EntityClass Duplicate(int id, ErpDatabaseContainer dbContext = null) =>
            WithContext(dbContext, context =>
            {
                var original = context.Set<EntityClass>().AsNoTracking().FirstOrDefault(x => x.Id == id);
                return original == null ? null : Duplicate(original, context);
            });

        public virtual EntityClass Duplicate(EntityClass entity, ErpDatabaseContainer dbContext = null) =>
            WithContext(dbContext, context =>
            {
                var copy = context.Set<EntityClass>().Create();
                context.Entry(copy).CurrentValues.SetValues(entity);
                copy.Id = 0;
                copy.CreatedAt = copy.UpdatedAt = DateTime.Now;
                context.Set<EntityClass>().Add(copy);
                context.SaveChanges();
                return copy;
            });

        /// <summary>
        /// Whether the entity differs from its stored row (a new entity always does).
        /// </summary>
        public virtual bool IsEdited(ErpDatabaseContainer DbContext)
        {
            if (Entity == null)
                return false;
            if (Entity.IsNew)
                return true;
            var entry = DbContext.Entry(Entity);
            if (entry.State != EntityState.Detached)
                return entry.State != EntityState.Unchanged;
            var stored = DbContext.Set<EntityClass>().AsNoTracking().FirstOrDefault(x => x.Id == Entity.Id);
            if (stored == null)
                return true;
            var storedValues = DbContext.Entry(stored).CurrentValues;
            return storedValues.PropertyNames.Any(name =>
                !Equals(storedValues[name], typeof(EntityClass).GetProperty(name)?.GetValue(Entity)));
        }

        /// <summary>
        /// The notes a row takes over from the rows it comes from; none unless a model says so.
        /// </summary>
        public virtual List<Note> ParseInheritedNotes(List<NoteUsageLinkingRule> noteUsageLinkingRules, ErpDatabaseContainer dbContext) =>
            new List<Note>();

        /// <summary>
        /// The attachments a row takes over from the rows it comes from; none unless a model says
        /// so.
        /// </summary>
        public virtual List<Attachment> ParseInheritedAttachments(List<AttachmentTypeLinkingRule> attachmentTypeLinkingRules, ErpDatabaseContainer dbContext) =>
            new List<Attachment>();

        /// <summary>
        /// The notes the record takes over through the note usage linking rules of its entity
        /// (with onlyToNotify, only the rules that notify).
        /// </summary>
        public List<Note> GetInheritedNotes(bool onlyToNotify = false)
        {
            string entityName = EntityName;
            return WithContext(null, dbContext => ParseInheritedNotes(dbContext.NoteUsageLinkingRules.Include(x => x.NoteUsage)
                .Where(x => !x.IsDeleted && x.LinkedEntityName == entityName && (!onlyToNotify || x.ShouldNotify)).ToList(), dbContext));
        }

        /// <summary>
        /// The attachments the record takes over through the attachment type linking rules of its
        /// entity.
        /// </summary>
        public List<Attachment> GetInheritedAttachments()
        {
            string entityName = EntityName;
            return WithContext(null, dbContext => ParseInheritedAttachments(dbContext.AttachmentTypeLinkingRules.Include(x => x.AttachmentType)
                .Where(x => !x.IsDeleted && x.LinkedEntityName == entityName).ToList(), dbContext));
        }

        /// <summary>
        /// A file name to suggest for a new attachment of the record; null when the model has none.
        /// </summary>
        public virtual string GetAttachmentFileNameAdvise() => null;

        public virtual bool AreNotesSupported => true;

        public virtual bool AreAttachmentsSupported => true;

        public virtual bool AreAdditionalFieldsSupported => true;

        /// <summary>
        /// The entity's name, as the note usages, attachment types and tables name it.
        /// </summary>
        public virtual string EntityName => typeof(EntityClass).Name;

        /// <summary>
        /// The entity's last update time (notified after a save).
        /// </summary>
        public DateTime UpdatedAt => Entity?.UpdatedAt ?? default;

        /// <summary>
        /// The record's notes (its live notes of this entity's usages); none for a record not
        /// saved yet.
        /// </summary>
        public virtual List<Note> Notes
        {
            get
            {
                if (Entity == null || Entity.IsNew)
                    return new List<Note>();
                int id = Entity.Id;
                string entityName = EntityName;
                return WithContext(null, dbContext => dbContext.Notes.AsNoTracking()
                    .Where(x => x.TableRecordId == id && !x.IsDeleted && x.NoteUsage.EntityName == entityName).ToList());
            }
        }

        /// <summary>
        /// The stored record is gone or marked deleted since the model read it (another user
        /// deleted it); never for a record not saved yet.
        /// </summary>
        public bool HasBeenDeleted
        {
            get
            {
                if (Entity == null || Entity.IsNew)
                    return false;
                int id = Entity.Id;
                using (DbContext dbContext = BaseEntity.IsAuthentication<EntityClass>()
                    ? new ERP.Database.Authentication.AuthenticationDatabaseContainer()
                    : new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Read, then tested: some authentication entities map the flag as isDeleted.
                    var stored = dbContext.Set<EntityClass>().AsNoTracking().FirstOrDefault(x => x.Id == id);
                    return stored == null || stored.IsDeleted;
                }
            }
        }

        /// <summary>
        /// Adds a note to the model's record in the given context: by the record's id, or, for a
        /// record not saved yet, through the record itself, which the context binds it to when it
        /// saves them.
        /// </summary>
        public virtual void AddNote(ErpDatabaseContainer dbContext, Note note) => AddNote(dbContext.Notes, note);

        /// <summary>
        /// The same, into the notes set a screen edits.
        /// </summary>
        public virtual void AddNote(DbSet<Note> notesSet, Note note)
        {
            note.EntityObject = Entity;
            if (!Entity.IsNew)
                note.TableRecordId = Entity.Id;
            notesSet.Add(note);
        }

        public virtual void DeleteNote(DbSet<Note> notesSet, Note note) => notesSet.Remove(note);

        /// <summary>
        /// Gives the record its default notes: each note it takes over through its entity's note
        /// usage linking rules (with onlyToNotify, only the rules that notify) is added as a copy,
        /// unless the notes set already holds a live note of the record with that usage and text.
        /// </summary>
        public virtual void PopulateDefaultNotes(DbSet<Note> notesSet, bool onlyToNotify = false)
        {
            foreach (Note inheritedNote in GetInheritedNotes(onlyToNotify))
            {
                bool isThere = notesSet.Local.Any(x => !x.IsDeleted && x.UsageId == inheritedNote.UsageId && x.Text == inheritedNote.Text
                    && (x.EntityObject == Entity || (!Entity.IsNew && x.TableRecordId == Entity.Id)));
                if (!isThere)
                    AddNote(notesSet, new Note { UsageId = inheritedNote.UsageId, Text = inheritedNote.Text, ClonedFromNoteId = inheritedNote.Id == 0 ? (int?)null : inheritedNote.Id });
            }
        }

        public virtual void PopulateDefaultNotes(ErpDatabaseContainer dbContext, bool onlyToNotify = false) => PopulateDefaultNotes(dbContext.Notes, onlyToNotify);

        /// <summary>
        /// Adds an attachment to the model's record, as AddNote does for notes.
        /// </summary>
        public virtual void AddAttachment(ErpDatabaseContainer dbContext, Attachment attachment) => AddAttachment(dbContext.Attachments, attachment);

        public virtual void AddAttachment(DbSet<Attachment> attachmentsSet, Attachment attachment)
        {
            attachment.EntityObject = Entity;
            if (!Entity.IsNew)
                attachment.TableRecordId = Entity.Id;
            attachmentsSet.Add(attachment);
        }

        public virtual void DeleteAttachment(DbSet<Attachment> attachmentsSet, Attachment attachment) => attachmentsSet.Remove(attachment);

        /// <summary>
        /// Adds an additional field to the model's record in the given context: by the record's
        /// id, or through the record itself while it is not saved yet.
        /// </summary>
        public virtual void AddAdditionalField(ErpDatabaseContainer dbContext, AdditionalField additionalField)
        {
            additionalField.EntityObject = Entity;
            if (!Entity.IsNew)
                additionalField.RecordId = Entity.Id;
            dbContext.AdditionalFields.Add(additionalField);
        }

        /// <summary>
        /// Additional fields are defined for the entity's table.
        /// </summary>
        public bool HasAdditionalFieldDefinitions
        {
            get
            {
                int? tableId = Table?.Id;
                return tableId.HasValue && WithContext(null, dbContext => dbContext.AdditionalFieldDefinitions.Any(x => x.TableId == tableId && !x.IsDeleted));
            }
        }

        /// <summary>
        /// The record's additional field values by their definition's name, in the definitions'
        /// order.
        /// </summary>
        public Dictionary<string, string> BaseAdditionalFields
        {
            get
            {
                int? tableId = Table?.Id;
                if (!tableId.HasValue || Entity == null || Entity.IsNew)
                    return new Dictionary<string, string>();
                int id = Entity.Id;
                return WithContext(null, dbContext => dbContext.AdditionalFields.Include(x => x.AdditionalFieldDefinition)
                    .Where(x => x.AdditionalFieldDefinition.TableId == tableId && x.RecordId == id && !x.IsDeleted).ToList()
                    .OrderBy(x => x.AdditionalFieldDefinition.Sequence).ToDictionary(x => x.AdditionalFieldDefinition.Name, x => x.Value));
            }
        }

        /// <summary>
        /// The additional fields are validated with the record when the entity supports them.
        /// </summary>
        public virtual bool ShouldValidateAdditionalFields() => AreAdditionalFieldsSupported;

        /// <summary>
        /// The errors of the record's additional fields, as the screen shows them.
        /// </summary>
        public ObservableCollection<ValidationFailure> AdditionalFieldsErrors
        {
            get => _additionalFieldsErrors;
            set
            {
                _additionalFieldsErrors = value;
                NotifyPropertyChanged();
            }
        }

        private ObservableCollection<ValidationFailure> _additionalFieldsErrors = new ObservableCollection<ValidationFailure>();

        /// <summary>
        /// The row is ticked in a list.
        /// </summary>
        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                _isSelected = value;
                NotifyPropertyChanged();
            }
        }

        private bool _isSelected;

        private static IQueryable<EntityClass> Include(IQueryable<EntityClass> query, IEnumerable<string> includes)
        {
            foreach (string include in includes ?? Enumerable.Empty<string>())
                query = query.Include(include);
            return query;
        }

        private static T WithContext<T>(ErpDatabaseContainer dbContext, Func<ErpDatabaseContainer, T> action)
        {
            if (dbContext != null)
                return action(dbContext);
            using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                return action(context);
            }
        }

        #endregion

        #region Record locks

        public bool IsLocked
        {
            get
            {
                if (Entity == null || Entity.IsNew || Table == null)
                    return false;
                int tableId = Table.Id, recordId = Entity.Id;
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return dbContext.Locks.Any(x => x.TableId == tableId && x.TableRecordId == recordId && !x.IsDeleted);
                }
            }
        }

        /// <summary>
        /// Takes the lock of the entity's row, unless the row is locked already.
        /// </summary>
        public void Lock()
        {
            if (Entity == null || Entity.IsNew || Table == null || IsLocked)
                return;
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                DateTime now = DateTime.Now;
                // The lock names the session and process holding it, so others can tell who has the row.
                var recordLock = new Lock { TableId = Table.Id, TableRecordId = Entity.Id, SessionId = Components.SessionHandler.CurrentSession?.Id ?? 0, Pid = Environment.ProcessId, CreatedAt = now, UpdatedAt = now };
                dbContext.Locks.Add(recordLock);
                dbContext.SaveChanges();
                HeldLocks.Add(recordLock.Id);
            }
        }

        /// <summary>
        /// Releases the lock of the entity's row taken by this process.
        /// </summary>
        public void Unlock()
        {
            if (Entity == null || Table == null)
                return;
            int tableId = Table.Id, recordId = Entity.Id;
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var held = HeldLocks.Snapshot();
                var locks = dbContext.Locks.Where(x => x.TableId == tableId && x.TableRecordId == recordId && held.Contains(x.Id)).ToList();
                dbContext.Locks.RemoveRange(locks);
                dbContext.SaveChanges();
                foreach (var recordLock in locks)
                    HeldLocks.Remove(recordLock.Id);
            }
        }

        /// <summary>
        /// Releases every lock this process still holds (on exit or after a crash).
        /// </summary>
        public static void RemoveDeathLocks()
        {
            var held = HeldLocks.Snapshot();
            if (held.Count == 0)
                return;
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                dbContext.Locks.RemoveRange(dbContext.Locks.Where(x => held.Contains(x.Id)).ToList());
                dbContext.SaveChanges();
            }
            foreach (int id in held)
                HeldLocks.Remove(id);
        }

        #endregion

        #region Validation and errors

        /// <summary>
        /// The rules the entity must meet before it is saved.
        /// </summary>
        public IValidator Validator { get; set; }

        /// <summary>
        /// Rules that only warn; their messages do not stop a save.
        /// </summary>
        public IValidator WarningValidator { get; set; }

        public List<ValidationFailure> Warnings { get; private set; } = new List<ValidationFailure>();

        /// <summary>
        /// The last validation left warnings.
        /// </summary>
        public bool HasWarnings => Warnings.Count > 0;

        /// <summary>
        /// Runs the validators: each failure becomes an error of its property; the result is
        /// whether the rules are met (true when the model has no validator).
        /// </summary>
        public virtual bool Validate()
        {
            ClearErrors();
            Warnings = WarningValidator == null
                ? new List<ValidationFailure>()
                : WarningValidator.Validate(new ValidationContext<object>(this)).Errors.ToList();
            if (Validator == null)
                return true;
            var result = Validator.Validate(new ValidationContext<object>(this));
            foreach (var failure in result.Errors)
                AddError(failure);
            return result.IsValid;
        }

        /// <summary>
        /// The record's additional fields are valid: each is validated (all of them, so every
        /// field shows its errors).
        /// </summary>
        public virtual bool ValidateAdditionalFields(IEnumerable<BaseModel<AdditionalField, IGenericTable<ITableField>>> additionalFields) =>
            additionalFields.Select(x => x.Validate()).ToList().All(x => x);

        /// <summary>
        /// The record's attachments meet the model's rules; a model without attachment rules has
        /// nothing to check.
        /// </summary>
        public virtual bool ValidateAttachments(ErpDatabaseContainer dbContext) => true;

        /// <summary>
        /// Tells the bound controls again about every property in error.
        /// </summary>
        public void NotifyErrors()
        {
            foreach (string name in _errors.Keys.ToList())
                RaiseErrorsChanged(name);
        }

        /// <summary>
        /// Called a moment after the entity stops changing: validates it again.
        /// </summary>
        public virtual Task OnValidationTickElapsed()
        {
            Validate();
            return Task.CompletedTask;
        }

        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        public bool HasErrors => _errors.Count > 0;

        /// <summary>
        /// The failures of the last validation and those added since, each with its property and
        /// message (a failure reads as its message).
        /// </summary>
        public IEnumerable<ValidationFailure> Errors
        {
            get => _errors.SelectMany(x => x.Value).ToList();
            set
            {
                ClearErrors();
                foreach (var error in value ?? Enumerable.Empty<ValidationFailure>())
                    AddError(error);
            }
        }

        public IEnumerable GetErrors(string propertyName)
        {
            if (string.IsNullOrEmpty(propertyName))
                return Errors;
            return _errors.TryGetValue(propertyName, out var errors) ? errors : Enumerable.Empty<ValidationFailure>();
        }

        public void RaiseErrorsChanged(string propertyName)
        {
            ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
            NotifyPropertyChanged(nameof(HasErrors));
        }

        public void ClearErrors()
        {
            var names = _errors.Keys.ToList();
            _errors.Clear();
            foreach (string name in names)
                RaiseErrorsChanged(name);
        }

        public void ClearErrors(string propertyName)
        {
            if (_errors.Remove(propertyName ?? string.Empty))
                RaiseErrorsChanged(propertyName);
        }

        public void AddError(string propertyName, string error) => AddError(new ValidationFailure(propertyName ?? string.Empty, error));

        private void AddError(ValidationFailure failure)
        {
            string propertyName = failure.PropertyName ?? string.Empty;
            if (!_errors.TryGetValue(propertyName, out var errors))
                _errors[propertyName] = errors = new List<ValidationFailure>();
            if (!errors.Any(x => x.ErrorMessage == failure.ErrorMessage))
            {
                errors.Add(failure);
                RaiseErrorsChanged(propertyName);
            }
        }

        /// <summary>
        /// Tells the bound controls the errors of a property changed; a property of the entity is
        /// named through it ("Entity.Name").
        /// </summary>
        public void RaiseError(string propertyName, bool isEntity) =>
            RaiseErrorsChanged(isEntity ? nameof(Entity) + "." + propertyName : propertyName);

        #endregion

        #region Notification

        public event PropertyChangedEventHandler PropertyChanged;

        public void NotifyPropertyChanged([CallerMemberName] string propertyName = "") =>
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        public virtual void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        public virtual void OnEntityPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        private void EntityPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnEntityPropertyChanged(sender, e);
            if (Validator == null && WarningValidator == null)
                return;
            if (_validationTimer == null)
            {
                _validationTimer = new System.Timers.Timer(ValidationDelayMilliseconds) { AutoReset = false };
                _validationTimer.Elapsed += async (s, args) => await OnValidationTickElapsed();
            }
            _validationTimer.Stop();
            _validationTimer.Start();
        }

        #endregion

        #region Disposal

        public virtual void CleanUp()
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposing)
                return;
            CleanUp();
            _validationTimer?.Dispose();
            _validationTimer = null;
            if (_entity != null)
                _entity.PropertyChanged -= EntityPropertyChanged;
        }

        #endregion
    }

    /// <summary>
    /// The record locks this process took, whatever the model.
    /// </summary>
    internal static class HeldLocks
    {
        private static readonly HashSet<int> _ids = new HashSet<int>();

        public static void Add(int id)
        {
            lock (_ids) _ids.Add(id);
        }

        public static void Remove(int id)
        {
            lock (_ids) _ids.Remove(id);
        }

        public static List<int> Snapshot()
        {
            lock (_ids) return _ids.ToList();
        }
    }
}
