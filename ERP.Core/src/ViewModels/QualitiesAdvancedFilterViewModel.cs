/*
 * Supplies the advanced quality filter with its flute definition choices, built once from the
 * database and then reused. Culture changes are ignored, so the cached labels stay as first built.
 */
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain.Utilities;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.ViewModels
{
    public class QualitiesAdvancedFilterViewModel : BaseAdvancedFilterViewModel<QualityModel, Quality>
    {
        public QualitiesAdvancedFilterViewModel(BaseFilterViewModel<QualityModel, Quality> searchViewModel) : base(searchViewModel) { }

        private Dictionary<int, string> _fluteDefinitionsComboItems;
        public Dictionary<int, string> FluteDefinitionsComboItems
        {
            get
            {
                // Loaded on first read and cached; flute definitions marked deleted are left out.
                // Each entry maps the Id to "Code - Flute", so Code C1 with Flute C shows as "C1 -
                // C".
                if (_fluteDefinitionsComboItems == null)
                {
                    using (var fluteDefinition = new FluteDefinitionModel())
                    {
                        _fluteDefinitionsComboItems = fluteDefinition.GetEntities(x => !x.IsDeleted).ToDictionary(x => x.Id, x => x.Code + " - " + x.Flute);
                    }
                }

                return _fluteDefinitionsComboItems;
            }
        }

        /// <summary>
        /// The override does nothing, so a culture change does not rebuild the combo items.
        /// </summary>
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, System.ComponentModel.PropertyChangedEventArgs args) { }
    }
}
