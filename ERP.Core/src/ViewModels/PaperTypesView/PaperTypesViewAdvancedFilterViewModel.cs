/*
 * Provides the advanced filter for paper type view rows, plus a color combo box source mapping
 * item IDs to localized names. The map is built on first read and cached in a field.
 */
#nullable disable

using ERP.Core.Models;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace ERP.Core.ViewModels.PaperTypesView
{
    public class PaperTypesViewAdvancedFilterViewModel : BaseViewAdvancedFilterViewModel<Database.Views.PaperTypeItem>
    {
        private Dictionary<int, string> _colorComboItems;
        public Dictionary<int, string> ColorComboItems
        {
            get
            {
                if (_colorComboItems == null)
                {
                    // The dictionary is fully built inside this block, so nothing reads from the
                    // model after it is disposed.
                    using (ComboBoxItemModel model = new ComboBoxItemModel())
                    {
                        // Only non-deleted items of the "PaperTypeColors" combo box are kept.
                        var items = model.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "PaperTypeColors", new List<string> { nameof(Database.ComboBoxItem.ComboBox) });

                        // Each value is the resource text for the item's NameResourceKey.
                        _colorComboItems = items.Select(x => new { Key = x.Id, Value = App.Resources.GetByKey(x.NameResourceKey) }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _colorComboItems;
            }
        }

        public PaperTypesViewAdvancedFilterViewModel(BaseViewFilterViewModel<Database.Views.PaperTypeItem> filterViewModel) : base(filterViewModel)
        {
        }
    }
}
