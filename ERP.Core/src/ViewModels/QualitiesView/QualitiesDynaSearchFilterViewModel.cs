/*
 * Builds the filter predicates for a search over quality items and holds the values those
 * predicates read. Each predicate is a lambda over this view model's properties, so it reads their
 * values whenever it runs, not when the list is built. The advanced filter control gets this
 * instance, and the typed limits (ECT, grammage, tolerances, colors, flute) are set on it. The
 * field list and the control are created once on first access and reused. CleanUpProperties clears
 * every value, which turns each value-based predicate back into one that matches everything.
 */
using ERP.Core.UserControls.QualitiesView;
using ERP.Core.ViewModels.Base;
using ERP.Database.DynaSearchs;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ERP.Domain.Utilities;
using System.Windows.Controls;

namespace ERP.Core.ViewModels.QualitiesView
{
    public class QualitiesDynaSearchFilterViewModel : BaseDynaSearchFilterViewModel<QualityDynaSearchItem>
    {
        private List<FilterableDynaSearchField<QualityDynaSearchItem>> _filterableFields;
        /// <summary>
        /// Built on first read and cached, so the installation checks and label lookups run once
        /// per instance. Text predicates compare against MixedFilterString. Value predicates begin
        /// with a null check on their value, so an unset value matches every item. In the tolerance
        /// cases, a value of 10 with a tolerance of 5 keeps items from 9.5 to 10.5 inclusive. If
        /// the value is set but its tolerance is null, the lifted arithmetic gives null bounds,
        /// both comparisons are false, and no item matches.
        /// </summary>
        public override List<FilterableDynaSearchField<QualityDynaSearchItem>> FilterableFields
        {
            get
            {
                if (_filterableFields == null)
                {
                    _filterableFields = new List<FilterableDynaSearchField<QualityDynaSearchItem>>
                    {
                        new FilterableDynaSearchField<QualityDynaSearchItem>(quality => quality.Code.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Code.Label"), true),
                        new FilterableDynaSearchField<QualityDynaSearchItem>(quality => quality.QualityDescription.Contains(MixedFilterString) || quality.ProductDescription.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Description.Label")),
                        new FilterableDynaSearchField<QualityDynaSearchItem>(quality => FluteId == null || (FluteId != null && quality.FluteId == FluteId), App.Resources.GetByKey("Entities.FluteDefinition.Properties.Flute.Label"), false, true),
                        new FilterableDynaSearchField<QualityDynaSearchItem>(quality => quality.Flute1Code.Contains(MixedFilterString) || quality.Flute2Code.Contains(MixedFilterString) || quality.Flute3Code.Contains(MixedFilterString) || quality.OuterlinerCode.Contains(MixedFilterString) || quality.InnerlinerCode.Contains(MixedFilterString) || quality.Innerliner2Code.Contains(MixedFilterString) || quality.Innerliner3Code.Contains(MixedFilterString), App.Resources.GetByKey("Entities.PaperTypeCatalog.Properties.PaperType.Label")),
                        new FilterableDynaSearchField<QualityDynaSearchItem>(quality => (EctToFilter == null || (EctToFilter != null && quality.Ect > EctToFilter)), App.Resources.GetByKey("Entities.Quality.Properties.EctBiggerThan.Label"), false, true),
                        new FilterableDynaSearchField<QualityDynaSearchItem>(quality => (EctToFilter == null || (EctToFilter != null && quality.Ect < EctToFilter)), App.Resources.GetByKey("Entities.Quality.Properties.EctLessThan.Label"), false, true),
                        new FilterableDynaSearchField<QualityDynaSearchItem>(quality => (EctToFilter == null || (EctToFilter != null && quality.Ect >= EctToFilter - ((EctToFilter * Tolerance) / 100)) && quality.Ect <= EctToFilter + ((EctToFilter * Tolerance) / 100)), App.Resources.GetByKey("Entities.Quality.Properties.EctEqualWithTolerance.Label"), false, true),
                        new FilterableDynaSearchField<QualityDynaSearchItem>(quality => (ExternalColorId == null || (ExternalColorId != null && ExternalColorId == quality.OuterlinerColorId)) && (InternalColorId == null || (InternalColorId != null && InternalColorId == quality.InternalColorId)), App.Resources.GetByKey("Entities.PaperTypes.Properties.Color.Label"), false, true),
                        new FilterableDynaSearchField<QualityDynaSearchItem>(quality => (Grammage == null || (Grammage != null && quality.TotalGrammage > Grammage)), App.Resources.GetByKey("Entities.Quality.Properties.GrammageBiggerThan.Label"), false, true),
                        new FilterableDynaSearchField<QualityDynaSearchItem>(quality => (Grammage == null || (Grammage != null && quality.TotalGrammage < Grammage)), App.Resources.GetByKey("Entities.Quality.Properties.GrammageLessThan.Label"), false, true),
                        new FilterableDynaSearchField<QualityDynaSearchItem>(quality => (Grammage == null || (Grammage != null && quality.TotalGrammage >= Grammage - ((Grammage * GrammageTolerance) / 100)) && quality.TotalGrammage <= Grammage + ((Grammage * GrammageTolerance) / 100)), App.Resources.GetByKey("Entities.Quality.Properties.GrammageEqualWithTolerance.Label"), false, true)
                    };

                    //BAGS
                    if (InstallationUtils.IsBagsFactory())
                    {
                        // The two type fields are added only when the bags installation is
                        // combined with at least one other installation type. A bags-only
                        // installation gets neither.
                        if (InstallationUtils.IsBoxFactory() || InstallationUtils.IsIntegratedFactory() ||
                            InstallationUtils.IsSheetsFactory() || InstallationUtils.IsFoldingCartonFactory())
                        {
                            // These two predicates split items on QualityType == 1 and share the
                            // same "TypeFilter" argument.
                            _filterableFields.Add(new FilterableDynaSearchField<QualityDynaSearchItem>(quality => quality.QualityType != 1, App.Resources.GetByKey("Entities.Quality.Properties.ShowBoxQuality.Label"), false, false, "TypeFilter"));
                            _filterableFields.Add(new FilterableDynaSearchField<QualityDynaSearchItem>(quality => quality.QualityType == 1, App.Resources.GetByKey("Entities.Quality.Properties.ShowBagQuality.Label"), false, false, "TypeFilter"));
                        }
                    }

                    // Appended after the optional type fields, so where these two land in the list
                    // depends on the installation.
                    _filterableFields.Add(new FilterableDynaSearchField<QualityDynaSearchItem>(quality => quality.FluteDefinitionCode.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Quality.Properties.FluteDefinitionCode.Label"), true));
                    _filterableFields.Add(new FilterableDynaSearchField<QualityDynaSearchItem>(quality => quality.QualitySuppliersDescription.Contains(MixedFilterString), App.Resources.GetByKey("EntityTypes.QualitySuppliers.Label")));
                }
                return _filterableFields;
            }
        }

        private UserControl _advancedFilter;
        /// <summary>
        /// Created lazily with this instance passed in. Every read returns the same control, so
        /// anything entered in it lives on this view model.
        /// </summary>
        public override UserControl AdvancedFilter
        {
            get
            {
                if (_advancedFilter == null)
                {
                    _advancedFilter = new QualitiesDynaSearchAdvancedFilter(this);
                }
                return _advancedFilter;
            }
        }

        private decimal? _ectToFilter;
        /// <summary>
        /// Shared by the three ECT predicates: strictly greater, strictly less, and within
        /// Tolerance percent. Like every setter here, it raises a change notification even when the
        /// value is unchanged.
        /// </summary>
        public decimal? EctToFilter
        {
            get
            {
                return _ectToFilter;
            }
            set
            {
                _ectToFilter = value;
                NotifyPropertyChanged(nameof(EctToFilter));
            }
        }

        private decimal? _tolerance;
        /// <summary>
        /// A percentage of EctToFilter, read only by the ECT tolerance predicate. For example, 20
        /// against an ECT of 5 gives a window of 4 to 6.
        /// </summary>
        public decimal? Tolerance
        {
            get
            {
                return _tolerance;
            }
            set
            {
                _tolerance = value;
                NotifyPropertyChanged(nameof(Tolerance));
            }
        }

        private decimal? _grammage;
        /// <summary>
        /// Compared against each item's TotalGrammage by the greater, less and tolerance
        /// predicates, the same way EctToFilter is used for ECT.
        /// </summary>
        public decimal? Grammage
        {
            get
            {
                return _grammage;
            }
            set
            {
                _grammage = value;
                NotifyPropertyChanged(nameof(Grammage));
            }
        }

        private decimal? _grammageTolerance;
        /// <summary>
        /// A percentage of Grammage, read only by the grammage tolerance predicate. For example, 10
        /// against 200 keeps items from 180 to 220.
        /// </summary>
        public decimal? GrammageTolerance
        {
            get
            {
                return _grammageTolerance;
            }
            set
            {
                _grammageTolerance = value;
                NotifyPropertyChanged(nameof(GrammageTolerance));
            }
        }

        private int? _externalColorId;
        /// <summary>
        /// Matched against each item's OuterlinerColorId. It shares one predicate with
        /// InternalColorId, and a null on either side skips only that side's check.
        /// </summary>
        public int? ExternalColorId
        {
            get
            {
                return _externalColorId;
            }
            set
            {
                _externalColorId = value;
                NotifyPropertyChanged(nameof(ExternalColorId));
            }
        }

        private int? _internalColorId;
        /// <summary>
        /// Matched against each item's InternalColorId in the same combined color predicate.
        /// </summary>
        public int? InternalColorId
        {
            get
            {
                return _internalColorId;
            }
            set
            {
                _internalColorId = value;
                NotifyPropertyChanged(nameof(InternalColorId));
            }
        }

        private int? _fluteId;
        /// <summary>
        /// When set, the flute predicate keeps only items whose FluteId is equal to it.
        /// </summary>
        public int? FluteId
        {
            get
            {
                return _fluteId;
            }
            set
            {
                _fluteId = value;
                NotifyPropertyChanged(nameof(FluteId));
            }
        }

        /// <summary>
        /// The filter delegate is handed to the base class unchanged.
        /// </summary>
        public QualitiesDynaSearchFilterViewModel(Func<Task> filter) : base(filter)
        {
        }

        public override void InitializeViewModel()
        {
        }

        /// <summary>
        /// Each value is reset through its property, so a change notification is raised for each
        /// one. The base cleanup runs after the local values are cleared.
        /// </summary>
        public override void CleanUpProperties()
        {
            EctToFilter = null;
            Tolerance = null;
            Grammage = null;
            GrammageTolerance = null;
            FluteId = null;
            ExternalColorId = null;
            InternalColorId = null;
            base.CleanUpProperties();
        }
    }
}
