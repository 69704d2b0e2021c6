using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels.Commands;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Threading;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Shared base for editing many models in one window. Each action runs as Before, then the
    /// action, then After, and a false Before stops it.
    /// </summary>
    public abstract class BaseBulkEditViewModel<EntityModel, Entity> : BaseViewModel, IBulkEditViewModel<EntityModel, Entity> where EntityModel : Domain.BaseModel<Entity, IGenericTable<ITableField>> where Entity : BaseEntity
    {
        private DelegateCommand _saveCommand;
        public DelegateCommand SaveCommand
        {
            get
            {
                if (_saveCommand == null)
                {
                    // CanSave runs validation on every model, so the button state is refreshed by
                    // the timer set up in the constructor.
                    _saveCommand = new DelegateCommand(param => SaveCommandAction(), param => CanSave());
                }

                return _saveCommand;
            }
        }
        public abstract void Save();

        private DelegateCommand _cancelCommand;
        public DelegateCommand CancelCommand
        {
            get
            {
                if (_cancelCommand == null)
                {
                    _cancelCommand = new DelegateCommand(param => CancelCommandAction(), param => CanCancel());
                }

                return _cancelCommand;
            }
        }
        public abstract void Cancel();

        private DelegateCommand _addModelCommand;
        public DelegateCommand AddModelCommand
        {
            get
            {
                if (_addModelCommand == null)
                {
                    // A parameter that is not an EntityModel reaches the add steps as null.
                    _addModelCommand = new DelegateCommand(param => AddModelCommandAction(param as EntityModel), param => CanAddModel(param as EntityModel));
                }

                return _addModelCommand;
            }
        }

        private DelegateCommand _removeModelCommand;
        public DelegateCommand RemoveModelCommand
        {
            get
            {
                if (_removeModelCommand == null)
                {
                    // A parameter that is not an EntityModel reaches the remove steps as null.
                    _removeModelCommand = new DelegateCommand(param => RemoveModelCommandAction(param as EntityModel), param => CanRemoveModel(param as EntityModel));
                }

                return _removeModelCommand;
            }
        }

        /// <summary>
        /// This command assumes that the EntityModel that we are working with has the Notes available.
        /// If that is not the case, then the defined CanOpenNotes() will return false and the command will not execute.
        /// If we need to work with multiple models that just some of them persist Notes, we need to extend the definitions of this base
        /// for more models.
        /// </summary>
        private DelegateCommand _openNotesCommand;
        public DelegateCommand OpenNotesCommand
        {
            get
            {
                if (_openNotesCommand == null)
                {
                    // The parameter is passed on to OpenNotes, which casts it to EntityModel; any
                    // other type throws there.
                    _openNotesCommand = new DelegateCommand((param) => OpenNotesCommandAction(param), (param) => CanOpenNotes());
                }

                return _openNotesCommand;
            }
        }

        /// <summary>
        /// This command assumes that the EntityModel that we are working with has the Attachments available.
        /// If that is not the case, then the defined CanOpenAttachments() will return false and the command will not execute.
        /// If we need to work with multiple models that just some of them persist Attachments, we need to extend the definitions of this base
        /// for more models.
        /// </summary>
        private DelegateCommand _openAttachmentsCommand;
        public DelegateCommand OpenAttachmentsCommand
        {
            get
            {
                if (_openAttachmentsCommand == null)
                {
                    _openAttachmentsCommand = new DelegateCommand((param) => OpenAttachmentsCommandAction(param), (param) => CanOpenAttachments());
                }

                return _openAttachmentsCommand;
            }
        }

        private DelegateCommand _deleteCommand;
        public DelegateCommand DeleteCommand
        {
            get
            {
                if (_deleteCommand == null)
                {
                    _deleteCommand = new DelegateCommand(param => DeleteCommandAction(), param => CanDelete());
                }

                return _deleteCommand;
            }
        }
        public abstract void Delete();

        /// <summary>
        /// Only one of these two sources is set, depending on which constructor was used; the other
        /// stays null.
        /// </summary>
        public IEditableListViewModel<EntityModel, Entity> SourceEditableListViewModel { get; set; }
        public IListViewModel<EntityModel, Entity> SourceListViewModel { get; set; }

        #region Constructors

        /// <summary>
        /// A null list is swapped for an empty one, so ModelsList is never null after construction.
        /// </summary>
        public BaseBulkEditViewModel(ObservableCollection<EntityModel> modelsList) : base(true)
        {
            ApplicationFunctionalityString = "BulkEdit";
            ModelsList = modelsList ?? new ObservableCollection<EntityModel>();

            // Checks every 2 seconds whether Save can run, since editing fields in the models does
            // not raise the command's can-execute change on its own.
            DispatcherTimer refreshSaveTimer = new DispatcherTimer();
            refreshSaveTimer.Interval = TimeSpan.FromSeconds(2);
            WeakReference<BaseBulkEditViewModel<EntityModel, Entity>> weakViewModel = new WeakReference<BaseBulkEditViewModel<EntityModel, Entity>>(this);
            refreshSaveTimer.Tick += (sender, e) =>
            {
                if (weakViewModel.TryGetTarget(out BaseBulkEditViewModel<EntityModel, Entity> viewModel))
                {
                    viewModel.SaveCommand.RaiseCanExecuteChanged();
                }
                else
                {
                    ((DispatcherTimer)sender).Stop();
                }
            };
            // The timer keeps running for as long as the view model is alive and stops itself once
            // the view model has been collected.
            refreshSaveTimer.Start();
        }

        public BaseBulkEditViewModel(IEditableListViewModel<EntityModel, Entity> editableListViewModel, ObservableCollection<EntityModel> modelsList) : this(modelsList)
        {
            // Repeats what the chained constructor already set.
            ApplicationFunctionalityString = "BulkEdit";
            SourceEditableListViewModel = editableListViewModel;
        }

        public BaseBulkEditViewModel(IListViewModel<EntityModel, Entity> listViewModel, ObservableCollection<EntityModel> modelsList) : this(modelsList)
        {
            ApplicationFunctionalityString = "BulkEdit";
            SourceListViewModel = listViewModel;
        }

        #endregion

        #region Multiple Models Editing

        public ObservableCollection<EntityModel> ModelsList { get; set; }

        #endregion

        /// <summary>
        /// True only if every model validates; an empty list gives true. All models are checked
        /// each time, because Validate is called even when an earlier one has failed.
        /// </summary>
        public virtual bool CanSave()
        {
            bool result = true;

            foreach (EntityModel model in ModelsList)
            {
                result = result && model.Validate();
            }

            return result;
        }

        /// <summary>
        /// Executes the necessary steps to save and undock the SaveCommand.
        /// Only executes the BeforeSave, Save and AfterSave logic if the CanSave returns true.
        /// </summary>
        public void SaveCommandAction()
        {
            // CanSave is not checked again here; the command's can-execute check is what holds
            // back execution.
            if (!BeforeSave())
            {
                return;
            }

            Save();
            AfterSave();
        }

        /// <summary>
        /// Handles that logic that will exectue before Saving occurs.
        /// This logic is fired before the SaveCommand Execution is undocked.
        /// <para>Returns true if execution is to be continued or false otherwise.</para>
        /// </summary>
        public virtual bool BeforeSave()
        {
            return true;
        }

        /// <summary>
        /// Handles that logic that will exectue after Saving occurs.
        /// This logic is fired after the SaveCommand Execution is undocked.
        /// </summary>
        public virtual void AfterSave()
        {

        }

        public bool CanCancel()
        {
            return true;
        }

        /// <summary>
        /// Executes the necessary steps to cancel and undock the CancelCommand.
        /// Only executes the BeforeCancel, Cancel and AfterCancel logic if the CanCancel returns true.
        /// </summary>
        public void CancelCommandAction()
        {
            if (!BeforeCancel())
            {
                return;
            }

            Cancel();
            AfterCancel();
        }

        /// <summary>
        /// Handles that logic that will exectue before Cancelling occurs.
        /// This logic is fired before the CancelCommand Execution is undocked.
        /// <para>Returns true if execution is to be continued or false otherwise.</para>
        /// </summary>
        public virtual bool BeforeCancel()
        {
            return true;
        }

        /// <summary>
        /// Handles that logic that will exectue after Cancelling occurs.
        /// This logic is fired after the CancelCommand Execution is undocked.
        /// </summary>
        public virtual void AfterCancel()
        {

        }

        public virtual bool CanAddModel(EntityModel model)
        {
            return true;
        }

        /// <summary>
        /// Executes the necessary steps to add a model and undock the AddModelCommand.
        /// Only executes the BeforeAddModel, AddModel and AfterAddModel logic if the CanAddModel returns true.
        /// </summary>
        public void AddModelCommandAction(EntityModel model)
        {
            if (!BeforeAddModel(model))
            {
                return;
            }

            AddModel(model);
            AfterAddModel(model);
        }

        /// <summary>
        /// Handles that logic that will exectue before Adding a model occurs.
        /// This logic is fired before the AddModelCommand Execution is undocked.
        /// <para>Returns true if execution is to be continued or false otherwise.</para>
        /// </summary>
        public virtual bool BeforeAddModel(EntityModel model)
        {
            // The try block only returns true, so the catch is never reached here; overrides may
            // add work that can throw.
            try
            {
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public virtual void AddModel(EntityModel model)
        {
            // Duplicates are not checked, so the same model can be added twice.
            ModelsList.Add(model);
        }

        /// <summary>
        /// Handles that logic that will exectue after Adding a model occurs.
        /// This logic is fired after the AddModelCommand Execution is undocked.
        /// </summary>
        public virtual void AfterAddModel(EntityModel model)
        {

        }

        public virtual bool CanRemoveModel(EntityModel model)
        {
            return true;
        }

        /// <summary>
        /// Executes the necessary steps to remove a model and undock the RemoveModelCommand.
        /// Only executes the BeforeRemoveModel, RemoveModel and AfterRemoveModel logic if the CanRemoveModel returns true.
        /// </summary>
        public void RemoveModelCommandAction(EntityModel model)
        {
            if (!BeforeRemoveModel(model))
            {
                return;
            }

            RemoveModel(model);
            AfterRemoveModel(model);
        }

        /// <summary>
        /// Handles that logic that will exectue before Removing a model occurs.
        /// This logic is fired before the RemoveModelCommand Execution is undocked.
        /// <para>Returns true if execution is to be continued or false otherwise.</para>
        /// </summary>
        public virtual bool BeforeRemoveModel(EntityModel model)
        {
            try
            {
                return true;
            }
            catch(Exception)
            {
                return false;
            }
        }

        public virtual void RemoveModel(EntityModel model)
        {
            // Removes only the first match, so a model added twice is still listed once.
            ModelsList.Remove(model);
        }

        /// <summary>
        /// Handles that logic that will exectue after Removing a model occurs.
        /// This logic is fired after the RemoveModelCommand Execution is undocked.
        /// </summary>
        public virtual void AfterRemoveModel(EntityModel model)
        {

        }

        public virtual bool CanOpenNotes()
        {
            // Only the first model decides whether notes can be opened; an empty list gives false.
            return ModelsList.FirstOrDefault()?.AreNotesSupported ?? false;
        }

        public void OpenNotesCommandAction(object param)
        {
            if (!BeforeOpenNotes())
            {
                return;
            }

            OpenNotes(param);
            AfterOpenNotes();
        }

        public virtual bool BeforeOpenNotes()
        {
            return true;
        }

        public virtual void OpenNotes(object param)
        {
            // Throws InvalidCastException if param is neither null nor an EntityModel.
            NotesViewModel<Entity, EntityModel> entityNotesViewModel = new NotesViewModel<Entity, EntityModel>(DbContext.NoteUsages, DbContext.Notes, (EntityModel)param);
            NotesWindow notesWindow = new NotesWindow(entityNotesViewModel);

            // Opens as a dialog owned by this view model's window.
            WindowsManager.OpenWindowDialog(notesWindow, Window, App.Resources.GetByKey("Default.Tooltips.Notes.Text"));
        }

        public virtual void AfterOpenNotes()
        {

        }

        public virtual bool CanDelete()
        {
            return true;
        }

        /// <summary>
        /// Executes the necessary steps to delete and undock the DeleteCommand.
        /// Only executes the BeforeDelete, Delete and AfterDelete logic if the CanDelete returns true.
        /// </summary>
        public void DeleteCommandAction()
        {
            if (!BeforeDelete())
            {
                return;
            }

            Delete();
            AfterDelete();
        }

        /// <summary>
        /// Handles that logic that will exectue before Deleting occurs.
        /// This logic is fired before the DeleteCommand Execution is undocked.
        /// <para>Returns true if execution is to be continued or false otherwise.</para>
        /// </summary>
        public virtual bool BeforeDelete()
        {
            return true;
        }

        public virtual void AfterDelete()
        {

        }

        public bool CanOpenAttachments()
        {
            // Only the first model decides whether attachments can be opened; an empty list gives
            // false.
            return ModelsList.FirstOrDefault()?.AreAttachmentsSupported ?? false;
        }

        /// <summary>
        /// Executes the necessary steps to open the attachments and undock the OpenAttachmentsCommand.
        /// Only executes the BeforeOpenAttachments, OpenAttachments and AfterOpenAttachments logic if the CanOpenAttachments returns true.
        /// </summary>
        public void OpenAttachmentsCommandAction(object param)
        {
            if (!BeforeOpenAttachments())
            {
                return;
            }

            OpenAttachments(param);
            AfterOpenAttachments();
        }

        /// <summary>
        /// Handles that logic that will exectue before opening the attachments window occurs.
        /// This logic is fired before the OpenAttachmentsCommand Execution is undocked.
        /// <para>Returns true if execution is to be continued or false otherwise.</para>
        /// </summary>
        public virtual bool BeforeOpenAttachments()
        {
            return true;
        }

        /// <summary>
        /// Does nothing in the base; subclasses override it to show attachments.
        /// </summary>
        public virtual void OpenAttachments(object elementModel)
        {
        }

        /// <summary>
        /// Handles that logic that will exectue after opening the attachments window occurs.
        /// This logic is fired after the OpenAttachmentsCommand Execution is undocked.
        /// </summary>
        public virtual void AfterOpenAttachments()
        {

        }
    }
}
