/*
 * Add screen for a prototype validation. It exposes an inner editable list of the validation's
 * rules, created on first use and bound to the entity's PrototypeValidationRules collection and
 * the shared DbContext. SaveAsync saves through the model; on success it refreshes the originating
 * list and queues a success message on the window, and otherwise it queues an error message.
 * CancelAsync has an empty body.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels.PrototypeValidationRules;
using ERP.Database;
using ERP.Database.Authentication;
using MongoDB.Driver;
using System.Data.Entity;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels
{
    public class PrototypeValidationAddViewModel : BaseAddViewModel<PrototypeValidationModel, Database.PrototypeValidation>
    {
        #region Parameters
        private PrototypeValidationRulesInnerEditableListViewModel _prototypeValidationRulesInnerEditableListViewModel;
        #endregion
        #region Properties
        public Core.ViewModels.PrototypeValidationRules.PrototypeValidationRulesInnerEditableListViewModel PrototypeValidationRulesInnerEditableListViewModel 
        { 
            get 
            {
                // Created once, on first read, so it stays tied to the rule collection that
                // Model.Entity holds at that moment.
                if (_prototypeValidationRulesInnerEditableListViewModel == null)
                    _prototypeValidationRulesInnerEditableListViewModel = new PrototypeValidationRulesInnerEditableListViewModel(Model.Entity.PrototypeValidationRules, DbContext);
                return _prototypeValidationRulesInnerEditableListViewModel;
            } 
        }
        #endregion
        #region Constructor(s)
        public PrototypeValidationAddViewModel(IEditableListViewModel<PrototypeValidationModel, Database.PrototypeValidation> editableListViewModel, PrototypeValidationModel entityModel)
            : base(editableListViewModel, entityModel)
        {
        }
        #endregion
        #region Methods
        #region Public
        public override async Task CancelAsync()
        {
        }
        #endregion
        #region Private
        public override async Task<bool> SaveAsync()
        {
            // The model signals a failed save by returning null.
            var prototypeValidation = Model.Save(DbContext);

            if (prototypeValidation != null)
            {
                // Refreshes the originating list so the new row appears there.
                SourceEditableListViewModel.Filter();
                // Dispatcher.Invoke runs the enqueue on the window's UI thread, since SaveAsync
                // may continue on another thread.
                Window.Dispatcher.Invoke(() =>
                    Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label", null, null))
                );
                return true;
            }
            // Failure path: the error snackbar is queued and false is returned.
            Window.Dispatcher.Invoke(() =>
                Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", "", null))
                );
            return false;
        }
        #endregion
        #endregion
    }
}
