/*
 * Backs editing of a flute definition adjustment held in a parent's in-memory collection, with the
 * same flute definition lookup as the add dialog. Edits act on Model.Entity directly, so saving
 * only refreshes the list. Deleting detaches the entity from the parent collection and, for
 * entities already stored, from the database context as well.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels
{
    public class FefcoBoxFluteDefinitionAdjustmentEditViewModel : BaseEditViewModel<FefcoBoxFluteDefinitionAdjustmentModel, FefcoBoxFluteDefinitionAdjustment>
    {
        private Dictionary<int, string> _fluteDefinitionComboItems;

        public Dictionary<int, string> FluteDefinitionComboItems
        {
            get
            {
                // Loaded once per instance from non-deleted flute definitions, each shown as Code,
                // a spaced dash, then Flute.
                if (_fluteDefinitionComboItems == null)
                {
                    using (FluteDefinitionModel fluteDefinitionModel = new FluteDefinitionModel())
                    {
                        _fluteDefinitionComboItems = fluteDefinitionModel.GetEntities(entities => !entities.IsDeleted).Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Flute }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _fluteDefinitionComboItems;
            }
        }

        public FefcoBoxFluteDefinitionAdjustmentEditViewModel(IEditableListViewModel<FefcoBoxFluteDefinitionAdjustmentModel, FefcoBoxFluteDefinitionAdjustment> editableListViewModel, FefcoBoxFluteDefinitionAdjustmentModel model) : base(editableListViewModel, model)
        {
        }
        public FefcoBoxFluteDefinitionAdjustmentEditViewModel(BaseInnerEditableListViewModel<FefcoBoxFluteDefinitionAdjustmentModel, FefcoBoxFluteDefinitionAdjustment> innerEditableListViewModel, FefcoBoxFluteDefinitionAdjustmentModel model) : base(innerEditableListViewModel, model)
        {
            // Only this constructor calls InitializeViewModel; the other relies on the base
            // constructor alone.
            InitializeViewModel();
        }

        public override async Task<bool> SaveAsync()
        {
            // No write happens here; the notification only makes bound controls redraw the changed
            // entity.
            SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");
            return true;
        }
        public override async Task CancelAsync()
        {

        }
        public override void Delete()
        {
            SourceInnerEditableListViewModel.FatherCollection.Remove(Model.Entity);
            // A new entity was never stored, so only stored ones are also removed from the
            // context's set, which marks them for deletion when that context saves.
            if (!Model.Entity.IsNew)
            {
                SourceInnerEditableListViewModel.DbContext.Set<FefcoBoxFluteDefinitionAdjustment>().Remove(Model.Entity);
            }
            SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");
        }
    }
}
