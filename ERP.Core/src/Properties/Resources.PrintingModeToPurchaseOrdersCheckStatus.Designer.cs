namespace ERP.Core.Properties {
    
    
    internal partial class Resources {
        
        internal static string PrintingMode_Offset {
            get {
                return ResourceManager.GetString("PrintingMode.Offset", resourceCulture);
            }
        }
        
        internal static string PrintingMode_Silkscreen {
            get {
                return ResourceManager.GetString("PrintingMode.Silkscreen", resourceCulture);
            }
        }
        
        internal static string Problems_ProblemAdd_Title_Label {
            get {
                return ResourceManager.GetString("Problems.ProblemAdd.Title.Label", resourceCulture);
            }
        }
        
        internal static string Problems_ProblemEdit_Title_Label {
            get {
                return ResourceManager.GetString("Problems.ProblemEdit.Title.Label", resourceCulture);
            }
        }
        
        internal static string Problems_ProblemView_Title_Label {
            get {
                return ResourceManager.GetString("Problems.ProblemView.Title.Label", resourceCulture);
            }
        }
        
        internal static string Product_Order_ChooseProduct_Label {
            get {
                return ResourceManager.GetString("Product.Order.ChooseProduct.Label", resourceCulture);
            }
        }
        
        internal static string ProductCategories_ProductCategoryAdd_Title_Text {
            get {
                return ResourceManager.GetString("ProductCategories.ProductCategoryAdd.Title.Text", resourceCulture);
            }
        }
        
        internal static string ProductCategories_ProductCategoryEdit_Title_Text {
            get {
                return ResourceManager.GetString("ProductCategories.ProductCategoryEdit.Title.Text", resourceCulture);
            }
        }
        
        internal static string ProductCategories_ProductCategoryView_Title_Text {
            get {
                return ResourceManager.GetString("ProductCategories.ProductCategoryView.Title.Text", resourceCulture);
            }
        }
        
        internal static string ProductCategoryBudget_ProductCategoryBudgetAdd_Title_Label {
            get {
                return ResourceManager.GetString("ProductCategoryBudget.ProductCategoryBudgetAdd.Title.Label", resourceCulture);
            }
        }
        
        internal static string ProductCategoryBudget_ProductCategoryBudgetEdit_Title_Label {
            get {
                return ResourceManager.GetString("ProductCategoryBudget.ProductCategoryBudgetEdit.Title.Label", resourceCulture);
            }
        }
        
        internal static string ProductCustomerReferences_ProductCustomerReferenceAdd_Title_Label {
            get {
                return ResourceManager.GetString("ProductCustomerReferences.ProductCustomerReferenceAdd.Title.Label", resourceCulture);
            }
        }
        
        internal static string ProductCustomerReferences_ProductCustomerReferenceEdit_Title_Label {
            get {
                return ResourceManager.GetString("ProductCustomerReferences.ProductCustomerReferenceEdit.Title.Label", resourceCulture);
            }
        }
        
        internal static string ProductDepositAlarmStocks_ProductDepositAlarmStockAdd_Title_Label {
            get {
                return ResourceManager.GetString("ProductDepositAlarmStocks.ProductDepositAlarmStockAdd.Title.Label", resourceCulture);
            }
        }
        
        internal static string ProductDepositAlarmStocks_ProductDepositAlarmStockEdit_Title_Label {
            get {
                return ResourceManager.GetString("ProductDepositAlarmStocks.ProductDepositAlarmStockEdit.Title.Label", resourceCulture);
            }
        }
        
        internal static string ProductGroupBudget_ProductGroupBudgetAdd_Title_Label {
            get {
                return ResourceManager.GetString("ProductGroupBudget.ProductGroupBudgetAdd.Title.Label", resourceCulture);
            }
        }
        
        internal static string ProductGroupBudget_ProductGroupBudgetEdit_Title_Label {
            get {
                return ResourceManager.GetString("ProductGroupBudget.ProductGroupBudgetEdit.Title.Label", resourceCulture);
            }
        }
        
        internal static string ProductGroups_ProductGroupAdd_Title_Label {
            get {
                return ResourceManager.GetString("ProductGroups.ProductGroupAdd.Title.Label", resourceCulture);
            }
        }
        
        internal static string ProductGroups_ProductGroupEdit_Title_Label {
            get {
                return ResourceManager.GetString("ProductGroups.ProductGroupEdit.Title.Label", resourceCulture);
            }
        }
        
        internal static string ProductGroups_ProductGroupView_Title_Label {
            get {
                return ResourceManager.GetString("ProductGroups.ProductGroupView.Title.Label", resourceCulture);
            }
        }
        
        internal static string ProductionDateEditor_Alternative_Label {
            get {
                return ResourceManager.GetString("ProductionDateEditor.Alternative.Label", resourceCulture);
            }
        }
        
        internal static string ProductionOrderRowFinals_TheoricalGrammages_Label {
            get {
                return ResourceManager.GetString("ProductionOrderRowFinals.TheoricalGrammages.Label", resourceCulture);
            }
        }
        
        internal static string ProductionOrderRowFinals_TheoricalPaperTypes_Label {
            get {
                return ResourceManager.GetString("ProductionOrderRowFinals.TheoricalPaperTypes.Label", resourceCulture);
            }
        }
        
        internal static string ProductionOrderRowRoutings_ProductionOrderRowRoutingEdit_Title_Label {
            get {
                return ResourceManager.GetString("ProductionOrderRowRoutings.ProductionOrderRowRoutingEdit.Title.Label", resourceCulture);
            }
        }
        
        internal static string ProductionOrderRowRoutingStatus_IsPlanned_Label {
            get {
                return ResourceManager.GetString("ProductionOrderRowRoutingStatus.IsPlanned.Label", resourceCulture);
            }
        }
        
        internal static string ProductionOrderRowRoutingStatus_ProductionOrderRowRoutingStatusView_Title_Label {
            get {
                return ResourceManager.GetString("ProductionOrderRowRoutingStatus.ProductionOrderRowRoutingStatusView.Title.Label", resourceCulture);
            }
        }
        
        internal static string ProductionOrderRowRoutingStatus_ScheduleStatusAccepted_Label {
            get {
                return ResourceManager.GetString("ProductionOrderRowRoutingStatus.ScheduleStatusAccepted.Label", resourceCulture);
            }
        }
        
        internal static string ProductionOrderRowRoutingStatus_ScheduleStatusNotZero_Label {
            get {
                return ResourceManager.GetString("ProductionOrderRowRoutingStatus.ScheduleStatusNotZero.Label", resourceCulture);
            }
        }
        
        internal static string ProductionOrderRowRoutingStatus_ScheduleStatusZero_Label {
            get {
                return ResourceManager.GetString("ProductionOrderRowRoutingStatus.ScheduleStatusZero.Label", resourceCulture);
            }
        }
        
        internal static string ProductionOrderRows_MachineLoadWindow_Label {
            get {
                return ResourceManager.GetString("ProductionOrderRows.MachineLoadWindow.Label", resourceCulture);
            }
        }
        
        internal static string ProductionOrderRowsStockCleanerMaterialTypeEnum_CorrugatedSheet {
            get {
                return ResourceManager.GetString("ProductionOrderRowsStockCleanerMaterialTypeEnum.CorrugatedSheet", resourceCulture);
            }
        }
        
        internal static string ProductionOrderRowsStockCleanerMaterialTypeEnum_CorrugatedSheetAndSemiFinished {
            get {
                return ResourceManager.GetString("ProductionOrderRowsStockCleanerMaterialTypeEnum.CorrugatedSheetAndSemiFinished", resourceCulture);
            }
        }
        
        internal static string ProductionOrderRowsStockCleanerMaterialTypeEnum_SemiFinished {
            get {
                return ResourceManager.GetString("ProductionOrderRowsStockCleanerMaterialTypeEnum.SemiFinished", resourceCulture);
            }
        }
        
        internal static string ProductLines_ProductLineAdd_Title_Label {
            get {
                return ResourceManager.GetString("ProductLines.ProductLineAdd.Title.Label", resourceCulture);
            }
        }
        
        internal static string ProductLines_ProductLineEdit_Title_Label {
            get {
                return ResourceManager.GetString("ProductLines.ProductLineEdit.Title.Label", resourceCulture);
            }
        }
        
        internal static string Products_InboundProductTransactionRowsRecap_Title_Label {
            get {
                return ResourceManager.GetString("Products.InboundProductTransactionRowsRecap.Title.Label", resourceCulture);
            }
        }
        
        internal static string Products_Product_ExternalDepositsStockUDC_Label {
            get {
                return ResourceManager.GetString("Products.Product.ExternalDepositsStockUDC.Label", resourceCulture);
            }
        }
        
        internal static string Products_Product_InternalDepositsStockUDC_Label {
            get {
                return ResourceManager.GetString("Products.Product.InternalDepositsStockUDC.Label", resourceCulture);
            }
        }
        
        internal static string Products_Product_PurchaseOrderIn_Label {
            get {
                return ResourceManager.GetString("Products.Product.PurchaseOrderIn.Label", resourceCulture);
            }
        }
        
        internal static string Products_ProductAdd_Title_Label {
            get {
                return ResourceManager.GetString("Products.ProductAdd.Title.Label", resourceCulture);
            }
        }
        
        internal static string Products_ProductBomsRecap_Title_Label {
            get {
                return ResourceManager.GetString("Products.ProductBomsRecap.Title.Label", resourceCulture);
            }
        }
        
        internal static string Products_ProductEdit_Title_Label {
            get {
                return ResourceManager.GetString("Products.ProductEdit.Title.Label", resourceCulture);
            }
        }
        
        internal static string Products_ProductView_Title_Text {
            get {
                return ResourceManager.GetString("Products.ProductView.Title.Text", resourceCulture);
            }
        }
        
        internal static string Products_WarningValidators_CanEditDimensions_Label {
            get {
                return ResourceManager.GetString("Products.WarningValidators.CanEditDimensions.Label", resourceCulture);
            }
        }
        
        internal static string Products_WarningValidators_LinkedRowsFound_Label {
            get {
                return ResourceManager.GetString("Products.WarningValidators.LinkedRowsFound.Label", resourceCulture);
            }
        }
        
        internal static string ProductsAdvancedFilter_Product_FinderByDimensions_Label {
            get {
                return ResourceManager.GetString("ProductsAdvancedFilter.Product.FinderByDimensions.Label", resourceCulture);
            }
        }
        
        internal static string ProductSheetDetails_ProductSheetDetailsAdd_Title_Label {
            get {
                return ResourceManager.GetString("ProductSheetDetails.ProductSheetDetailsAdd.Title.Label", resourceCulture);
            }
        }
        
        internal static string ProductStatus_ProductStatusAdd_Title_Label {
            get {
                return ResourceManager.GetString("ProductStatus.ProductStatusAdd.Title.Label", resourceCulture);
            }
        }
        
        internal static string ProductStatus_ProductStatusEdit_Title_Label {
            get {
                return ResourceManager.GetString("ProductStatus.ProductStatusEdit.Title.Label", resourceCulture);
            }
        }
        
        internal static string ProductStocks_ProductStockView_Title_Label {
            get {
                return ResourceManager.GetString("ProductStocks.ProductStockView.Title.Label", resourceCulture);
            }
        }
        
        internal static string ProductSupplierReferences_ProductSupplierReferenceAdd_Title_Label {
            get {
                return ResourceManager.GetString("ProductSupplierReferences.ProductSupplierReferenceAdd.Title.Label", resourceCulture);
            }
        }
        
        internal static string ProductSupplierReferences_ProductSupplierReferenceEdit_Title_Label {
            get {
                return ResourceManager.GetString("ProductSupplierReferences.ProductSupplierReferenceEdit.Title.Label", resourceCulture);
            }
        }
        
        internal static string ProductTransactionReasons_ProductTransactionReasonAdd_Title_Label {
            get {
                return ResourceManager.GetString("ProductTransactionReasons.ProductTransactionReasonAdd.Title.Label", resourceCulture);
            }
        }
        
        internal static string ProductTransactionReasons_ProductTransactionReasonEdit_Title_Label {
            get {
                return ResourceManager.GetString("ProductTransactionReasons.ProductTransactionReasonEdit.Title.Label", resourceCulture);
            }
        }
        
        internal static string ProductTransactionRowPallet_ProductTransactionRowPalletAdd_Title_label {
            get {
                return ResourceManager.GetString("ProductTransactionRowPallet.ProductTransactionRowPalletAdd.Title.label", resourceCulture);
            }
        }
        
        internal static string ProductTransactionRowPallets_Tooltip_PalletReturned_Label {
            get {
                return ResourceManager.GetString("ProductTransactionRowPallets.Tooltip.PalletReturned.Label", resourceCulture);
            }
        }
        
        internal static string ProductTransactionRowPallets_Tooltip_PalletSplitted_Text {
            get {
                return ResourceManager.GetString("ProductTransactionRowPallets.Tooltip.PalletSplitted.Text", resourceCulture);
            }
        }
        
        internal static string ProductTransactionRowPallets_Tooltip_PalletTransferred_Text {
            get {
                return ResourceManager.GetString("ProductTransactionRowPallets.Tooltip.PalletTransferred.Text", resourceCulture);
            }
        }
        
        internal static string ProductTransactionRowPallets_Tooltip_PalletUnloaded_Text {
            get {
                return ResourceManager.GetString("ProductTransactionRowPallets.Tooltip.PalletUnloaded.Text", resourceCulture);
            }
        }
        
        internal static string ProductTransactionRowPallets_Tooltip_SplittedPallet_Text {
            get {
                return ResourceManager.GetString("ProductTransactionRowPallets.Tooltip.SplittedPallet.Text", resourceCulture);
            }
        }
        
        internal static string ProductTransactionRows_OutboundProductTransactionRowAdd_Title_Label {
            get {
                return ResourceManager.GetString("ProductTransactionRows.OutboundProductTransactionRowAdd.Title.Label", resourceCulture);
            }
        }
        
        internal static string ProductTransactionRows_OutboundProductTransactionRowEdit_Title_Label {
            get {
                return ResourceManager.GetString("ProductTransactionRows.OutboundProductTransactionRowEdit.Title.Label", resourceCulture);
            }
        }
        
        internal static string ProductTransactionRows_ProductTransactionRowAdd_Title_Label {
            get {
                return ResourceManager.GetString("ProductTransactionRows.ProductTransactionRowAdd.Title.Label", resourceCulture);
            }
        }
        
        internal static string ProductTransactionRows_ProductTransactionRowEdit_Title_Label {
            get {
                return ResourceManager.GetString("ProductTransactionRows.ProductTransactionRowEdit.Title.Label", resourceCulture);
            }
        }
        
        internal static string ProductTransactionRows_ProductTransactionRowView_Title_Label {
            get {
                return ResourceManager.GetString("ProductTransactionRows.ProductTransactionRowView.Title.Label", resourceCulture);
            }
        }
        
        internal static string ProductTransactionRowsReport_GroupBy_Label {
            get {
                return ResourceManager.GetString("ProductTransactionRowsReport.GroupBy.Label", resourceCulture);
            }
        }
        
        internal static string ProductTransactionRowsReport_MultipleProductCategories_ProductCategory_Label {
            get {
                return ResourceManager.GetString("ProductTransactionRowsReport.MultipleProductCategories.ProductCategory.Label", resourceCulture);
            }
        }
        
        internal static string ProductTransactions_Add_Title_Label {
            get {
                return ResourceManager.GetString("ProductTransactions.Add.Title.Label", resourceCulture);
            }
        }
        
        internal static string ProductTransactions_Edit_Title_Label {
            get {
                return ResourceManager.GetString("ProductTransactions.Edit.Title.Label", resourceCulture);
            }
        }
        
        internal static string ProductTransactions_OutboundProductTransactionAdd_Title_Label {
            get {
                return ResourceManager.GetString("ProductTransactions.OutboundProductTransactionAdd.Title.Label", resourceCulture);
            }
        }
        
        internal static string ProductTransactions_OutboundProductTransactionEdit_Title_Label {
            get {
                return ResourceManager.GetString("ProductTransactions.OutboundProductTransactionEdit.Title.Label", resourceCulture);
            }
        }
        
        internal static string ProductTransactions_ProductTransactionAdd_Title_Label {
            get {
                return ResourceManager.GetString("ProductTransactions.ProductTransactionAdd.Title.Label", resourceCulture);
            }
        }
        
        internal static string ProductTransactions_ProductTransactionEdit_Title_Label {
            get {
                return ResourceManager.GetString("ProductTransactions.ProductTransactionEdit.Title.Label", resourceCulture);
            }
        }
        
        internal static string ProductTransactions_View_Title_Label {
            get {
                return ResourceManager.GetString("ProductTransactions.View.Title.Label", resourceCulture);
            }
        }
        
        internal static string ProductTransactionStatusManagement_ExpirationDateFrom_Label {
            get {
                return ResourceManager.GetString("ProductTransactionStatusManagement.ExpirationDateFrom.Label", resourceCulture);
            }
        }
        
        internal static string ProductTransactionStatusManagement_ExpirationDateTo_Label {
            get {
                return ResourceManager.GetString("ProductTransactionStatusManagement.ExpirationDateTo.Label", resourceCulture);
            }
        }
        
        internal static string ProductValues_Messages_InsertEndOfMonth_Label {
            get {
                return ResourceManager.GetString("ProductValues.Messages.InsertEndOfMonth.Label", resourceCulture);
            }
        }
        
        internal static string ProjectResults_ProjectResultAdd_Title_Label {
            get {
                return ResourceManager.GetString("ProjectResults.ProjectResultAdd.Title.Label", resourceCulture);
            }
        }
        
        internal static string ProjectResults_ProjectResultEdit_Title_Label {
            get {
                return ResourceManager.GetString("ProjectResults.ProjectResultEdit.Title.Label", resourceCulture);
            }
        }
        
        internal static string ProjectRowActualDurations_ProjectRowActualDurationAdd_Title_Label {
            get {
                return ResourceManager.GetString("ProjectRowActualDurations.ProjectRowActualDurationAdd.Title.Label", resourceCulture);
            }
        }
        
        internal static string ProjectRowActualDurations_ProjectRowActualDurationEdit_Title_Label {
            get {
                return ResourceManager.GetString("ProjectRowActualDurations.ProjectRowActualDurationEdit.Title.Label", resourceCulture);
            }
        }
        
        internal static string ProjectRowActualDurations_ProjectRowActualDurationView_Title_Label {
            get {
                return ResourceManager.GetString("ProjectRowActualDurations.ProjectRowActualDurationView.Title.Label", resourceCulture);
            }
        }
        
        internal static string ProjectRows_ProjectRowAdd_Title_Label {
            get {
                return ResourceManager.GetString("ProjectRows.ProjectRowAdd.Title.Label", resourceCulture);
            }
        }
        
        internal static string ProjectRows_ProjectRowEdit_Title_Label {
            get {
                return ResourceManager.GetString("ProjectRows.ProjectRowEdit.Title.Label", resourceCulture);
            }
        }
        
        internal static string Projects_ProjectAdd_Title_Label {
            get {
                return ResourceManager.GetString("Projects.ProjectAdd.Title.Label", resourceCulture);
            }
        }
        
        internal static string Projects_ProjectEdit_Title_Label {
            get {
                return ResourceManager.GetString("Projects.ProjectEdit.Title.Label", resourceCulture);
            }
        }
        
        internal static string ProjectStatus_ProjectStatusAdd_Title_Label {
            get {
                return ResourceManager.GetString("ProjectStatus.ProjectStatusAdd.Title.Label", resourceCulture);
            }
        }
        
        internal static string ProjectStatus_ProjectStatusEdit_Title_Label {
            get {
                return ResourceManager.GetString("ProjectStatus.ProjectStatusEdit.Title.Label", resourceCulture);
            }
        }
        
        internal static string Prototype_Notifications_SendBomCreated_Body {
            get {
                return ResourceManager.GetString("Prototype.Notifications.SendBomCreated.Body", resourceCulture);
            }
        }
        
        internal static string Prototype_Notifications_SendBomCreated_Subject {
            get {
                return ResourceManager.GetString("Prototype.Notifications.SendBomCreated.Subject", resourceCulture);
            }
        }
        
        internal static string Prototype_Notifications_SendIsApproved_Body {
            get {
                return ResourceManager.GetString("Prototype.Notifications.SendIsApproved.Body", resourceCulture);
            }
        }
        
        internal static string Prototype_Notifications_SendIsApproved_Subject {
            get {
                return ResourceManager.GetString("Prototype.Notifications.SendIsApproved.Subject", resourceCulture);
            }
        }
        
        internal static string Prototype_Notifications_SendIsConcluded_Body {
            get {
                return ResourceManager.GetString("Prototype.Notifications.SendIsConcluded.Body", resourceCulture);
            }
        }
        
        internal static string Prototype_Notifications_SendIsConcluded_Subject {
            get {
                return ResourceManager.GetString("Prototype.Notifications.SendIsConcluded.Subject", resourceCulture);
            }
        }
        
        internal static string Prototype_Notifications_SendIsPending_Body {
            get {
                return ResourceManager.GetString("Prototype.Notifications.SendIsPending.Body", resourceCulture);
            }
        }
        
        internal static string Prototype_Notifications_SendIsPending_Subject {
            get {
                return ResourceManager.GetString("Prototype.Notifications.SendIsPending.Subject", resourceCulture);
            }
        }
        
        internal static string Prototype_Notifications_SendIsRejected_Body {
            get {
                return ResourceManager.GetString("Prototype.Notifications.SendIsRejected.Body", resourceCulture);
            }
        }
        
        internal static string Prototype_Notifications_SendIsRejected_Subject {
            get {
                return ResourceManager.GetString("Prototype.Notifications.SendIsRejected.Subject", resourceCulture);
            }
        }
        
        internal static string Prototype_Notifications_SendNew_Body {
            get {
                return ResourceManager.GetString("Prototype.Notifications.SendNew.Body", resourceCulture);
            }
        }
        
        internal static string Prototype_Notifications_SendNew_Subject {
            get {
                return ResourceManager.GetString("Prototype.Notifications.SendNew.Subject", resourceCulture);
            }
        }
        
        internal static string PrototypeHistory_ShouldSetIsConcluded_Text {
            get {
                return ResourceManager.GetString("PrototypeHistory.ShouldSetIsConcluded.Text", resourceCulture);
            }
        }
        
        internal static string Prototypes_Commands_RevertValidation_Label {
            get {
                return ResourceManager.GetString("Prototypes.Commands.RevertValidation.Label", resourceCulture);
            }
        }
        
        internal static string Prototypes_RevertedValidation_Label {
            get {
                return ResourceManager.GetString("Prototypes.RevertedValidation.Label", resourceCulture);
            }
        }
        
        internal static string Prototypes_ValidationProcess_AlreadyValidated {
            get {
                return ResourceManager.GetString("Prototypes.ValidationProcess.AlreadyValidated", resourceCulture);
            }
        }
        
        internal static string Prototypes_ValidationProcess_Forbidden {
            get {
                return ResourceManager.GetString("Prototypes.ValidationProcess.Forbidden", resourceCulture);
            }
        }
        
        internal static string Prototypes_ValidationProcess_RespectSequence {
            get {
                return ResourceManager.GetString("Prototypes.ValidationProcess.RespectSequence", resourceCulture);
            }
        }
        
        internal static string PrototypeSampleStatus_Ready {
            get {
                return ResourceManager.GetString("PrototypeSampleStatus.Ready", resourceCulture);
            }
        }
        
        internal static string PrototypeSampleStatus_Sent {
            get {
                return ResourceManager.GetString("PrototypeSampleStatus.Sent", resourceCulture);
            }
        }
        
        internal static string PrototypeValidations_PrototypeValidation_Level_Label {
            get {
                return ResourceManager.GetString("PrototypeValidations.PrototypeValidation.Level.Label", resourceCulture);
            }
        }
        
        internal static string PrototypeValidations_PrototypeValidation_Rules_Label {
            get {
                return ResourceManager.GetString("PrototypeValidations.PrototypeValidation.Rules.Label", resourceCulture);
            }
        }
        
        internal static string PrototypeValidations_PrototypeValidationAdd_Title_Label {
            get {
                return ResourceManager.GetString("PrototypeValidations.PrototypeValidationAdd.Title.Label", resourceCulture);
            }
        }
        
        internal static string PrototypeValidations_PrototypeValidationEdit_Title_Label {
            get {
                return ResourceManager.GetString("PrototypeValidations.PrototypeValidationEdit.Title.Label", resourceCulture);
            }
        }
        
        internal static string Provinces_ProvinceAdd_Title_Label {
            get {
                return ResourceManager.GetString("Provinces.ProvinceAdd.Title.Label", resourceCulture);
            }
        }
        
        internal static string Provinces_ProvinceEdit_Title_Label {
            get {
                return ResourceManager.GetString("Provinces.ProvinceEdit.Title.Label", resourceCulture);
            }
        }
        
        internal static string PurchaseLimitType_Daily {
            get {
                return ResourceManager.GetString("PurchaseLimitType.Daily", resourceCulture);
            }
        }

        internal static string PurchaseLimitType_Monthly {
            get {
                return ResourceManager.GetString("PurchaseLimitType.Monthly", resourceCulture);
            }
        }

        internal static string PurchaseLimitType_Yearly {
            get {
                return ResourceManager.GetString("PurchaseLimitType.Yearly", resourceCulture);
            }
        }

        internal static string PurchaseCatalogs_Properties_M2Increment_Label {
            get {
                return ResourceManager.GetString("PurchaseCatalogs.Properties.M2Increment.Label", resourceCulture);
            }
        }
        
        internal static string PurchaseCatalogs_Properties_PercentageIncrement_Label {
            get {
                return ResourceManager.GetString("PurchaseCatalogs.Properties.PercentageIncrement.Label", resourceCulture);
            }
        }
        
        internal static string PurchaseCatalogs_Properties_PriceIncrement_Label {
            get {
                return ResourceManager.GetString("PurchaseCatalogs.Properties.PriceIncrement.Label", resourceCulture);
            }
        }
        
        internal static string PurchaseCatalogs_PurchaseCatalogAdd_Title_Label {
            get {
                return ResourceManager.GetString("PurchaseCatalogs.PurchaseCatalogAdd.Title.Label", resourceCulture);
            }
        }
        
        internal static string PurchaseCatalogs_PurchaseCatalogEdit_Title_Label {
            get {
                return ResourceManager.GetString("PurchaseCatalogs.PurchaseCatalogEdit.Title.Label", resourceCulture);
            }
        }
        
        internal static string PurchaseCatalogs_PurchaseCatalogUpdate_Title_Label {
            get {
                return ResourceManager.GetString("PurchaseCatalogs.PurchaseCatalogUpdate.Title.Label", resourceCulture);
            }
        }
        
        internal static string PurchaseCatalogs_PurchaseCatalogUpdatedSuccessfully_Title_Label {
            get {
                return ResourceManager.GetString("PurchaseCatalogs.PurchaseCatalogUpdatedSuccessfully.Title.Label", resourceCulture);
            }
        }
        
        internal static string PurchaseLimit_PurchaseLimitAdd_Title_Label {
            get {
                return ResourceManager.GetString("PurchaseLimit.PurchaseLimitAdd.Title.Label", resourceCulture);
            }
        }
        
        internal static string PurchaseLimit_PurchaseLimitEdit_Title_Label {
            get {
                return ResourceManager.GetString("PurchaseLimit.PurchaseLimitEdit.Title.Label", resourceCulture);
            }
        }
        
        internal static string PurchaseOrder_ShouldMergeAndRecalculatePrice_Text {
            get {
                return ResourceManager.GetString("PurchaseOrder.ShouldMergeAndRecalculatePrice.Text", resourceCulture);
            }
        }
        
        internal static string PurchaseOrder_ShouldRecalculatePrice_Text {
            get {
                return ResourceManager.GetString("PurchaseOrder.ShouldRecalculatePrice.Text", resourceCulture);
            }
        }
        
        internal static string PurchaseOrderReasons_PurchaseOrderReasonAdd_Title_Label {
            get {
                return ResourceManager.GetString("PurchaseOrderReasons.PurchaseOrderReasonAdd.Title.Label", resourceCulture);
            }
        }
        
        internal static string PurchaseOrderReasons_PurchaseOrderReasonEdit_Title_Label {
            get {
                return ResourceManager.GetString("PurchaseOrderReasons.PurchaseOrderReasonEdit.Title.Label", resourceCulture);
            }
        }
        
        internal static string PurchaseOrderRows_PurchaseOrderRowView_Title_Label {
            get {
                return ResourceManager.GetString("PurchaseOrderRows.PurchaseOrderRowView.Title.Label", resourceCulture);
            }
        }
        
        internal static string PurchaseOrderRowsReport_InboundM2_Text {
            get {
                return ResourceManager.GetString("PurchaseOrderRowsReport.InboundM2.Text", resourceCulture);
            }
        }
        
        internal static string PurchaseOrderRowsReport_Properties_DeliveredTotal_Label {
            get {
                return ResourceManager.GetString("PurchaseOrderRowsReport.Properties.DeliveredTotal.Label", resourceCulture);
            }
        }
        
        internal static string PurchaseOrderRowsReport_Properties_OrderedTotal_Label {
            get {
                return ResourceManager.GetString("PurchaseOrderRowsReport.Properties.OrderedTotal.Label", resourceCulture);
            }
        }
        
        internal static string PurchaseOrderRowsReport_Properties_Totals_Label {
            get {
                return ResourceManager.GetString("PurchaseOrderRowsReport.Properties.Totals.Label", resourceCulture);
            }
        }
        
        internal static string PurchaseOrders_CheckPurchaseOrdersStatus_Title_Label {
            get {
                return ResourceManager.GetString("PurchaseOrders.CheckPurchaseOrdersStatus.Title.Label", resourceCulture);
            }
        }
        
        internal static string PurchaseOrders_ClosePurchaseOrders_Text {
            get {
                return ResourceManager.GetString("PurchaseOrders.ClosePurchaseOrders.Text", resourceCulture);
            }
        }
        
        internal static string PurchaseOrders_PrePallet_MissingPalletization_Label {
            get {
                return ResourceManager.GetString("PurchaseOrders.PrePallet.MissingPalletization.Label", resourceCulture);
            }
        }
        
        internal static string PurchaseOrders_PurchaseOrderAdd_Email_Body {
            get {
                return ResourceManager.GetString("PurchaseOrders.PurchaseOrderAdd.Email.Body", resourceCulture);
            }
        }
        
        internal static string PurchaseOrders_PurchaseOrderAdd_Email_Subject {
            get {
                return ResourceManager.GetString("PurchaseOrders.PurchaseOrderAdd.Email.Subject", resourceCulture);
            }
        }
        
        internal static string PurchaseOrders_PurchaseOrderAdd_Title_Label {
            get {
                return ResourceManager.GetString("PurchaseOrders.PurchaseOrderAdd.Title.Label", resourceCulture);
            }
        }
        
        internal static string PurchaseOrders_PurchaseOrderEdit_Title_Label {
            get {
                return ResourceManager.GetString("PurchaseOrders.PurchaseOrderEdit.Title.Label", resourceCulture);
            }
        }
        
        internal static string PurchaseOrders_PurchaseOrderRowAdd_Title_Label {
            get {
                return ResourceManager.GetString("PurchaseOrders.PurchaseOrderRowAdd.Title.Label", resourceCulture);
            }
        }
        
        internal static string PurchaseOrders_PurchaseOrderRowEdit_Title_Label {
            get {
                return ResourceManager.GetString("PurchaseOrders.PurchaseOrderRowEdit.Title.Label", resourceCulture);
            }
        }
        
        internal static string PurchaseOrders_PurchaseOrderRowView_Title_Label {
            get {
                return ResourceManager.GetString("PurchaseOrders.PurchaseOrderRowView.Title.Label", resourceCulture);
            }
        }
        
        internal static string PurchaseOrders_PurchaseOrderView_Title_Label {
            get {
                return ResourceManager.GetString("PurchaseOrders.PurchaseOrderView.Title.Label", resourceCulture);
            }
        }
        
        internal static string PurchaseOrders_PurchaseOrderView_Title_Text {
            get {
                return ResourceManager.GetString("PurchaseOrders.PurchaseOrderView.Title.Text", resourceCulture);
            }
        }
        
        internal static string PurchaseOrders_SortCorrugatedSheetRows_Label {
            get {
                return ResourceManager.GetString("PurchaseOrders.SortCorrugatedSheetRows.Label", resourceCulture);
            }
        }
        
        internal static string PurchaseOrders_Validator_Message_SameProduct {
            get {
                return ResourceManager.GetString("PurchaseOrders.Validator.Message.SameProduct", resourceCulture);
            }
        }
        
        internal static string PurchaseOrdersCheckStatus_ClosingPerc_Label {
            get {
                return ResourceManager.GetString("PurchaseOrdersCheckStatus.ClosingPerc.Label", resourceCulture);
            }
        }
        
        internal static string PurchaseOrdersCheckStatus_MinimunPerc_Label {
            get {
                return ResourceManager.GetString("PurchaseOrdersCheckStatus.MinimunPerc.Label", resourceCulture);
            }
        }
    }
}
