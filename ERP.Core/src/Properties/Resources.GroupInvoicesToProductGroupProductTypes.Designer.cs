namespace ERP.Core.Properties {
    
    
    internal partial class Resources {
        
        internal static string ComboBoxes_GroupInvoices_Items_NoGrouping {
            get {
                return ResourceManager.GetString("ComboBoxes.GroupInvoices.Items.NoGrouping", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_LastDays_Items_CurrentMonth {
            get {
                return ResourceManager.GetString("ComboBoxes.LastDays.Items.CurrentMonth", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_LastDays_Items_Last30Days {
            get {
                return ResourceManager.GetString("ComboBoxes.LastDays.Items.Last30Days", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_LastDays_Items_Last7Days {
            get {
                return ResourceManager.GetString("ComboBoxes.LastDays.Items.Last7Days", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_LastMonths_Items_Last12Months {
            get {
                return ResourceManager.GetString("ComboBoxes.LastMonths.Items.Last12Months", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_MachineAdjustmentsConditions_Items_ColorCoverage {
            get {
                return ResourceManager.GetString("ComboBoxes.MachineAdjustmentsConditions.Items.ColorCoverage", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_MachineAdjustmentsConditions_Items_FefcoBoxCode {
            get {
                return ResourceManager.GetString("ComboBoxes.MachineAdjustmentsConditions.Items.FefcoBoxCode", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_MachineAdjustmentsConditions_Items_FluteNumber {
            get {
                return ResourceManager.GetString("ComboBoxes.MachineAdjustmentsConditions.Items.FluteNumber", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_MachineAdjustmentsConditions_Items_GluePoints {
            get {
                return ResourceManager.GetString("ComboBoxes.MachineAdjustmentsConditions.Items.GluePoints", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_MachineAdjustmentsConditions_Items_HasAdditionalTool {
            get {
                return ResourceManager.GetString("ComboBoxes.MachineAdjustmentsConditions.Items.HasAdditionalTool", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_MachineAdjustmentsConditions_Items_HasCutter {
            get {
                return ResourceManager.GetString("ComboBoxes.MachineAdjustmentsConditions.Items.HasCutter", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_MachineAdjustmentsConditions_Items_HasGlueingMaterials {
            get {
                return ResourceManager.GetString("ComboBoxes.MachineAdjustmentsConditions.Items.HasGlueingMaterials", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_MachineAdjustmentsConditions_Items_HasPrintingMaterials {
            get {
                return ResourceManager.GetString("ComboBoxes.MachineAdjustmentsConditions.Items.HasPrintingMaterials", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_MachineAdjustmentsConditions_Items_IsFirstProduction {
            get {
                return ResourceManager.GetString("ComboBoxes.MachineAdjustmentsConditions.Items.IsFirstProduction", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_MachineAdjustmentsConditions_Items_OutputQuantity {
            get {
                return ResourceManager.GetString("ComboBoxes.MachineAdjustmentsConditions.Items.OutputQuantity", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_MachineAdjustmentsConditions_Items_OutputQuantityM2 {
            get {
                return ResourceManager.GetString("ComboBoxes.MachineAdjustmentsConditions.Items.OutputQuantityM2", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_MachineAdjustmentsConditions_Items_QualityIsTreated {
            get {
                return ResourceManager.GetString("ComboBoxes.MachineAdjustmentsConditions.Items.QualityIsTreated", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_MachineAdjustmentsConditions_Items_SlitDimension {
            get {
                return ResourceManager.GetString("ComboBoxes.MachineAdjustmentsConditions.Items.SlitDimension", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_MachineAdjustmentsConditions_Items_ToolComponentsNumber {
            get {
                return ResourceManager.GetString("ComboBoxes.MachineAdjustmentsConditions.Items.ToolComponentsNumber", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_MachineCuttingModes_Items_Flat {
            get {
                return ResourceManager.GetString("ComboBoxes.MachineCuttingModes.Items.Flat", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_MachineCuttingModes_Items_NotCutting {
            get {
                return ResourceManager.GetString("ComboBoxes.MachineCuttingModes.Items.NotCutting", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_MachineCuttingModes_Items_Rotary {
            get {
                return ResourceManager.GetString("ComboBoxes.MachineCuttingModes.Items.Rotary", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_MachineGroups_Items_Assembler {
            get {
                return ResourceManager.GetString("ComboBoxes.MachineGroups.Items.Assembler", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_MachineGroups_Items_BagsCorrugator {
            get {
                return ResourceManager.GetString("ComboBoxes.MachineGroups.Items.BagsCorrugator", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_MachineGroups_Items_Conformadora {
            get {
                return ResourceManager.GetString("ComboBoxes.MachineGroups.Items.Conformadora", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_MachineGroups_Items_Corrugator {
            get {
                return ResourceManager.GetString("ComboBoxes.MachineGroups.Items.Corrugator", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_MachineGroups_Items_Cortadora {
            get {
                return ResourceManager.GetString("ComboBoxes.MachineGroups.Items.Cortadora", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_MachineGroups_Items_ExternalMachine {
            get {
                return ResourceManager.GetString("ComboBoxes.MachineGroups.Items.ExternalMachine", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_MachineGroups_Items_ExternalSupplier {
            get {
                return ResourceManager.GetString("ComboBoxes.MachineGroups.Items.ExternalSupplier", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_MachineGroups_Items_FlatBedCutter {
            get {
                return ResourceManager.GetString("ComboBoxes.MachineGroups.Items.FlatBedCutter", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_MachineGroups_Items_FlexoFolderGluer {
            get {
                return ResourceManager.GetString("ComboBoxes.MachineGroups.Items.FlexoFolderGluer", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_MachineGroups_Items_FolderGluer {
            get {
                return ResourceManager.GetString("ComboBoxes.MachineGroups.Items.FolderGluer", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_MachineGroups_Items_ImpresoraConformadora {
            get {
                return ResourceManager.GetString("ComboBoxes.MachineGroups.Items.ImpresoraConformadora", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_MachineGroups_Items_Laminadora {
            get {
                return ResourceManager.GetString("ComboBoxes.MachineGroups.Items.Laminadora", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_MachineGroups_Items_Laminator {
            get {
                return ResourceManager.GetString("ComboBoxes.MachineGroups.Items.Laminator", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_MachineGroups_Items_Marketed {
            get {
                return ResourceManager.GetString("ComboBoxes.MachineGroups.Items.Marketed", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_MachineGroups_Items_Palletizer {
            get {
                return ResourceManager.GetString("ComboBoxes.MachineGroups.Items.Palletizer", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_MachineGroups_Items_Pegadora {
            get {
                return ResourceManager.GetString("ComboBoxes.MachineGroups.Items.Pegadora", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_MachineGroups_Items_Plastificadora {
            get {
                return ResourceManager.GetString("ComboBoxes.MachineGroups.Items.Plastificadora", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_MachineGroups_Items_PrinterSlotter {
            get {
                return ResourceManager.GetString("ComboBoxes.MachineGroups.Items.PrinterSlotter", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_MachineGroups_Items_Refiladora {
            get {
                return ResourceManager.GetString("ComboBoxes.MachineGroups.Items.Refiladora", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_MachineGroups_Items_RotaryDieCutter {
            get {
                return ResourceManager.GetString("ComboBoxes.MachineGroups.Items.RotaryDieCutter", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_MachineGroups_Items_Shipping {
            get {
                return ResourceManager.GetString("ComboBoxes.MachineGroups.Items.Shipping", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_MachineGroups_Items_SingleCorrugator {
            get {
                return ResourceManager.GetString("ComboBoxes.MachineGroups.Items.SingleCorrugator", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_MachineGroups_Items_Stitcher {
            get {
                return ResourceManager.GetString("ComboBoxes.MachineGroups.Items.Stitcher", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_MachineMaterialsMovementTreatments_Items_Manual {
            get {
                return ResourceManager.GetString("ComboBoxes.MachineMaterialsMovementTreatments.Items.Manual", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_MachineMaterialsMovementTreatments_Items_OrderStatus {
            get {
                return ResourceManager.GetString("ComboBoxes.MachineMaterialsMovementTreatments.Items.OrderStatus", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_MachineMaterialsMovementTreatments_Items_PalletStatus {
            get {
                return ResourceManager.GetString("ComboBoxes.MachineMaterialsMovementTreatments.Items.PalletStatus", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_MachinePrintingModes_Items_Digital {
            get {
                return ResourceManager.GetString("ComboBoxes.MachinePrintingModes.Items.Digital", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_MachinePrintingModes_Items_Flexo {
            get {
                return ResourceManager.GetString("ComboBoxes.MachinePrintingModes.Items.Flexo", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_MachinePrintingModes_Items_Offset {
            get {
                return ResourceManager.GetString("ComboBoxes.MachinePrintingModes.Items.Offset", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_MachinePrintingModes_Items_Serigrafica {
            get {
                return ResourceManager.GetString("ComboBoxes.MachinePrintingModes.Items.Serigrafica", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_MachinesSpeedMeasureUnits_Items_M2 {
            get {
                return ResourceManager.GetString("ComboBoxes.MachinesSpeedMeasureUnits.Items.M2", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_MachinesSpeedMeasureUnits_Items_ml {
            get {
                return ResourceManager.GetString("ComboBoxes.MachinesSpeedMeasureUnits.Items.ml", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_MachinesSpeedMeasureUnits_Items_Pallet {
            get {
                return ResourceManager.GetString("ComboBoxes.MachinesSpeedMeasureUnits.Items.Pallet", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_MachinesSpeedMeasureUnits_Items_Sheets_Parts {
            get {
                return ResourceManager.GetString("ComboBoxes.MachinesSpeedMeasureUnits.Items.Sheets-Parts", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_OrderAdmissionRules_Items_NoRules {
            get {
                return ResourceManager.GetString("ComboBoxes.OrderAdmissionRules.Items.NoRules", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_OrderAdmissionRules_Items_SameCustomerReference {
            get {
                return ResourceManager.GetString("ComboBoxes.OrderAdmissionRules.Items.SameCustomerReference", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_OrderAdmissionRules_Items_SameOrder {
            get {
                return ResourceManager.GetString("ComboBoxes.OrderAdmissionRules.Items.SameOrder", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_OrderConfirmationRules_Items_GroupCustomerCustomerReference {
            get {
                return ResourceManager.GetString("ComboBoxes.OrderConfirmationRules.Items.GroupCustomerCustomerReference", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_OrderConfirmationRules_Items_GroupCustomerDestination {
            get {
                return ResourceManager.GetString("ComboBoxes.OrderConfirmationRules.Items.GroupCustomerDestination", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_OrderConfirmationRules_Items_Mandatory {
            get {
                return ResourceManager.GetString("ComboBoxes.OrderConfirmationRules.Items.Mandatory", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_OrderConfirmationRules_Items_Recommended {
            get {
                return ResourceManager.GetString("ComboBoxes.OrderConfirmationRules.Items.Recommended", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_OrderConfirmationRules_Items_Unnecessary {
            get {
                return ResourceManager.GetString("ComboBoxes.OrderConfirmationRules.Items.Unnecessary", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_OrdersEditableListFilters_Items_Closed {
            get {
                return ResourceManager.GetString("ComboBoxes.OrdersEditableListFilters.Items.Closed", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_OrdersEditableListFilters_Items_OpenProduction {
            get {
                return ResourceManager.GetString("ComboBoxes.OrdersEditableListFilters.Items.OpenProduction", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_OrdersEditableListFilters_Items_OpenProductions {
            get {
                return ResourceManager.GetString("ComboBoxes.OrdersEditableListFilters.Items.OpenProductions", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_OrdersEditableListFilters_Items_OpenProductionsAndSales {
            get {
                return ResourceManager.GetString("ComboBoxes.OrdersEditableListFilters.Items.OpenProductionsAndSales", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_OrdersEditableListFilters_Items_OpenProductionsOrSales {
            get {
                return ResourceManager.GetString("ComboBoxes.OrdersEditableListFilters.Items.OpenProductionsOrSales", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_OrdersEditableListFilters_Items_OpenSale {
            get {
                return ResourceManager.GetString("ComboBoxes.OrdersEditableListFilters.Items.OpenSale", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_OrdersEditableListFilters_Items_OpenSales {
            get {
                return ResourceManager.GetString("ComboBoxes.OrdersEditableListFilters.Items.OpenSales", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_OrderTypes_Items_Boxes {
            get {
                return ResourceManager.GetString("ComboBoxes.OrderTypes.Items.Boxes", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_OrderTypes_Items_Sheets {
            get {
                return ResourceManager.GetString("ComboBoxes.OrderTypes.Items.Sheets", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_Orientations_Items_Horizontal {
            get {
                return ResourceManager.GetString("ComboBoxes.Orientations.Items.Horizontal", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_Orientations_Items_Vertical {
            get {
                return ResourceManager.GetString("ComboBoxes.Orientations.Items.Vertical", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_OriginIva_OriginIva_Label {
            get {
                return ResourceManager.GetString("ComboBoxes.OriginIva.OriginIva.Label", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_OversizeTypes_Items_Double {
            get {
                return ResourceManager.GetString("ComboBoxes.OversizeTypes.Items.Double", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_OversizeTypes_Items_First {
            get {
                return ResourceManager.GetString("ComboBoxes.OversizeTypes.Items.First", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_OversizeTypes_Items_None {
            get {
                return ResourceManager.GetString("ComboBoxes.OversizeTypes.Items.None", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_OversizeTypes_Items_Second {
            get {
                return ResourceManager.GetString("ComboBoxes.OversizeTypes.Items.Second", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_PalletMovementsEditableListFilters_Items_AllSubjects {
            get {
                return ResourceManager.GetString("ComboBoxes.PalletMovementsEditableListFilters.Items.AllSubjects", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_PalletMovementsEditableListFilters_Items_OnlyCarriers {
            get {
                return ResourceManager.GetString("ComboBoxes.PalletMovementsEditableListFilters.Items.OnlyCarriers", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_PalletMovementsEditableListFilters_Items_OnlyCustomers {
            get {
                return ResourceManager.GetString("ComboBoxes.PalletMovementsEditableListFilters.Items.OnlyCustomers", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_PalletMovementsEditableListFilters_Items_OnlyDeposits {
            get {
                return ResourceManager.GetString("ComboBoxes.PalletMovementsEditableListFilters.Items.OnlyDeposits", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_PalletMovementsEditableListFilters_Items_OnlySuppliers {
            get {
                return ResourceManager.GetString("ComboBoxes.PalletMovementsEditableListFilters.Items.OnlySuppliers", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_PalletQualityStatus_Items_Suitable {
            get {
                return ResourceManager.GetString("ComboBoxes.PalletQualityStatus.Items.Suitable", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_PalletQualityStatus_Items_ToCheck {
            get {
                return ResourceManager.GetString("ComboBoxes.PalletQualityStatus.Items.ToCheck", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_PalletQualityStatus_Items_Unsuitable {
            get {
                return ResourceManager.GetString("ComboBoxes.PalletQualityStatus.Items.Unsuitable", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_PalletRuleProductTypes_Items_Bom {
            get {
                return ResourceManager.GetString("ComboBoxes.PalletRuleProductTypes.Items.Bom", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_PalletRuleProductTypes_Items_Product {
            get {
                return ResourceManager.GetString("ComboBoxes.PalletRuleProductTypes.Items.Product", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_PalletRuleQuantityTypes_Items_ProductTransaction {
            get {
                return ResourceManager.GetString("ComboBoxes.PalletRuleQuantityTypes.Items.ProductTransaction", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_PalletRuleQuantityTypes_Items_Udc {
            get {
                return ResourceManager.GetString("ComboBoxes.PalletRuleQuantityTypes.Items.Udc", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_PalletServices_Items_Invoice {
            get {
                return ResourceManager.GetString("ComboBoxes.PalletServices.Items.Invoice", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_PalletServices_Items_InvoiceEndMonth {
            get {
                return ResourceManager.GetString("ComboBoxes.PalletServices.Items.InvoiceEndMonth", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_PalletServices_Items_Loss {
            get {
                return ResourceManager.GetString("ComboBoxes.PalletServices.Items.Loss", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_PalletServices_Items_Mixed {
            get {
                return ResourceManager.GetString("ComboBoxes.PalletServices.Items.Mixed", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_PalletServices_Items_Return {
            get {
                return ResourceManager.GetString("ComboBoxes.PalletServices.Items.Return", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_PalletServices_Items_ReturnOrPay {
            get {
                return ResourceManager.GetString("ComboBoxes.PalletServices.Items.ReturnOrPay", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_PalletsInvetoryAddFilterParameters_Customer_Box {
            get {
                return ResourceManager.GetString("ComboBoxes.PalletsInvetoryAddFilterParameters.Customer.Box", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_PalletsInvetoryAddFilterParameters_Deposit_Box {
            get {
                return ResourceManager.GetString("ComboBoxes.PalletsInvetoryAddFilterParameters.Deposit.Box", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_PalletsInvetoryAddFilterParameters_DepositLocation_Box {
            get {
                return ResourceManager.GetString("ComboBoxes.PalletsInvetoryAddFilterParameters.DepositLocation.Box", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_PalletsInvetoryAddFilterParameters_Machine_Box {
            get {
                return ResourceManager.GetString("ComboBoxes.PalletsInvetoryAddFilterParameters.Machine.Box", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_PalletsInvetoryAddFilterParameters_Order_Box {
            get {
                return ResourceManager.GetString("ComboBoxes.PalletsInvetoryAddFilterParameters.Order.Box", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_PalletsInvetoryAddFilterParameters_Product_Box {
            get {
                return ResourceManager.GetString("ComboBoxes.PalletsInvetoryAddFilterParameters.Product.Box", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_PalletsInvetoryAddFilterParameters_ProductGroup_Box {
            get {
                return ResourceManager.GetString("ComboBoxes.PalletsInvetoryAddFilterParameters.ProductGroup.Box", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_PalletsInvetoryAddFilterParameters_Supplier_Box {
            get {
                return ResourceManager.GetString("ComboBoxes.PalletsInvetoryAddFilterParameters.Supplier.Box", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_PalletTypePalletizationRulesConditions_Items_Customer {
            get {
                return ResourceManager.GetString("ComboBoxes.PalletTypePalletizationRulesConditions.Items.Customer", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_PalletTypePalletizationRulesConditions_Items_Flute {
            get {
                return ResourceManager.GetString("ComboBoxes.PalletTypePalletizationRulesConditions.Items.Flute", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_PalletTypePalletizationRulesConditions_Items_IsBoxesOrder {
            get {
                return ResourceManager.GetString("ComboBoxes.PalletTypePalletizationRulesConditions.Items.IsBoxesOrder", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_PalletTypePalletizationRulesConditions_Items_IsSheetsOrder {
            get {
                return ResourceManager.GetString("ComboBoxes.PalletTypePalletizationRulesConditions.Items.IsSheetsOrder", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_PalletTypePalletizationRulesConditions_Items_Length {
            get {
                return ResourceManager.GetString("ComboBoxes.PalletTypePalletizationRulesConditions.Items.Length", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_PalletTypePalletizationRulesConditions_Items_Width {
            get {
                return ResourceManager.GetString("ComboBoxes.PalletTypePalletizationRulesConditions.Items.Width", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_PaperPrevisionsProductsReportFilter_Product_Box {
            get {
                return ResourceManager.GetString("ComboBoxes.PaperPrevisionsProductsReportFilter.Product.Box", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_PaperPrevisionsProductsReportFilter_TypeAndHeight_Box {
            get {
                return ResourceManager.GetString("ComboBoxes.PaperPrevisionsProductsReportFilter.TypeAndHeight.Box", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_PaperTypeColors_Items_Avana {
            get {
                return ResourceManager.GetString("ComboBoxes.PaperTypeColors.Items.Avana", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_PaperTypeColors_Items_CoatedWhite {
            get {
                return ResourceManager.GetString("ComboBoxes.PaperTypeColors.Items.CoatedWhite", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_PaperTypeColors_Items_Gray {
            get {
                return ResourceManager.GetString("ComboBoxes.PaperTypeColors.Items.Gray", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_PaperTypeColors_Items_White {
            get {
                return ResourceManager.GetString("ComboBoxes.PaperTypeColors.Items.White", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_PartyTreatment_PropertyMerch_Label {
            get {
                return ResourceManager.GetString("ComboBoxes.PartyTreatment.PropertyMerch.Label", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_PaymentMethodsPrintedBankInformations_Items_CustomerInformations {
            get {
                return ResourceManager.GetString("ComboBoxes.PaymentMethodsPrintedBankInformations.Items.CustomerInformations", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_PaymentMethodsPrintedBankInformations_Items_OurInformations {
            get {
                return ResourceManager.GetString("ComboBoxes.PaymentMethodsPrintedBankInformations.Items.OurInformations", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_PaymentMethodsPrintedBankInformations_Items_SupplierInformations {
            get {
                return ResourceManager.GetString("ComboBoxes.PaymentMethodsPrintedBankInformations.Items.SupplierInformations", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_PaymentMethodsPrintedBankInformations_Items_Undefined {
            get {
                return ResourceManager.GetString("ComboBoxes.PaymentMethodsPrintedBankInformations.Items.Undefined", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_PaymentMethodsPrintedCustomerBankInformations_Title_Label {
            get {
                return ResourceManager.GetString("ComboBoxes.PaymentMethodsPrintedCustomerBankInformations.Title.Label", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_PaymentMethodsPrintedSupplierBankInformations_Title_Label {
            get {
                return ResourceManager.GetString("ComboBoxes.PaymentMethodsPrintedSupplierBankInformations.Title.Label", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_PdfTemplateTypes_CorrugatedSheetTransfer_Label {
            get {
                return ResourceManager.GetString("ComboBoxes.PdfTemplateTypes.CorrugatedSheetTransfer.Label", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_PdfTemplateTypes_ProductTransactionQualityRowPallet_Label {
            get {
                return ResourceManager.GetString("ComboBoxes.PdfTemplateTypes.ProductTransactionQualityRowPallet.Label", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_PdfTemplateTypes_QualityDocument_Label {
            get {
                return ResourceManager.GetString("ComboBoxes.PdfTemplateTypes.QualityDocument.Label", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_PdfTemplateTypes_SubContractorBom_Label {
            get {
                return ResourceManager.GetString("ComboBoxes.PdfTemplateTypes.SubContractorBom.Label", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_PermissionTypes_Items_Allow {
            get {
                return ResourceManager.GetString("ComboBoxes.PermissionTypes.Items.Allow", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_PermissionTypes_Items_Deny {
            get {
                return ResourceManager.GetString("ComboBoxes.PermissionTypes.Items.Deny", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_Priorities_Items_High {
            get {
                return ResourceManager.GetString("ComboBoxes.Priorities.Items.High", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_Priorities_Items_Low {
            get {
                return ResourceManager.GetString("ComboBoxes.Priorities.Items.Low", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_Priorities_Items_Maximum {
            get {
                return ResourceManager.GetString("ComboBoxes.Priorities.Items.Maximum", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_Priorities_Items_Medium {
            get {
                return ResourceManager.GetString("ComboBoxes.Priorities.Items.Medium", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_Priorities_Items_Minimum {
            get {
                return ResourceManager.GetString("ComboBoxes.Priorities.Items.Minimum", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_ProductGroupProductTypes_Items_Anilox {
            get {
                return ResourceManager.GetString("ComboBoxes.ProductGroupProductTypes.Items.Anilox", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_ProductGroupProductTypes_Items_Color {
            get {
                return ResourceManager.GetString("ComboBoxes.ProductGroupProductTypes.Items.Color", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_ProductGroupProductTypes_Items_ConversionMaterial {
            get {
                return ResourceManager.GetString("ComboBoxes.ProductGroupProductTypes.Items.ConversionMaterial", resourceCulture);
            }
        }
    }
}
