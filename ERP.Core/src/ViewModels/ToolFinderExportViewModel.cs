/*
 * Defines which columns a list of ToolFinderItem results can be exported with. Each column pairs a
 * localized header from Resources with a lambda that reads one value from an item, plus an integer
 * position. The constructor hands the item collection to the base export view model, sets
 * PageLimit to zero and then calls LoadUserBaseViewExportableFields from the base class.
 * LoadExportableFields runs the base implementation first, then builds the full column list and
 * assigns it to ExportableFields, so whatever that property held before is replaced.
 */
using ERP.Core.Properties;
using ERP.Core.ViewModels.Base;
using System.Collections.ObjectModel;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Closing the generic base over ToolFinderItem fixes the type every column selector receives,
    /// so each lambda in LoadExportableFields can reach both the item's own display properties and
    /// its nested Tool entity.
    /// </summary>
    public class ToolFinderExportViewModel : BaseViewExportViewModel<ToolFinderItem>
    {
        /// <summary>
        /// The collection is passed straight to the base constructor and is not kept or changed
        /// here; the body runs only after the base constructor has finished.
        /// </summary>
        public ToolFinderExportViewModel(ObservableCollection<ToolFinderItem> itemsCollection) : base(itemsCollection)
        {
            // Assigned before the load call on the next line, so anything that reads PageLimit
            // during that call sees zero rather than the value left by the base constructor.
            PageLimit = 0;
            // Runs last in construction, after PageLimit is set, so a newly built instance has
            // already gone through the base class's user field loading before any caller can use
            // it.
            LoadUserBaseViewExportableFields();
        }

        /// <summary>
        /// Overrides the base list of exportable columns; callers that invoke LoadExportableFields
        /// through the base type get this list.
        /// </summary>
        public override void LoadExportableFields()
        {
            // The base implementation runs first so its side of the setup happens before the list
            // below is built; its ExportableFields value does not survive, because the assignment
            // at the end of this method replaces it.
            base.LoadExportableFields();

            // Each entry holds a header text, a value selector and a position, with positions
            // running 0 to 56 in declaration order, one per entry and no gaps. Reordering entries
            // without renumbering would leave declaration order and position out of step.
            // Selectors such as x.Tool.SystemStatus.Description, x.Tool.FluteDefinition.Code and
            // every x.Tool.ToolDetail member dereference nested objects with no null check, so
            // they assume those objects are set on any item they are evaluated for. Positions 21
            // and 22 share the same header resource; one reads Tool.DepositLocationString, the
            // other the item's ComboDepositLocationString, so only position and value tell them
            // apart.
            ObservableCollection<BaseViewExportableField<ToolFinderItem>> exportableFields = new ObservableCollection<BaseViewExportableField<ToolFinderItem>>
            {
                new BaseViewExportableField<ToolFinderItem>(Resources.Entities_Default_Properties_Code_Label, x => x.Tool.Code, 0),
                new BaseViewExportableField<ToolFinderItem>(Resources.Entities_Default_Properties_Description_Label,  x => x.Tool.Description1, 1),
                new BaseViewExportableField<ToolFinderItem>(Resources.Entities_Product_Properties_Description2_Label,  x => x.Tool.Description2, 2),
                new BaseViewExportableField<ToolFinderItem>(Resources.Entities_Product_Properties_Description3_Label,  x => x.Tool.Description3, 3),
                new BaseViewExportableField<ToolFinderItem>(Resources.Entities_Tools_Properties_SheetGrossSize_Label, x => x.SheetGrossDims, 4),
                new BaseViewExportableField<ToolFinderItem>(Resources.Entities_Tools_Properties_SheetNetSize_Label,  x => x.SheetNetDims, 5),
                new BaseViewExportableField<ToolFinderItem>(Resources.Entities_BomDetail_Properties_PieceSize_Label,  x => x.PieceDims, 6),
                new BaseViewExportableField<ToolFinderItem>(Resources.Entities_Tools_Properties_Output_Label,  x => x.Tool.Output, 7),
                new BaseViewExportableField<ToolFinderItem>(Resources.Entities_Tools_Properties_SystemStatusId_Label,  x => x.Tool.SystemStatus.Description, 8),
                new BaseViewExportableField<ToolFinderItem>(Resources.Entities_ProductionOrderRow_Properties_Product_Label,  x => x.ToolProductFullName, 9),
                new BaseViewExportableField<ToolFinderItem>(Resources.Entities_FluteDefinition_Properties_Flute_Label,  x => x.Tool.FluteDefinition.Code, 10),
                new BaseViewExportableField<ToolFinderItem>(Resources.Entities_BomDetail_Properties_InternalSize_Label,  x => x.BoxInternalDims, 11),
                new BaseViewExportableField<ToolFinderItem>(Resources.Entities_Product_Properties_PalletType_Label,  x => x.PalletTypeFullName, 12),
                new BaseViewExportableField<ToolFinderItem>(Resources.Entities_ProductionOrderRowRoutings_Properties_QuantityPerPallet_Label, x=> x.Tool.QuantityPerPallet, 13),
                new BaseViewExportableField<ToolFinderItem>(Resources.Entities_PalletSchema_Properties_LayersPerPallet_Label, x=> x.Tool.LayersPerPallet, 14),
                new BaseViewExportableField<ToolFinderItem>(Resources.Entities_ProductionOrderRowRoutings_Properties_BundlesPerLayer_Label, x=> x.Tool.BundlesPerLayer, 15),
                new BaseViewExportableField<ToolFinderItem>(Resources.Entities_ProductionOrderRowRoutings_Properties_QuantyPerBundle_Label, x=> x.Tool.QuantityPerBundle, 16),
                new BaseViewExportableField<ToolFinderItem>(Resources.Entities_BomDetail_Properties_PalletOverallSizes_Label, x => x.PalletOverallDims, 17),
                new BaseViewExportableField<ToolFinderItem>(Resources.Entities_ProductionOrderRowRoutings_Properties_NumberIn_Label, x=> x.Tool.Output1, 18),
                new BaseViewExportableField<ToolFinderItem>(Resources.Entities_ProductionOrderRowRoutings_Properties_NumberOut_Label, x=> x.Tool.Output2, 19),
                new BaseViewExportableField<ToolFinderItem>(Resources.Entities_Tools_Properties_Trim_Label, x => x.TrimDims, 20),
                new BaseViewExportableField<ToolFinderItem>(Resources.ComboBoxes_PalletsInvetoryAddFilterParameters_DepositLocation_Box, x => x.Tool.DepositLocationString, 21),
                new BaseViewExportableField<ToolFinderItem>(Resources.ComboBoxes_PalletsInvetoryAddFilterParameters_DepositLocation_Box, x => x.ComboDepositLocationString, 22),
                new BaseViewExportableField<ToolFinderItem>(Resources.Entities_BomDetail_Properties_M2Conai_Label,  x => x.Tool.M2Conai, 23),
                new BaseViewExportableField<ToolFinderItem>(Resources.Entities_StereoDefinition_Properties_ArrivalDate_Label,  x => x.ArrivalDate, 24),
                new BaseViewExportableField<ToolFinderItem>(Resources.Entities_StereoDefinition_Properties_CustomerOkDate_Label,  x => x.CustomerOkDate, 25),
                new BaseViewExportableField<ToolFinderItem>(Resources.Entities_StereoDefinition_Properties_InternalOkDate_Label,  x => x.InternalOkDate, 26),
                new BaseViewExportableField<ToolFinderItem>(Resources.Entities_StereoDefinition_Properties_OutOfOrderDate_Label,  x => x.OutOfOrderDate, 27),
                new BaseViewExportableField<ToolFinderItem>(Resources.Entities_BomDetail_Properties_AdjustmentSize1_Label,  x => x.Tool.AdjustmentSize1, 28),
                new BaseViewExportableField<ToolFinderItem>(Resources.Entities_BomDetail_Properties_AdjustmentSize2_Label,  x => x.Tool.AdjustmentSize2, 29),
                new BaseViewExportableField<ToolFinderItem>(Resources.Entities_BomDetail_Properties_AdjustmentSize3_Label,  x => x.Tool.AdjustmentSize3, 30),
                new BaseViewExportableField<ToolFinderItem>(Resources.Entities_ToolFamilies_Properties_ToolFamily_Label, x => x.ToolFamilyFullName, 31),
                new BaseViewExportableField<ToolFinderItem>(Resources.ToolFinder_PreviousErpLastUse_Label, x => x.PreviousErpLastUse, 32),
                new BaseViewExportableField<ToolFinderItem>(Resources.ToolFinder_ProcessedSheets_Text, x => x.Tool.ProcessedSheets, 33),
                new BaseViewExportableField<ToolFinderItem>(Resources.Entities_BomDetail_Properties_ExternalSize_Label, x => x.BoxDims, 34),
                new BaseViewExportableField<ToolFinderItem>(Resources.ComboBoxes_MachineAdjustmentsConditions_Items_GluePoints, x => x.Tool.ToolDetail.GluePoints, 35),
                new BaseViewExportableField<ToolFinderItem>(Resources.Entities_ToolDetails_Properties_ObjectType_Label, x => x.ObjectType, 36),
                new BaseViewExportableField<ToolFinderItem>(Resources.Entities_ToolDetails_Properties_BottleShoulderDiameter_Label, x => x.Tool.ToolDetail.BottleNeckDiameter, 37),
                new BaseViewExportableField<ToolFinderItem>(Resources.Entities_ToolDetails_Properties_BottomDiameter_Label, x => x.Tool.ToolDetail.BottleBottomDiameter, 38),
                new BaseViewExportableField<ToolFinderItem>(Resources.Entities_ToolDetails_Properties_BottleHeight_Label, x => x.Tool.ToolDetail.BottleHeight, 39),
                new BaseViewExportableField<ToolFinderItem>(Resources.Entities_ToolDetails_Properties_BottleCapacity_Label, x => x.BottleQuantity, 40),
                new BaseViewExportableField<ToolFinderItem>(Resources.Entities_ToolDetails_Properties_BottlesPerBox_Label, x => x.Tool.ToolDetail.BottlesPerBox, 41),
                new BaseViewExportableField<ToolFinderItem>(Resources.Entities_ToolDetails_Properties_TopClosure_Label, x => x.TopClosure, 42),
                new BaseViewExportableField<ToolFinderItem>(Resources.Entities_ToolDetails_Properties_BottomClosure_Label, x => x.BottomClosure, 43),
                new BaseViewExportableField<ToolFinderItem>(Resources.Entities_ToolDetails_Properties_BoxBody_Label, x => x.BoxBody, 44),
                new BaseViewExportableField<ToolFinderItem>(Resources.Entities_ToolDetails_Properties_HiveProduct_Label, x => x.HiveProductFullName, 45),
                new BaseViewExportableField<ToolFinderItem>(Resources.Entities_ToolDetails_Properties_HivesPerBox_Label, x => x.Tool.ToolDetail.HivesPerBox, 46),
                new BaseViewExportableField<ToolFinderItem>(Resources.Entities_ToolDetails_Properties_ClampPosition_Label, x => x.ClampPosition, 47),
                new BaseViewExportableField<ToolFinderItem>(Resources.Entities_ToolDetails_Properties_BladeLength_Label, x => x.Tool.ToolDetail.BladeLength, 48),
                new BaseViewExportableField<ToolFinderItem>(Resources.Entities_ToolDetails_Properties_VersusFurrowersLength_Label, x => x.Tool.ToolDetail.CounterBladeLength, 49),
                new BaseViewExportableField<ToolFinderItem>(Resources.Entities_ToolDetails_Properties_HasExtractor_Label, x => x.HasExtractor, 50),
                new BaseViewExportableField<ToolFinderItem>(Resources.Entities_ToolDetails_Properties_Guillotine_Label, x => x.Guillotine, 51),
                new BaseViewExportableField<ToolFinderItem>(Resources.Entities_ToolDetails_Properties_BottlesSchema_Label, x => x.BottlesSchema, 52),
                new BaseViewExportableField<ToolFinderItem>(Resources.ToolFinder_ObjectDimensions_Label, x => x.ObjectDims, 53),
                new BaseViewExportableField<ToolFinderItem>(Resources.Entities_ToolDetails_Properties_ObjectDispositions_Label, x => x.ObjectDisposition, 54),
                new BaseViewExportableField<ToolFinderItem>(Resources.Entities_BomRouting_Properties_ToolOrientation_Label, x => x.ToolOrientation, 55),
                new BaseViewExportableField<ToolFinderItem>(Resources.EntityTypes_Note_Label,  x => x.Notes, 56)
            };

            // A new collection instance is assigned rather than added into the existing one, so
            // each call to LoadExportableFields resets the columns to exactly these 57 entries and
            // never duplicates them.
            ExportableFields = exportableFields;
        }
    }
}
