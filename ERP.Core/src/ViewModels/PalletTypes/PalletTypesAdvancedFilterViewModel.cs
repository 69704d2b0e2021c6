/*
 * Advanced filter for pallet types. It offers a combo of pallet type qualities that are not
 * deleted, keyed by Id and shown as code and description joined by " - ". The constructor passes
 * searchViewModel to the base and also stores it in SearchViewModel.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.PalletTypes;
using ERP.Database;
using Infralution.Localization.Wpf;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;

namespace ERP.Core.ViewModels.PalletTypes
{
    public class PalletTypesAdvancedFilterViewModel : BaseAdvancedFilterViewModel<PalletTypeModel, PalletType>
    {
        #region Selection combo
        private Dictionary<int, string> _palletTypeQualitiesComboItems;
        public Dictionary<int, string> PalletTypeQualitiesComboItems
        {
            get
            {
                if (_palletTypeQualitiesComboItems == null)
                {
                    // The context is opened only for the first read and is disposed once
                    // ToDictionary has materialized the rows. Later reads return the cached
                    // dictionary, so qualities added afterwards do not appear until a new view
                    // model is created.
                    using (var myEntities = new Database.ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Example: a quality with Id 4, code "A" and description "First" becomes
                        // the entry 4 → "A - First".
                        _palletTypeQualitiesComboItems = myEntities.PalletTypeQualities.Where(x => !x.IsDeleted).ToDictionary(x => x.Id, x => x.Code + " - " +  x.Description);
                    }
                }

                return _palletTypeQualitiesComboItems;
            }
        }
        #endregion

        #region Constructors
        public PalletTypesAdvancedFilterViewModel(PalletTypesFilterViewModel searchViewModel) : base(searchViewModel)
        {
            SearchViewModel = searchViewModel;
        }
        #endregion
    }
}
