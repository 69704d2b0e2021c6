/*
 * Supplies the quality list's advanced filter with two lookup tables, each mapping an entity Id to
 * display text: flute definitions shown as code and flute, and paper-type colors shown as
 * translated names. Each table is read from its model on first access and then cached in a field,
 * so the filter's combo boxes query the database at most once per instance. Everything else is
 * inherited from the generic base filter, which is given the owning simple filter at construction.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database.Views;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace ERP.Core.ViewModels.QualitiesView
{
    public class QualitiesViewAdvancedFilterViewModel : BaseViewAdvancedFilterViewModel<QualityItem>
    {
        #region Fields

        private Dictionary<int, string> _fluteDefinitionsComboItems;
        private Dictionary<int, string> _colorsComboItems;
        #endregion

        #region Properties

        public Dictionary<int, string> FluteDefinitionsComboItems
        {
            get
            {
                // A null field means the table has not been loaded yet; after loading, later
                // changes to flute definitions are not seen by this instance.
                if (_fluteDefinitionsComboItems == null)
                {
                    using (FluteDefinitionModel model = new FluteDefinitionModel())
                    {
                        // Soft-deleted rows are left out; the text joins code and flute with " -
                        // ", so code "B" and flute "3" would show as "B - 3".
                        _fluteDefinitionsComboItems = model.GetEntities(x => x.IsDeleted == false)
                            .ToDictionary(x => x.Id, x => x.Code + " - " + x.Flute);
                    }
                }
                return _fluteDefinitionsComboItems;
            }
        }
        public Dictionary<int, string> ColorsComboItems
        {
            get
            {
                if(_colorsComboItems == null)
                {
                    using (ComboBoxItemModel model = new ComboBoxItemModel())
                    {
                        // Only items of the combo box described as "PaperTypeColors" qualify;
                        // "ComboBox" is passed so that navigation can be used in the filter, and
                        // each name is translated through the resource key while the dictionary is
                        // built.
                        _colorsComboItems = model.GetEntities(x => x.IsDeleted == false && x.ComboBox.Description == "PaperTypeColors", new List<string> { "ComboBox" })
                            .Select(x => new { Key = x.Id, Value = App.Resources.GetByKey(x.NameResourceKey) })
                            .ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _colorsComboItems;
            }
        }
        #endregion

        #region Ctors

        public QualitiesViewAdvancedFilterViewModel(BaseViewFilterViewModel<QualityItem> filterViewModel)
            : base(filterViewModel)
        {
        }
        #endregion
    }
}
