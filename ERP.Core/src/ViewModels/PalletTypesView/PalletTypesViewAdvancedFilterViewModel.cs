/*
 * Gives the pallet types view advanced filter a combo of pallet type qualities. Only qualities
 * that are not deleted are included, keyed by Id and labelled "Code - Description". They are
 * loaded through PalletTypeQualityModel on first read and cached. The constructor only passes the
 * filter view model to the base.
 */
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.UserControls.PalletTypesView;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Database.Views;
using Infralution.Localization.Wpf;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;

namespace ERP.Core.ViewModels.PalletTypesView
{
    public class PalletTypesViewAdvancedFilterViewModel : BaseViewAdvancedFilterViewModel<PalletTypeItem>
    {

        #region Selection combo
        private Dictionary<int, string> _palletTypeQualitiesComboItems;
        public Dictionary<int, string> PalletTypeQualitiesComboItems
        {
            get
            {
                if (_palletTypeQualitiesComboItems == null)
                {
                    // The model is disposed once the dictionary is built. Later reads reuse the
                    // cached result without querying again.
                    using (var palletTypeQualityModel = new PalletTypeQualityModel())
                    {
                        // GetEntities receives the not-deleted predicate and null as its second
                        // argument. Each row is projected to its Id and a joined label, so Id 3
                        // with code "C" and description "Third" becomes 3 → "C - Third".
                        _palletTypeQualitiesComboItems = palletTypeQualityModel.GetEntities(x => !x.IsDeleted, null).Select(x => new { x.Id, Description = x.Code + " - " + x.Description })
                            .ToDictionary(x => x.Id, x => x.Description);
                    }
                }

                return _palletTypeQualitiesComboItems;
            }
        }

        #endregion

        #region Constructors
        public PalletTypesViewAdvancedFilterViewModel(BaseViewFilterViewModel<PalletTypeItem> filterViewModel) : base(filterViewModel)
        {
        }
        #endregion
    }

}
