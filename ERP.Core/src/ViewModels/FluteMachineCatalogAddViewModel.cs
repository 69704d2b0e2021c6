using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Database;
using ERP.Domain.Interfaces.Models;
using ERP.Domain.Interfaces.Queries;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// The ViewModel for adding a new entity of type FluteMachineCatalog.
    /// Inherits from BaseAddViewModel<FluteMachineCatalogModel, FluteMachineCatalog>, providing common add operations.
    /// Additional properties or methods specific to the addition of FluteMachineCatalog entities can be added here.
    /// </summary>
    public class FluteMachineCatalogAddViewModel : BaseAddViewModel<FluteMachineCatalogModel, FluteMachineCatalog>
    {
        #region Properties

        private Dictionary<int, string> _fluteDefinitionsComboItems = null;
        public Dictionary<int, string> FluteDefinitionsComboItems
        {
            get
            {
                if (_fluteDefinitionsComboItems == null)
                {
                    // The list is loaded once per view model and cached; flute definitions added
                    // later do not appear until a new add dialog is created.
                    using (FluteDefinitionModel fluteDefinitionModel = new FluteDefinitionModel())
                        _fluteDefinitionsComboItems = fluteDefinitionModel.GetEntities(x => !x.IsDeleted).ToDictionary(x => x.Id, x => x.Code);
                }
                return _fluteDefinitionsComboItems;
            }
        }
        #endregion
        public FluteMachineCatalogAddViewModel(IEditableListViewModel<FluteMachineCatalogModel, FluteMachineCatalog> editableListViewModel, FluteMachineCatalogModel entityModel) : base(editableListViewModel, entityModel)
        {
        }

        public FluteMachineCatalogAddViewModel(BaseInnerEditableListViewModel<FluteMachineCatalogModel, FluteMachineCatalog> innerEditableListViewModel, FluteMachineCatalogModel entityModel) : base(innerEditableListViewModel, entityModel)
        {
        }

        /// <summary>
        /// Asynchronously cancels the current FluteMachineCatalog addition operation and closes the add view.
        /// This method ensures that the cancellation and closing occur on the UI thread, providing a consistent user experience.
        /// </summary>
        public override async Task CancelAsync()
            => Application.Current.Dispatcher.Invoke(() => CloseDialog());

        /// <summary>
        /// Asynchronously saves the current FluteMachineCatalog added to the source collection.
        /// This method ensures the FluteMachineCatalog is added only if it doesn't already exist in the collection.
        /// After adding, it notifies the environment of the change in the FluteMachineCatalog collection for UI updates.
        /// </summary>
        /// <returns>A Task of boolean, representing the success of the save operation.</returns>
        public override async Task<bool> SaveAsync()
        {
            // The entity is only attached to the parent's in-memory collection here, not written
            // to the database, so persistence is left to whoever saves the parent context.
            if (!SourceInnerEditableListViewModel.FatherCollection.Contains(Model.Entity))
                SourceInnerEditableListViewModel.FatherCollection.Add(Model.Entity);

            // The property name is passed as a literal, so renaming the list property on the
            // parent breaks the refresh without a compile error.
            SourceInnerEditableListViewModel.NotifyPropertyChanged("FluteMachineCatalogCollectionItemViewModels");

            // There is no validation here, so this always reports success.
            return true;
        }
    }
}
