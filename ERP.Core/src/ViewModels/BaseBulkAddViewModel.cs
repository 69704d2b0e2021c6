/*
 * Provides the shared base for WPF view models that add several entity models at once, exposing
 * save, cancel, add, remove, notes and attachments as commands. Each command's action runs a
 * Before hook that can veto it, then the main step, then an After hook, so subclasses change
 * behavior by overriding those steps. Add and remove edit ModelsList, and notes and attachments
 * are offered only when the first model in that list supports them. The list-based constructors
 * also start a two-second dispatcher timer that keeps the Save button's enabled state current.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels.Commands;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Interfaces;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Subclasses must implement Save and Cancel; the other steps default to doing nothing,
    /// returning true, or editing ModelsList.
    /// </summary>
    public abstract class BaseBulkAddViewModel<EntityModel, Entity> : BaseViewModel, IBulkAddViewModel<EntityModel, Entity>
        where EntityModel : BaseModel<Entity, IGenericTable<ITableField>>
        where Entity : BaseEntity
    {

        #region Commands
        #region Save Command

        private DelegateCommand _saveCommand;
        public DelegateCommand SaveCommand {
            get {
                // Built on first access and cached, so every binding and the timer's
                // RaiseCanExecuteChanged call work on the same command instance.
                return _saveCommand ?? (_saveCommand = new DelegateCommand(
                    param => SaveCommandAction(),
                    param => CanSave()
                ));
            }
        }

        #endregion

        #region Cancel Command

        private DelegateCommand _cancelCommand;
        public DelegateCommand CancelCommand {
            get {
                return _cancelCommand ?? (_cancelCommand = new DelegateCommand(
                    param => CancelCommandAction(),
                    param => CanCancel()
                ));
            }
        }
        
        #endregion

        #region Add Model Command

        private DelegateCommand _addModelCommand;
        public DelegateCommand AddModelCommand {
            get {
                // A command parameter that is not an EntityModel becomes null here and reaches
                // CanAddModel and every hook as null.
                return _addModelCommand ?? (_addModelCommand = new DelegateCommand(
                    param => AddModelCommandAction(param as EntityModel),
                    param => CanAddModel(param as EntityModel)
                ));
            }
        }

        #endregion

        #region Remove Model Command

        private DelegateCommand _removeModelCommand;
        public DelegateCommand RemoveModelCommand {
            get {
                return _removeModelCommand ?? (_removeModelCommand = new DelegateCommand(
                    param => RemoveModelCommandAction(param as EntityModel),
                    param => CanRemoveModel(param as EntityModel)
                ));
            }
        }

        #endregion

        #region Open Notes Command

        private DelegateCommand _openNotesCommand;
        public DelegateCommand OpenNotesCommand {
            get {
                // The raw parameter is forwarded; OpenNotes casts it directly, so a parameter of
                // another type throws InvalidCastException there, while null passes through as a
                // null model.
                return _openNotesCommand ?? (_openNotesCommand = new DelegateCommand(
                    param => OpenNotesCommandAction(param),
                    param => CanOpenNotes()
                ));
            }
        }

        #endregion

        #region Open Attachments Command
        
        private DelegateCommand _openAttachmentsCommand;
        public DelegateCommand OpenAttachmentsCommand {
            get {
                return _openAttachmentsCommand ?? (_openAttachmentsCommand = new DelegateCommand(
                    param => OpenAttachmentsCommandAction(param),
                    param => CanOpenAttachments()
                ));
            }
        }
        #endregion
        #endregion
        #region Properties

        /// <summary>
        /// Set only by the single-model constructor.
        /// </summary>
        private EntityModel Model;

        /// <summary>
        /// Mantém a lista de registos alocada mesmo quando muda de vista.
        /// </summary>
        public IEditableListViewModel<EntityModel, Entity> SourceEditableListViewModel { get; set; }

        /// <summary>
        /// Mantém a lista de registos alocada mesmo quando muda de vista. Em teoria deve ser apenas para simples visualização.
        /// </summary>
        public IListViewModel<EntityModel, Entity> SourceListViewModel { get; set; }

        /// <summary>
        /// The constructors store the caller's collection itself rather than a copy, so adds and
        /// removes here also show in the caller's collection.
        /// </summary>
        public ObservableCollection<EntityModel> ModelsList { get; set; }

        #endregion

        #region Construtor

        /// <summary>
        /// A null list is replaced by an empty one, so enumerating, adding and removing work from
        /// the start.
        /// </summary>
        public BaseBulkAddViewModel(ObservableCollection<EntityModel> modelsList) : base(true) {
            ApplicationFunctionalityString = "BulkAdd";
            ModelsList = modelsList ?? new ObservableCollection<EntityModel>();

            // Este timer vai servir para atualizar a possibilidade de pode ser criado ou não
            var canCreateModelsTimer = new System.Windows.Threading.DispatcherTimer();
            // Every 2 seconds the Save command is asked to re-evaluate CanSave, so the button
            // follows model changes that raise no command event. The timer is started here and
            // stops itself once this view model is no longer referenced.
            canCreateModelsTimer.Interval = TimeSpan.FromSeconds(2);
            // The Tick handler captures only this weak reference and not the view model itself,
            // because a running dispatcher timer stays referenced by the dispatcher, and a strong
            // capture would keep the view model alive as long as the timer runs.
            var weakSelf = new WeakReference<BaseBulkAddViewModel<EntityModel, Entity>>(this);
            canCreateModelsTimer.Tick += (sender, e) => {
                BaseBulkAddViewModel<EntityModel, Entity> self;
                if (weakSelf.TryGetTarget(out self)) {
                    self.SaveCommand.RaiseCanExecuteChanged();
                } else {
                    ((System.Windows.Threading.DispatcherTimer)sender).Stop();
                }
            };
            canCreateModelsTimer.Start();
        }

        /// <summary>
        /// This path leaves ModelsList unassigned and starts no timer, so members that enumerate or
        /// edit ModelsList need it set first.
        /// </summary>
        public BaseBulkAddViewModel(EntityModel model) : base(true) {
            ApplicationFunctionalityString = "Edit";
            Model = model;
        }

        public BaseBulkAddViewModel(IEditableListViewModel<EntityModel, Entity> editableListViewModel,
            ObservableCollection<EntityModel> modelsList) : this(modelsList) {
            ApplicationFunctionalityString = "BulkAdd";
            SourceEditableListViewModel = editableListViewModel;
        }

        public BaseBulkAddViewModel(IListViewModel<EntityModel, Entity> listViewModel,
            ObservableCollection<EntityModel> modelsList) : this(modelsList) {
            ApplicationFunctionalityString = "BulkAdd";
            SourceListViewModel = listViewModel;
        }
        #endregion

        #region Commands

        #region Save Command
        
        /// <summary>
        /// Besides the usual command requery, the timer polls this every two seconds, so an
        /// override that inspects each model should stay cheap.
        /// </summary>
        public virtual bool CanSave() {
            bool canSave = true;
            foreach (var model in ModelsList) {
            }

            return canSave;
        }
        /// <summary>
        /// Save and AfterSave run only if BeforeSave returns true; the cancel, add, remove, notes
        /// and attachments actions below follow the same veto order.
        /// </summary>
        public void SaveCommandAction() {
            if (!BeforeSave()) return;

            Save();

            AfterSave();
        }
        public abstract void Save();
        public virtual bool BeforeSave() {
            return true;
        }
        public virtual void AfterSave() {
        }
        #endregion

        #region Cancel Command

        public bool CanCancel() {
            return true;
        }
        public void CancelCommandAction() {
            if (!BeforeCancel()) return;

            Cancel();

            AfterCancel();
        }

        public abstract void Cancel();

        public virtual bool BeforeCancel() {
            return true;
        }

        public virtual void AfterCancel() { }

        #endregion
        #region Add Model Command

        public virtual bool CanAddModel(EntityModel model) {
            return true;
        }
        public void AddModelCommandAction(EntityModel model) {
            if (!BeforeAddModel(model)) return;

            AddModel(model);

            AfterAddModel(model);
        }
        public virtual bool BeforeAddModel(EntityModel model) {
            return true;
        }
        /// <summary>
        /// Appending raises the collection's CollectionChanged event, so bound lists show the new
        /// row; duplicates are not checked.
        /// </summary>
        public virtual void AddModel(EntityModel model) {
            ModelsList.Add(model);
        }
        public virtual void AfterAddModel(EntityModel model) {
        }
        #endregion
        #region Remove Model Command

        public virtual bool CanRemoveModel(EntityModel model) {
            return true;
        }
        public void RemoveModelCommandAction(EntityModel model) {
            if (!BeforeRemoveModel(model)) return;

            RemoveModel(model);

            AfterRemoveModel(model);
        }
        public virtual bool BeforeRemoveModel(EntityModel model) {
            return true;
        }
        public virtual void RemoveModel(EntityModel model) {
            // ObservableCollection.Remove drops only the first equal item and returns false
            // without throwing when the model is absent, leaving the list unchanged.
            ModelsList.Remove(model);
        }
        public virtual void AfterRemoveModel(EntityModel model) {
        }
        #endregion
        #region Open Notes Command
        
        public virtual bool CanOpenNotes() {
            // Only the first model decides. For an empty list FirstOrDefault gives null, and null
            // == true is false, so the command stays disabled. With model A supporting notes
            // followed by model B that does not, the command is enabled.
            return ModelsList.FirstOrDefault()?.AreNotesSupported == true;
        }
        public void OpenNotesCommandAction(object param) {
            if (!BeforeOpenNotes()) return;

            OpenNotes(param);

            AfterOpenNotes();
        }
        public virtual bool BeforeOpenNotes() {
            return true;
        }
        public virtual void OpenNotes(object param) {
            // Builds the notes view from DbContext's note usage and note sets plus the given
            // model, then shows it as a dialog owned by this view model's window, with a localized
            // title.
            var notesViewModel = new NotesViewModel<Entity, EntityModel>(DbContext.NoteUsages,DbContext.Notes, (EntityModel)param);
            
            var notesWindow = new NotesWindow(notesViewModel);

            UserControls.ApplicationFunctionalities.WindowsManager.OpenWindowDialog(notesWindow, this.Window,
                // Notes
                App.Resources.GetByKey("Default.Tooltips.Notes.Text"));
        }
        public virtual void AfterOpenNotes() {
        }
        #endregion
        #region Open Attachments Command

        public bool CanOpenAttachments() {
            // Uses the same first-model rule as notes, but it is not virtual, so subclasses cannot
            // change it.
            return ModelsList.FirstOrDefault()?.AreAttachmentsSupported == true;
        }
        public void OpenAttachmentsCommandAction(object param) {
            if (!BeforeOpenAttachments()) return;

            OpenAttachments(param);

            AfterOpenAttachments();
        }
        public virtual bool BeforeOpenAttachments() {
            return true;
        }
        /// <summary>
        /// Does nothing by default; a subclass whose models support attachments must override it to
        /// show anything.
        /// </summary>
        public virtual void OpenAttachments(object param) {
        }
        public virtual void AfterOpenAttachments() {
        }
        #endregion
        #endregion
    }
}
