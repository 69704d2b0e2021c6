/*
 * Builds the search criteria for the pallet-type list: predicates over PalletType that the base
 * filter class holds, plus an advanced panel for choosing a quality. Four text predicates read the
 * shared MixedFilterString. The fifth predicate is flagged advanced and compares each pallet
 * type's quality id with PalletTypeQualityId. The action handed to the constructor goes to the
 * base class, and ClearFilter resets the quality id before the base class does its own clearing.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.PalletTypes;
using ERP.Database;
using System;
using System.Windows.Controls;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// ViewModel that handles the filtering of the pallet types. It inherits from the BaseFilterViewModel class.
    /// </summary>
    public class PalletTypesFilterViewModel : BaseFilterViewModel<PalletTypeModel, PalletType>
    {
        #region Fields

        private UserControl _advancedFilter;
        private int? _palletTypeQualityId;

        #endregion

        #region Properties
        /// <summary>
        /// Created on first read and cached, so the panel is built once per filter view model and
        /// is given this instance.
        /// </summary>
        public override UserControl AdvancedFilter
        {
            get
            {
                if (_advancedFilter is null)
                {
                    _advancedFilter = new PalletTypesAdvancedFilter(this);
                }

                return _advancedFilter;
            }
        }

        /// <summary>
        /// Raises the change notification on every set, even when the value is unchanged. The
        /// advanced quality predicate reads this value whenever it is evaluated.
        /// </summary>
        public int? PalletTypeQualityId { get => _palletTypeQualityId; set { _palletTypeQualityId = value; NotifyPropertyChanged(nameof(PalletTypeQualityId)); } }
        #endregion

        #region Constructors

        public PalletTypesFilterViewModel(Action filter) : base(filter) { }

        #endregion

        #region Methods

        /// <summary>
        /// Text fields are matched by substring against MixedFilterString and are checked by
        /// default.
        /// </summary>
        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            // Replaces the whole list on each call, so fields from an earlier call are dropped.
            // The predicates are lambdas over this instance, so they use MixedFilterString and
            // PalletTypeQualityId as they stand when applied, not as they were when the list was
            // built.
            FilterableFields = new System.Collections.Generic.List<FilterableField<PalletType>>
            {
                new FilterableField<PalletType>
                (
                    predicate:   palletType => palletType.Code.Contains(MixedFilterString),
                    fieldDisplayName:        App.Resources.GetByKey("Entities.Default.Properties.Code.Label"),
                    isActive:              true
                ),                        
                new FilterableField<PalletType>
                (
                    predicate:   palletType => palletType.Description1.Contains(MixedFilterString),
                    fieldDisplayName:        App.Resources.GetByKey("Entities.Default.Properties.Description.Label"),
                    isActive:              true
                ),                        
                new FilterableField<PalletType>
                (
                    predicate:   palletType => palletType.Description2.Contains(MixedFilterString),
                    fieldDisplayName:        App.Resources.GetByKey("Entities.Product.Properties.Description2.Label"),
                    isActive:              true
                ),                        
                new FilterableField<PalletType>
                (
                    predicate:   palletType => palletType.Description3.Contains(MixedFilterString),
                    fieldDisplayName:        App.Resources.GetByKey("Entities.Product.Properties.Description3.Label"),
                    isActive:              true
                ),
                new FilterableField<PalletType>
                (
                    predicate:  palletType => palletType.PalletTypeQualityId == PalletTypeQualityId,
                    fieldDisplayName: App.Resources.GetByKey("Entities.PalletType.Properties.PalletTypeQuality.Label"),
                    isAdvanced: true
                )
            };
        }

        /// <summary>
        /// Resets the quality before the base clear, so that the filter run by the base class no
        /// longer uses the old id.
        /// </summary>
        public override void ClearFilter()
        {
            // The default for int? is null, so the quality criterion no longer holds a chosen id.
            PalletTypeQualityId = default;
            base.ClearFilter();
        }
        #endregion
    }
}
