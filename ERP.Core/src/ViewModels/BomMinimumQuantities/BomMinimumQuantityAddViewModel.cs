/*
 * Add form for one quantity rule. It offers the condition and relation choices from the combo box
 * tables. On save it places the rule after its live siblings, saves it through the model and
 * reports the result in the window.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels.BomMinimumQuantities
{
    /// <summary>
    /// Adds a minimum or maximum order quantity rule (a root, or a sub-condition of the rule its
    /// entity names as father).
    /// </summary>
    public class BomMinimumQuantityAddViewModel : BaseAddViewModel<BomMinimumQuantityModel, BomMinimumQuantity>
    {
        private Dictionary<int, string> _minimumQuantityConditionsComboItems;
        private Dictionary<int, string> _minimumQuantityRelationsComboItems;

        public BomMinimumQuantityAddViewModel(IEditableListViewModel<BomMinimumQuantityModel, BomMinimumQuantity> editableListViewModel, BomMinimumQuantityModel model) : base(editableListViewModel, model)
        {
        }

        public Dictionary<int, string> MinimumQuantityConditionsComboItems =>
            _minimumQuantityConditionsComboItems ?? (_minimumQuantityConditionsComboItems = BomMinimumQuantityComboItems.Get("BomMinimumQuantityConditions"));

        /// <summary>
        /// The relations come from the MachineAdjustmentsRelations combo box list.
        /// </summary>
        public Dictionary<int, string> MinimumQuantityRelationsComboItems =>
            _minimumQuantityRelationsComboItems ?? (_minimumQuantityRelationsComboItems = BomMinimumQuantityComboItems.Get("MachineAdjustmentsRelations"));

        public override async Task<bool> SaveAsync()
        {
            // The rule goes after its live siblings.
            int? fatherId = Model.Entity.FatherBomMinimumQuantityId;
            // Siblings share the father (none, for roots) and the type. Example: siblings with
            // Sequence 1, 2 and 5 give 6; with no siblings, DefaultIfEmpty(0) gives 0 + 1 = 1.
            Model.Entity.Sequence = DbContext.BomMinimumQuantities
                .Where(x => !x.IsDeleted && x.FatherBomMinimumQuantityId == fatherId && x.Type == Model.Entity.Type)
                .Select(x => x.Sequence).DefaultIfEmpty(0).Max() + 1;

            // A null result from Model.Save means the save failed; an error message is shown and
            // false is returned.
            if (Model.Save(DbContext) != null)
            {
                // Messages go through the window's dispatcher, so they run on the UI thread.
                Window.Dispatcher.Invoke(() => Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label")));
                return true;
            }

            Window.Dispatcher.Invoke(() => Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", "")));
            return false;
        }

        public override async Task CancelAsync()
        {
            // Nothing is written on cancel; the dialog is closed on the application's UI thread.
            System.Windows.Application.Current.Dispatcher.Invoke(() => CloseDialog());
        }
    }

    /// <summary>
    /// The condition and relation choices of the minimum quantity rules, from the combo box lists.
    /// </summary>
    internal static class BomMinimumQuantityComboItems
    {
        /// <summary>
        /// Returns the non-deleted items of the named combo box as Id to label. Each label is
        /// looked up by the item's resource key, with Name given as the default. The model is
        /// disposed once the dictionary is built.
        /// </summary>
        public static Dictionary<int, string> Get(string comboBoxDescription)
        {
            using (var model = new ComboBoxItemModel())
            {
                return model.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == comboBoxDescription, new List<string> { "ComboBox" })
                    .Select(x => new { x.Id, Value = App.Resources.GetByKey(x.NameResourceKey, x.Name) })
                    .ToDictionary(x => x.Id, x => x.Value);
            }
        }
    }
}
