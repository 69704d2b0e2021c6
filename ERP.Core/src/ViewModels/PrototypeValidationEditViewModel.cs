/*
 * Edits one prototype validation loaded by id, together with its rules, which are edited through
 * an inner list built lazily on the entity's own rule collection. Saving goes through the model.
 * On success the source list is refreshed and a message is queued on the window's dispatcher. On
 * failure an error snackbar is shown and false is returned.
 */
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels.PrototypeValidationRules;
using ERP.Database;
using ERP.Database.Authentication;
using MongoDB.Driver;
using System.Collections.Generic;
using System.Data.Entity;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Edit screen for a prototype validation and its rules.
    /// </summary>
    public class PrototypeValidationEditViewModel : BaseEditViewModel<PrototypeValidationModel, Database.PrototypeValidation>
    {
        #region Parameters
        /// <summary>
        /// Cached inner list, null until the property is first read.
        /// </summary>
        private PrototypeValidationRulesInnerEditableListViewModel _prototypeValidationRulesInnerEditableListViewModel;
        #endregion
        #region Properties
        public Core.ViewModels.PrototypeValidationRules.PrototypeValidationRulesInnerEditableListViewModel PrototypeValidationRulesInnerEditableListViewModel
        {
            get
            {
                // Model.Entity is read here, so this property must not be read before the
                // constructor assigns Model. The list shares the entity's rule collection and this
                // screen's DbContext, so rule edits are held in the same context that Model.Save
                // receives.
                if (_prototypeValidationRulesInnerEditableListViewModel == null)
                    _prototypeValidationRulesInnerEditableListViewModel = new PrototypeValidationRulesInnerEditableListViewModel(Model.Entity.PrototypeValidationRules, DbContext);
                return _prototypeValidationRulesInnerEditableListViewModel;
            }
        }
        #endregion
        #region Constructor(s)
        public PrototypeValidationEditViewModel(IEditableListViewModel<PrototypeValidationModel, Database.PrototypeValidation> editableListViewModel, int PrototypeValidationId)
            : base(editableListViewModel, PrototypeValidationId)
        {
            // PrototypeValidationRules is named so the rules load with the validation, before the
            // inner list reads them.
            Model = new PrototypeValidationModel(PrototypeValidationId, DbContext, new List<string>() { "PrototypeValidationRules" });
            // Model is assigned first, so InitializeViewModel runs with the loaded entity in
            // place.
            InitializeViewModel();
        }
        #endregion
        #region Methods
        #region Private
        public override async Task<bool> SaveAsync()
        {
            var prototypeValidation = Model.Save(DbContext);

            // Model.Save signals failure only by returning null, so that is the only outcome
            // checked here.
            if (prototypeValidation != null)
            {
                // A source list is required, because it is refreshed without a null check.
                SourceEditableListViewModel.Filter();
                Window.Dispatcher.Invoke(() =>
                    Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label", null, null))
                );
                return true;
            }
            // On failure the source list is not refreshed, and false tells the caller that nothing
            // was saved.
            Window.Dispatcher.Invoke(() =>
                Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", "", null))
                );
            return false;
        }

        /// <summary>
        /// Does nothing, so cancelling discards nothing on its own.
        /// </summary>
        public override async Task CancelAsync()
        {
        }
        #endregion
        #endregion
    }
}
