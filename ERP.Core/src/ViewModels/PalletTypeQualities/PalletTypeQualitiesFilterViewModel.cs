/*
 * Supplies the quick-filter fields for the pallet type quality list. Each field pairs a localized
 * label with a predicate over PalletTypeQualityItem that checks whether Code or Description
 * contains MixedFilterString. The list is built on first read and cached. The filter delegate
 * given to the constructor goes straight to the base class.
 */
using ERP.Database.Views;
using Infralution.Localization.Wpf;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Security;
using System.Threading.Tasks;
using ERP.Core.Properties;
using ERP.Core.Models;
using ERP.Database;
using System.Windows.Controls;
using ERP.Domain;
using ERP.Core.ViewModels.Base;

namespace ERP.Core.ViewModels.PalletTypeQualities
{
    public class PalletTypeQualitiesFilterViewModel : BaseViewFilterViewModel<PalletTypeQualityItem>
    {
        #region UserControls

        private List<FilterableViewField<PalletTypeQualityItem>> _filterableFields;
        public override List<FilterableViewField<PalletTypeQualityItem>> FilterableFields
        {
            get
            {
                if (_filterableFields == null)
                {
                    // Caching the list is harmless because each lambda captures this.
                    // MixedFilterString is read when a predicate runs, not when the list is built,
                    // so later edits to the search text still apply.
                    _filterableFields = new List<FilterableViewField<PalletTypeQualityItem>>()
                    {
                        new FilterableViewField<PalletTypeQualityItem>(PalletTypeQuality => PalletTypeQuality.Code.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Code.Label")),
                        new FilterableViewField<PalletTypeQualityItem>(PalletTypeQuality => PalletTypeQuality.Description.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Description.Label")),
                    };
                }

                return _filterableFields;
            }
        }
        #endregion

        #region Constructor
        
        public PalletTypeQualitiesFilterViewModel(Func<Task> filter) : base(filter)
        {
        }
        #endregion

        public override void InitializeViewModel()
        {
        }


    }
}
