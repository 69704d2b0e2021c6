/*
 * Builds one selection item for each non-deleted flute definition, each wired to this view model's
 * UpdateAction. Per-item counts can then be filled from groups keyed by definition Id.
 */
using ERP.Core.ViewModels.ComboBoxItems;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;

namespace ERP.Core.ViewModels
{
    public class FluteDefinitionSelectionViewModel : BaseSelectionViewModel<FluteDefinitionSelectionItem>
    {
        public FluteDefinitionSelectionViewModel(string title) : base(title)
        {
            BuildItemsWrapper();
        }

        /// <summary>
        /// The method has no awaits, so it runs synchronously.
        /// </summary>
        public async override Task BuildItems()
        {
            var eModels = DbContext.FluteDefinitions.Where(x => !x.IsDeleted).ToList();

            foreach (var item in eModels)
            {
                Items.Add(new FluteDefinitionSelectionItem(item, this.UpdateAction));
            }
        }

        /// <summary>
        /// Example: a group with key 4 and three elements sets Count 3 on the item with Id 4. An
        /// item with no matching group gets null.
        /// </summary>
        public void UpdateCount(List<IGrouping<int, int>> items)
        {
            foreach (var item in Items)
            {
                item.Count = items.Where(x => x.Key == item.Id).FirstOrDefault()?.Count();
            }
        }
    }
}
