/*
 * Adds a new certification. The type combo items are loaded lazily from the database. SaveAsync
 * writes the model through its own Save, refreshes the source list and shows a snackbar message on
 * the window's dispatcher.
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
    public class CertificationAddViewModel : BaseAddViewModel<CertificationModel, Certification>
    {
        #region ComboBox Properties Definition

        private Dictionary<int, string> _certificationTypeComboItems;
        public Dictionary<int, string> CertificationTypeComboItems
        {
            get
            {
                if (_certificationTypeComboItems == null)
                {
                    // Loaded on first access only and then cached for the life of the view model.
                    // Keys are combo item Ids and values are their translated names.
                    _certificationTypeComboItems = DbContext.ComboBoxItems.Include(x => x.ComboBox).Where(x => x.ComboBox.Description == "CertificationTypes").ToDictionary(x => x.Id, x => App.Resources.GetByKey(x.NameResourceKey));
                }

                return _certificationTypeComboItems;
            }
        }

        #endregion

        public CertificationAddViewModel(IEditableListViewModel<CertificationModel, Certification> editableListViewModel, CertificationModel entityModel) : base(editableListViewModel, entityModel)
        {

        }

        public override async Task<bool> SaveAsync()
        {
            var result = Model.Save(DbContext);

            // A null result from Model.Save counts as failure. On success the source list is
            // filtered again so that the new row appears.
            if(result != null)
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
            
        }
    }
}
