/*
 * Edits an existing certification, loaded by its Id into a new model. It exposes the same lazily
 * loaded type combo items as the add view and lets the model decide whether deletion is allowed.
 * Saving refreshes the list and shows a message, and cancelling reverts unsaved changes.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Threading;

namespace ERP.Core.ViewModels
{
    public class CertificationEditViewModel : BaseEditViewModel<CertificationModel, Certification>
    {
        #region ComboBox Properties Definition

        private Dictionary<int, string> _certificationTypeComboItems;
        public Dictionary<int, string> CertificationTypeComboItems
        {
            get
            {
                if (_certificationTypeComboItems == null)
                {
                    _certificationTypeComboItems = DbContext.ComboBoxItems.Include(x => x.ComboBox).Where(x => x.ComboBox.Description == "CertificationTypes").ToDictionary(x => x.Id, x => App.Resources.GetByKey(x.NameResourceKey));
                }

                return _certificationTypeComboItems;
            }
        }

        #endregion

        public CertificationEditViewModel(IEditableListViewModel<CertificationModel, Certification> editableListViewModel, int certificationId) : base(editableListViewModel, certificationId)
        {
            // The model is built from the Id with this view model's DbContext rather than reusing
            // the list's model. It is assigned before InitializeViewModel is called.
            Model = new CertificationModel(certificationId, DbContext);

            InitializeViewModel();
        }

        public override bool CanDelete()
        {
            return Model.CanDeleteCertification;
        }

        public override async Task<bool> SaveAsync()
        {
            var result = Model.Save(DbContext);

            if (result != null)
            {
                SourceEditableListViewModel.Filter();
                Window.Dispatcher.Invoke(() => Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label")));
                return true;
            }
            else
            {
                Window.Dispatcher.Invoke(() => Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", "")));
                return false;
            }
        }

        public override async Task CancelAsync()
        {
            // Entity Framework's Reload reads the entity from the database again and overwrites
            // its in-memory values, discarding the user's edits. It goes through
            // App.DatabaseContext.
            App.DatabaseContext.Entry(Model.Entity).Reload();
        }
    }
}
