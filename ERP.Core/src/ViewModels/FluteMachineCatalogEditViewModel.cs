using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.Dialogs;
using ERP.Database;
using ERP.Domain.Interfaces.Models;
using ERP.Domain.Utilities.String;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels
{
   /// <summary>
   /// FluteMachineCatalogEditViewModel provides editing logic for FluteMachineCatalog entities.
   /// Inherits from BaseEditViewModel<FluteMachineCatalogModel, FluteMachineCatalog>, which provides basic editing configurations.
   /// This class adds specific logic for editing FluteMachineCatalog entities, including data manipulation.
   /// </summary>
    public class FluteMachineCatalogEditViewModel : BaseEditViewModel<FluteMachineCatalogModel, FluteMachineCatalog>
    {
        #region Properties
        private Dictionary<int, string> _fluteDefinitionsComboItems = null;
        public Dictionary<int, string> FluteDefinitionsComboItems
        {
            get
            {
                if (_fluteDefinitionsComboItems == null)
                {
                    // The combo items are read once and cached, exactly as in the add view model;
                    // reopening the dialog is what picks up new definitions.
                    using (FluteDefinitionModel fluteDefinitionModel = new FluteDefinitionModel())
                        _fluteDefinitionsComboItems = fluteDefinitionModel.GetEntities(x => !x.IsDeleted).ToDictionary(x => x.Id, x => x.Code);
                }
                return _fluteDefinitionsComboItems;
            }
        }

        #endregion
        #region Constructors

        public FluteMachineCatalogEditViewModel(IEditableListViewModel<FluteMachineCatalogModel, FluteMachineCatalog> editableListViewModel, FluteMachineCatalogModel model) : base(editableListViewModel, model)
        {
        }
        public FluteMachineCatalogEditViewModel(BaseInnerEditableListViewModel<FluteMachineCatalogModel, FluteMachineCatalog> innerEditableListViewModel, FluteMachineCatalogModel model) : base(innerEditableListViewModel, model)
        {
        }
        #endregion
        #region Methods

        /// <summary>
        /// Asynchronously saves the changes made to a FluteMachineCatalog entity.
        /// This method adds the FluteMachineCatalog entity to the source collection if it doesn't already exist,
        /// then notifies the source list of changes to the FluteMachineCatalog items list.
        /// </summary>
        /// <returns>
        /// A boolean indicating if the save operation was successful (true) or not (false).
        /// </returns>
        public override async Task<bool> SaveAsync()
        {
            if (SourceInnerEditableListViewModel == null)
                return Model.Save(DbContext) != null;

            // From a parent's inner list, saving only puts the entity into the parent's
            // collection; the edits themselves are already on the tracked entity.
            if (!SourceInnerEditableListViewModel.FatherCollection.Contains(Model.Entity))
                SourceInnerEditableListViewModel.FatherCollection.Add(Model.Entity);

            // The literal property name must match the parent's list property, or the grid will
            // not refresh.
            SourceInnerEditableListViewModel.NotifyPropertyChanged("FluteMachineCatalogCollectionItemViewModels");

            return true;
        }


        /// <summary>
        /// Asynchronously cancels the editing operation for a FluteMachineCatalog entity.
        /// This method closes the dialog window used to edit the FluteMachineCatalog.
        /// </summary>
        public override async Task CancelAsync()
            => Application.Current.Dispatcher.Invoke(() => CloseDialog());

        /// <summary>
        /// Deletes the current FluteMachineCatalog entity from the source collection and the database.
        /// This method is responsible for performing the FluteMachineCatalog deletion operation, ensuring
        /// it's removed both from the application's UI collection and persisted storage.
        /// </summary>
        public override void Delete()
        {
            if (SourceInnerEditableListViewModel == null)
            {
                base.Delete();
                return;
            }

            // The row is removed from the UI collection first, whether or not the context is
            // tracking it.
            SourceInnerEditableListViewModel.FatherCollection.Remove(Model.Entity);

            // A detached entity was never attached to the context, and calling Remove on it would
            // throw, so only tracked entities are marked for deletion.
            if (SourceInnerEditableListViewModel.DbContext.Entry(Model.Entity).State != System.Data.Entity.EntityState.Detached)
                SourceInnerEditableListViewModel.DbContext.FluteMachineCatalogs.Remove(Model.Entity);

            // Nothing is saved to the database here; the deletion takes effect when the parent
            // context is saved.
            SourceInnerEditableListViewModel.NotifyPropertyChanged("FluteMachineCatalogCollectionItemViewModels");
        }

        #endregion
    }
}
