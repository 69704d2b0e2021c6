namespace ERP.Core.Properties {
    internal partial class Resources {
        
        internal static string ComboBoxes_ChargeTypes_Items_NewDocument {
            get {
                return ResourceManager.GetString("ComboBoxes.ChargeTypes.Items.NewDocument", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_ChargeTypes_Items_OutboundDocument {
            get {
                return ResourceManager.GetString("ComboBoxes.ChargeTypes.Items.OutboundDocument", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_CheckListTypes_Items_Control {
            get {
                return ResourceManager.GetString("ComboBoxes.CheckListTypes.Items.Control", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_CheckListTypes_Items_Intervention {
            get {
                return ResourceManager.GetString("ComboBoxes.CheckListTypes.Items.Intervention", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_ChildDepositRules_AskDuringCreation_Label {
            get {
                return ResourceManager.GetString("ComboBoxes.ChildDepositRules.AskDuringCreation.Label", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_ChildDepositRules_CopyFromOriginal_Label {
            get {
                return ResourceManager.GetString("ComboBoxes.ChildDepositRules.CopyFromOriginal.Label", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_ChildDestinationRules_AskDuringCreation_Label {
            get {
                return ResourceManager.GetString("ComboBoxes.ChildDestinationRules.AskDuringCreation.Label", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_ChildDestinationRules_CopyFromOriginal_Label {
            get {
                return ResourceManager.GetString("ComboBoxes.ChildDestinationRules.CopyFromOriginal.Label", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_ChildDocumentDateRules_AskDuringCreation_Label {
            get {
                return ResourceManager.GetString("ComboBoxes.ChildDocumentDateRules.AskDuringCreation.Label", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_ChildDocumentDateRules_CopyFromOriginal_Label {
            get {
                return ResourceManager.GetString("ComboBoxes.ChildDocumentDateRules.CopyFromOriginal.Label", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_ChildDocumentNumberRules_AskDuringCreation_Label {
            get {
                return ResourceManager.GetString("ComboBoxes.ChildDocumentNumberRules.AskDuringCreation.Label", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_ChildDocumentNumberRules_CopyFromOriginal_Label {
            get {
                return ResourceManager.GetString("ComboBoxes.ChildDocumentNumberRules.CopyFromOriginal.Label", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_ChildDocumentNumberRules_NewNumeration_Label {
            get {
                return ResourceManager.GetString("ComboBoxes.ChildDocumentNumberRules.NewNumeration.Label", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_ChildHolderRules_AskDuringCreation_Label {
            get {
                return ResourceManager.GetString("ComboBoxes.ChildHolderRules.AskDuringCreation.Label", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_ChildHolderRules_CopyFromOriginal_Label {
            get {
                return ResourceManager.GetString("ComboBoxes.ChildHolderRules.CopyFromOriginal.Label", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_ChildProductionOrderRules_CopyFromOriginal_Label {
            get {
                return ResourceManager.GetString("ComboBoxes.ChildProductionOrderRules.CopyFromOriginal.Label", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_ChildProductionOrderRules_Manual_Label {
            get {
                return ResourceManager.GetString("ComboBoxes.ChildProductionOrderRules.Manual.Label", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_ChildProductionOrderRules_None_Label {
            get {
                return ResourceManager.GetString("ComboBoxes.ChildProductionOrderRules.None.Label", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_ChildPurchaseOrderRules_Automatic_Label {
            get {
                return ResourceManager.GetString("ComboBoxes.ChildPurchaseOrderRules.Automatic.Label", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_ChildPurchaseOrderRules_CopyFromOriginal_Label {
            get {
                return ResourceManager.GetString("ComboBoxes.ChildPurchaseOrderRules.CopyFromOriginal.Label", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_ChildPurchaseOrderRules_Manual_Label {
            get {
                return ResourceManager.GetString("ComboBoxes.ChildPurchaseOrderRules.Manual.Label", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_ChildPurchaseOrderRules_None_Label {
            get {
                return ResourceManager.GetString("ComboBoxes.ChildPurchaseOrderRules.None.Label", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_ChildSalesOrderRules_Automatic_Label {
            get {
                return ResourceManager.GetString("ComboBoxes.ChildSalesOrderRules.Automatic.Label", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_ChildSalesOrderRules_CopyFromOriginal_Label {
            get {
                return ResourceManager.GetString("ComboBoxes.ChildSalesOrderRules.CopyFromOriginal.Label", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_ChildSalesOrderRules_Manual_Label {
            get {
                return ResourceManager.GetString("ComboBoxes.ChildSalesOrderRules.Manual.Label", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_ChildSalesOrderRules_None_Label {
            get {
                return ResourceManager.GetString("ComboBoxes.ChildSalesOrderRules.None.Label", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_ClosingCodeResults_Items_Negative {
            get {
                return ResourceManager.GetString("ComboBoxes.ClosingCodeResults.Items.Negative", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_ClosingCodeResults_Items_Neutral {
            get {
                return ResourceManager.GetString("ComboBoxes.ClosingCodeResults.Items.Neutral", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_ClosingCodeResults_Items_Positive {
            get {
                return ResourceManager.GetString("ComboBoxes.ClosingCodeResults.Items.Positive", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_ComboBox_Criterion_Label {
            get {
                return ResourceManager.GetString("ComboBoxes.ComboBox.Criterion.Label", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_ComboBox_PartyTreatment_Label {
            get {
                return ResourceManager.GetString("ComboBoxes.ComboBox.PartyTreatment.Label", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_ContractReferences_Items_Production {
            get {
                return ResourceManager.GetString("ComboBoxes.ContractReferences.Items.Production", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_ContractReferences_Items_Sale {
            get {
                return ResourceManager.GetString("ComboBoxes.ContractReferences.Items.Sale", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_CostTypes_Items_Included {
            get {
                return ResourceManager.GetString("ComboBoxes.CostTypes.Items.Included", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_CostTypes_Items_Separate {
            get {
                return ResourceManager.GetString("ComboBoxes.CostTypes.Items.Separate", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_CustomerBlocks_Items_Blocked {
            get {
                return ResourceManager.GetString("ComboBoxes.CustomerBlocks.Items.Blocked", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_CustomerBlocks_Items_NotBlocked {
            get {
                return ResourceManager.GetString("ComboBoxes.CustomerBlocks.Items.NotBlocked", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_CustomerBlocks_Items_OrdersBlock {
            get {
                return ResourceManager.GetString("ComboBoxes.CustomerBlocks.Items.OrdersBlock", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_CustomerBlocks_Items_ProductionOrdersBlock {
            get {
                return ResourceManager.GetString("ComboBoxes.CustomerBlocks.Items.ProductionOrdersBlock", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_CustomerBlocks_Items_ShippingsBlock {
            get {
                return ResourceManager.GetString("ComboBoxes.CustomerBlocks.Items.ShippingsBlock", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_CustomerOriginIVA_Items_Communitarian {
            get {
                return ResourceManager.GetString("ComboBoxes.CustomerOriginIVA.Items.Communitarian", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_CustomerOriginIVA_Items_Export {
            get {
                return ResourceManager.GetString("ComboBoxes.CustomerOriginIVA.Items.Export", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_CustomerOriginIVA_Items_National {
            get {
                return ResourceManager.GetString("ComboBoxes.CustomerOriginIVA.Items.National", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_Customers_Items_FifteenDay {
            get {
                return ResourceManager.GetString("ComboBoxes.Customers.Items.FifteenDay", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_Customers_Items_Free {
            get {
                return ResourceManager.GetString("ComboBoxes.Customers.Items.Free", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_Customers_Items_Monthly {
            get {
                return ResourceManager.GetString("ComboBoxes.Customers.Items.Monthly", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_Customers_Items_Weekly {
            get {
                return ResourceManager.GetString("ComboBoxes.Customers.Items.Weekly", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_CustomerTypes_Items_BlockedCustomer {
            get {
                return ResourceManager.GetString("ComboBoxes.CustomerTypes.Items.BlockedCustomer", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_CustomerTypes_Items_CustomersDestination {
            get {
                return ResourceManager.GetString("ComboBoxes.CustomerTypes.Items.CustomersDestination", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_CustomerTypes_Items_CustomerWarehouse {
            get {
                return ResourceManager.GetString("ComboBoxes.CustomerTypes.Items.CustomerWarehouse", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_CustomerTypes_Items_ExternalWarehouse {
            get {
                return ResourceManager.GetString("ComboBoxes.CustomerTypes.Items.ExternalWarehouse", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_CustomerTypes_Items_ProspectCustomer {
            get {
                return ResourceManager.GetString("ComboBoxes.CustomerTypes.Items.ProspectCustomer", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_CustomerTypes_Items_RealCustomer {
            get {
                return ResourceManager.GetString("ComboBoxes.CustomerTypes.Items.RealCustomer", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_CustomerTypes_Items_Subcontractor {
            get {
                return ResourceManager.GetString("ComboBoxes.CustomerTypes.Items.Subcontractor", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_CustomerTypes_Items_SubcontractorAssembly {
            get {
                return ResourceManager.GetString("ComboBoxes.CustomerTypes.Items.SubcontractorAssembly", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_CustomerTypes_Items_Supplier {
            get {
                return ResourceManager.GetString("ComboBoxes.CustomerTypes.Items.Supplier", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_CustomerTypes_Items_SuppliersDestination {
            get {
                return ResourceManager.GetString("ComboBoxes.CustomerTypes.Items.SuppliersDestination", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_DeclarationTypes_Items_Moca {
            get {
                return ResourceManager.GetString("ComboBoxes.DeclarationTypes.Items.Moca", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_DefaultOrderTemplates_Items_Locked {
            get {
                return ResourceManager.GetString("ComboBoxes.DefaultOrderTemplates.Items.Locked", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_DefaultOrderTemplates_Items_Production {
            get {
                return ResourceManager.GetString("ComboBoxes.DefaultOrderTemplates.Items.Production", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_DefaultOrderTemplates_Items_Sales {
            get {
                return ResourceManager.GetString("ComboBoxes.DefaultOrderTemplates.Items.Sales", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_DeletionModes_Items_Hide {
            get {
                return ResourceManager.GetString("ComboBoxes.DeletionModes.Items.Hide", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_DeletionModes_Items_Remove {
            get {
                return ResourceManager.GetString("ComboBoxes.DeletionModes.Items.Remove", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_DepositLocationTypes_Items_Clichè {
            get {
                return ResourceManager.GetString("ComboBoxes.DepositLocationTypes.Items.Clichè", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_DepositLocationTypes_Items_Cutter {
            get {
                return ResourceManager.GetString("ComboBoxes.DepositLocationTypes.Items.Cutter", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_DepositLocationTypes_Items_FinishedGood {
            get {
                return ResourceManager.GetString("ComboBoxes.DepositLocationTypes.Items.FinishedGood", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_DepositLocationTypes_Items_Ink {
            get {
                return ResourceManager.GetString("ComboBoxes.DepositLocationTypes.Items.Ink", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_DepositLocationTypes_Items_Other {
            get {
                return ResourceManager.GetString("ComboBoxes.DepositLocationTypes.Items.Other", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_DepositLocationTypes_Items_PostMachine {
            get {
                return ResourceManager.GetString("ComboBoxes.DepositLocationTypes.Items.PostMachine", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_DepositLocationTypes_Items_PreMachine {
            get {
                return ResourceManager.GetString("ComboBoxes.DepositLocationTypes.Items.PreMachine", resourceCulture);
            }
        }
        
        internal static string Comboboxes_DepositLocationTypes_Items_Quarantine {
            get {
                return ResourceManager.GetString("Comboboxes.DepositLocationTypes.Items.Quarantine", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_DepositLocationTypes_Items_RawMaterial {
            get {
                return ResourceManager.GetString("ComboBoxes.DepositLocationTypes.Items.RawMaterial", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_DepositLocationTypes_Items_SemiFinishedPart {
            get {
                return ResourceManager.GetString("ComboBoxes.DepositLocationTypes.Items.SemiFinishedPart", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_DepositLocationTypes_Items_SemiFinishedSheet {
            get {
                return ResourceManager.GetString("ComboBoxes.DepositLocationTypes.Items.SemiFinishedSheet", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_DepositLocationTypes_Items_TemporaryInventory {
            get {
                return ResourceManager.GetString("ComboBoxes.DepositLocationTypes.Items.TemporaryInventory", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_DepositTypes_Items_Extern {
            get {
                return ResourceManager.GetString("ComboBoxes.DepositTypes.Items.Extern", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_DepositTypes_Items_Internal {
            get {
                return ResourceManager.GetString("ComboBoxes.DepositTypes.Items.Internal", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_DepositTypes_Items_Quality {
            get {
                return ResourceManager.GetString("ComboBoxes.DepositTypes.Items.Quality", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_DepositTypes_Items_SubcontractorWork {
            get {
                return ResourceManager.GetString("ComboBoxes.DepositTypes.Items.SubcontractorWork", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_DepositTypes_Items_SubcontractorWorkAlternativeLabel {
            get {
                return ResourceManager.GetString("ComboBoxes.DepositTypes.Items.SubcontractorWorkAlternativeLabel", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_DispositionTypes_Items_Mosaic {
            get {
                return ResourceManager.GetString("ComboBoxes.DispositionTypes.Items.Mosaic", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_DispositionTypes_Items_Normal {
            get {
                return ResourceManager.GetString("ComboBoxes.DispositionTypes.Items.Normal", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_DispositionTypes_Items_Odd {
            get {
                return ResourceManager.GetString("ComboBoxes.DispositionTypes.Items.Odd", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_DocumentTypes_Items_ID {
            get {
                return ResourceManager.GetString("ComboBoxes.DocumentTypes.Items.ID", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_DocumentTypes_Items_License {
            get {
                return ResourceManager.GetString("ComboBoxes.DocumentTypes.Items.License", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_DocumentTypes_Items_Passport {
            get {
                return ResourceManager.GetString("ComboBoxes.DocumentTypes.Items.Passport", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_DrCorrOutputOrderStatus_Items_Invalid {
            get {
                return ResourceManager.GetString("ComboBoxes.DrCorrOutputOrderStatus.Items.Invalid", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_DrCorrOutputOrderStatus_Items_Partial {
            get {
                return ResourceManager.GetString("ComboBoxes.DrCorrOutputOrderStatus.Items.Partial", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_DrCorrOutputOrderStatus_Items_Produced {
            get {
                return ResourceManager.GetString("ComboBoxes.DrCorrOutputOrderStatus.Items.Produced", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_DrCorrOutputOrderStatus_Items_Scheduled {
            get {
                return ResourceManager.GetString("ComboBoxes.DrCorrOutputOrderStatus.Items.Scheduled", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_DrCorrOutputOrderStatus_Items_Unscheduled {
            get {
                return ResourceManager.GetString("ComboBoxes.DrCorrOutputOrderStatus.Items.Unscheduled", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_EstimateStructureDetailTypes_Items_Cost {
            get {
                return ResourceManager.GetString("ComboBoxes.EstimateStructureDetailTypes.Items.Cost", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_EstimateStructureDetailTypes_Items_FreeCost {
            get {
                return ResourceManager.GetString("ComboBoxes.EstimateStructureDetailTypes.Items.FreeCost", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_EstimateStructureDetailTypes_Items_Margin {
            get {
                return ResourceManager.GetString("ComboBoxes.EstimateStructureDetailTypes.Items.Margin", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_EstimateStructureDetailTypes_Items_Total {
            get {
                return ResourceManager.GetString("ComboBoxes.EstimateStructureDetailTypes.Items.Total", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_FefcoBoxExpressionRoles_Items_Calculated {
            get {
                return ResourceManager.GetString("ComboBoxes.FefcoBoxExpressionRoles.Items.Calculated", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_FefcoBoxExpressionRoles_Items_Required {
            get {
                return ResourceManager.GetString("ComboBoxes.FefcoBoxExpressionRoles.Items.Required", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_FefcoBoxExpressionsProperties_Items_Bct {
            get {
                return ResourceManager.GetString("ComboBoxes.FefcoBoxExpressionsProperties.Items.Bct", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_FefcoBoxExpressionsProperties_Items_BoxHeight {
            get {
                return ResourceManager.GetString("ComboBoxes.FefcoBoxExpressionsProperties.Items.BoxHeight", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_FefcoBoxExpressionsProperties_Items_BoxInternalHeight {
            get {
                return ResourceManager.GetString("ComboBoxes.FefcoBoxExpressionsProperties.Items.BoxInternalHeight", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_FefcoBoxExpressionsProperties_Items_BoxInternalLength {
            get {
                return ResourceManager.GetString("ComboBoxes.FefcoBoxExpressionsProperties.Items.BoxInternalLength", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_FefcoBoxExpressionsProperties_Items_BoxInternalWidth {
            get {
                return ResourceManager.GetString("ComboBoxes.FefcoBoxExpressionsProperties.Items.BoxInternalWidth", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_FefcoBoxExpressionsProperties_Items_BoxLength {
            get {
                return ResourceManager.GetString("ComboBoxes.FefcoBoxExpressionsProperties.Items.BoxLength", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_FefcoBoxExpressionsProperties_Items_BoxWidth {
            get {
                return ResourceManager.GetString("ComboBoxes.FefcoBoxExpressionsProperties.Items.BoxWidth", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_FefcoBoxExpressionsProperties_Items_CompressionTolerance {
            get {
                return ResourceManager.GetString("ComboBoxes.FefcoBoxExpressionsProperties.Items.CompressionTolerance", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_FefcoBoxExpressionsProperties_Items_ConaiWeight {
            get {
                return ResourceManager.GetString("ComboBoxes.FefcoBoxExpressionsProperties.Items.ConaiWeight", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_FefcoBoxExpressionsProperties_Items_Dimension1Increase {
            get {
                return ResourceManager.GetString("ComboBoxes.FefcoBoxExpressionsProperties.Items.Dimension1Increase", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_FefcoBoxExpressionsProperties_Items_Dimension2Increase {
            get {
                return ResourceManager.GetString("ComboBoxes.FefcoBoxExpressionsProperties.Items.Dimension2Increase", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_FefcoBoxExpressionsProperties_Items_Flap {
            get {
                return ResourceManager.GetString("ComboBoxes.FefcoBoxExpressionsProperties.Items.Flap", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_FefcoBoxExpressionsProperties_Items_HorizontalBomsScoreType {
            get {
                return ResourceManager.GetString("ComboBoxes.FefcoBoxExpressionsProperties.Items.HorizontalBomsScoreType", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_FefcoBoxExpressionsProperties_Items_M2Conai {
            get {
                return ResourceManager.GetString("ComboBoxes.FefcoBoxExpressionsProperties.Items.M2Conai", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_FefcoBoxExpressionsProperties_Items_M2Unit {
            get {
                return ResourceManager.GetString("ComboBoxes.FefcoBoxExpressionsProperties.Items.M2Unit", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_FefcoBoxExpressionsProperties_Items_PalletOverallHeight {
            get {
                return ResourceManager.GetString("ComboBoxes.FefcoBoxExpressionsProperties.Items.PalletOverallHeight", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_FefcoBoxExpressionsProperties_Items_PalletOverallLength {
            get {
                return ResourceManager.GetString("ComboBoxes.FefcoBoxExpressionsProperties.Items.PalletOverallLength", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_FefcoBoxExpressionsProperties_Items_PalletOverallWidth {
            get {
                return ResourceManager.GetString("ComboBoxes.FefcoBoxExpressionsProperties.Items.PalletOverallWidth", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_FefcoBoxExpressionsProperties_Items_PieceLenght {
            get {
                return ResourceManager.GetString("ComboBoxes.FefcoBoxExpressionsProperties.Items.PieceLenght", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_FefcoBoxExpressionsProperties_Items_PieceWidth {
            get {
                return ResourceManager.GetString("ComboBoxes.FefcoBoxExpressionsProperties.Items.PieceWidth", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_FefcoBoxExpressionsProperties_Items_QualityEct {
            get {
                return ResourceManager.GetString("ComboBoxes.FefcoBoxExpressionsProperties.Items.QualityEct", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_FefcoBoxExpressionsProperties_Items_QualityThickness {
            get {
                return ResourceManager.GetString("ComboBoxes.FefcoBoxExpressionsProperties.Items.QualityThickness", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_FefcoBoxExpressionsProperties_Items_SheetLength {
            get {
                return ResourceManager.GetString("ComboBoxes.FefcoBoxExpressionsProperties.Items.SheetLength", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_FefcoBoxExpressionsProperties_Items_SheetWidth {
            get {
                return ResourceManager.GetString("ComboBoxes.FefcoBoxExpressionsProperties.Items.SheetWidth", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_FefcoBoxExpressionsProperties_Items_Thickness {
            get {
                return ResourceManager.GetString("ComboBoxes.FefcoBoxExpressionsProperties.Items.Thickness", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_FefcoBoxExpressionsProperties_Items_ToolLength {
            get {
                return ResourceManager.GetString("ComboBoxes.FefcoBoxExpressionsProperties.Items.ToolLength", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_FefcoBoxExpressionsProperties_Items_ToolWidth {
            get {
                return ResourceManager.GetString("ComboBoxes.FefcoBoxExpressionsProperties.Items.ToolWidth", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_FefcoBoxExpressionsProperties_Items_TotalWeight {
            get {
                return ResourceManager.GetString("ComboBoxes.FefcoBoxExpressionsProperties.Items.TotalWeight", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_FefcoBoxExpressionsProperties_Items_UnitWeight {
            get {
                return ResourceManager.GetString("ComboBoxes.FefcoBoxExpressionsProperties.Items.UnitWeight", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_FefcoBoxExpressionsProperties_Items_VerticalBomsScoreType {
            get {
                return ResourceManager.GetString("ComboBoxes.FefcoBoxExpressionsProperties.Items.VerticalBomsScoreType", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_FefcoBoxExpressionsProperties_Items_VolumetricDimension1 {
            get {
                return ResourceManager.GetString("ComboBoxes.FefcoBoxExpressionsProperties.Items.VolumetricDimension1", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_FefcoBoxExpressionsProperties_Items_VolumetricDimension2 {
            get {
                return ResourceManager.GetString("ComboBoxes.FefcoBoxExpressionsProperties.Items.VolumetricDimension2", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_FefcoBoxExpressionsProperties_Items_VolumetricDimension3 {
            get {
                return ResourceManager.GetString("ComboBoxes.FefcoBoxExpressionsProperties.Items.VolumetricDimension3", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_FlutePalletizationRulesConditions_Items_Customer {
            get {
                return ResourceManager.GetString("ComboBoxes.FlutePalletizationRulesConditions.Items.Customer", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_FlutePalletizationRulesConditions_Items_IsBoxesOrder {
            get {
                return ResourceManager.GetString("ComboBoxes.FlutePalletizationRulesConditions.Items.IsBoxesOrder", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_FlutePalletizationRulesConditions_Items_IsSheetsOrder {
            get {
                return ResourceManager.GetString("ComboBoxes.FlutePalletizationRulesConditions.Items.IsSheetsOrder", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_FlutePalletizationRulesConditions_Items_Length {
            get {
                return ResourceManager.GetString("ComboBoxes.FlutePalletizationRulesConditions.Items.Length", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_FlutePalletizationRulesConditions_Items_Width {
            get {
                return ResourceManager.GetString("ComboBoxes.FlutePalletizationRulesConditions.Items.Width", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_GroupInvoices_Items_GroupByCustomer {
            get {
                return ResourceManager.GetString("ComboBoxes.GroupInvoices.Items.GroupByCustomer", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_GroupInvoices_Items_GroupBySalesAgentAndCustomer {
            get {
                return ResourceManager.GetString("ComboBoxes.GroupInvoices.Items.GroupBySalesAgentAndCustomer", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_GroupInvoices_Items_GroupByShippingAddress {
            get {
                return ResourceManager.GetString("ComboBoxes.GroupInvoices.Items.GroupByShippingAddress", resourceCulture);
            }
        }
    }
}
