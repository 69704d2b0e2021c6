/*
 * Defines the filters for a list of QualityItem records and holds the values those filters compare
 * against. FilterableFields builds a cached list of lambdas, each with a resource label and two
 * flags for the base class, and the lambdas read this instance's properties whenever they are
 * evaluated. The advanced filter control gets this same instance, so values it sets feed straight
 * into those lambdas. Each setter raises a property change notification, and CleanUpProperties
 * clears some of the values again.
 */
using ERP.Core.Properties;
using ERP.Core.UserControls.QualitiesView;
using ERP.Database.Views;
using ERP.Domain.Utilities;
using LinqKit;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows.Controls;

namespace ERP.Core.ViewModels.QualitiesView
{
    public class QualitiesViewFilterViewModel : BaseViewFilterViewModel<QualityItem>
    {
        /// <summary>
        /// Stays null until FilterableFields is first read; after that it holds the one shared
        /// list.
        /// </summary>
        private List<FilterableViewField<QualityItem>> _filterableFields = null;

        public override List<FilterableViewField<QualityItem>> FilterableFields
        {
            get
            {
                if (_filterableFields == null)
                {
                    // The list is built once and cached. Each lambda reads this view model's
                    // properties when the query runs, not when the list is built, so later changes
                    // to FluteId, EctToFilter and the others still take effect without rebuilding.
                    _filterableFields = new List<FilterableViewField<QualityItem>>
                    {
                        new FilterableViewField<QualityItem>(qualityItem => qualityItem.QualityCode.Contains(MixedFilterString), Resources.Entities_Default_Properties_Code_Label, true, false),
                        new FilterableViewField<QualityItem>(qualityItem => qualityItem.QualityDescription.Contains(MixedFilterString) || qualityItem.ProductDescription.Contains(MixedFilterString), Resources.Entities_Default_Properties_Description_Label, true, false),
                        new FilterableViewField<QualityItem>(qualityItem => qualityItem.FluteId == FluteId && FluteId != null || FluteId == null, Resources.Entities_FluteDefinition_Properties_Flute_Label, false, true),
                        new FilterableViewField<QualityItem>(qualityItem => qualityItem.Flute1Code.Contains(MixedFilterString) || 
                            qualityItem.Flute2Code.Contains(MixedFilterString) || 
                            qualityItem.Flute3Code.Contains(MixedFilterString) || 
                            qualityItem.OuterlinerCode.Contains(MixedFilterString) || 
                            qualityItem.Innerliner1Code.Contains(MixedFilterString) || 
                            qualityItem.Innerliner2Code.Contains(MixedFilterString) || 
                            qualityItem.Innerliner3Code.Contains(MixedFilterString) ||
                            qualityItem.FluteCode.Contains(MixedFilterString), Resources.Views_MainWindow_Menu_Items_FluteTransportCosts_Text, false, false),
                        new FilterableViewField<QualityItem>(qualityItem => (OuterLinerColorId == null || qualityItem.OuterlinerColorId == OuterLinerColorId && OuterLinerColorId != null) && 
                        (InnerLinerColorId == null || qualityItem.Innerliner1ColorId == InnerLinerColorId && InnerLinerColorId != null), Resources.Entities_PaperTypes_Properties_Color_Label, false, true),
                        
                        new FilterableViewField<QualityItem>(qualityItem => EctToFilter == null || (EctToFilter != null && qualityItem.Ect > EctToFilter), Resources.Entities_Quality_Properties_EctBiggerThan_Label, false, true),
                        new FilterableViewField<QualityItem>(qualityItem => EctToFilter == null || (EctToFilter != null && qualityItem.Ect < EctToFilter), Resources.Entities_Quality_Properties_EctLessThan_Label, false, true),
                        new FilterableViewField<QualityItem>(qualityItem => EctToFilter == null || (EctToFilter != null && qualityItem.Ect >= ( EctToFilter - ( (EctToFilter * Tolerance) / 100 ))) && qualityItem.Ect <= ( EctToFilter + ( (EctToFilter * Tolerance) / 100 )), Resources.Entities_Quality_Properties_EctEqualWithTolerance_Label, false, true),
                        new FilterableViewField<QualityItem>(qualityItem => qualityItem.QualitySupplierItems.Any(x => x.Description.Contains(MixedFilterString)), Resources.Entities_QualitySupplier_Properties_Code_Label, false, false),
                        new FilterableViewField<QualityItem>(qualityItem => qualityItem.FluteTypeId.HasValue && FluteTypeSelectionViewModel.SelectedIds.Contains(qualityItem.FluteTypeId.Value), Resources.Entities_FluteDefinition_Properties_FluteDefinition_Label, false, true),
                    };

                    // Type filters are only offered in multiple-factory installations. Each one is
                    // added only for a factory kind the installation has. All of them carry the
                    // same "TypeFilter" key, and the labels show that QualityType 1 is bag, 2 is
                    // folding carton and 0 is box.
                    if (InstallationUtils.IsMultipleFactory())
                    {
                        if (InstallationUtils.IsBagsFactory())
                        {
                            _filterableFields.Add(new FilterableViewField<QualityItem>(qualityItem => qualityItem.QualityType.Equals(1), Resources.Entities_Quality_Properties_ShowBagQuality_Label, false, false, "TypeFilter"));
                        }

                        if (InstallationUtils.IsFoldingCartonFactory())
                        {
                            _filterableFields.Add(new FilterableViewField<QualityItem>(qualityItem => qualityItem.QualityType.Equals(2), Resources.Entities_Quality_Properties_ShowFoldingCartonQuality_Label, false, false, "TypeFilter"));
                        }

                        // Only one box-type filter is added, even when the installation is more
                        // than one of box, integrated and sheets.
                        if (InstallationUtils.IsBoxFactory() || InstallationUtils.IsIntegratedFactory() || InstallationUtils.IsSheetsFactory())
                        {
                            _filterableFields.Add(new FilterableViewField<QualityItem>(qualityItem => qualityItem.QualityType.Equals(0), Resources.Entities_Quality_Properties_ShowBoxQuality_Label, false, false, "TypeFilter"));
                        }
                    }
                }

                // Every call after the first returns this same list instance.
                return _filterableFields;
            }
        }

        /// <summary>
        /// Created on the first read of AdvancedFilter and reused after that.
        /// </summary>
        private UserControl _advancedFilter = null;
        public override UserControl AdvancedFilter
        {
            get
            {
                if (_advancedFilter == null)
                {
                    // The control is created once and gets this instance, so it works on the same
                    // filter values the query lambdas read.
                    _advancedFilter = new QualitiesViewAdvancedFilter(this);
                }

                return _advancedFilter;
            }
        }

        private ComboBoxItemSelectionViewModel _fluteTypeSelectionViewModel = null;
        /// <summary>
        /// Its SelectedIds decide the flute type filter. Nothing in this class clears them.
        /// </summary>
        public ComboBoxItemSelectionViewModel FluteTypeSelectionViewModel
        {
            get
            {
                if (_fluteTypeSelectionViewModel == null)
                {
                    // Created lazily on first access. The flute type filter above depends on its
                    // SelectedIds.
                    _fluteTypeSelectionViewModel = new ComboBoxItemSelectionViewModel(Resources.Entities_FluteDefinition_Properties_FluteDefinition_Label, "FluteTypes", false);
                }

                return _fluteTypeSelectionViewModel;
            }
        }

        private int? _fluteId;
        /// <summary>
        /// Null means the flute filter puts no limit on the list.
        /// </summary>
        public int? FluteId
        {
            get { return _fluteId; }
            set 
            {
                _fluteId = value;
                NotifyPropertyChanged("FluteId");
            }
        }

        private int? _fluteTypeId;
        public int? FluteTypeId
        {
            get { return _fluteTypeId; }
            set 
            {
                _fluteTypeId = value; 
                NotifyPropertyChanged("FluteTypeId");
            }
        }

        /// <summary>
        /// Null turns off the outer liner part of the colour filter.
        /// </summary>
        private int? _outerLinerColorId;
        public int? OuterLinerColorId
        {
            get { return _outerLinerColorId; }
            set 
            {
                _outerLinerColorId = value;
                NotifyPropertyChanged("OuterLinerColorId");
            }
        }

        /// <summary>
        /// Null turns off the inner liner part. When set, it is compared only with each item's
        /// first inner liner colour.
        /// </summary>
        private int? _innerLinerColorId;
        public int? InnerLinerColorId
        {
            get { return _innerLinerColorId; }
            set 
            { 
                _innerLinerColorId = value;
                NotifyPropertyChanged("InnerLinerColorId");
            }
        }

        private decimal? _ectToFilter;
        /// <summary>
        /// Read by three filters: greater than, less than, and equal within tolerance. Null turns
        /// off all three.
        /// </summary>
        public decimal? EctToFilter
        {
            get { return _ectToFilter; }
            set 
            { 
                _ectToFilter = value;
                NotifyPropertyChanged("EctToFilter");
            }
        }

        private decimal? _tolerance;
        /// <summary>
        /// Taken as a percentage of EctToFilter, and used only by the tolerance filter.
        /// </summary>
        public decimal? Tolerance
        {
            get { return _tolerance; }
            set 
            { 
                _tolerance = value;
                NotifyPropertyChanged("Tolerance");
            }
        }

        /// <summary>
        /// Beyond the base clean-up, FluteId and the colours are reset here. The Ect and tolerance
        /// values are left as they are.
        /// </summary>
        public override void CleanUpProperties() 
        {
            // The base reset runs first, and then this view model's own values are cleared.
            base.CleanUpProperties();

            // The values are reset through the properties, not the fields, so bound controls are
            // notified of the change.
            FluteId = null;
            OuterLinerColorId = null;
            InnerLinerColorId = null;
        }

        /// <summary>
        /// The task delegate is passed on unchanged to the base class.
        /// </summary>
        public QualitiesViewFilterViewModel(Func<Task> filter) : base(filter) { }

        public override void InitializeViewModel()
        {
        }
    }
}
