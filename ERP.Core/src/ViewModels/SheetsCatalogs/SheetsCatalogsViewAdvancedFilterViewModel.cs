/*
 * Supplies the extra filter sources for the sheets catalog view's advanced filter: a customer
 * search list, a quality search list and a flute definition combo. Each is built on first read and
 * kept for the life of the filter view model, and both search lists are tied to the filter's
 * Window.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.CustomersView;
using ERP.Core.ViewModels.QualitiesView;
using ERP.Database;
using ERP.Database.DynaSearchs;
using ERP.Database.Views;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace ERP.Core.ViewModels.SheetsCatalogs
{
    public class SheetsCatalogsViewAdvancedFilterViewModel:
        BaseViewAdvancedFilterViewModel<SheetsCatalogItem>
    {
        #region Propriedades
        CustomersDynaSearchListViewModel _customersSearchListViewModel;
        public CustomersDynaSearchListViewModel CustomersSearchListViewModel
        {
            get
            {
                // Built on first access so the inherited Window is already set when the search
                // list receives it.
                if (_customersSearchListViewModel == null)
                    _customersSearchListViewModel = new CustomersDynaSearchListViewModel(Window);

                return _customersSearchListViewModel;
            }
        }
        QualitiesDynaSearchListViewModel _qualitiesSearchListViewModel;
        public QualitiesDynaSearchListViewModel QualitiesSearchListViewModel
        {
            get
            {
                if (_qualitiesSearchListViewModel == null)
                    _qualitiesSearchListViewModel = new QualitiesDynaSearchListViewModel(Window);

                return _qualitiesSearchListViewModel;
            }
        }
        Dictionary<int, string> _fluteDefinitionsComboItems;
        public Dictionary<int, string> FluteDefinitionsComboItems
        {

            get
            {
                // Loaded once per instance, so later changes to flute definitions show up only in
                // a new filter view model.
                if (_fluteDefinitionsComboItems == null)
                    using (FluteDefinitionModel fluteDefinitionModel = new FluteDefinitionModel())
                    {
                        // Keys are flute definition ids and labels read as code, a dash and the
                        // flute, for example 7 mapped to "C3 - B"; deleted definitions are left
                        // out.
                        _fluteDefinitionsComboItems = fluteDefinitionModel.GetEntities(x => !x.IsDeleted)
                            .ToDictionary(x => x.Id,x => $"{x.Code} - {x.Flute}");
                    }
                return _fluteDefinitionsComboItems;
            }
        }

        #endregion Propriedades
        #region Construtores
        public SheetsCatalogsViewAdvancedFilterViewModel(BaseViewFilterViewModel<SheetsCatalogItem> filterViewModel) : base(filterViewModel)
        {
        }
        #endregion Construtores
    }
}
