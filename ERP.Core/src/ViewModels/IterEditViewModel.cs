/*
 * Backs the dialog for editing an iter, loaded by Id together with its iter type. It follows the
 * add dialog's pattern: a cached combo of non-deleted iter types, and CanSave feeding CanSaveIter,
 * whose setter writes a still-new entity to App.DatabaseContext. SaveAsync saves through
 * DbContext, refreshes the list and queues a snackbar message. Cancelling closes the dialog and
 * reloads the entity from the database so abandoned edits are dropped.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.Iters;
using ERP.Database;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace ERP.Core.ViewModels
{
    public class IterEditViewModel : BaseEditViewModel<IterModel, Iter>
    {
        #region Fields
        /// <summary>
        /// Filled once on first read. Keys are type Ids and values are Code and Description joined
        /// by " - ".
        /// </summary>
        private Dictionary<int, string> _iterTypeComboItems;
        public Dictionary<int, string> IterTypeComboItems
        {
            get
            {
                if (_iterTypeComboItems == null)
                {
                    using (IterTypeModel model = new IterTypeModel())
                    {
                        _iterTypeComboItems = model
                            .GetEntities(x => x.IsDeleted == false)
                            .Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Description })
                            .ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _iterTypeComboItems;
            }
        }

        private bool _canSaveIter;
        public bool CanSaveIter
        {
            get
            {
                return _canSaveIter;
            }
            set
            {
                _canSaveIter = value;
                // Guarded by IsNew, so an already stored iter is not added to the context again.
                if (value && this.Model.Entity.IsNew)
                {
                    App.DatabaseContext.Iters.Add(Model.Entity);
                    App.DatabaseContext.SaveChanges();
                }
                NotifyPropertyChanged(nameof(this.CanSaveIter));
            }
        }
        #endregion



        #region Constructors
        public IterEditViewModel(IEditableListViewModel<IterModel, Iter> editableListViewModel, int iterId): base(editableListViewModel, iterId)
        {
            // The list names the IterType navigation property to load with the iter. Model is
            // assigned before InitializeViewModel runs.
            Model = new IterModel(iterId, DbContext, new List<string>() { nameof(Iter.IterType) });

            InitializeViewModel();
        }
        #endregion

        #region Methods
        public override bool CanSave()
        {
            bool canSave = base.CanSave();
            // Assigned only when the value differs, so the setter's write and notification do not
            // repeat on every check.
            if (this.CanSaveIter != canSave)
            {
                this.CanSaveIter = canSave;
            }

            return canSave;
        }

        public override async Task<bool> SaveAsync()
        {
            Iter iter = Model.Save(DbContext);

            if (iter != null)
            {
                SourceEditableListViewModel.Filter();
                Window.Dispatcher.Invoke(() =>
                {
                    Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label"));
                });

                return true;
            }
            else
            {
                Window.Dispatcher.Invoke(() =>
                {
                    Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar"));
                });

                return false;
            }
        }
        
        public override async Task CancelAsync()
        {
            // The dialog is closed on the UI thread before the reload is awaited.
            Application.Current.Dispatcher.Invoke(() =>
            {
                CloseDialog();
            });

            // Reloading overwrites the tracked entity's values with the stored ones, discarding
            // unsaved edits. A new entity is skipped.
            if (!Model.Entity.IsNew)
            {
                await DbContext.Entry(Model.Entity).ReloadAsync();
            }
        }
        #endregion
    }
}
