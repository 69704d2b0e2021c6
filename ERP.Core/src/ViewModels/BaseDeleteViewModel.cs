/*
 * Implements a confirm-delete dialog for one entity model, where lazily created commands drive
 * overridable Before/Do/After steps. Delete removes the entity from a database context. The
 * context is chosen by whether the entity type is an authentication table. Delete then drops the
 * model from whichever source list view model was given, raises a change notification for that
 * list's ModelsList and closes the dialog. Cancel closes the dialog, either directly or through an
 * awaited hook. The constructor used decides which source list, if any, Delete updates afterwards.
 */
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels.Commands;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Interfaces;

namespace ERP.Core.ViewModels
{
    public abstract class BaseDeleteViewModel<EntityModel, Entity> : BaseViewModel, IDeleteViewModel<EntityModel, Entity> where EntityModel : BaseModel<Entity, IGenericTable<ITableField>> where Entity : BaseEntity
    {
        #region Delegate Commands
        /// <summary>
        /// Each command is built on first read and cached, so every binding gets the same instance;
        /// both cancel commands share CanCancel as their enabled check.
        /// </summary>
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
        private DelegateCommand _cancelAsyncCommand;
        public DelegateCommand CancelAsyncCommand
        {
            get
            {
                if (_cancelAsyncCommand == null)
                {
                    _cancelAsyncCommand = new DelegateCommand(param => CancelAsyncCommandAction(), param => CanCancel());
                }
                return _cancelAsyncCommand;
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
        #endregion Delegate Commands

        public EntityModel Model { get; set; }

        public IEditableListViewModel<EntityModel, Entity> SourceEditableListViewModel { get; set; }
        public IListViewModel<EntityModel, Entity> SourceListViewModel { get; set; }

        /// <summary>
        /// The two list overloads chain here to set Model, and each sets only one of the two source
        /// list properties.
        /// </summary>
        public BaseDeleteViewModel(EntityModel model) : base(true)
        {
            ApplicationFunctionalityString = nameof(Delete);
            Model = model;
        }

        public BaseDeleteViewModel(IEditableListViewModel<EntityModel, Entity> editableListViewModel, EntityModel model) : this(model)
        {
            ApplicationFunctionalityString = nameof(Delete);
            SourceEditableListViewModel = editableListViewModel;
        }

        public BaseDeleteViewModel(IListViewModel<EntityModel, Entity> listViewModel, EntityModel model) : this(model)
        {
            ApplicationFunctionalityString = nameof(Delete);
            SourceListViewModel = listViewModel;
        }

        #region Delete
        /// <summary>
        /// Virtual so subclasses can disable DeleteCommand; the default always allows it.
        /// </summary>
        public virtual bool CanDelete()
        {
            return true;
        }
        /// <summary>
        /// A false from BeforeDelete stops the sequence, and AfterDelete runs only after Delete
        /// returns.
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
        public virtual bool BeforeDelete()
        {
            return true;
        }
        public virtual void Delete()
        {
            // Removal, list update and dialog close all happen only when the entity's IsNew is
            // true; otherwise Delete does nothing.
            if (Model.Entity.IsNew)
            {
                // Authentication entities go through the shared authentication context from
                // DatabaseContextManager; others go through a new ErpDatabaseContainer on the
                // selected connection string, which is disposed when the using block ends.
                bool isAuthenticationTable = BaseEntity.IsAuthentication<Entity>();
                try
                {
                    if (isAuthenticationTable)
                    {
                        DatabaseContextManager.GetAuthentication().Set<Entity>().Remove(Model.Entity);
                    }
                    else
                    {
                        using (var databaseContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                        {
                            databaseContext.Set<Entity>().Remove(Model.Entity);
                        }
                    }
                }
                catch (System.Exception)
                {
                }

                // Errors from the removal above are caught and ignored, so this list update and
                // the dialog close still run.
                try
                {
                    // When both sources are set, the editable list wins; the model is removed from
                    // its ModelsList and that property is announced as changed.
                    IListViewModel<EntityModel, Entity> listViewModel = SourceEditableListViewModel ?? SourceListViewModel;
                    listViewModel.ModelsList.Remove(Model);
                    (listViewModel as INotifyPropertyChangedExtension).NotifyPropertyChanged(nameof(IListViewModel<EntityModel, Entity>.ModelsList));
                }
                catch (System.Exception)
                {
                }

                // Closes the dialog with the argument 2, only after the list update has been
                // attempted.
                CloseDialog(2);
            }
        }
        public virtual void AfterDelete()
        {
        }
        #endregion Delete

        #region Cancel
        /// <summary>
        /// Not virtual, so cancel stays enabled in every subclass.
        /// </summary>
        public bool CanCancel()
        {
            return true;
        }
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
        /// The bool from CancelAsync is discarded; AfterCancel runs once that task completes, and a
        /// false from BeforeCancel skips both.
        /// </summary>
        public async void CancelAsyncCommandAction()
        {
            if (!BeforeCancel())
            {
                return;
            }
            _ = await CancelAsync();
            AfterCancel();
        }
        public virtual bool BeforeCancel()
        {
            return true;
        }
        /// <summary>
        /// The default cancel just closes the dialog without an argument.
        /// </summary>
        public virtual void Cancel()
        {
            CloseDialog();
        }
        public virtual System.Threading.Tasks.Task<bool> CancelAsync()
        {
            return null;
        }
        public virtual void AfterCancel()
        {
        }
        #endregion Cancel
    }
}
