/*
 * Generic base for WPF edit screens that wrap one EntityModel and its Entity, exposing lazily
 * created commands for saving, cancelling, deleting, duplicating, notes, attachments, additional
 * fields, export, send and DynaConnect sync. Most commands call a public action method that runs
 * an overridable Before, do, After sequence, so derived screens change behaviour by overriding
 * hooks rather than replacing commands. All three save commands share one pipeline (validate,
 * BeforeSave, SaveAsync, AfterSave, log notes), and CurrentTask lets only one run at a time. A
 * timer tick revalidates into IsValid and re-queries the save and export commands, while
 * worker-thread reads of the database context share one lock. InitializeViewModel locks stored
 * entities, and cancelling or disposing unlocks them.
 */
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels;
using ERP.Core.Interfaces.ViewModels.Commands;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.DynaConnections;
using ERP.Core.ViewModels.AdditionalFields;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.DynaConnections;
using ERP.Database;
using ERP.Domain.Components.Exporter.FormatExporter;
using ERP.Domain.Components.NotificationAlert;
using Notification.Wpf;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace ERP.Core.ViewModels
{
    public abstract class BaseEditViewModel<EntityModel, Entity> : BaseViewModel, IEditViewModel<EntityModel, Entity>, IDeleteViewModel<EntityModel, Entity>, ISendableViewModel
           where EntityModel : Domain.BaseModel<Entity, IGenericTable<ITableField>> where Entity : BaseEntity
    {
        private UserControl _windowActions;
        private bool _isEditMode;
        private bool _canViewSwitchMode;

        /// <summary>
        /// Null until first read, when the getter creates the default WindowActions control;
        /// assigning a different control raises change notification.
        /// </summary>
        public override UserControl WindowActions
        {
            get
            {
                if (_windowActions == null)
                {
                    _windowActions = new WindowActions();
                }

                return _windowActions;
            }
            set
            {
                _windowActions = value;
                NotifyPropertyChanged(nameof(WindowActions));
            }
        }

        public bool IsEditMode
        {
            get
            {
                return _isEditMode;
            }
            set
            {
                // Re-queries each of these commands so bound controls refresh their enabled state;
                // reading the command properties here also creates any that did not exist yet.
                _isEditMode = value;
                SendCommand.RaiseCanExecuteChanged();
                OpenNotesCommand.RaiseCanExecuteChanged();
                OpenAttachmentsCommand.RaiseCanExecuteChanged();
                OpenAdditionalFieldsCommand.RaiseCanExecuteChanged();
                DuplicateCommand.RaiseCanExecuteChanged();
                DeleteCommand.RaiseCanExecuteChanged();
                NotifyPropertyChanged(nameof(IsEditMode));
            }
        }

        public bool CanViewSwitchMode
        {
            get
            {
                return _canViewSwitchMode;
            }
            set
            {
                _canViewSwitchMode = value;
                NotifyPropertyChanged(nameof(CanViewSwitchMode));
            }
        }

        #region Commands

        private DelegateCommand _switchViewToEditCommand;
        /// <summary>
        /// Has no CanExecute predicate, so it is always enabled; it only flips IsEditMode, whose
        /// setter refreshes the other commands.
        /// </summary>
        public DelegateCommand SwitchViewToEditCommand
        {
            get
            {
                if (_switchViewToEditCommand == null)
                {
                    _switchViewToEditCommand = new DelegateCommand((param) =>
                    {
                        IsEditMode = true;
                    });
                }
                return _switchViewToEditCommand;
            }
        }

        private DelegateCommand _saveAsyncCommand;
        public DelegateCommand SaveAsyncCommand
        {
            get
            {
                // Exceptions from the save pipeline are caught inside the lambda and shown through
                // ExceptionHandler. The enabled state comes from CanSave, which reads IsValid as
                // last set by the validation tick. The setter lets a derived screen replace the
                // lazily built command.
                if (_saveAsyncCommand == null)
                    _saveAsyncCommand = new DelegateCommand(async (param) =>
                    {
                        try
                        {
                            await SaveAsyncCommandAction();
                        }
                        catch (Exception exception)
                        {
                            await ExceptionHandler.ShowAsync(exception);
                        }
                    },
                (param) =>
                {
                    return CanSave();
                });
                return _saveAsyncCommand;
            } set
            {
                _saveAsyncCommand = value;
            }
        }

        private DelegateCommand _saveAndCloseAsyncCommand;
        public DelegateCommand SaveAndCloseAsyncCommand
        {
            get
            {
                // Same wrapping as SaveAsyncCommand; its action closes the window only when the
                // pipeline reports success.
                if (_saveAndCloseAsyncCommand == null)
                    _saveAndCloseAsyncCommand = new DelegateCommand(async (param) =>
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
                (param) =>
                {
                    return CanSave();
                });
                return _saveAndCloseAsyncCommand;
            } set
            {
                _saveAndCloseAsyncCommand = value;
            }
        }


        private DelegateCommand _saveAndNewAsyncCommand;
        public DelegateCommand SaveAndNewAsyncCommand
        {
            get
            {
                // Same wrapping as SaveAsyncCommand; its action calls CreateNew only when the
                // pipeline reports success.
                if (_saveAndNewAsyncCommand == null)
                    _saveAndNewAsyncCommand = new DelegateCommand(async (param) =>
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
                (param) =>
                {
                    return CanSave();
                });
                return _saveAndNewAsyncCommand;
            } set
            {
                _saveAndNewAsyncCommand = value;
            }
        }

        private DelegateCommand _cancelCommand;
        public DelegateCommand CancelCommand
        {
            get
            {
                // Synchronous cancel path; CancelAsyncCommand below is the variant that awaits
                // CancelAsync.
                if (_cancelCommand == null)
                    _cancelCommand = new DelegateCommand((param) =>
                    {
                        CancelCommandAction();
                    },
                (param) =>
                {
                    return CanCancel();
                });
                return _cancelCommand;
            }
        }

        private DelegateCommand _cancelAsyncCommand;
        public DelegateCommand CancelAsyncCommand
        {
            get
            {
                // CancelAsyncCommandAction is async void, so the command starts it and returns at
                // once.
                if (_cancelAsyncCommand == null)
                    _cancelAsyncCommand = new DelegateCommand((param) =>
                    {
                        CancelAsyncCommandAction();
                    },
                (param) =>
                {
                    return CanCancel();
                });
                return _cancelAsyncCommand;
            }
        }

        private DelegateCommand _duplicateCommand;
        public DelegateCommand DuplicateCommand
        {
            get
            {
                // The parameter is cast with as, so any command parameter that is not an
                // EntityModel reaches DuplicateCommandAction as null.
                if (_duplicateCommand == null)
                    _duplicateCommand = new DelegateCommand((param) =>
                    {
                        DuplicateCommandAction(param as EntityModel);
                    },
                (param) =>
                {
                    return CanDuplicate();
                });
                return _duplicateCommand;
            }
        }

        /// <summary>
        /// Read by CanDuplicate and false by default, so duplicating stays disabled until a derived
        /// screen sets it; DuplicateCommand is only re-queried when IsEditMode is set.
        /// </summary>
        protected bool canDuplicate;

        private DelegateCommand _deleteCommand;
        public DelegateCommand DeleteCommand
        {
            get
            {
                if (_deleteCommand == null)
                    _deleteCommand = new DelegateCommand((param) =>
                    {
                        DeleteCommandAction();
                    },
                (param) =>
                {
                    return CanDelete();
                });
                return _deleteCommand;
            }
        }

        private DelegateCommand _openNotesCommand;
        public DelegateCommand OpenNotesCommand
        {
            get
            {
                if (_openNotesCommand == null)
                    _openNotesCommand = new DelegateCommand((param) =>
                    {
                        OpenNotesCommandAction(param);
                    },
                (param) =>
                {
                    return CanOpenNotes();
                });
                return _openNotesCommand;
            }
        }

        private DelegateCommand _openAdditionalFieldsCommand;
        public DelegateCommand OpenAdditionalFieldsCommand
        {
            get
            {
                if (_openAdditionalFieldsCommand == null)
                    _openAdditionalFieldsCommand = new DelegateCommand((param) =>
                    {
                        OpenAdditionalFieldsCommandAction(param);
                    },
                (param) =>
                {
                    return CanOpenAdditionalFields();
                });
                return _openAdditionalFieldsCommand;
            }
        }

        private DelegateCommand _openAttachmentsCommand;
        public DelegateCommand OpenAttachmentsCommand
        {
            get
            {
                if (_openAttachmentsCommand == null)
                    _openAttachmentsCommand = new DelegateCommand((param) =>
                    {
                        OpenAttachmentsCommandAction(param);
                    },
                (param) =>
                {
                    return CanOpenAttachments();
                });
                return _openAttachmentsCommand;
            }
        }

        private DelegateCommand _exportCommand;
        public DelegateCommand ExportCommand
        {
            get
            {
                if (_exportCommand == null)
                    _exportCommand = new DelegateCommand((param) =>
                    {
                        Export();
                    },
                (param) =>
                {
                    return CanExport();
                });
                return _exportCommand;
            }
        }

        /// <summary>
        /// Plain auto-property with no change notification; ExportCommand picks up a new value on
        /// the next validation tick, which re-queries it.
        /// </summary>
        public bool IsExportEnabled { get; set; } = false;

        private DelegateCommand _sendCommand;
        public DelegateCommand SendCommand
        {
            get
            {
                if (_sendCommand == null)
                    _sendCommand = new DelegateCommand((param) =>
                    {
                        Send();
                    },
                (param) =>
                {
                    return CanSend();
                });
                return _sendCommand;
            }
        }

        /// <summary>
        /// Also raises no notification; SendCommand re-queries it only when IsEditMode is set.
        /// </summary>
        public bool IsSendEnabled { get; set; } = false;
        private DelegateCommand _syncDynaConnectCommand;
        public DelegateCommand SyncDynaConnectCommand
        {
            get
            {
                // Disabled by default because the base CanSyncDynaConnect returns false; the
                // command does not await the task SyncDynaConnect returns.
                if (_syncDynaConnectCommand == null)
                    _syncDynaConnectCommand = new DelegateCommand((param) =>
                    {
                        SyncDynaConnect();
                    }, (param) =>
                    {
                        return CanSyncDynaConnect();
                    });
                return _syncDynaConnectCommand;
            }
        }

        private DelegateCommand _openDynaConnectionsCommand;
        public DelegateCommand OpenDynaConnectionsCommand
        {
            get
            {
                if (_openDynaConnectionsCommand == null)
                    _openDynaConnectionsCommand = new DelegateCommand((param) =>
                    {
                        OpenDynaConnections();
                    }, (param) =>
                    {
                        return CanOpenDynaConnections();
                    });
                return _openDynaConnectionsCommand;
            }
        }
        #endregion
        /// <summary>
        /// These three record which list opened the editor, depending on the constructor used.
        /// AfterSave reloads the entity in SourceEditableListViewModel and Delete asks it to
        /// refilter, each only when it is set.
        /// </summary>
        public BaseInnerEditableListViewModel<EntityModel, Entity> SourceInnerEditableListViewModel { get; set; }
        public IEditableListViewModel<EntityModel, Entity> SourceEditableListViewModel { get; set; }
        
        public IListViewModel<EntityModel, Entity> SourceListViewModel { get; set; }
        private EntityModel _model;
        /// <summary>
        /// Setting Model raises no change notification and does not rebuild the cached notes and
        /// attachments view models, which captured the model at their first read;
        /// RefreshNotesAndAttachmentsDataContexts rebuilds them.
        /// </summary>
        public EntityModel Model
        {
            get
            {
                return _model;
            }
            set
            {
                _model = value;
            }
        }

        private AttachmentsViewModel<Entity, EntityModel> _attachmentsViewModelDataContext;
        public virtual AttachmentsViewModel<Entity, EntityModel> AttachmentsViewModelDataContext
        {
            get
            {
                // Built once, on first read, from the context's attachment sets and the current
                // Model; its count callback writes AttachmentsCount, which notifies bindings.
                if (_attachmentsViewModelDataContext == null)
                {
                    _attachmentsViewModelDataContext = new AttachmentsViewModel<Entity, EntityModel>(DbContext.AttachmentTypes, DbContext.Attachments, Model, false,
                    (int count) =>
                    {
                        AttachmentsCount = count;
                    });
                }

                return _attachmentsViewModelDataContext;
            }
        }

        private NotesViewModel<Entity, EntityModel> _notesViewModelDataContext;
        public virtual NotesViewModel<Entity, EntityModel> NotesViewModelDataContext
        {
            get
            {
                // Built once, on first read, like the attachments view model; its callback writes
                // NotesCount.
                if (_notesViewModelDataContext == null)
                {
                    _notesViewModelDataContext = new NotesViewModel<Entity, EntityModel>(DbContext.NoteUsages, DbContext.Notes, Model, false,
                    (int count) =>
                    {
                        NotesCount = count;
                    });
                }

                return _notesViewModelDataContext;
            }
        }

        /// <summary>
        /// Drops both cached view models, and reading the properties then rebuilds them against the
        /// current Model before ViewMode is applied. Counts are reset to null last, so the next
        /// read of NotesCount or AttachmentsCount pulls the value from the fresh view models;
        /// bindings re-read them because the setters notify.
        /// </summary>
        public void RefreshNotesAndAttachmentsDataContexts(bool isViewMode = false)
        {
            _notesViewModelDataContext = null;
            _attachmentsViewModelDataContext = null;
            NotesViewModelDataContext.ViewMode = isViewMode;
            NotifyPropertyChanged(nameof(NotesViewModelDataContext));
            AttachmentsViewModelDataContext.ViewMode = isViewMode;
            NotifyPropertyChanged(nameof(AttachmentsViewModelDataContext));

            NotesCount = null;
            AttachmentsCount = null;
        }

        public override void OnAfterWindowLoaded()
        {
            // Skipped when no model is assigned. CheckAndShowPopupNotes is started without being
            // awaited, so base.OnAfterWindowLoaded runs while the note query is still running on a
            // worker thread.
            if (Model != null)
            {
                CheckAndShowPopupNotes();
            }

            base.OnAfterWindowLoaded();
        }

        /// <summary>
        /// Passes true to the base constructor, as every constructor does except those reaching the
        /// shouldStartTimer overload.
        /// </summary>
        public BaseEditViewModel() : base(true) { }

        /// <summary>
        /// A supplied context replaces the one the base holds; null keeps the base's.
        /// </summary>
        public BaseEditViewModel(int entityId, bool shouldStartTimer, ErpDatabaseContainer dbContext = null) : base(shouldStartTimer)
        {
            if (dbContext != null)
            {
                DbContext = dbContext;
            }
        }

        public BaseEditViewModel(int entityId, ErpDatabaseContainer dbContext = null) : base(true)
        {
            if (dbContext != null)
            {
                DbContext = dbContext;
            }
        }

        public BaseEditViewModel(List<int> estimates, ErpDatabaseContainer dbContext = null) : base(true)
        {
            if (dbContext != null)
            {
                DbContext = dbContext;
            }
        }

        /// <summary>
        /// Registers this screen's click handler on NotificationAlertManager first, replacing any
        /// earlier one. The query then runs on a worker thread under the context lock and keeps
        /// non-deleted notes whose usage is flagged for popups and that belong to this entity type
        /// and record id. Include eager-loads NoteUsage so each returned note carries its usage.
        /// Alerts are sent only when at least one note matches.
        /// </summary>
        public async Task CheckAndShowPopupNotes()
        {
            NotificationAlertManager.OnNotificationClick = OnNotificationAlertClick;

            List<Note> popupNotes = await Task.Run(() =>
            {
                lock (_dbContextLock)
                {
                    return DbContext.Notes.Include("NoteUsage")
                        .Where(x => !x.IsDeleted && x.NoteUsage.ShouldShowPopup && x.NoteUsage.EntityName == Model.EntityName && x.TableRecordId == Model.Entity.Id)
                        .ToList();
                }
            });

            if (popupNotes.Any())
            {
                NotificationAlertManager.SendMany(popupNotes, DbContext, "WindowArea");
            }
        }

        /// <summary>
        /// Click handler for a popup alert: shows the note in a Child window holding a
        /// NotificationAlertMessage, with an empty title.
        /// </summary>
        public void OnNotificationAlertClick(Note note)
        {
            var notificationAlertWindow = new Child(new UserControls.NotificationAlert.NotificationAlertMessage(note));
            WindowsManager.OpenWindow(notificationAlertWindow, "");
        }

        /// <summary>
        /// Model must be set before this runs. Only entities that are not new get locked;
        /// AfterCancel and Dispose unlock them. A deleted entity is still locked, but instead of
        /// loading attachments a background task waits one second and then raises an error alert.
        /// </summary>
        public virtual void InitializeViewModel()
        {
            if (!Model.Entity.IsNew)
            {
                Model.Lock();
            }
            ApplicationFunctionalityString = "Edit";
            if (Model.HasBeenDeleted)
            {
                Task.Run(() =>
                {
                    Task.Delay(1000).Wait();
                    NotificationAlertManager.Send("Item Has Been Deleted",
                                                                "Someone deleted this element. Please reload your list",
                                                                NotificationType.Error, "");

                });
            }
            else
            {
                InitializeAttachments();
            }
        }

        public void InitializeAttachments()
        {
            // Load pulls the entity's non-deleted attachments into the context's local cache
            // without returning them; the filter matches on record id alone.
            DbContext.Attachments.Where(x => x.TableRecordId == Model.Entity.Id && !x.IsDeleted).Load();
        }
        /// <summary>
        /// The list-aware constructors chain to the id- or model-based ones, then record which list
        /// opened the editor.
        /// </summary>
        public BaseEditViewModel(IEditableListViewModel<EntityModel, Entity> editableListViewModel, int entityId, ErpDatabaseContainer dbContext = null) : this(entityId, dbContext)
        {
            SourceEditableListViewModel = editableListViewModel;
        }

        public BaseEditViewModel(IEditableListViewModel<EntityModel, Entity> editableListViewModel, int entityId, bool startTimer, ErpDatabaseContainer dbContext = null) : this(entityId, startTimer, dbContext)
        {
            SourceEditableListViewModel = editableListViewModel;
        }

        public BaseEditViewModel(BaseInnerEditableListViewModel<EntityModel, Entity> innerEditableListViewModel, int entityId, ErpDatabaseContainer dbContext = null) : this(entityId, dbContext)
        {
            SourceInnerEditableListViewModel = innerEditableListViewModel;
        }

        public BaseEditViewModel(IListViewModel<EntityModel, Entity> listViewModel, int entityId, ErpDatabaseContainer dbContext = null) : this(entityId, dbContext)
        {
            SourceListViewModel = listViewModel;
        }

        /// <summary>
        /// Unlike the id-based constructors, this one assigns dbContext even when it is null.
        /// </summary>
        public BaseEditViewModel(EntityModel model, ErpDatabaseContainer dbContext = null) : base(true)
        {

            DbContext = dbContext;
            Model = model;
        }

        public BaseEditViewModel(IEditableListViewModel<EntityModel, Entity> editableListViewModel, EntityModel model, ErpDatabaseContainer dbContext = null) : this(model, dbContext)
        {
            SourceEditableListViewModel = editableListViewModel;
        }

        public BaseEditViewModel(IListViewModel<EntityModel, Entity> listViewModel, EntityModel model, ErpDatabaseContainer dbContext = null) : this(model, dbContext)
        {
            SourceListViewModel = listViewModel;
        }

        public BaseEditViewModel(BaseInnerEditableListViewModel<EntityModel, Entity> innerEditableListViewModel, EntityModel model, ErpDatabaseContainer dbContext = null) : this(model, dbContext)
        {
            SourceInnerEditableListViewModel = innerEditableListViewModel;
        }

        #region Validation

        /// <summary>
        /// Serializes the worker-thread reads in Validate and CheckAndShowPopupNotes, because an
        /// Entity Framework context must not be used by two threads at once.
        /// </summary>
        private readonly object _dbContextLock = new object();

        private bool _isValid;
        /// <summary>
        /// Holds the result of the latest timer-driven Validate call; CanSave reads this value
        /// instead of validating again.
        /// </summary>
        public bool IsValid
        {
            get
            {
                return _isValid;
            }
            set
            {
                Dispatcher.CurrentDispatcher.Invoke(() =>
                 {
                     _isValid = value;
                     NotifyPropertyChanged(nameof(IsValid));
                 });
            }
        }

        /// <summary>
        /// Runs on a worker thread under the context lock and returns true when there is no model.
        /// All four checks are computed before being combined, so Model.Validate and NotifyErrors
        /// run even when CustomValidation fails: custom false with model true still yields false,
        /// with the model's errors notified.
        /// </summary>
        public async Task<bool> Validate()
        {
            var isValidTask = await Task.Run(() =>
            {
                lock (_dbContextLock)
                if (Model != null)
                {
                    var customValidation = CustomValidation();
                    var modelValidation = Model.Validate();
                    var additionalFieldsValidation = true;
                    var attachmentsValidation = true;
                    try
                    {
                        // The additional-field and attachment checks run only when the underlying
                        // object context has a connection. Any exception in this block is
                        // swallowed, leaving whichever of the two flags was not yet assigned at
                        // true.
                        var objectContext = ((IObjectContextAdapter)DbContext).ObjectContext;
                        if (objectContext.Connection != null)
                        {
                            // Joins the stored fields for this record and table with the context's
                            // local, possibly unsaved, fields attached to this entity instance,
                            // then wraps each in an AdditionalFieldModel.
                            additionalFieldsValidation = Model.ValidateAdditionalFields(
                                                    DbContext.AdditionalFields.Where(x =>
                                                        (x.RecordId == Model.Entity.Id) && x.AdditionalFieldDefinition.TableId == Model.Table.Id && !x.IsDeleted).ToList()
                                                        .Concat(DbContext.AdditionalFields.Local.ToList().Where(x => x.EntityObject == Model.Entity))
                                                        .ToList()
                                                        .Select(x => new AdditionalFieldModel(x)));
                            attachmentsValidation = Model.ValidateAttachments(DbContext);
                        }
                    }
                    catch (Exception)
                    {

                    }
                    Model.NotifyErrors();
                    return modelValidation && additionalFieldsValidation && customValidation && attachmentsValidation;
                }
                return true;
            });
            return isValidTask;
        }

        /// <summary>
        /// Hook for screen-specific rules; it runs on the worker thread inside the context lock, so
        /// it may read DbContext but must not touch UI elements.
        /// </summary>
        public virtual bool CustomValidation()
        {
            return true;
        }

        #endregion

        #region Save

        /// <summary>
        /// The running save, or null when idle. Each save action starts the pipeline only when this
        /// is null or completed, so a second click during a save is ignored.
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
                Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    _currentTask = value;
                    NotifyPropertyChanged(nameof(CurrentTask));
                });
            }
        }

        /// <summary>
        /// Steps run in order and stop at the first false: Validate, BeforeSave, SaveAsync. After a
        /// successful write, UpdatedAt is re-announced, AfterSave runs on a worker thread, and the
        /// log-notes dialog opens if the entity type has log note usages. Save-and-new and
        /// save-and-close use the returned flag to decide whether to continue.
        /// </summary>
        private async Task<bool> _saveTask()
        {

            var isValid = await Validate();
            if (!isValid) return false;

            var beforeSaveValidation = BeforeSave();
            if (!beforeSaveValidation) return false;

            var saveValidation = await SaveAsync();
            if (!saveValidation) return false;

            if (Model != null)
            {
                // Re-announces UpdatedAt so bindings re-read it after the write.
                Model.NotifyPropertyChanged(nameof(Model.UpdatedAt));
            }

            // AfterSave runs off the UI thread, so overrides that touch UI elements need a
            // dispatcher.
            await Task.Run(() =>
            {
                AfterSave();
            });

            // HasLogNotes contains no await and queries synchronously, so it is pushed to a worker
            // thread; Task.Run unwraps its Task<bool>.
            bool logNotes = await Task.Run(() => HasLogNotes());
            if (logNotes)
            {
                await OpenLogNotes();
            }

            return true;
        }

        /// <summary>
        /// Reflects the last timer validation, not a fresh one; the pipeline validates again before
        /// writing.
        /// </summary>
        /// <summary>
        /// Whether the user may save on this screen at all; a screen turns it off by overriding it,
        /// or its opener by setting CustomCanUserSave.
        /// </summary>
        public virtual bool CanUserSave => CustomCanUserSave ?? true;

        /// <summary>
        /// Null means no override, and CanUserSave then falls back to true; false disables all
        /// three save commands through CanSave.
        /// </summary>
        public bool? CustomCanUserSave { get; set; }

        /// <summary>
        /// Both parts must hold: with IsValid true but CustomCanUserSave false, saving stays
        /// disabled.
        /// </summary>
        public virtual bool CanSave()
        {
            return IsValid && CanUserSave;
        }

        public async Task SaveAndNewAsyncCommandAction()
        {
            // If the pipeline throws, CurrentTask is not reset here, but a faulted task counts as
            // completed, so the next save is still allowed; the exception reaches the command's
            // catch.
            if (CurrentTask == null || CurrentTask.IsCompleted)
            {
                CurrentTask = _saveTask();
                var success = await CurrentTask;
                if (success)
                {
                    CreateNew();
                }
                CurrentTask = null;
            }
        }

        public async Task SaveAsyncCommandAction()
        {
            if (CurrentTask == null || CurrentTask.IsCompleted)
            {
                CurrentTask = _saveTask();
                await CurrentTask;
                CurrentTask = null;
            }
        }

        public async Task SaveAndCloseAsyncCommandAction()
        {
            if (CurrentTask == null || CurrentTask.IsCompleted)
            {
                // The window closes only on success; a failed validation leaves it open with
                // errors shown.
                CurrentTask = _saveTask();
                var success = await CurrentTask;
                if (success)
                {
                    Window.Close();
                }
                CurrentTask = null;
            }
        }

        /// <summary>
        /// Called only after validation succeeds; returning false aborts the save without an error
        /// message.
        /// </summary>
        public virtual bool BeforeSave()
        {
            return true;
        }

        /// <summary>
        /// Overrides perform the write and return whether it succeeded; false stops the pipeline
        /// before AfterSave.
        /// </summary>
        public virtual Task<bool> SaveAsync()
        {
            return null;
        }

        public virtual void CreateNew() { }

        /// <summary>
        /// Refreshes the saved entity in the opening editable list; overrides that skip the base
        /// call leave that list unrefreshed.
        /// </summary>
        public virtual void AfterSave()
        {
            if (SourceEditableListViewModel != null)
            {
                SourceEditableListViewModel.ReloadEntity(Model.Entity);
            }
        }

        /// <summary>
        /// True when any non-deleted note usage for this entity type is marked as a log usage; the
        /// record id plays no part.
        /// </summary>
        public virtual async Task<bool> HasLogNotes()
        {
            return DbContext.NoteUsages.Any(x => !x.IsDeleted && x.EntityName == Model.EntityName && x.IsLog);
        }

        #endregion

        #region Cancel

        /// <summary>
        /// BeforeCancel can veto; otherwise Cancel runs and AfterCancel unlocks the model.
        /// </summary>
        public void CancelCommandAction()
        {
            if (!BeforeCancel()) return;
            Cancel();
            AfterCancel();
        }

        /// <summary>
        /// Callers cannot await this method; AfterCancel runs on a worker thread once CancelAsync
        /// completes.
        /// </summary>
        public async void CancelAsyncCommandAction()
        {
            if (!BeforeCancel()) return;
            await CancelAsync();
            await Task.Run(() =>
            {
                AfterCancel();
            });
        }

        public bool CanCancel()
        {
            return true;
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

        /// <summary>
        /// Releases the lock taken in InitializeViewModel; overrides that skip the base call leave
        /// unlocking to Dispose.
        /// </summary>
        public virtual void AfterCancel()
        {
            Model.Unlock();
        }

        #endregion

        #region Delete

        public virtual bool CanDelete()
        {
            return true;
        }

        /// <summary>
        /// Delete and closing happen only when the user confirms, while AfterDelete runs either
        /// way.
        /// </summary>
        public virtual async void DeleteCommandAction()
        {
            if (!BeforeDelete()) return;
            var result = await DialogsManager.PromptDeletionDialog(Window);
            if (result)
            {
                Delete();
                Window.Close();
            }
            AfterDelete();
        }

        public virtual bool BeforeDelete()
        {
            return true;
        }

        /// <summary>
        /// Deletes through the model with this screen's context, then asks the opening editable
        /// list, if any, to refilter.
        /// </summary>
        public virtual void Delete()
        {
            Model.Delete(DbContext);
            if (SourceEditableListViewModel != null)
            {
                SourceEditableListViewModel.FilterAsync();
            }
        }

        public virtual void AfterDelete()
        {

        }
        #endregion

        #region Duplicate

        public virtual bool CanDuplicate()
        {
            return canDuplicate;
        }

        /// <summary>
        /// Duplicates the model passed as command parameter, which need not be Model, and closes
        /// the window only after confirmation.
        /// </summary>
        public virtual async void DuplicateCommandAction(EntityModel model)
        {
            var result = await DialogsManager.PromptDuplicateDialog(Window);
            if (result)
            {
                Duplicate(model);
                Window.Close();
            }
        }

        public virtual void Duplicate(EntityModel model)
        {
            model.Duplicate(DbContext);
        }

        #endregion

        /// <summary>
        /// Revalidates, then re-queries the three save commands and ExportCommand on the
        /// application's UI dispatcher so their enabled state follows the new IsValid. Send, delete
        /// and the other commands are not refreshed here.
        /// </summary>
        public override async Task OnValidationTickElapsed()
        {
            IsValid = await Validate();
            Application.Current.Dispatcher.Invoke(() =>
            {
                SaveAsyncCommand.RaiseCanExecuteChanged();
            });
            Application.Current.Dispatcher.Invoke(() =>
            {
                SaveAndCloseAsyncCommand.RaiseCanExecuteChanged();
            });
            Application.Current.Dispatcher.Invoke(() =>
            {
                SaveAndNewAsyncCommand.RaiseCanExecuteChanged();
            });
            Application.Current.Dispatcher.Invoke(() =>
            {
                ExportCommand.RaiseCanExecuteChanged();
            });
        }

        /// <summary>
        /// Closing is allowed only when the model reports no pending edits in DbContext.
        /// </summary>
        public override bool CanCloseWindow()
        {
            return !Model.IsEdited(DbContext);
        }

        #region IDisposable

        // To detect redundant calls
        private bool disposedValue = false;

        /// <summary>
        /// base.Dispose runs on every call, while the cleanup below runs once. It stops and drops
        /// the validation timer, unlocks and disposes Model, drops the cached notes and attachments
        /// view models along with their counts, and disposes the DynaConnect view model.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (!disposedValue)
            {
                if (disposing)
                {
                    ValidatorTimer.Stop();
                    ValidatorTimer = null;

                    if (Model != null)
                    {
                        Model.Unlock();
                        Model.Dispose();
                    }
                    if (_notesViewModelDataContext != null)
                    {
                        _notesViewModelDataContext = null;
                        _notesCount = null;
                    }
                    if (_attachmentsViewModelDataContext != null)
                    {
                        _attachmentsViewModelDataContext = null;
                        _attachmentsCount = null;
                    }
                    if (_dynaConnectionsViewModel != null)
                    {
                        _dynaConnectionsViewModel.Dispose();
                        _dynaConnectionsViewModel = null;
                    }
                }

                disposedValue = true;
            }
        }

        #endregion
        #region Notes

        /// <summary>
        /// BeforeOpenNotes and AfterOpenNotes are not virtual, so only OpenNotes and CanOpenNotes
        /// can be overridden along this path.
        /// </summary>
        public void OpenNotesCommandAction(object param)
        {
            if (!BeforeOpenNotes()) return;
            OpenNotes(param);
            AfterOpenNotes();
        }

        public virtual bool CanOpenNotes()
        {
            return Model.AreNotesSupported;
        }

        public bool BeforeOpenNotes()
        {
            return true;
        }

        private int? _notesCount;
        /// <summary>
        /// A null backing value means the count is unknown, and the getter then reads it from
        /// NotesViewModelDataContext, creating that view model if needed. The view model's callback
        /// and OpenLogNotes write it directly.
        /// </summary>
        public virtual int? NotesCount
        {
            get
            {
                if (_notesCount == null)
                {
                    _notesCount = NotesViewModelDataContext.NotesCount;
                }
                return _notesCount;
            }
            set
            {
                _notesCount = value;
                NotifyPropertyChanged(nameof(NotesCount));
            }
        }

        /// <summary>
        /// Opens the cached notes view model, so the same instance is reused on later openings.
        /// </summary>
        public virtual void OpenNotes(object param)
        {
            var notesWindow = new NotesWindow(NotesViewModelDataContext);
            WindowsManager.OpenWindowDialogNoDispose(notesWindow, App.Resources.GetByKey("Default.Tooltips.Notes.Text"));
        }

        public void AfterOpenNotes()
        {
        }


        /// <summary>
        /// Its callback updates NotesCount and drops the cached notes view model, announcing the
        /// change so the next read rebuilds it from the database.
        /// </summary>
        public virtual async Task OpenLogNotes()
        {
            LogNotesViewModel<Entity, EntityModel> logNotesViewModel = new LogNotesViewModel<Entity, EntityModel>(DbContext, Model,
                (int count) =>
                {
                    NotesCount = count;
                    _notesViewModelDataContext = null;
                    NotifyPropertyChanged(nameof(NotesViewModelDataContext));
                });
            LogNotesWindow logNotesWindow = new LogNotesWindow(logNotesViewModel);

            WindowsManager.OpenWindowDialog(logNotesWindow, Window, App.Resources.GetByKey("Entities.Notes.Properties.LogNote.Label"));
        }
        #endregion

        #region Attachments

        /// <summary>
        /// The Before and After hooks here are not virtual either; OpenAttachments is the override
        /// point.
        /// </summary>
        public void OpenAttachmentsCommandAction(object param)
        {
            if (!BeforeOpenAttachments()) return;
            OpenAttachments(param);
            AfterOpenAttachments();
        }

        public virtual bool CanOpenAttachments()
        {
            return Model.AreAttachmentsSupported;
        }

        public bool BeforeOpenAttachments()
        {
            return true;
        }

        private int? _attachmentsCount;
        /// <summary>
        /// Same lazy rule as NotesCount: null triggers a read from AttachmentsViewModelDataContext.
        /// </summary>
        public virtual int? AttachmentsCount
        {
            get
            {
                if (_attachmentsCount == null)
                {
                    _attachmentsCount = AttachmentsViewModelDataContext.AttachmentsCount;
                }
                return _attachmentsCount;
            }
            set
            {
                _attachmentsCount = value;
                NotifyPropertyChanged(nameof(AttachmentsCount));
            }
        }

        /// <summary>
        /// Opens the cached attachments view model, so the same instance is reused on later
        /// openings.
        /// </summary>
        public virtual void OpenAttachments(object param)
        {
            var attachmentsWindow = new AttachmentsWindow(AttachmentsViewModelDataContext);
            WindowsManager.OpenWindowDialogNoDispose(attachmentsWindow, App.Resources.GetByKey("Default.Tooltips.Attachments.Text"));
        }

        public void AfterOpenAttachments()
        {
        }
        #endregion
        #region Export

        public virtual bool CanExport()
        {
            return IsExportEnabled;
        }

        /// <summary>
        /// Exports Model through a PdfExporter, passing the entity type's name; any exception is
        /// swallowed without notice.
        /// </summary>
        public virtual async Task Export()
        {
            try
            {
                PdfExporter<Entity> exporter = new PdfExporter<Entity>
                {
                    DataSource = Model
                };
                Domain.Components.Exporter.Exporter.Export(exporter, typeof(Entity).Name);
            }
            catch (Exception)
            {
            }
        }

        #endregion
        #region Send

        /// <summary>
        /// Defaults to false through IsSendEnabled; the base Send does nothing, so derived screens
        /// supply both.
        /// </summary>
        public virtual bool CanSend()
        {
            return IsSendEnabled;
        }

        public virtual void Send()
        {
        }

        #endregion
        #region AdditionalFields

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

        /// <summary>
        /// Unlike notes and attachments, a fresh additional-fields view model is built on every
        /// opening.
        /// </summary>
        public virtual void OpenAdditionalFields(object param)
        {
            AdditionalFieldsViewModel<Entity, EntityModel> viewmodel =
                new AdditionalFieldsViewModel<Entity, EntityModel>(DbContext.AdditionalFieldDefinitions, DbContext.AdditionalFields, Model, false);
            AdditionalFieldsWindow window = new AdditionalFieldsWindow(viewmodel);
            WindowsManager.OpenWindowDialog(window, Window, Properties.Resources.AdditionalFields_InlineEditableList_Title_Label);
        }

        public void AfterOpenAdditionalFields()
        {
        }

        #endregion

        #region DynaConnect

        /// <summary>
        /// Sync is off by default; a screen enables it by overriding both members.
        /// </summary>
        public virtual bool CanSyncDynaConnect() { return false; }
        public virtual Task SyncDynaConnect() { return null; }

        /// <summary>
        /// Type names whose connection logs are shown; null or empty means no DynaConnect view
        /// model is built.
        /// </summary>
        public virtual List<string> DynaConnectionLogsClasses { get; set; }

        private DynaConnectionsViewModel _dynaConnectionsViewModel;
        public DynaConnectionsViewModel DynaConnectionsViewModel
        {
            get
            {
                // Created on first read only when DynaConnectionLogsClasses has entries, using the
                // entity id at that moment; otherwise stays null.
                if (_dynaConnectionsViewModel == null && DynaConnectionLogsClasses != null && DynaConnectionLogsClasses.Any())
                {
                    _dynaConnectionsViewModel = new DynaConnectionsViewModel(Model.Entity.Id, DynaConnectionLogsClasses);
                }
                return _dynaConnectionsViewModel;
            }
        }

        public virtual bool CanOpenDynaConnections()
        {
            // With DynaConnectionLogsClasses null, the view model stays null and the
            // null-conditional chain yields false, disabling the command.
            return DynaConnectionsViewModel?.DynaConnections?.Any() ?? false;
        }

        public virtual void OpenDynaConnections()
        {
            var window = new DynaConnectionWindow(DynaConnectionsViewModel);
            WindowsManager.OpenWindowDialog(window, Window, Properties.Resources.Entities_DynaConnection_Properties_DynaConnections_Label);
        }

        #endregion



    }
}
