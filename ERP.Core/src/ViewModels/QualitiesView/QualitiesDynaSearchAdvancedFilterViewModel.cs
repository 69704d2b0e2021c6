/*
 * Supplies the quality search's advanced filter with two id-to-label lookup tables, each built
 * from the database on first read and then cached for the life of the instance. Colors come from
 * non-deleted combo box items whose parent combo box is described as "PaperTypeColors", with
 * display names resolved from resource keys. Flute definitions come from non-deleted records
 * labeled by code. The constructor only forwards the search filter view model to the base class.
 */
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Database.DynaSearchs;

namespace ERP.Core.ViewModels.QualitiesView
{
    public class QualitiesDynaSearchAdvancedFilterViewModel : BaseDynaSearchAdvancedFilterViewModel<QualityDynaSearchItem>
    {
        private Dictionary<int, string> _colorsComboItems;
        private Dictionary<int, string> _fluteDefinitionsComboItems;

        public Dictionary<int, string> ColorsComboItems
        {
            get
            {
                // The null check means the query runs once, so items added or deleted later are
                // not seen by this instance.
                if (_colorsComboItems == null)
                {
                    using (ComboBoxItemModel comboBoxItemModel = new ComboBoxItemModel())
                    {
                        IEnumerable<ComboBoxItem> comboBoxItems = comboBoxItemModel.GetEntities(x => x.IsDeleted == false && x.ComboBox.Description == "PaperTypeColors", new List<string>
                        {
                            "ComboBox"
                        });
                        // Each label is looked up through the item's resource key, so the text
                        // follows the current resource set; ToDictionary throws if two items share
                        // an Id.
                        _colorsComboItems = comboBoxItems.Select(x => new {x.Id, Name = App.Resources.GetByKey(x.NameResourceKey)}).ToDictionary(x => x.Id, x => x.Name);
                    }
                }

                return _colorsComboItems;
            }
        }

        public Dictionary<int, string> FluteDefinitionsComboItems
        {
            get
            {
                if (_fluteDefinitionsComboItems == null)
                {
                    using (FluteDefinitionModel fluteDefinitionModel = new FluteDefinitionModel())
                    {
                        // A null code becomes an empty string, so every flute definition still
                        // gets an entry in the combo.
                        _fluteDefinitionsComboItems = fluteDefinitionModel.GetEntities(x => x.IsDeleted == false, null).ToDictionary(x => x.Id, x => x.Code ?? "");
                    }
                }

                return _fluteDefinitionsComboItems;
            }
        }

        public QualitiesDynaSearchAdvancedFilterViewModel(BaseDynaSearchFilterViewModel<QualityDynaSearchItem> filterViewModel) : base(filterViewModel)
        {
        }
    }
}
