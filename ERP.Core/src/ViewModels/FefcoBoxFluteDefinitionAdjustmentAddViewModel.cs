/*
 * Backs the dialog that adds a flute definition adjustment to a parent's in-memory list: it offers
 * a lookup of flute definitions and, on save, attaches the new entity to the parent's
 * FatherCollection and tells the list to refresh. Nothing is written to the database here; the
 * entity only joins the collection held by the inner editable list.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels
{
    public class FefcoBoxFluteDefinitionAdjustmentAddViewModel : BaseAddViewModel<FefcoBoxFluteDefinitionAdjustmentModel, FefcoBoxFluteDefinitionAdjustment>
    {
        /// <summary>
        /// Cached lookup, null until FluteDefinitionComboItems is first read.
        /// </summary>
        private Dictionary<int, string> _fluteDefinitionComboItems;

        public Dictionary<int, string> FluteDefinitionComboItems
        {
            get
            {
                // Queried once per view model; later reads return the same dictionary even if the
                // definitions change meanwhile.
                if (_fluteDefinitionComboItems == null)
                {
                    using (FluteDefinitionModel fluteDefinitionModel = new FluteDefinitionModel())
                    {
                        // Keeps rows not flagged IsDeleted, keyed by Id, with text made of Code, a
                        // spaced dash and Flute, so Code C1 with Flute F1 shows as "C1 - F1".
                        _fluteDefinitionComboItems = fluteDefinitionModel.GetEntities(entities => !entities.IsDeleted).Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Flute }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _fluteDefinitionComboItems;
            }
        }

        public FefcoBoxFluteDefinitionAdjustmentAddViewModel(IEditableListViewModel<FefcoBoxFluteDefinitionAdjustmentModel, FefcoBoxFluteDefinitionAdjustment> editableListViewModel, FefcoBoxFluteDefinitionAdjustmentModel entityModel) : base(editableListViewModel, entityModel)
        {
        }
        public FefcoBoxFluteDefinitionAdjustmentAddViewModel(BaseInnerEditableListViewModel<FefcoBoxFluteDefinitionAdjustmentModel, FefcoBoxFluteDefinitionAdjustment> innerEditableListViewModel, FefcoBoxFluteDefinitionAdjustmentModel entityModel) : base(innerEditableListViewModel, entityModel)
        {
        }

        public override async Task CancelAsync()
        {
        }

        public override async Task<bool> SaveAsync()
        {
            // The Contains check keeps a second save from adding the same entity twice.
            if (!SourceInnerEditableListViewModel.FatherCollection.Contains(Model.Entity))
            {
                SourceInnerEditableListViewModel.FatherCollection.Add(Model.Entity);
            }
            // Raises the change for ModelsList so controls bound to it reread the list.
            SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");
            return true;
        }
    }
}
