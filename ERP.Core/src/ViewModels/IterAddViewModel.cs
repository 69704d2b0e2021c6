/*
 * Backs the dialog for creating an iter. It offers a cached list of non-deleted iter types for a
 * combo box, tracks whether the form can be saved, and saves through the model. Each CanSave check
 * pushes its result into CanSaveIter, whose setter adds a new entity to App.DatabaseContext and
 * saves it as soon as the form first becomes valid. SaveAsync then saves the model through
 * DbContext, refreshes the source list and queues a snackbar message on the window's dispatcher.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.Iters;
using ERP.Database;
using ERP.Domain.Components.Queries;
using ERP.Domain.Interfaces.Queries;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels
{
    public class IterAddViewModel : BaseAddViewModel<IterModel, Iter>
    {
        /// <summary>
        /// Built on first read and kept for the view model's lifetime, so iter types added or
        /// deleted later do not appear. Keys are type Ids and values join Code and Description:
        /// Code "A1" and Description "Main" give "A1 - Main".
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
                // The database write happens here, in the setter. When the form turns valid and
                // the entity is still new, the entity is added to the shared context and written
                // at once.
                if (value && this.Model.Entity.IsNew)
                {
                    App.DatabaseContext.Iters.Add(Model.Entity);
                    App.DatabaseContext.SaveChanges();
                }
                NotifyPropertyChanged(nameof(this.CanSaveIter));
            }
        }

        public IterAddViewModel(IEditableListViewModel<IterModel, Iter> editableListViewModel, IterModel entityModel) : base(editableListViewModel, entityModel)
        {

        }

        public override async Task<bool> SaveAsync()
        {
            // A null result means the save failed. The success branch refreshes the list before
            // queuing the message.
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
        }

        public override bool CanSave()
        {
            // Assigning only on a change keeps the setter's database write and change notification
            // from running on every check.
            bool canSave = base.CanSave();
            if (this.CanSaveIter != canSave)
            {
                this.CanSaveIter = canSave;
            }

            return canSave;
        }
    }
}
