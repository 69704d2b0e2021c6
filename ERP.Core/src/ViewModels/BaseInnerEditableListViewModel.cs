/*
 * Backs a list embedded in a parent screen. ModelsList runs the shared parent collection through
 * Predicate and ModelBuilder to produce fresh models, and the command properties send add, edit,
 * delete, notes and attachments to abstract or overridable steps. Each action runs a Before hook
 * that can cancel it, then the main step, then an After hook. A DispatcherTimer started in
 * InitializeViewModel raises CanExecuteChanged every two seconds until OnWindowClosed or Dispose
 * stops it. The notes and attachments windows take their sets from DbContext, which stays null
 * unless a constructor is given one.
 */
using ERP.Core.Interfaces;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Base for a list embedded in a parent screen that shows the items of a parent collection and
    /// offers add, edit, delete, notes and attachments.
    /// </summary>
    public abstract class BaseInnerEditableListViewModel<EntityModel, Entity> : BaseViewModel
        where EntityModel : BaseModel<Entity, IGenericTable<ITableField>>
        where Entity : BaseEntity
    {
        /// <summary>
        /// Guards Dispose so the timer is stopped and released only once, even if Dispose runs
        /// again.
        /// </summary>
        private bool disposedValue;

        private DelegateCommand _addCommand;

        /// <summary>
        /// The command parameter goes to Add unchanged, while the other commands cast theirs to
        /// EntityModel.
        /// </summary>
        public DelegateCommand AddCommand
        {
            get
            {
                // Like the other commands, not created once CanDispose is set; the getter then
                // returns null.
                if (_addCommand == null && !CanDispose)
                {
                    _addCommand = new DelegateCommand(
                        param => AddCommandAction(param),
                        param => CanAdd(param));
                }

                return _addCommand;
            }
            set
            {
                _addCommand = value;
                NotifyPropertyChanged(nameof(AddCommand));
            }
        }

        private DelegateCommand _editCommand;

        /// <summary>
        /// The parameter is cast with as, so anything that is not an EntityModel reaches CanEdit as
        /// null and disables the command.
        /// </summary>
        public DelegateCommand EditCommand
        {
            get
            {
                if (_editCommand == null && !CanDispose)
                {
                    _editCommand = new DelegateCommand(
                        param => EditCommandAction(param as EntityModel),
                        param => CanEdit(param as EntityModel));
                }

                return _editCommand;
            }
            set
            {
                _editCommand = value;
                NotifyPropertyChanged(nameof(EditCommand));
            }
        }

        private DelegateCommand _deleteCommand;
        /// <summary>
        /// CanDelete in this class returns true for any parameter, including null, so a derived
        /// class decides whether a missing selection may be deleted.
        /// </summary>
        public DelegateCommand DeleteCommand
        {
            get
            {
                if (_deleteCommand == null && !CanDispose)
                {
                    _deleteCommand = new DelegateCommand(
                        param => DeleteCommandAction(param as EntityModel),
                        param => CanDelete(param as EntityModel));
                }

                return _deleteCommand;
            }
            set
            {
                _deleteCommand = value;
                NotifyPropertyChanged(nameof(DeleteCommand));
            }
        }

        private DelegateCommand _openNotesCommand;

        /// <summary>
        /// Unlike add, edit and delete, this command and OpenAttachmentsCommand are still created
        /// after CanDispose is set, and neither has a setter to replace it.
        /// </summary>
        public DelegateCommand OpenNotesCommand
        {
            get
            {
                if (_openNotesCommand == null)
                {
                    _openNotesCommand = new DelegateCommand(
                        param => OpenNotesCommandAction(param as EntityModel),
                        param => CanOpenNotes(param as EntityModel)
                    );
                }

                return _openNotesCommand;
            }
        }

        private DelegateCommand? _openAttachmentsCommand;

        public DelegateCommand OpenAttachmentsCommand
        {
            get
            {
                if (_openAttachmentsCommand == null)
                {
                    _openAttachmentsCommand = new DelegateCommand(
                        param => OpenAttachmentsCommandAction(param as EntityModel),
                        param => CanOpenAttachments(param as EntityModel)
                    );
                }

                return _openAttachmentsCommand;
            }
        }

        private EntityModel _selectedModel;
        /// <summary>
        /// The setter calls OnSelectedModelSet before raising the change notification, so an
        /// override already sees the new value but bindings update only after it returns.
        /// </summary>
        public EntityModel SelectedModel
        {
            get { return _selectedModel; }
            set
            {
                _selectedModel = value;
                OnSelectedModelSet();
                NotifyPropertyChanged(nameof(SelectedModel));
            }
        }
        /// <summary>
        /// Wraps one entity of the parent collection in its model; ModelsList calls it for each
        /// listed entity on every read.
        /// </summary>
        public abstract EntityModel ModelBuilder(Entity entity);

        private ErpDatabaseContainer _dbContext;
        /// <summary>
        /// Read-only; only the constructors set it, and the notes and attachments windows take
        /// their sets from it.
        /// </summary>
        public ErpDatabaseContainer DbContext
        {
            get { return _dbContext; }
        }

        /// <summary>
        /// Rebuilt on every read: filters the parent collection and wraps each match in a new
        /// model, so models do not keep their identity between reads.
        /// </summary>
        public ObservableCollection<EntityModel> ModelsList
        {
            get
            {
                // Predicate runs in memory over the ObservableCollection; a null FatherCollection
                // or Predicate, as after the parameterless constructor, makes Where throw.
                var entities = FatherCollection.Where(Predicate);
                // Select is deferred, so ModelBuilder runs while the new collection below copies
                // the items.
                var models1 = entities.Select(child => ModelBuilder(child));
                return new ObservableCollection<EntityModel>(models1);
            }
        }

        /// <summary>
        /// Receives the raw command parameter; its expected type is left to the derived class.
        /// </summary>
        public abstract void Add(object param);

        public abstract void Edit(EntityModel model);

        public abstract void Delete(EntityModel model);

        /// <summary>
        /// Shared with the parent screen and not copied, so items added to or removed from it
        /// appear on the next read of ModelsList.
        /// </summary>
        public ObservableCollection<Entity> FatherCollection { get; set; }

        /// <summary>
        /// Decides which entities of FatherCollection are listed; the collection constructors set
        /// it, hiding soft-deleted rows unless a predicate is passed.
        /// </summary>
        public Func<Entity, bool> Predicate { get; set; }

        /// <summary>
        /// Public and settable; Dispose stops it and then sets it to null.
        /// </summary>
        public DispatcherTimer ValidatorTimer { get; set; }

        /// <summary>
        /// Leaves FatherCollection, Predicate and DbContext unset, so they have to be assigned
        /// before ModelsList is read.
        /// </summary>
        public BaseInnerEditableListViewModel() : base(true)
        {
            InitializeViewModel();
        }

        /// <summary>
        /// A list whose rows are kept in another context than the company database's (the
        /// authentication database's): it holds no company context.
        /// </summary>
        public BaseInnerEditableListViewModel(ObservableCollection<Entity> fatherCollection) : this(fatherCollection, null)
        {
        }

        public BaseInnerEditableListViewModel(ObservableCollection<Entity> fatherCollection, ErpDatabaseContainer dbContext) : base(true)
        {
            InitializeViewModel();

            FatherCollection = fatherCollection;
            // By default soft-deleted rows are hidden.
            Predicate = (x) => !x.IsDeleted;
            _dbContext = dbContext;
        }

        /// <summary>
        /// Takes the predicate as given, so soft-deleted rows are listed unless the predicate
        /// itself excludes them.
        /// </summary>
        public BaseInnerEditableListViewModel(ObservableCollection<Entity> fatherCollection, ErpDatabaseContainer dbContext, Func<Entity, bool> predicate) : base(true)
        {
            InitializeViewModel();

            FatherCollection = fatherCollection;
            Predicate = predicate;
            _dbContext = dbContext;
        }

        /// <summary>
        /// Runs every two seconds while the timer runs, so button enabled states follow changes
        /// that raise no notification. DeleteCommand is not refreshed here.
        /// </summary>
        public virtual async Task OnValidationTickElapsed()
        {
            // Invoke marshals each refresh onto the UI thread, where CanExecuteChanged must be
            // raised.
            Application.Current.Dispatcher.Invoke(new Action(() => this.AddCommand.RaiseCanExecuteChanged()));
            Application.Current.Dispatcher.Invoke(new Action(() => this.EditCommand.RaiseCanExecuteChanged()));
            Application.Current.Dispatcher.Invoke(new Action(() => this.OpenNotesCommand.RaiseCanExecuteChanged()));
            Application.Current.Dispatcher.Invoke(new Action(() => this.OpenAttachmentsCommand.RaiseCanExecuteChanged()));
        }

        /// <summary>
        /// The timer starts here, before the parent collection is set by the constructors;
        /// OnWindowOpened starts it again.
        /// </summary>
        public virtual void InitializeViewModel()
        {
            ApplicationFunctionalityString = "EditableList";

            // DispatcherTimer ticks on the dispatcher of the thread that created it, which here is
            // the thread running the constructor.
            ValidatorTimer = new DispatcherTimer();
            ValidatorTimer.Interval = TimeSpan.FromSeconds(2);
            // The async lambda becomes a void-returning handler, so the timer does not wait for
            // the refresh to finish.
            ValidatorTimer.Tick += new EventHandler(async (sender, e) => await OnValidationTickElapsed());
            ValidatorTimer.Start();
        }

        /// <summary>
        /// The default allows adding with any parameter, including null.
        /// </summary>
        public virtual bool CanAdd(object param)
        {
            return true;
        }

        public void AddCommandAction(object param)
        {
            Add(param);
        }

        /// <summary>
        /// AddCommandAction does not call this hook; it runs only where other code calls it
        /// explicitly.
        /// </summary>
        public virtual void AfterAdd(object param)
        {
        }

        public virtual bool CanEdit(EntityModel model)
        {
            return model != null;
        }

        /// <summary>
        /// In a view-only window the edit action only shows the item; BeforeEdit returning false
        /// cancels the edit and AfterEdit.
        /// </summary>
        public void EditCommandAction(EntityModel entityModel)
        {
            if (!IsOpenedInView)
            {
                if (!BeforeEdit())
                {
                    return;
                }

                Edit(entityModel);

                AfterEdit();
            }
            else
            {
                // View is empty here, so unless a derived class overrides it, the edit command
                // does nothing in a view-only window.
                View(entityModel);
            }
        }

        public virtual bool BeforeEdit()
        {
            return true;
        }

        public virtual void AfterEdit()
        {
        }

        public virtual void View(EntityModel model)
        {
        }

        public virtual bool CanDelete(EntityModel model)
        {
            return true;
        }

        /// <summary>
        /// BeforeDelete returning false cancels both Delete and AfterDelete.
        /// </summary>
        public void DeleteCommandAction(EntityModel entityModel)
        {
            if (!BeforeDelete())
            {
                return;
            }

            Delete(entityModel);

            AfterDelete();
        }

        public virtual bool BeforeDelete()
        {
            return true;
        }

        public virtual void AfterDelete()
        {
        }

        /// <summary>
        /// Follows the same Before, action, After order as edit and delete; BeforeOpenNotes and
        /// AfterOpenNotes are not virtual, so in this class they always allow the action and do
        /// nothing.
        /// </summary>
        public void OpenNotesCommandAction(EntityModel model)
        {
            if (!BeforeOpenNotes(model))
            {
                return;
            }

            OpenNotes(model);

            AfterOpenNotes(model);
        }

        /// <summary>
        /// A null model disables the command, so a missing selection never opens the notes window.
        /// </summary>
        public virtual bool CanOpenNotes(EntityModel model)
        {
            if (model == null)
            {
                return false;
            }

            return model.AreNotesSupported;
        }

        public bool BeforeOpenNotes(EntityModel model)
        {
            return true;
        }

        /// <summary>
        /// Reads NoteUsages and Notes from DbContext, so it depends on a context having been passed
        /// to a constructor.
        /// </summary>
        public virtual void OpenNotes(EntityModel model)
        {
            var notesViewModel = new NotesViewModel<Entity, EntityModel>(
                this.DbContext.NoteUsages,
                this.DbContext.Notes,
                model
            );

            var notesWindow = new NotesWindow(notesViewModel);

            // Opens the notes window as a dialog owned by this view model's window, with its title
            // taken from the resources.
            WindowsManager.OpenWindowDialog(notesWindow, this.Window, App.Resources.GetByKey("Default.Tooltips.Notes.Text"));
        }

        public void AfterOpenNotes(EntityModel model)
        {
        }

        public void OpenAttachmentsCommandAction(EntityModel model)
        {
            if (!BeforeOpenAttachments(model))
            {
                return;
            }

            OpenAttachments(model);

            AfterOpenAttachments(model);
        }

        /// <summary>
        /// A null model disables the command, so a missing selection never opens the attachments
        /// window.
        /// </summary>
        public virtual bool CanOpenAttachments(EntityModel model)
        {
            if (model == null)
            {
                return false;
            }

            return model.AreAttachmentsSupported;
        }

        public bool BeforeOpenAttachments(EntityModel model)
        {
            return true;
        }

        /// <summary>
        /// Not virtual, unlike OpenNotes, so derived classes cannot change how attachments open;
        /// the sets come from DbContext, as they do for notes.
        /// </summary>
        public void OpenAttachments(EntityModel model)
        {
            var attachmentsViewModel = new AttachmentsViewModel<Entity, EntityModel>(
                this.DbContext.AttachmentTypes,
                this.DbContext.Attachments,
                model
            );

            var attachmentsWindow = new AttachmentsWindow(attachmentsViewModel);

            WindowsManager.OpenWindowDialog(attachmentsWindow, this.Window, App.Resources.GetByKey("Default.Tooltips.Attachments.Text"));
        }

        public void AfterOpenAttachments(EntityModel model)
        {
        }

        /// <summary>
        /// Restarts the timer that OnWindowClosed stopped, so the periodic refresh resumes when the
        /// window opens.
        /// </summary>
        public virtual void OnWindowOpened()
        {
            this.ValidatorTimer.Start();
        }

        /// <summary>
        /// Stopping the timer ends the periodic refresh; Dispose calls this too.
        /// </summary>
        public virtual void OnWindowClosed()
        {
            this.ValidatorTimer.Stop();
        }

        /// <summary>
        /// Called from the SelectedModel setter before its notification; empty here.
        /// </summary>
        public virtual void OnSelectedModelSet()
        {
        }

        protected override void Dispose(bool disposing)
        {
            // The base class is disposed first, and only then does this class stop its timer.
            base.Dispose(disposing);
            if (!disposedValue)
            {
                if (disposing)
                {
                    // OnWindowClosed is virtual, so a derived override also runs during Dispose;
                    // it stops the timer before the reference is dropped.
                    OnWindowClosed();
                    ValidatorTimer = null;
                }

                disposedValue = true;
            }
        }
    }
}
