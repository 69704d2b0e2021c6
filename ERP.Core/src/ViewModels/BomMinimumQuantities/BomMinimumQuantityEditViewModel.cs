/*
 * Edit form for one quantity rule. It loads the rule with its father and children and saves it
 * through the model. On cancel it closes and reloads the entity, so unsaved changes are dropped.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels.BomMinimumQuantities
{
    /// <summary>
    /// Edits a minimum or maximum order quantity rule.
    /// </summary>
    public class BomMinimumQuantityEditViewModel : BaseEditViewModel<BomMinimumQuantityModel, BomMinimumQuantity>
    {
        private Dictionary<int, string> _minimumQuantityConditionsComboItems;
        private Dictionary<int, string> _minimumQuantityRelationsComboItems;

        public BomMinimumQuantityEditViewModel(IEditableListViewModel<BomMinimumQuantityModel, BomMinimumQuantity> editableListViewModel, int bomMinimumQuantityId) : base(editableListViewModel, bomMinimumQuantityId)
        {
            // Loads the rule by Id, including its children and its father.
            Model = new BomMinimumQuantityModel(bomMinimumQuantityId, DbContext, new List<string>
            {
                nameof(BomMinimumQuantity.ChildrenBomMinimumQuantities),
                nameof(BomMinimumQuantity.FatherBomMinimumQuantity)
            });

            InitializeViewModel();
        }

        /// <summary>
        /// The same condition and relation lists as the add form, loaded once on first read.
        /// </summary>
        public Dictionary<int, string> MinimumQuantityConditionsComboItems =>
            _minimumQuantityConditionsComboItems ?? (_minimumQuantityConditionsComboItems = BomMinimumQuantityComboItems.Get("BomMinimumQuantityConditions"));

        public Dictionary<int, string> MinimumQuantityRelationsComboItems =>
            _minimumQuantityRelationsComboItems ?? (_minimumQuantityRelationsComboItems = BomMinimumQuantityComboItems.Get("MachineAdjustmentsRelations"));

        public override async Task<bool> SaveAsync()
        {
            // Unlike adding, saving does not touch Sequence, so the rule keeps its place among its
            // siblings.
            if (Model.Save(DbContext) != null)
            {
                Window.Dispatcher.Invoke(() => Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label")));
                return true;
            }

            Window.Dispatcher.Invoke(() => Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", "")));
            return false;
        }

        public override async Task CancelAsync()
        {
            // The dialog closes first. Then, for a rule already stored, the entity is reloaded
            // from the database, which undoes the form's changes in the context.
            System.Windows.Application.Current.Dispatcher.Invoke(() => CloseDialog());

            if (!Model.Entity.IsNew)
                await DbContext.Entry(Model.Entity).ReloadAsync();
        }
    }
}
