/*
 * Row view model for one minimum-quantity entry shown inside a quality catalog's inner editable
 * list. The constructor only hands the model, window, context and owning list to the base class.
 * The class adds a cached lookup of flute definitions for a combo box.
 */
using System.Collections.Generic;
using System.Linq;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Database;

namespace ERP.Core.ViewModels.QualityCatalogRows
{
    public class QualityCatalogMinimumQuantitysCollectionItemViewModel : BaseCollectionItemViewModel<QualityCatalogMinimumQuantityModel, QualityCatalogMinimumQuantity>
    {
        private Dictionary<int, string> _fluteDefinitionsComboItems;

        public Dictionary<int, string> FluteDefinitionsComboItems
        {
            get
            {
                // Built on first read and then cached for the row. ToDictionary runs before the
                // FluteDefinitionModel is disposed, so the query has already run when the model
                // goes away. Each non-deleted definition maps Id to code and flute joined by " -
                // ", e.g. code B and flute 3 give "B - 3".
                if (_fluteDefinitionsComboItems == null)
                {
                    using (FluteDefinitionModel fdm = new FluteDefinitionModel())
                    {
                        _fluteDefinitionsComboItems = fdm.GetEntities(x => !x.IsDeleted).ToDictionary(x => x.Id, x => x.Code + " - " + x.Flute);
                    }
                }
                return _fluteDefinitionsComboItems;
            }
        }

        public QualityCatalogMinimumQuantitysCollectionItemViewModel(QualityCatalogMinimumQuantityModel model, DynaWindow window, ErpDatabaseContainer dbContext, QualityCatalogMinimumQuantitiesInnerEditableListViewModel qualityCatalogMinimumQuantitiesInnerEditableListViewModel) : base(model, window, dbContext, qualityCatalogMinimumQuantitiesInnerEditableListViewModel)
        {
        }
    }
}
