/*
 * Defines the search filters offered for the bill-of-materials list. The FilterableFields getter
 * builds the list on its first read and then keeps it. Each entry pairs a predicate over a
 * BomDynaSearchItem with a label from App.Resources, and every text predicate tests
 * MixedFilterString. BOM-type filters are appended depending on the factory kinds that
 * InstallationUtils reports, so the installation is checked only on that first read.
 */
using ERP.Core.ViewModels.Base;
using ERP.Database.DynaSearchs;
using ERP.Domain.Utilities;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels.BomsViews
{
    public class BomsDynaSearchFilterViewModel : BaseDynaSearchFilterViewModel<BomDynaSearchItem>
    {
        // En aquest ViewModel es defineixen quins filtres estaran disponibles per sel·leccionar en aquesta llista

        private List<FilterableDynaSearchField<BomDynaSearchItem>> _filterableFields;
        /// <summary>
        /// The predicates read MixedFilterString when they are evaluated, not when the list is
        /// built, so the cached list still follows text the user types later.
        /// </summary>
        public override List<FilterableDynaSearchField<BomDynaSearchItem>> FilterableFields
        {
            get
            {
                // Primera vegada (definició dels filtres)
                if (_filterableFields == null)
                {
                    // Filtres disponibles
                    _filterableFields = new List<FilterableDynaSearchField<BomDynaSearchItem>> {
                        new FilterableDynaSearchField<BomDynaSearchItem>(bom => bom.Code.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Code.Label"), isShownByDefault: true),
                        new FilterableDynaSearchField<BomDynaSearchItem>(bom => bom.CustomerCode.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Customer.Properties.CustomerCode.Label"), isShownByDefault: true),
                        new FilterableDynaSearchField<BomDynaSearchItem>(bom => bom.CustomerName1.Contains(MixedFilterString) || bom.CustomerName2.Contains(MixedFilterString) || bom.CustomerName3.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Customer.Properties.Name1.Label"), isShownByDefault: true),
                        new FilterableDynaSearchField<BomDynaSearchItem>(bom => bom.ProductDescription1.Contains(MixedFilterString) || bom.ProductDescription2.Contains(MixedFilterString) || bom.ProductDescription3.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Bom.ProductFilter.Label")),
                        new FilterableDynaSearchField<BomDynaSearchItem>(bom => bom.FirstCutterCode.Contains(MixedFilterString), App.Resources.GetByKey("ComboBoxes.DepositLocationTypes.Items.Cutter"), false, true),
                        new FilterableDynaSearchField<BomDynaSearchItem>(bom => bom.FirstStereoDescription1.Contains(MixedFilterString), App.Resources.GetByKey("ComboBoxes.DepositLocationTypes.Items.Clichè"), false, true),
                        new FilterableDynaSearchField<BomDynaSearchItem>(bom => bom.CustomerReference.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Product.Properties.CustomerReference.Label"), isShownByDefault:true),
                    };

                    // In an integrated factory, box and sheet BOMs can be filtered apart. Both
                    // entries share the groupedFilterKey "BomType", and only the box one is shown
                    // by default.
                    if (InstallationUtils.IsIntegratedFactory())
                    {
                        _filterableFields.Add(new FilterableDynaSearchField<BomDynaSearchItem>(bom => bom.Type == (int)ERP.Database.BomType.Box, App.Resources.GetByKey("Entities.Bom.Properties.ShowBoxBoms.Label"), isShownByDefault: true, groupedFilterKey: "BomType"));
                        _filterableFields.Add(new FilterableDynaSearchField<BomDynaSearchItem>(bom => bom.Type == (int)ERP.Database.BomType.SHEET, App.Resources.GetByKey("Entities.Bom.Properties.ShowSheetsBoms.Label"), isShownByDefault: false, groupedFilterKey: "BomType"));
                    }

                    if (InstallationUtils.IsBagsFactory())
                    {
                        // The bag filter is added only when bags coexist with at least one other
                        // product kind, so a bags-only installation gets no type filter at all. In
                        // an integrated factory it joins the same "BomType" group as box and
                        // sheet.
                        if (InstallationUtils.IsBoxFactory() || InstallationUtils.IsIntegratedFactory() || InstallationUtils.IsSheetsFactory() || InstallationUtils.IsFoldingCartonFactory())
                        {
                            _filterableFields.Add(new FilterableDynaSearchField<BomDynaSearchItem>(bom => bom.Type == (int)ERP.Database.BomType.Bag, App.Resources.GetByKey("Entities.Bom.Properties.ShowBagBoms.Label"), isShownByDefault: true, groupedFilterKey: "BomType"));
                        }
                    }
                }
                return _filterableFields;
            }
        }


        #region Constructors 
        /// <summary>
        /// The filter delegate is handed to the base class unchanged; this class never calls it
        /// itself.
        /// </summary>
        public BomsDynaSearchFilterViewModel(Func<Task> filter) : base(filter) { }
        #endregion

        #region Public Methods 
        /// <summary>
        /// Nothing is prepared here, because the filter definitions are built lazily by the
        /// FilterableFields getter.
        /// </summary>
        public override void InitializeViewModel() { }
        #endregion

    }
}
