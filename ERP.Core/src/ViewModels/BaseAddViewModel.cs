/*
 * Drives a screen that adds or edits one entity through its model, working on one shared database
 * context. Lazily built commands route each button to a hook sequence of Before, action and After
 * methods, which subclasses override. The constructors set the context and model first, add a new
 * entity to the context, and then load default additional fields and attachments. A validation
 * tick reruns Validate, stores the result in IsValid and re-raises CanExecuteChanged, so the save
 * buttons follow CanSave. The three save commands share CurrentTask, so only one save runs at a
 * time; each goes through validation, BeforeSave, SaveAsync, AfterSave and log notes.
 */
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels.Commands;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels.AdditionalFields;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components.Exporter;
using ERP.Domain.Components.Exporter.FormatExporter;
using System;
using System.Data.Entity;
using System.Data.Entity.Core.Objects;
using System.Data.Entity.Infrastructure;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Subclasses supply the real work through the virtual hooks (SaveAsync, CreateNew,
    /// CustomValidation, Cancel and the rest); this base supplies the commands, the validation
    /// cycle and the one-save-at-a-time guard.
    /// </summary>
    public abstract class BaseAddViewModel<EntityModel, Entity> : BaseViewModel, IAddViewModel<EntityModel, Entity> where EntityModel : BaseModel<Entity, IGenericTable<ITableField>> where Entity : BaseEntity
    {
        private UserControl _windowActions;
        public override UserControl WindowActions
        {
            get
            {
                // Created on first read, so an opener that sets its own control before then
                // replaces the default template; the lazy path raises no change notification.
                if (_windowActions == null)
                {
                    _windowActions = new UserControls.ApplicationFunctionalities.Templates.WindowActions();

                }
                return _windowActions;
            }
            set
            {
                _windowActions = value;
                NotifyPropertyChanged();
            }
        }

        private DelegateCommand _saveAsyncCommand;
        public DelegateCommand SaveAsyncCommand
        {
            get
            {

                // Built once and cached, with CanSave as its can-execute; WPF asks again only when
                // OnValidationTickElapsed raises CanExecuteChanged.
                if (_saveAsyncCommand == null)
                    _saveAsyncCommand = new DelegateCommand(
                        async (param) =>
                        {
                            try
                            {
                                await SaveAsyncCommandAction();
                            }
                            catch (Exception exception)
                            {
                                // Any exception from the save pipeline is shown to the user here,
                                // so it does not escape the async lambda.
                                await ExceptionHandler.ShowAsync(exception);
                            }
                        },
                        (param) => CanSave()
                    );
                return _saveAsyncCommand;
            }
            set
            {
                _saveAsyncCommand = value;
            }
        }

        private DelegateCommand _saveAndCloseAsyncCommand;
        public DelegateCommand SaveAndCloseAsyncCommand
        {
            get
            {

                // Same pipeline as SaveAsyncCommand, but the window closes when the save succeeds.
                if (_saveAndCloseAsyncCommand == null)
                    _saveAndCloseAsyncCommand = new DelegateCommand(
                        async (param) =>
                        {
                            try
                            {
                                await SaveAndCloseAsyncCommandAction();
                            }
                            catch (Exception exception)
                            {
                                await ExceptionHandler.ShowAsync(exception);
                            }
                        },
                        (param) => CanSave()
                    );
                return _saveAndCloseAsyncCommand;
            }
            set
            {
                _saveAndCloseAsyncCommand = value;
            }
        }

        private DelegateCommand _saveAndNewAsyncCommand;
        public DelegateCommand SaveAndNewAsyncCommand
        {
            get
            {

                // Also needs CanUserSaveAndNew, so an opener can hide "save and new" while plain
                // save stays available.
                if (_saveAndNewAsyncCommand == null)
                    _saveAndNewAsyncCommand = new DelegateCommand(
                        async (param) =>
                        {
                            try
                            {
                                await SaveAndNewAsyncCommandAction();
                            }
                            catch (Exception exception)
                            {
                                await ExceptionHandler.ShowAsync(exception);
                            }
                        },
                        (param) => CanSave() && CanUserSaveAndNew
                    );
                return _saveAndNewAsyncCommand;
            }
            set
            {
                _saveAndNewAsyncCommand = value;
            }
        }
        private DelegateCommand _cancelCommand;

        public DelegateCommand CancelCommand
        {
            get
            {
                // Synchronous cancel path; CancelAsyncCommand below runs the same hooks around
                // CancelAsync instead of Cancel.
                if (_cancelCommand == null)
                    _cancelCommand = new DelegateCommand(
                        (param) => { CancelCommandAction(); },
                        (param) => CanCancel()
                    );
                return _cancelCommand;
            }

        }

        private DelegateCommand _cancelAsyncCommand;

        public DelegateCommand CancelAsyncCommand
        {
            get
            {
                if (_cancelAsyncCommand == null)
                    _cancelAsyncCommand = new DelegateCommand(
                        (param) => { CancelAsyncCommandAction(); },
                        (param) => CanCancel()
                    );
                return _cancelAsyncCommand;
            }
        }

        private DelegateCommand _openNotesCommand;

        public DelegateCommand OpenNotesCommand
        {
            get
            {
                if (_openNotesCommand == null)
                    _openNotesCommand = new DelegateCommand(
                        (param) => { OpenNotesCommandAction(); },
                        (param) => CanOpenNotes()
                    );
                return _openNotesCommand;
            }
        }

        private DelegateCommand _openAttachmentsCommand;

        public DelegateCommand OpenAttachmentsCommand
        {
            get
            {
                if (_openAttachmentsCommand == null)
                    _openAttachmentsCommand = new DelegateCommand(
                        (param) => { OpenAttachmentsCommandAction(); },
                        (param) => CanOpenAttachments()
                    );
                return _openAttachmentsCommand;
            }
        }
        private DelegateCommand _openAdditionalFieldsCommand;

        public DelegateCommand OpenAdditionalFieldsCommand
        {
            get
            {
                // The command parameter is passed on unchanged to OpenAdditionalFields, so an
                // override can act on what the view binds.
                if (_openAdditionalFieldsCommand == null)
                    _openAdditionalFieldsCommand = new DelegateCommand(
                        (param) => { OpenAdditionalFieldsCommandAction(param); },
                        (param) => CanOpenAdditionalFields()
                    );
                return _openAdditionalFieldsCommand;
            }
        }

        private DelegateCommand _exportCommand;

        public DelegateCommand ExportCommand
        {
            get
            {
                if (_exportCommand == null)
                    _exportCommand = new DelegateCommand(
                        (param) => { Export(); },
                        (param) => CanExport()
                    );
                return _exportCommand;
            }
        }
        /// <summary>
        /// False by default, so the export command stays disabled unless a subclass or the opener
        /// turns it on.
        /// </summary>
        public virtual bool IsExportEnabled
        {
            get;
            set;
        } = false;

        /// <summary>
        /// Each constructor overload sets only the source it receives, so at most one of these
        /// three is non-null unless code sets them later.
        /// </summary>
        public IEditableListViewModel<EntityModel, Entity> SourceEditableListViewModel
        {
            get;
            set;
        }

        public BaseInnerEditableListViewModel<EntityModel, Entity> SourceInnerEditableListViewModel
        {
            get;
            set;
        }
        public IListViewModel<EntityModel, Entity> SourceListViewModel
        {
            get;
            set;
        }

        private EntityModel _model;
        public EntityModel Model
        {
            get
            {
                return _model;
            }
            set
            {
                _model = value;
                NotifyPropertyChanged();
            }
        }

        public BaseAddViewModel() : base(true)
        {
            // Also set again by the model constructor, after the context and model are in place.
            ApplicationFunctionalityString = "Add";
        }

        /// <summary>
        /// Model must be set before the two initializers, since both read Model.Table or
        /// Model.Entity from it. A given context is the screen's from the start, so the entity,
        /// its additional fields and attachments are in the context it saves.
        /// </summary>
        public BaseAddViewModel(EntityModel model, ErpDatabaseContainer dbContext = null) : this()
        {
            // Without a context argument, the screen keeps the one its base gives it.
            if (dbContext != null)
                DbContext = dbContext;
            Model = model;
            // A new entity is added to the screen's context, so that the model's Save finds it
            // added (the authentication database's entities are saved in their own context).
            if (model.Entity?.IsNew == true && !BaseEntity.IsAuthentication<Entity>())
                DbContext.Set<Entity>().Add(model.Entity);
            ApplicationFunctionalityString = "Add";

            // Both initializers read Model, so they must stay after the assignment above.
            InitializeDefaultAdditionalFields();
            InitializeAttachments();
        }

        public BaseAddViewModel(IEditableListViewModel<EntityModel, Entity> editableListViewModel, EntityModel model, ErpDatabaseContainer dbContext = null) : this(model, dbContext)
        {
            SourceEditableListViewModel = editableListViewModel;
        }

        /// <summary>
        /// No context is passed here, so a screen opened from a plain list always works on its own
        /// default context.
        /// </summary>
        public BaseAddViewModel(IListViewModel<EntityModel, Entity> listViewModel, EntityModel model) : this(model)
        {
            SourceListViewModel = listViewModel;
        }

        public BaseAddViewModel(BaseInnerEditableListViewModel<EntityModel, Entity> innerEditableListViewModel, EntityModel model) : this(model)
        {
            SourceInnerEditableListViewModel = innerEditableListViewModel;
        }

        public virtual void InitializeDefaultAdditionalFields()
        {
            // Covers each non-deleted definition of the model's table, so validation sees the
            // default fields before the user opens the additional fields window.
            foreach (var additionalFieldDefinition in
                 DbContext.AdditionalFieldDefinitions.Where(x => !x.IsDeleted && x.TableId == Model.Table.Id))
            {
                AdditionalFieldsViewModel<Entity, EntityModel>.GetOrCreateAdditionalField(
                    DbContext.AdditionalFields, DbContext.AdditionalFieldDefinitions,
                    additionalFieldDefinition.Id, Model);
            }
        }

        public void InitializeAttachments()
        {
            // Load puts the matching attachments into the context's local cache, so attachment
            // validation and the attachments window find them without another query.
            DbContext.Attachments.Where(x => x.TableRecordId == Model.Entity.Id && !x.IsDeleted).Load();
        }

        public override bool CanCloseWindow()
        {
            // A new entity can always close; an existing one can close only when the model reports
            // no edits against this context.
            return Model.Entity.IsNew || !Model.IsEdited(DbContext);
        }
        private bool _isValid;
        public bool IsValid
        {
            get
            {
                return _isValid;
            }
            set
            {
                // Dispatcher.CurrentDispatcher belongs to the calling thread, so the assignment
                // and notification run synchronously on whichever thread sets the value.
                Dispatcher.CurrentDispatcher.Invoke(() => { _isValid = value; NotifyPropertyChanged(); });
            }
        }

        public async Task<bool> Validate()
        {
            // All checks run on the UI thread, which also owns the shared context. Each one is
            // evaluated before the results are combined, so Model.NotifyErrors reports every
            // failing area, not just the first.
            bool allValid = await Application.Current.Dispatcher.InvokeAsync(() =>
            {
                var customValid = CustomValidation();
                var modelValid = Model.Validate();
                var additionalFieldsValid = true;
                var attachmentsValid = true;
                try
                {
                    // The additional-field and attachment checks run only while the object context
                    // still has a connection; if either throws, both flags keep the values they
                    // had reached, starting from true.
                    var objectContext = ((IObjectContextAdapter)DbContext).ObjectContext;
                    if (objectContext.Connection != null)
                    {
                        additionalFieldsValid = AdditionalFieldsValidation();
                        attachmentsValid = AttachmentsValidation();
                    }
                }
                catch (Exception e)
                {
                }
                Model.NotifyErrors();
                // For example, custom true, model false, fields true and attachments true give
                // false, yet NotifyErrors has already shown the model's errors.
                return modelValid && additionalFieldsValid && customValid && attachmentsValid;
            });
            return allValid;
        }

        public virtual bool AdditionalFieldsValidation()
        {
            // Joins the stored fields for this record's Id with every field in the context whose
            // EntityObject is this entity, which covers fields of a new entity not yet linked by
            // Id; the second source lists all additional fields and filters them in memory.
            return Model.ValidateAdditionalFields(
                DbContext.AdditionalFields.Where(x => x.RecordId == Model.Entity.Id && !x.IsDeleted)
                    .ToList()
                    .Concat(DbContext.AdditionalFields.ToList().Where(x => x.EntityObject == Model.Entity))
                    .Select(x => new AdditionalFieldModel(x)));
        }

        public virtual bool AttachmentsValidation()
        {
            return Model.ValidateAttachments(DbContext);
        }

        public virtual bool CustomValidation()
        {
            // The default accepts everything; an override adds screen-specific rules, and its
            // result is combined with the others in Validate.
            return true;
        }

        /// <summary>
        /// Holds the save in progress; the save actions and the validation tick check it before
        /// they start work.
        /// </summary>
        private Task<bool> _currentTask;
        public Task<bool> CurrentTask
        {
            get
            {
                return _currentTask;
            }
            set
            {
                Dispatcher.CurrentDispatcher.Invoke(() => { _currentTask = value; NotifyPropertyChanged(); });
            }
        }

        /// <summary>
        /// Each step that returns false ends the pipeline with false, so callers neither close the
        /// window nor create a new record; AfterSave and HasLogNotes run on the thread pool.
        /// </summary>
        private async Task<bool> _saveTask()
        {
            if (!await Validate()) return false;
            if (!BeforeSave()) return false;
            if (!await SaveAsync()) return false;
            await Task.Run(() => { AfterSave(); });
            // The log notes dialog opens only after a successful save, and only when HasLogNotes
            // finds a log note usage for this entity name.
            if (await Task.Run(() => HasLogNotes())) await OpenLogNotes();
            return true;
        }

        /// <summary>
        /// Whether the user may save on this screen at all; a screen turns it off by overriding it,
        /// or its opener by setting CustomCanUserSave.
        /// </summary>
        public virtual bool CanUserSave => CustomCanUserSave ?? true;

        public bool? CustomCanUserSave { get; set; }

        /// <summary>
        /// Whether "save and new" is offered; CustomCanUserSaveAndNew, when set, decides.
        /// </summary>
        public virtual bool CanUserSaveAndNew => CustomCanUserSaveAndNew ?? true;

        public bool? CustomCanUserSaveAndNew { get; set; }

        public virtual bool CanSave()
        {
            // IsValid changes only when the validation tick runs, so after an edit the save
            // buttons follow the previous result until the next tick.
            return IsValid && CanUserSave;
        }

        public async Task SaveAndNewAsyncCommandAction()
        {
            // A click while a save is still running is ignored, not queued.
            if ((CurrentTask == null) || (CurrentTask.IsCompleted))
            {
                CurrentTask = _saveTask();
                // CreateNew runs only when the whole pipeline returned true.
                if (await CurrentTask) CreateNew();
                // Cleared after a failed validation too, so the next click can try again; if the
                // pipeline throws, the task stays set but is completed, so the guard still lets a
                // new save through.
                CurrentTask = null;
            }
        }

        public async Task SaveAsyncCommandAction()
        {

            if ((CurrentTask == null) || (CurrentTask.IsCompleted))
            {
                CurrentTask = _saveTask();
                await CurrentTask;
                CurrentTask = null;
            }
        }
        public async Task SaveAndCloseAsyncCommandAction()
        {
            if ((CurrentTask == null) || (CurrentTask.IsCompleted))
            {
                CurrentTask = _saveTask();
                // Only a successful save closes the window; a failed validation leaves it open
                // with the errors showing.
                if (await CurrentTask) Window.Close();
                CurrentTask = null;
            }
        }

        /// <summary>
        /// Runs after validation has passed; returning false stops the save without any message
        /// from this base.
        /// </summary>
        public virtual bool BeforeSave()
        {
            return true;
        }

        /// <summary>
        /// Subclasses persist the model here; a result of false stops the pipeline before AfterSave
        /// and log notes.
        /// </summary>
        public virtual Task<bool> SaveAsync()
        {
            return null;
        }
        public virtual void CreateNew()
        {
        }

        public virtual void AfterSave()
        {
        }

        /// <summary>
        /// Matches on the model's entity name rather than on the record, so any log note usage
        /// defined for that entity type triggers the dialog.
        /// </summary>
        public virtual async Task<bool> HasLogNotes()
        {
            return await DbContext.NoteUsages.AnyAsync(x => !x.IsDeleted && x.EntityName == Model.EntityName && x.IsLog);
        }

        public override async Task OnValidationTickElapsed()
        {
            // A tick during a save is skipped, so the checks never query the context the save is
            // using.
            if (CurrentTask != null && !CurrentTask.IsCompleted) return;

            // Run validations asynchronously
            IsValid = await Validate();

            // Dispatch to UI Thread to execute commands that change UI
            Application.Current.Dispatcher.Invoke(new Action(() => { SaveAsyncCommand.RaiseCanExecuteChanged(); }));
            // Each raise makes WPF query CanSave again for that command's buttons.
            Application.Current.Dispatcher.Invoke(new Action(() => { SaveAndCloseAsyncCommand.RaiseCanExecuteChanged(); }));
            // For "save and new" this also checks CanUserSaveAndNew again.
            Application.Current.Dispatcher.Invoke(new Action(() => { SaveAndNewAsyncCommand.RaiseCanExecuteChanged(); }));
        }

        private bool disposedValue = false;
        protected override void Dispose(bool disposing)
        {
            // The flag makes a second Dispose call do nothing.
            if (!disposedValue)
            {
                base.Dispose(disposing);

                if (disposing)
                {
                    // Stopping the timer first means no later tick runs Validate against the model
                    // disposed below.
                    ValidatorTimer.Stop();
                    ValidatorTimer = null;
                    Model?.Dispose();
                }

                disposedValue = true;
            }
        }

        public bool CanCancel()
        {
            return true;
        }

        public void CancelCommandAction()
        {
            // A false from BeforeCancel skips both Cancel and AfterCancel.
            if (!BeforeCancel()) return;
            Cancel();
            AfterCancel();
        }

        public async void CancelAsyncCommandAction()
        {
            // Same hook order as CancelCommandAction, with CancelAsync awaited between the two
            // hooks.
            if (!BeforeCancel()) return;
            await CancelAsync();
            AfterCancel();
        }

        public virtual bool BeforeCancel()
        {
            return true;
        }

        public virtual void Cancel()
        {

        }

        public virtual Task CancelAsync()
        {
            return null;
        }

        public virtual void AfterCancel()
        {

        }
        public virtual bool CanOpenNotes()
        {
            // Notes can be opened only when the model supports them; the same pattern holds for
            // attachments and additional fields below.
            return Model.AreNotesSupported;
        }

        public void OpenNotesCommandAction()
        {
            if (!BeforeOpenNotes()) return;
            OpenNotes();
            AfterOpenNotes();
        }

        public bool BeforeOpenNotes()
        {
            return true;
        }

        public virtual void OpenNotes()
        {
            // The notes screen gets the sets of this screen's context, not a context of its own.
            var notesViewModel = new NotesViewModel<Entity, EntityModel>(DbContext.NoteUsages, DbContext.Notes,
                Model, false);
            var notesWindow = new NotesWindow(notesViewModel);
            // Opened as a dialog owned by this screen's window.
            WindowsManager.OpenWindowDialog(notesWindow, Window, App.Resources.GetByKey("Default.Tooltips.Notes.Text"));
        }

        public void AfterOpenNotes()
        {

        }

        public virtual async Task OpenLogNotes()
        {
            // The log notes screen receives the whole context and the model after a successful
            // save.
            var notesViewModel = new LogNotesViewModel<Entity, EntityModel>(DbContext,
                Model);
            var notesWindow = new LogNotesWindow(notesViewModel);
            WindowsManager.OpenWindowDialog(notesWindow, Window, App.Resources.GetByKey("Entities.Notes.Properties.LogNote.Label"));
        }
        public virtual bool CanOpenAttachments()
        {
            return Model.AreAttachmentsSupported;
        }

        public void OpenAttachmentsCommandAction()
        {
            if (!BeforeOpenAttachments()) return;
            OpenAttachments();
            AfterOpenAttachments();
        }

        public bool BeforeOpenAttachments()
        {
            return true;
        }

        public virtual void OpenAttachments()
        {
            // Works on this screen's context sets, as the notes screen does, so it sees the
            // attachments that InitializeAttachments loaded.
            var attachmentsViewModel = new AttachmentsViewModel<Entity, EntityModel>(DbContext.AttachmentTypes,
                DbContext.Attachments, Model, false);
            var attachmentsWindow = new AttachmentsWindow(attachmentsViewModel);
            WindowsManager.OpenWindowDialog(attachmentsWindow, Window, App.Resources.GetByKey("Default.Tooltips.Attachments.Text"));
        }

        public void AfterOpenAttachments()
        {

        }
        public virtual bool CanOpenAdditionalFields()
        {
            return Model.AreAdditionalFieldsSupported;
        }

        public virtual void OpenAdditionalFieldsCommandAction(object param)
        {
            if (!BeforeOpenAdditionalFields()) return;
            OpenAdditionalFields(param);
            AfterOpenAdditionalFields();
        }

        public bool BeforeOpenAdditionalFields()
        {
            return true;
        }

        public virtual void OpenAdditionalFields(object param)
        {
            // Uses the same definition and field sets that InitializeDefaultAdditionalFields
            // filled for this model.
            var additionalFieldsViewModel = new AdditionalFieldsViewModel<Entity, EntityModel>(
                DbContext.AdditionalFieldDefinitions, DbContext.AdditionalFields,
                Model);
            var additionalFieldsWindow = new AdditionalFieldsWindow(additionalFieldsViewModel);
            WindowsManager.OpenWindowDialog(additionalFieldsWindow, Window,
                Properties.Resources.AdditionalFields_InlineEditableList_Title_Label);
        }

        public void AfterOpenAdditionalFields()
        {

        }

        public virtual bool CanExport()
        {
            return IsExportEnabled;
        }

        public virtual async Task Export()
        {
            try
            {
                // Exports the model as PDF under the entity type's name; any exception is caught
                // here and nothing is shown to the user.
                var exporter = new PdfExporter<Entity>();
                exporter.DataSource = Model;
                Exporter.Export(exporter, typeof(Entity).Name);
            }
            catch (Exception e)
            {
            }
        }
    }
}
