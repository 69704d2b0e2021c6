/*
 * Sets up the export of bills of materials. Each Bom entity is wrapped in a BomModel, and the
 * default export columns are declared. Each column pairs a localized label with a selector
 * expression over the model and a position number. The constructor hands the paginator to the base
 * class and then loads the user's exportable fields. LoadExportableFields runs the base version
 * first, then builds a 23-column list and assigns it to ExportableFields.
 */
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using System;
using System.Collections.ObjectModel;
using System.Linq.Expressions;

namespace ERP.Core.ViewModels.Boms
{
    /// <summary>
    /// Export view model for Bom rows, exposing each row to the export columns through a BomModel.
    /// </summary>
    public class BomsExportViewModel : DynaExportViewModel<BomModel, Bom>
    {
        #region Constructors

        /// <summary>
        /// This body runs after the base constructor has received the paginator and the false flag,
        /// so the user field loading below sees a fully built base.
        /// </summary>
        public BomsExportViewModel(Paginator<Bom> paginator) : base(paginator, false)
        {
            // Loads the user's own selection of exportable fields as soon as the view model is
            // created.
            LoadUserDynaExportableFields();
        }
        #endregion // Constructors

        #region Methods

        /// <summary>
        /// Wraps a Bom in the model the column selectors read from. Called with no argument, it
        /// passes a null entity on to the BomModel constructor unchanged.
        /// </summary>
        public override BomModel ModelBuilder(Bom entity = null)
        {
            // A new model is built on every call, so no model instance is shared between entities.
            return new BomModel(entity);
        }

        /// <summary>
        /// Metodo que permiter cargar los campos que se exportaran por defecto
        /// </summary>
        public override void LoadExportableFields()
        {
            // Calls the base version first, so the list built here is assigned after whatever the
            // base sets.
            base.LoadExportableFields();

            // Each lambda is cast to Expression<Func<BomModel, object>> so that properties of
            // different types fit in one list. The third argument numbers the columns 0 to 22 in
            // list order. Most columns read BomModel properties. Code and the two quality
            // descriptions read through the wrapped Entity instead, the latter via BomDetail.
            ObservableCollection<DynaExportableField<Bom, BomModel>> List = new ObservableCollection<DynaExportableField<Bom, BomModel>>
            {
                new DynaExportableField<Bom, BomModel>(Resources.Entities_Default_Properties_Code_Label, (Expression<Func<BomModel, object>>)(x => x.Entity.Code),  0),
                new DynaExportableField<Bom, BomModel>(Resources.Entities_Default_Properties_Description_Label, (Expression<Func<BomModel, object>>)(x => x.Description1),  1),
                new DynaExportableField<Bom, BomModel>(Resources.Entities_Default_Properties_Customer_Label, (Expression<Func<BomModel, object>>)(x => x.ExportCustomerFullName), 2),
                new DynaExportableField<Bom, BomModel>(Resources.Entities_Bom_Properties_FirstCliche_Label, (Expression<Func<BomModel, object>>)(x => x.FirstClicheString),  3),
                new DynaExportableField<Bom, BomModel>(Resources.Entities_Bom_Properties_FirstTool_Label, (Expression<Func<BomModel, object>>)(x => x.FirstToolString),  4),
                new DynaExportableField<Bom, BomModel>(Resources.ComboBoxes_BomRoutingMaterialsTypes_Items_Output, (Expression<Func<BomModel, object>>)(x => x.BomNumberOut),  5),
                new DynaExportableField<Bom, BomModel>(Resources.Entities_BomDetail_Properties_SheetWidth_Label, (Expression<Func<BomModel, object>>)(x => x.SheetWidth), 6),
                new DynaExportableField<Bom, BomModel>(Resources.Entities_BomDetail_Properties_SheetLength_Label, (Expression<Func<BomModel, object>>)(x => x.SheetLength), 7),
                new DynaExportableField<Bom, BomModel>(Resources.ComboBoxes_FefcoBoxExpressionsProperties_Items_BoxInternalWidth, (Expression<Func<BomModel, object>>)(x => x.BoxInternalWidth), 8),
                new DynaExportableField<Bom, BomModel>(Resources.ComboBoxes_FefcoBoxExpressionsProperties_Items_BoxInternalLength, (Expression<Func<BomModel, object>>)(x => x.BoxInternalLength), 9),
                new DynaExportableField<Bom, BomModel>(Resources.ComboBoxes_FefcoBoxExpressionsProperties_Items_BoxInternalHeight, (Expression<Func<BomModel, object>>)(x => x.BoxInternalHeight), 10),
                new DynaExportableField<Bom, BomModel>(Resources.ComboBoxes_FefcoBoxExpressionsProperties_Items_BoxWidth, (Expression<Func<BomModel, object>>)(x => x.BoxWidth), 11),
                new DynaExportableField<Bom, BomModel>(Resources.ComboBoxes_FefcoBoxExpressionsProperties_Items_BoxLength, (Expression<Func<BomModel, object>>)(x => x.BoxLength), 12),
                new DynaExportableField<Bom, BomModel>(Resources.ComboBoxes_FefcoBoxExpressionsProperties_Items_BoxHeight, (Expression<Func<BomModel, object>>)(x => x.BoxHeight), 13),
                new DynaExportableField<Bom, BomModel>(Resources.Entities_ProductionOrderRowRoutings_Properties_QuantyPerBundle_Label, (Expression<Func<BomModel, object>>)(x => x.QuantityPerBundle), 14),
                new DynaExportableField<Bom, BomModel>(Resources.Entities_ProductionOrderRowRoutings_Properties_BundlesPerLayer_Label, (Expression<Func<BomModel, object>>)(x => x.BundlesPerLayer), 15),
                new DynaExportableField<Bom, BomModel>(Resources.Entities_ProductionOrderRowRoutings_Properties_LayersPerPallet_Label, (Expression<Func<BomModel, object>>)(x => x.LayersPerPallet), 16),
                new DynaExportableField<Bom, BomModel>(Resources.ComboBoxes_FefcoBoxExpressionsProperties_Items_PalletOverallWidth, (Expression<Func<BomModel, object>>)(x => x.PalletOverallWidth), 17),
                new DynaExportableField<Bom, BomModel>(Resources.ComboBoxes_FefcoBoxExpressionsProperties_Items_PalletOverallLength, (Expression<Func<BomModel, object>>)(x => x.PalletOverallLength), 18),
                new DynaExportableField<Bom, BomModel>(Resources.ComboBoxes_FefcoBoxExpressionsProperties_Items_PalletOverallHeight, (Expression<Func<BomModel, object>>)(x => x.PalletOverallHeight), 19),
                new DynaExportableField<Bom, BomModel>(Resources.Entities_ProductionOrderRowRoutings_Properties_QuantityPerPallet_Label, (Expression<Func<BomModel, object>>)(x => x.QuantityPerPallet), 20),
                new DynaExportableField<Bom, BomModel>(Resources.Entities_BomDetail_Properties_ProductionQuality_Label, (Expression<Func<BomModel, object>>)(x => x.Entity.BomDetail.ProductionQuality.Description), 21),
                new DynaExportableField<Bom, BomModel>(Resources.Entities_BomDetail_Properties_RequestQuality_Label, (Expression<Func<BomModel, object>>)(x => x.Entity.BomDetail.RequestQuality.Description), 22),
            };

            // The new collection replaces the property value as a whole instead of being merged
            // into an existing list.
            ExportableFields = List;
        }

        #endregion Methods
    }
}
