/*
 * Gives the pallet type DynaSearch advanced filter its quality combo: qualities that are not
 * deleted, keyed by Id with "Code - Description" text. The filter view model is handed to the
 * base, and nothing else is set up.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.PalletTypes;
using ERP.Database;
using ERP.Database.DynaSearchs;
using Infralution.Localization.Wpf;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using ERP.Core.ViewModels.Base;

namespace ERP.Core.ViewModels.PalletTypes
{
    public class PalletTypesDynaSearchAdvancedFilterViewModel : BaseDynaSearchAdvancedFilterViewModel<PalletTypeDynaSearchItem>
    {
        #region Selection combo
        private Dictionary<int, string> _palletTypeQualitiesComboItems;
        public Dictionary<int, string> PalletTypeQualitiesComboItems
        {
            get
            {
                if (_palletTypeQualitiesComboItems == null)
                {
                    // The query runs once, on the first read, inside a context that is disposed
                    // after ToDictionary. The cached dictionary is reused from then on and never
                    // reloaded.
                    using (var myEntities = new Database.ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Keys are quality Ids, which are what the filter's PalletTypeQualityId
                        // compares against. For example, Id 7 with code "B" and description
                        // "Second" shows as "B - Second".
                        _palletTypeQualitiesComboItems = myEntities.PalletTypeQualities.Where(x => !x.IsDeleted).ToDictionary(x => x.Id, x => x.Code + " - " +  x.Description);
                    }
                }

                return _palletTypeQualitiesComboItems;
            }
        }
        #endregion

        #region Constructors
        public PalletTypesDynaSearchAdvancedFilterViewModel(BaseDynaSearchFilterViewModel<PalletTypeDynaSearchItem> filterViewModel) : base(filterViewModel)
        {
        }
        #endregion
    }
}
