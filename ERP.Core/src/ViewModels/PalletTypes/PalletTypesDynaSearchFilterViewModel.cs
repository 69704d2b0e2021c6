/*
 * Drives filtering for the pallet type DynaSearch list. It has four text fields (code and three
 * descriptions), each matched by substring against MixedFilterString. A fifth field matches
 * PalletTypeQualityId exactly. The advanced filter control is created once and given this view
 * model, so a quality chosen there lands in PalletTypeQualityId. CleanUpProperties clears that
 * quality before the base resets its own state.
 */
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.UserControls.PalletTypes;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Database.DynaSearchs;
using Infralution.Localization.Wpf;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;

namespace ERP.Core.ViewModels.PalletTypes
{
    public class PalletTypesDynaSearchFilterViewModel : BaseDynaSearchFilterViewModel<PalletTypeDynaSearchItem>
    {
        #region UserControls
        private List<FilterableDynaSearchField<PalletTypeDynaSearchItem>> _filterableFields;
        public override List<FilterableDynaSearchField<PalletTypeDynaSearchItem>> FilterableFields
        {
            get
            {
                if (_filterableFields == null)
                {
                    // Each lambda captures this, so MixedFilterString and PalletTypeQualityId are
                    // read when a predicate runs. Caching the list therefore never freezes old
                    // filter values.
                    _filterableFields = new List<FilterableDynaSearchField<PalletTypeDynaSearchItem>>()
                    {
                        new FilterableDynaSearchField<PalletTypeDynaSearchItem>(palletType => palletType.Code.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Code.Label")),
                        new FilterableDynaSearchField<PalletTypeDynaSearchItem>(palletType => palletType.Description1.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Description.Label")),
                        new FilterableDynaSearchField<PalletTypeDynaSearchItem>(palletType => palletType.Description2.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Product.Properties.Description2.Label")),
                        new FilterableDynaSearchField<PalletTypeDynaSearchItem>(palletType => palletType.Description3.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Product.Properties.Description3.Label")),
                        new FilterableDynaSearchField<PalletTypeDynaSearchItem>(palletType => palletType.PalletTypeQualityId == PalletTypeQualityId , App.Resources.GetByKey("Entities.PalletType.Properties.PalletTypeQuality.Label"), false, true),
                    };
                }

                return _filterableFields;
            }
        }

        private UserControl _advancedFilter;
        public override UserControl AdvancedFilter
        {
            get
            {
                // The control is built once and given this instance, so it works on the same
                // PalletTypeQualityId the quality predicate reads.
                if (_advancedFilter == null)
                {
                    _advancedFilter = new ERP.Core.UserControls.PalletTypes.PalletTypesDynaSearchAdvancedFilter(this);
                }

                return _advancedFilter;
            }
        }
        #endregion

        #region Fields
        
        /// <summary>
        /// The quality chosen in the advanced filter. CleanUpProperties sets it back to null.
        /// </summary>
        private int? _palletTypeQualityId;
        public int? PalletTypeQualityId
        {
            get
            {
                return _palletTypeQualityId;
            }
            set
            {
                _palletTypeQualityId = value;
                // Raising the notification lets bound controls, such as the advanced filter's
                // quality selector, see programmatic changes like the reset in CleanUpProperties.
                NotifyPropertyChanged("PalletTypeQualityId");
            }
        }


        #endregion

        #region Public methods
        public override void CleanUpProperties()
        {

            // Clearing this before calling the base resets the quality condition together with
            // whatever the base cleanup clears.
            PalletTypeQualityId = null;

            base.CleanUpProperties();
        }
        #endregion

        #region Constructors
        /// <summary>
        /// The list view model passes its BuildList here, so running the filter rebuilds that list.
        /// </summary>
        public PalletTypesDynaSearchFilterViewModel(Func<System.Threading.Tasks.Task> filter) : base(filter)
        {
        }
        #endregion

        #region Methods
        public override void InitializeViewModel()
        {
        }
        #endregion
    }
}
