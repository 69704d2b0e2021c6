#pragma warning disable 1591

namespace ERP.Core.Properties {
    internal partial class Resources {
        
        internal static string ComboBoxes_ProductGroupProductTypes_Items_CorrugatedSheet {
            get {
                return ResourceManager.GetString("ComboBoxes.ProductGroupProductTypes.Items.CorrugatedSheet", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_ProductGroupProductTypes_Items_CorrugatorMaterial {
            get {
                return ResourceManager.GetString("ComboBoxes.ProductGroupProductTypes.Items.CorrugatorMaterial", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_ProductGroupProductTypes_Items_CutPaperRoll {
            get {
                return ResourceManager.GetString("ComboBoxes.ProductGroupProductTypes.Items.CutPaperRoll", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_ProductGroupProductTypes_Items_Expense {
            get {
                return ResourceManager.GetString("ComboBoxes.ProductGroupProductTypes.Items.Expense", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_ProductGroupProductTypes_Items_FinishedGood {
            get {
                return ResourceManager.GetString("ComboBoxes.ProductGroupProductTypes.Items.FinishedGood", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_ProductGroupProductTypes_Items_FoldingCarton {
            get {
                return ResourceManager.GetString("ComboBoxes.ProductGroupProductTypes.Items.FoldingCarton", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_ProductGroupProductTypes_Items_Garbage {
            get {
                return ResourceManager.GetString("ComboBoxes.ProductGroupProductTypes.Items.Garbage", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_ProductGroupProductTypes_Items_Glue {
            get {
                return ResourceManager.GetString("ComboBoxes.ProductGroupProductTypes.Items.Glue", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_ProductGroupProductTypes_Items_Handle {
            get {
                return ResourceManager.GetString("ComboBoxes.ProductGroupProductTypes.Items.Handle", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_ProductGroupProductTypes_Items_Hour {
            get {
                return ResourceManager.GetString("ComboBoxes.ProductGroupProductTypes.Items.Hour", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_ProductGroupProductTypes_Items_Paint {
            get {
                return ResourceManager.GetString("ComboBoxes.ProductGroupProductTypes.Items.Paint", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_ProductGroupProductTypes_Items_Pallet {
            get {
                return ResourceManager.GetString("ComboBoxes.ProductGroupProductTypes.Items.Pallet", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_ProductGroupProductTypes_Items_PaperRoll {
            get {
                return ResourceManager.GetString("ComboBoxes.ProductGroupProductTypes.Items.PaperRoll", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_ProductGroupProductTypes_Items_PlantMaterial {
            get {
                return ResourceManager.GetString("ComboBoxes.ProductGroupProductTypes.Items.PlantMaterial", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_ProductGroupProductTypes_Items_PrintedPaperRoll {
            get {
                return ResourceManager.GetString("ComboBoxes.ProductGroupProductTypes.Items.PrintedPaperRoll", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_ProductGroupProductTypes_Items_PrintingPlate {
            get {
                return ResourceManager.GetString("ComboBoxes.ProductGroupProductTypes.Items.PrintingPlate", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_ProductGroupProductTypes_Items_Ribbon {
            get {
                return ResourceManager.GetString("ComboBoxes.ProductGroupProductTypes.Items.Ribbon", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_ProductGroupProductTypes_Items_Roll {
            get {
                return ResourceManager.GetString("ComboBoxes.ProductGroupProductTypes.Items.Roll", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_ProductGroupProductTypes_Items_Scrap {
            get {
                return ResourceManager.GetString("ComboBoxes.ProductGroupProductTypes.Items.Scrap", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_ProductGroupProductTypes_Items_SemiFinished {
            get {
                return ResourceManager.GetString("ComboBoxes.ProductGroupProductTypes.Items.SemiFinished", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_ProductGroupProductTypes_Items_Time {
            get {
                return ResourceManager.GetString("ComboBoxes.ProductGroupProductTypes.Items.Time", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_ProductGroupProductTypes_Items_ToolTraceProduct {
            get {
                return ResourceManager.GetString("ComboBoxes.ProductGroupProductTypes.Items.ToolTraceProduct", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_ProductGroupsValueTypes_Items_DailyAverageStockValue {
            get {
                return ResourceManager.GetString("ComboBoxes.ProductGroupsValueTypes.Items.DailyAverageStockValue", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_ProductGroupsValueTypes_Items_MonthlyWeightedAverageValue {
            get {
                return ResourceManager.GetString("ComboBoxes.ProductGroupsValueTypes.Items.MonthlyWeightedAverageValue", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_ProductGroupsValueTypes_Items_OnTimeAverageStockValue_Box {
            get {
                return ResourceManager.GetString("ComboBoxes.ProductGroupsValueTypes.Items.OnTimeAverageStockValue.Box", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_ProductGroupsValueTypes_Items_YearlyWeightedAverageValue {
            get {
                return ResourceManager.GetString("ComboBoxes.ProductGroupsValueTypes.Items.YearlyWeightedAverageValue", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_ProductGroupTreatments_Items_ProductionOrder {
            get {
                return ResourceManager.GetString("ComboBoxes.ProductGroupTreatments.Items.ProductionOrder", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_ProductGroupTreatments_Items_Stock {
            get {
                return ResourceManager.GetString("ComboBoxes.ProductGroupTreatments.Items.Stock", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_ProductGroupTypes_Items_Coating {
            get {
                return ResourceManager.GetString("ComboBoxes.ProductGroupTypes.Items.Coating", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_ProductionOrderRowRoutingsModes_Items_CustomerSupplied {
            get {
                return ResourceManager.GetString("ComboBoxes.ProductionOrderRowRoutingsModes.Items.CustomerSupplied", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_ProductionOrderRowRoutingsModes_Items_NotManaged {
            get {
                return ResourceManager.GetString("ComboBoxes.ProductionOrderRowRoutingsModes.Items.NotManaged", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_ProductionOrderRowRoutingsModes_Items_Produced {
            get {
                return ResourceManager.GetString("ComboBoxes.ProductionOrderRowRoutingsModes.Items.Produced", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_ProductionOrderRowRoutingsModes_Items_PurchaseCarton {
            get {
                return ResourceManager.GetString("ComboBoxes.ProductionOrderRowRoutingsModes.Items.PurchaseCarton", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_ProductionOrderRowRoutingsModes_Items_PurchaseFinishedGood {
            get {
                return ResourceManager.GetString("ComboBoxes.ProductionOrderRowRoutingsModes.Items.PurchaseFinishedGood", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_ProductionOrderRowRoutingsModes_Items_Stock {
            get {
                return ResourceManager.GetString("ComboBoxes.ProductionOrderRowRoutingsModes.Items.Stock", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_ProductionOrderRowRoutingsModes_Items_StockFinishedGood {
            get {
                return ResourceManager.GetString("ComboBoxes.ProductionOrderRowRoutingsModes.Items.StockFinishedGood", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_ProductionOrderRowRoutingsModes_Items_SubcontractorSupplied {
            get {
                return ResourceManager.GetString("ComboBoxes.ProductionOrderRowRoutingsModes.Items.SubcontractorSupplied", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_ProductionOrderRowsStocksReportFilter_SituationAt_Box {
            get {
                return ResourceManager.GetString("ComboBoxes.ProductionOrderRowsStocksReportFilter.SituationAt.Box", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_ProductionOrderRowsStocksReportFilter_SituationFrom_Box {
            get {
                return ResourceManager.GetString("ComboBoxes.ProductionOrderRowsStocksReportFilter.SituationFrom.Box", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_ProductionOrderRowsStocksValueTypes_Items_AveragePurchasePriceOrLastPurchasePrice {
            get {
                return ResourceManager.GetString("ComboBoxes.ProductionOrderRowsStocksValueTypes.Items.AveragePurchasePriceOrLastPurchasePrice" +
                        "", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_ProductionOrderRowsStocksValueTypes_Items_SalesOrderRowPrice {
            get {
                return ResourceManager.GetString("ComboBoxes.ProductionOrderRowsStocksValueTypes.Items.SalesOrderRowPrice", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_ProductTransactionRowsProductFilter_Items_Boxes {
            get {
                return ResourceManager.GetString("ComboBoxes.ProductTransactionRowsProductFilter.Items.Boxes", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_ProductTransactionRowsProductFilter_Items_Sheets {
            get {
                return ResourceManager.GetString("ComboBoxes.ProductTransactionRowsProductFilter.Items.Sheets", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_ProductTransactionStates_Items_Accounted {
            get {
                return ResourceManager.GetString("ComboBoxes.ProductTransactionStates.Items.Accounted", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_ProductTransactionStates_Items_BeforeTrip {
            get {
                return ResourceManager.GetString("ComboBoxes.ProductTransactionStates.Items.BeforeTrip", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_ProductTransactionStates_Items_Editing {
            get {
                return ResourceManager.GetString("ComboBoxes.ProductTransactionStates.Items.Editing", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_ProductTransactionStates_Items_Printed {
            get {
                return ResourceManager.GetString("ComboBoxes.ProductTransactionStates.Items.Printed", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_ProductTransactionStates_Items_RefusedToUnload {
            get {
                return ResourceManager.GetString("ComboBoxes.ProductTransactionStates.Items.RefusedToUnload", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_ProductTransactionStates_Items_SentForAccounting {
            get {
                return ResourceManager.GetString("ComboBoxes.ProductTransactionStates.Items.SentForAccounting", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_ProductTransactionStates_Items_WaitingForAccounting {
            get {
                return ResourceManager.GetString("ComboBoxes.ProductTransactionStates.Items.WaitingForAccounting", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_ProductTransactionStates_Items_WriteBy {
            get {
                return ResourceManager.GetString("ComboBoxes.ProductTransactionStates.Items.WriteBy", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_ProjectRowActualDurationsEditingReasons_Items_Error {
            get {
                return ResourceManager.GetString("ComboBoxes.ProjectRowActualDurationsEditingReasons.Items.Error", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_ProjectRowActualDurationsEditingReasons_Items_Inattention {
            get {
                return ResourceManager.GetString("ComboBoxes.ProjectRowActualDurationsEditingReasons.Items.Inattention", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_ProjectRowActualDurationsEditingReasons_Items_Other {
            get {
                return ResourceManager.GetString("ComboBoxes.ProjectRowActualDurationsEditingReasons.Items.Other", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_PurchaseOrderRowsEditableListFilters_Items_ClosedAndOpen {
            get {
                return ResourceManager.GetString("ComboBoxes.PurchaseOrderRowsEditableListFilters.Items.ClosedAndOpen", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_PurchaseOrderRowsEditableListFilters_Items_OnlyClosed {
            get {
                return ResourceManager.GetString("ComboBoxes.PurchaseOrderRowsEditableListFilters.Items.OnlyClosed", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_PurchaseOrderRowsEditableListFilters_Items_OnlyOpen {
            get {
                return ResourceManager.GetString("ComboBoxes.PurchaseOrderRowsEditableListFilters.Items.OnlyOpen", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_QuoteStatus_Items_Close {
            get {
                return ResourceManager.GetString("ComboBoxes.QuoteStatus.Items.Close", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_QuoteStatus_Items_Open {
            get {
                return ResourceManager.GetString("ComboBoxes.QuoteStatus.Items.Open", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_RequirementManagements_Items_CreateReservation {
            get {
                return ResourceManager.GetString("ComboBoxes.RequirementManagements.Items.CreateReservation", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_RequirementManagements_Items_ManageRequirement {
            get {
                return ResourceManager.GetString("ComboBoxes.RequirementManagements.Items.ManageRequirement", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_RequirementManagements_Items_RejectRequirement {
            get {
                return ResourceManager.GetString("ComboBoxes.RequirementManagements.Items.RejectRequirement", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_RolesLoginTypes_Items_Any {
            get {
                return ResourceManager.GetString("ComboBoxes.RolesLoginTypes.Items.Any", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_RolesLoginTypes_Items_GUI {
            get {
                return ResourceManager.GetString("ComboBoxes.RolesLoginTypes.Items.GUI", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_RolesLoginTypes_Items_NoLogin {
            get {
                return ResourceManager.GetString("ComboBoxes.RolesLoginTypes.Items.NoLogin", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_SampleStatus_Items_Ready {
            get {
                return ResourceManager.GetString("ComboBoxes.SampleStatus.Items.Ready", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_SampleStatus_Items_Send {
            get {
                return ResourceManager.GetString("ComboBoxes.SampleStatus.Items.Send", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_ScoreOrientation_Items_Cutting {
            get {
                return ResourceManager.GetString("ComboBoxes.ScoreOrientation.Items.Cutting", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_ScoreOrientation_Items_Ribbon {
            get {
                return ResourceManager.GetString("ComboBoxes.ScoreOrientation.Items.Ribbon", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_ScoresManagement_Items_Ribbons {
            get {
                return ResourceManager.GetString("ComboBoxes.ScoresManagement.Items.Ribbons", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_ScoresManagement_Items_Standard {
            get {
                return ResourceManager.GetString("ComboBoxes.ScoresManagement.Items.Standard", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_SheetAvailabilityTypes_Items_CustomerSupplied {
            get {
                return ResourceManager.GetString("ComboBoxes.SheetAvailabilityTypes.Items.CustomerSupplied", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_SheetAvailabilityTypes_Items_ProducedInternally {
            get {
                return ResourceManager.GetString("ComboBoxes.SheetAvailabilityTypes.Items.ProducedInternally", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_SheetAvailabilityTypes_Items_Purchased {
            get {
                return ResourceManager.GetString("ComboBoxes.SheetAvailabilityTypes.Items.Purchased", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_SheetAvailabilityTypes_Items_SubcontractorSupplied {
            get {
                return ResourceManager.GetString("ComboBoxes.SheetAvailabilityTypes.Items.SubcontractorSupplied", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_States_Items_ClosedNOTOK {
            get {
                return ResourceManager.GetString("ComboBoxes.States.Items.ClosedNOTOK", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_States_Items_ClosedOK {
            get {
                return ResourceManager.GetString("ComboBoxes.States.Items.ClosedOK", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_States_Items_Done {
            get {
                return ResourceManager.GetString("ComboBoxes.States.Items.Done", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_States_Items_Executing {
            get {
                return ResourceManager.GetString("ComboBoxes.States.Items.Executing", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_States_Items_Planned {
            get {
                return ResourceManager.GetString("ComboBoxes.States.Items.Planned", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_StereoDefinitionComponentTypes_Items_Liquid {
            get {
                return ResourceManager.GetString("ComboBoxes.StereoDefinitionComponentTypes.Items.Liquid", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_StereoDefinitionPreAssemblyTypes_Items_Foam {
            get {
                return ResourceManager.GetString("ComboBoxes.StereoDefinitionPreAssemblyTypes.Items.Foam", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_StereoDefinitionPreAssemblyTypes_Items_Plastic {
            get {
                return ResourceManager.GetString("ComboBoxes.StereoDefinitionPreAssemblyTypes.Items.Plastic", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_SubjectTypes_Items_Carrier {
            get {
                return ResourceManager.GetString("ComboBoxes.SubjectTypes.Items.Carrier", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_SubjectTypes_Items_Deposit {
            get {
                return ResourceManager.GetString("ComboBoxes.SubjectTypes.Items.Deposit", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_SubjectTypes_Items_Destination {
            get {
                return ResourceManager.GetString("ComboBoxes.SubjectTypes.Items.Destination", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_SupplierDeliveryDateTypes_Items_Day {
            get {
                return ResourceManager.GetString("ComboBoxes.SupplierDeliveryDateTypes.Items.Day", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_SupplierDeliveryDateTypes_Items_Month {
            get {
                return ResourceManager.GetString("ComboBoxes.SupplierDeliveryDateTypes.Items.Month", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_SupplierDeliveryDateTypes_Items_Week {
            get {
                return ResourceManager.GetString("ComboBoxes.SupplierDeliveryDateTypes.Items.Week", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_SupplierOriginIVA_Items_Communitarian {
            get {
                return ResourceManager.GetString("ComboBoxes.SupplierOriginIVA.Items.Communitarian", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_SupplierOriginIVA_Items_Import {
            get {
                return ResourceManager.GetString("ComboBoxes.SupplierOriginIVA.Items.Import", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_SupplierOriginIVA_Items_National {
            get {
                return ResourceManager.GetString("ComboBoxes.SupplierOriginIVA.Items.National", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_SupplierType_Items_Expenses {
            get {
                return ResourceManager.GetString("ComboBoxes.SupplierType.Items.Expenses", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_SupplierType_Items_Investments {
            get {
                return ResourceManager.GetString("ComboBoxes.SupplierType.Items.Investments", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_SupplierType_Items_Purchases {
            get {
                return ResourceManager.GetString("ComboBoxes.SupplierType.Items.Purchases", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_SurchargeEquivalence_Items_IVASurcharge {
            get {
                return ResourceManager.GetString("ComboBoxes.SurchargeEquivalence.Items.IVASurcharge", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_SurchargeEquivalence_Items_NoSurcharge {
            get {
                return ResourceManager.GetString("ComboBoxes.SurchargeEquivalence.Items.NoSurcharge", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_ToolOrientation_Items_Reverse {
            get {
                return ResourceManager.GetString("ComboBoxes.ToolOrientation.Items.Reverse", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_ToolOrientation_Items_Straight {
            get {
                return ResourceManager.GetString("ComboBoxes.ToolOrientation.Items.Straight", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_ToolOrientation_Items_Undefined {
            get {
                return ResourceManager.GetString("ComboBoxes.ToolOrientation.Items.Undefined", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_ToolTypes_Items_Color {
            get {
                return ResourceManager.GetString("ComboBoxes.ToolTypes.Items.Color", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_ToolTypes_Items_Plate {
            get {
                return ResourceManager.GetString("ComboBoxes.ToolTypes.Items.Plate", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_TransactionTypeAccountTypes_Items_Customer {
            get {
                return ResourceManager.GetString("ComboBoxes.TransactionTypeAccountTypes.Items.Customer", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_TransactionTypeAccountTypes_Items_Deposit {
            get {
                return ResourceManager.GetString("ComboBoxes.TransactionTypeAccountTypes.Items.Deposit", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_TransactionTypeAccountTypes_Items_Machine {
            get {
                return ResourceManager.GetString("ComboBoxes.TransactionTypeAccountTypes.Items.Machine", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_TransactionTypeInvoicings_Items_Active {
            get {
                return ResourceManager.GetString("ComboBoxes.TransactionTypeInvoicings.Items.Active", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_TransactionTypeInvoicings_Items_NotMenaged {
            get {
                return ResourceManager.GetString("ComboBoxes.TransactionTypeInvoicings.Items.NotMenaged", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_TransactionTypeInvoicings_Items_Passive {
            get {
                return ResourceManager.GetString("ComboBoxes.TransactionTypeInvoicings.Items.Passive", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_TransactionTypeIsFiscal_Items_Load {
            get {
                return ResourceManager.GetString("ComboBoxes.TransactionTypeIsFiscal.Items.Load", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_TransactionTypeIsFiscal_Items_NotFiscal {
            get {
                return ResourceManager.GetString("ComboBoxes.TransactionTypeIsFiscal.Items.NotFiscal", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_TransactionTypeIsFiscal_Items_UnLoad {
            get {
                return ResourceManager.GetString("ComboBoxes.TransactionTypeIsFiscal.Items.UnLoad", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_TransactionTypeIsManagement_Items_NotMenaged {
            get {
                return ResourceManager.GetString("ComboBoxes.TransactionTypeIsManagement.Items.NotMenaged", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_TransactionTypeReferences_Items_NotReferred {
            get {
                return ResourceManager.GetString("ComboBoxes.TransactionTypeReferences.Items.NotReferred", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_TransactionTypeReferences_Items_PurchaseOrder {
            get {
                return ResourceManager.GetString("ComboBoxes.TransactionTypeReferences.Items.PurchaseOrder", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_TransactionTypeReferences_Items_SalesOrder {
            get {
                return ResourceManager.GetString("ComboBoxes.TransactionTypeReferences.Items.SalesOrder", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_TransactionTypeReferences_Items_SalesOrderAndQuote {
            get {
                return ResourceManager.GetString("ComboBoxes.TransactionTypeReferences.Items.SalesOrderAndQuote", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_TransactionTypeSubcontractorTreatments_Items_None {
            get {
                return ResourceManager.GetString("ComboBoxes.TransactionTypeSubcontractorTreatments.Items.None", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_TransactionTypeSubcontractorTreatments_Items_SubcontractorLoad {
            get {
                return ResourceManager.GetString("ComboBoxes.TransactionTypeSubcontractorTreatments.Items.SubcontractorLoad", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_TransactionTypeSubcontractorTreatments_Items_SubContractorProduction {
            get {
                return ResourceManager.GetString("ComboBoxes.TransactionTypeSubcontractorTreatments.Items.SubContractorProduction", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_TransactionTypeSubcontractorTreatments_Items_SubcontractorUnLoad {
            get {
                return ResourceManager.GetString("ComboBoxes.TransactionTypeSubcontractorTreatments.Items.SubcontractorUnLoad", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_TransactionTypeThirdPartyTreatments_Items_ThirdPartyInvoice {
            get {
                return ResourceManager.GetString("ComboBoxes.TransactionTypeThirdPartyTreatments.Items.ThirdPartyInvoice", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_TransactionTypeThirdPartyTreatments_Items_ThirdPartyLoad {
            get {
                return ResourceManager.GetString("ComboBoxes.TransactionTypeThirdPartyTreatments.Items.ThirdPartyLoad", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_TransactionTypeThirdPartyTreatments_Items_ThirdPartyUnload {
            get {
                return ResourceManager.GetString("ComboBoxes.TransactionTypeThirdPartyTreatments.Items.ThirdPartyUnload", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_TransactionTypeTreatments_Items_Inbound {
            get {
                return ResourceManager.GetString("ComboBoxes.TransactionTypeTreatments.Items.Inbound", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_TransactionTypeTreatments_Items_Outbound {
            get {
                return ResourceManager.GetString("ComboBoxes.TransactionTypeTreatments.Items.Outbound", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_TransactionTypeTreatments_Items_Transformation {
            get {
                return ResourceManager.GetString("ComboBoxes.TransactionTypeTreatments.Items.Transformation", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_TransformationTypes_Items_Load {
            get {
                return ResourceManager.GetString("ComboBoxes.TransformationTypes.Items.Load", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_TransformationTypes_Items_Materialize {
            get {
                return ResourceManager.GetString("ComboBoxes.TransformationTypes.Items.Materialize", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_TransformationTypes_Items_Unload {
            get {
                return ResourceManager.GetString("ComboBoxes.TransformationTypes.Items.Unload", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_TransportCostAdjustmentsConditions_Items_Deposits {
            get {
                return ResourceManager.GetString("ComboBoxes.TransportCostAdjustmentsConditions.Items.Deposits", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_TransportCostAdjustmentsConditions_Items_DepositsShort {
            get {
                return ResourceManager.GetString("ComboBoxes.TransportCostAdjustmentsConditions.Items.DepositsShort", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_TransportCostAdjustmentsConditions_Items_Destinations {
            get {
                return ResourceManager.GetString("ComboBoxes.TransportCostAdjustmentsConditions.Items.Destinations", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_TransportCostAdjustmentsConditions_Items_ReturnJourney {
            get {
                return ResourceManager.GetString("ComboBoxes.TransportCostAdjustmentsConditions.Items.ReturnJourney", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_TransportCostAdjustmentsConditions_Items_VehicleType {
            get {
                return ResourceManager.GetString("ComboBoxes.TransportCostAdjustmentsConditions.Items.VehicleType", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_TripStatus_Items_Closed {
            get {
                return ResourceManager.GetString("ComboBoxes.TripStatus.Items.Closed", resourceCulture);
            }
        }
        
        internal static string ComboBoxes_TripStatus_Items_Editing {
            get {
                return ResourceManager.GetString("ComboBoxes.TripStatus.Items.Editing", resourceCulture);
            }
        }
    }
}
#pragma warning restore 1591
