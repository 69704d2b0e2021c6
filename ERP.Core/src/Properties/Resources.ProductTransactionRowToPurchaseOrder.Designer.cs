namespace ERP.Core.Properties {
    using System;
    
    
    internal partial class Resources {
        
        internal static string Entities_ProductTransactionRow_Properties_VatAmount_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.VatAmount.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRow_Properties_VehicleTypeDifferentFromCustomer_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.VehicleTypeDifferentFromCustomer.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRow_Properties_VehicleTypeDifferentFromDestination_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.VehicleTypeDifferentFromDestination.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRow_Properties_ViewList_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.ViewList.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRow_Properties_ViewPallets_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.ViewPallets.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRow_PurchaseOrderReasonTransactionTypeError_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.PurchaseOrderReasonTransactionTypeError.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRowPallet_Properties_CancelSplit_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRowPallet.Properties.CancelSplit.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRowPallet_Properties_Split_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRowPallet.Properties.Split.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRowPallet_Properties_SplitInN_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRowPallet.Properties.SplitInN.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRowPallet_Properties_SplitInTwo_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRowPallet.Properties.SplitInTwo.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRows_AdvanceInvoiceFound_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRows.AdvanceInvoiceFound.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRows_ClearedUDCwillBeAddedInNote_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRows.ClearedUDCwillBeAddedInNote.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRows_ClearPrintedUDC_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRows.ClearPrintedUDC.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRows_ClearUDC_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRows.ClearUDC.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRows_Continue_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRows.Continue.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRows_LoadValuePerUnit_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRows.LoadValuePerUnit.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRows_Properties_AccountingDataSection_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRows.Properties.AccountingDataSection.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRows_Properties_Unevaded_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRows.Properties.Unevaded.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRows_UdcsWithQuantity0_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRows.UdcsWithQuantity0.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRowsReport_Properties_CreateReport_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRowsReport.Properties.CreateReport.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRowsReport_Properties_FatherData_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRowsReport.Properties.FatherData.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRowsReport_Properties_FEValue_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRowsReport.Properties.FEValue.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRowsReport_Properties_GroupByCustomer_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRowsReport.Properties.GroupByCustomer.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRowsReport_Properties_IEValue_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRowsReport.Properties.IEValue.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRowsReport_Properties_LoadValues_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRowsReport.Properties.LoadValues.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRowsReport_Properties_PalletData_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRowsReport.Properties.PalletData.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRowsReport_Properties_PalletsPerQuantity_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRowsReport.Properties.PalletsPerQuantity.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRowsReport_Properties_ShouldSeeDetails_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRowsReport.Properties.ShouldSeeDetails.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRowsReport_Properties_ShouldSeeOnlyContractors_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRowsReport.Properties.ShouldSeeOnlyContractors.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRowsReport_Properties_ShouldSeeOnlyProductsWithProductTransactionsOrStock_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRowsReport.Properties.ShouldSeeOnlyProductsWithProductTransactionsOrStock.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRowsReport_Properties_UnloadValues_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRowsReport.Properties.UnloadValues.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactions_FollowingDocumentsWillBeDeleted_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactions.FollowingDocumentsWillBeDeleted.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactions_NoUDCPurchaseOrderRowsBulkAdd_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactions.NoUDCPurchaseOrderRowsBulkAdd.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactions_ProductTransactionChildren_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactions.ProductTransactionChildren.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactions_ProductTransactionExpense_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactions.ProductTransactionExpense.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactions_ProductTransactionExpenseField_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactions.ProductTransactionExpenseField.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactions_ProductTransactionWastes_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactions.ProductTransactionWastes.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactions_Properties_ClearExternalCodes_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactions.Properties.ClearExternalCodes.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactions_Properties_CreateReturnFromInbound_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactions.Properties.CreateReturnFromInbound.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactions_Properties_CreateReturnFromInboundRow_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactions.Properties.CreateReturnFromInboundRow.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactions_Properties_CreateReturnFromOutbound_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactions.Properties.CreateReturnFromOutbound.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactions_Properties_CreateReturnFromOutboundRow_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactions.Properties.CreateReturnFromOutboundRow.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductValues_Properties_Block_Label {
            get {
                return ResourceManager.GetString("Entities.ProductValues.Properties.Block.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductValues_Properties_CartonStock_Label {
            get {
                return ResourceManager.GetString("Entities.ProductValues.Properties.CartonStock.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductValues_Properties_CorrectPallets_Label {
            get {
                return ResourceManager.GetString("Entities.ProductValues.Properties.CorrectPallets.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductValues_Properties_Cost_Label {
            get {
                return ResourceManager.GetString("Entities.ProductValues.Properties.Cost.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductValues_Properties_FinalCost_Label {
            get {
                return ResourceManager.GetString("Entities.ProductValues.Properties.FinalCost.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductValues_Properties_FinalStock_Label {
            get {
                return ResourceManager.GetString("Entities.ProductValues.Properties.FinalStock.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductValues_Properties_FinalStockValue_Label {
            get {
                return ResourceManager.GetString("Entities.ProductValues.Properties.FinalStockValue.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductValues_Properties_LastBlock_Label {
            get {
                return ResourceManager.GetString("Entities.ProductValues.Properties.LastBlock.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductValues_Properties_LoadQuantity_Label {
            get {
                return ResourceManager.GetString("Entities.ProductValues.Properties.LoadQuantity.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductValues_Properties_LoadValue_Label {
            get {
                return ResourceManager.GetString("Entities.ProductValues.Properties.LoadValue.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductValues_Properties_Message_Label {
            get {
                return ResourceManager.GetString("Entities.ProductValues.Properties.Message.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductValues_Properties_MissingMonthlyValue_Label {
            get {
                return ResourceManager.GetString("Entities.ProductValues.Properties.MissingMonthlyValue.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductValues_Properties_Month_Label {
            get {
                return ResourceManager.GetString("Entities.ProductValues.Properties.Month.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductValues_Properties_MovementsWithoutCost_Label {
            get {
                return ResourceManager.GetString("Entities.ProductValues.Properties.MovementsWithoutCost.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductValues_Properties_NegativeStockPallets_Label {
            get {
                return ResourceManager.GetString("Entities.ProductValues.Properties.NegativeStockPallets.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductValues_Properties_NewBlock_Label {
            get {
                return ResourceManager.GetString("Entities.ProductValues.Properties.NewBlock.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductValues_Properties_NoErrorsFound_Label {
            get {
                return ResourceManager.GetString("Entities.ProductValues.Properties.NoErrorsFound.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductValues_Properties_OutdatedCost_Label {
            get {
                return ResourceManager.GetString("Entities.ProductValues.Properties.OutdatedCost.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductValues_Properties_Price_Label {
            get {
                return ResourceManager.GetString("Entities.ProductValues.Properties.Price.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductValues_Properties_Product_Label {
            get {
                return ResourceManager.GetString("Entities.ProductValues.Properties.Product.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductValues_Properties_ProductGroup_Label {
            get {
                return ResourceManager.GetString("Entities.ProductValues.Properties.ProductGroup.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductValues_Properties_ProductGroupMissingValueMethodWarning_Label {
            get {
                return ResourceManager.GetString("Entities.ProductValues.Properties.ProductGroupMissingValueMethodWarning.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductValues_Properties_ProductProductGroupMissingValueMethodWarning_Label {
            get {
                return ResourceManager.GetString("Entities.ProductValues.Properties.ProductProductGroupMissingValueMethodWarning.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductValues_Properties_ProductValues_Label {
            get {
                return ResourceManager.GetString("Entities.ProductValues.Properties.ProductValues.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductValues_Properties_Progress_Label {
            get {
                return ResourceManager.GetString("Entities.ProductValues.Properties.Progress.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductValues_Properties_Run_Label {
            get {
                return ResourceManager.GetString("Entities.ProductValues.Properties.Run.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductValues_Properties_ShowDetails_Label {
            get {
                return ResourceManager.GetString("Entities.ProductValues.Properties.ShowDetails.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductValues_Properties_Stock_Label {
            get {
                return ResourceManager.GetString("Entities.ProductValues.Properties.Stock.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductValues_Properties_StockValue_Label {
            get {
                return ResourceManager.GetString("Entities.ProductValues.Properties.StockValue.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductValues_Properties_Stop_Label {
            get {
                return ResourceManager.GetString("Entities.ProductValues.Properties.Stop.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductValues_Properties_Type_Label {
            get {
                return ResourceManager.GetString("Entities.ProductValues.Properties.Type.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductValues_Properties_UnitLoadValue_Label {
            get {
                return ResourceManager.GetString("Entities.ProductValues.Properties.UnitLoadValue.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductValues_Properties_UnitUnLoadValue_Label {
            get {
                return ResourceManager.GetString("Entities.ProductValues.Properties.UnitUnLoadValue.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductValues_Properties_UnloadQuantity_Label {
            get {
                return ResourceManager.GetString("Entities.ProductValues.Properties.UnloadQuantity.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductValues_Properties_UnloadValue_Label {
            get {
                return ResourceManager.GetString("Entities.ProductValues.Properties.UnloadValue.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductValues_Properties_Warnings_Label {
            get {
                return ResourceManager.GetString("Entities.ProductValues.Properties.Warnings.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductValues_Properties_Year_Label {
            get {
                return ResourceManager.GetString("Entities.ProductValues.Properties.Year.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Project_Properties_Iter_Label {
            get {
                return ResourceManager.GetString("Entities.Project.Properties.Iter.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Project_Properties_ProjectStatus_Label {
            get {
                return ResourceManager.GetString("Entities.Project.Properties.ProjectStatus.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Project_Properties_RequestedEndDate_Label {
            get {
                return ResourceManager.GetString("Entities.Project.Properties.RequestedEndDate.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Project_Properties_Result_Label {
            get {
                return ResourceManager.GetString("Entities.Project.Properties.Result.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProjectRowActualDuration_Properties_Duration_Label {
            get {
                return ResourceManager.GetString("Entities.ProjectRowActualDuration.Properties.Duration.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProjectRowActualDuration_Properties_EditingReason_Label {
            get {
                return ResourceManager.GetString("Entities.ProjectRowActualDuration.Properties.EditingReason.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProjectRowActualDuration_Properties_EndDate_Label {
            get {
                return ResourceManager.GetString("Entities.ProjectRowActualDuration.Properties.EndDate.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProjectRowActualDuration_Properties_EndTime_Label {
            get {
                return ResourceManager.GetString("Entities.ProjectRowActualDuration.Properties.EndTime.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProjectRowActualDuration_Properties_IsLiveDuration_Label {
            get {
                return ResourceManager.GetString("Entities.ProjectRowActualDuration.Properties.IsLiveDuration.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProjectRowActualDuration_Properties_StartDate_Label {
            get {
                return ResourceManager.GetString("Entities.ProjectRowActualDuration.Properties.StartDate.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProjectRowActualDuration_Properties_StartTime_Label {
            get {
                return ResourceManager.GetString("Entities.ProjectRowActualDuration.Properties.StartTime.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProjectRowActualDuration_Properties_UserDefined_Label {
            get {
                return ResourceManager.GetString("Entities.ProjectRowActualDuration.Properties.UserDefined.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProjectStatus_Properties_IsClosingStatus_Label {
            get {
                return ResourceManager.GetString("Entities.ProjectStatus.Properties.IsClosingStatus.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Properties_Suppliers_Label {
            get {
                return ResourceManager.GetString("Entities.Properties.Suppliers.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Prototype_Properties_AcceptedPrototype_Label {
            get {
                return ResourceManager.GetString("Entities.Prototype.Properties.AcceptedPrototype.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Prototype_Properties_Concluded_Label {
            get {
                return ResourceManager.GetString("Entities.Prototype.Properties.Concluded.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Prototype_Properties_ConclusionDate_Label {
            get {
                return ResourceManager.GetString("Entities.Prototype.Properties.ConclusionDate.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Prototype_Properties_Date_Label {
            get {
                return ResourceManager.GetString("Entities.Prototype.Properties.Date.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Prototype_Properties_DeleteError_Label {
            get {
                return ResourceManager.GetString("Entities.Prototype.Properties.DeleteError.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Prototype_Properties_Destination_Label {
            get {
                return ResourceManager.GetString("Entities.Prototype.Properties.Destination.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Prototype_Properties_History_Label {
            get {
                return ResourceManager.GetString("Entities.Prototype.Properties.History.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Prototype_Properties_InCharge_NotInCharge {
            get {
                return ResourceManager.GetString("Entities.Prototype.Properties.InCharge.NotInCharge", resourceCulture);
            }
        }
        
        internal static string Entities_Prototype_Properties_IsValidated_Label {
            get {
                return ResourceManager.GetString("Entities.Prototype.Properties.IsValidated.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Prototype_Properties_LastInnerLiner_Label {
            get {
                return ResourceManager.GetString("Entities.Prototype.Properties.LastInnerLiner.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Prototype_Properties_Prototype_Label {
            get {
                return ResourceManager.GetString("Entities.Prototype.Properties.Prototype.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Prototype_Properties_PrototypeType_Label {
            get {
                return ResourceManager.GetString("Entities.Prototype.Properties.PrototypeType.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Prototype_Properties_RefuseValidation_Label {
            get {
                return ResourceManager.GetString("Entities.Prototype.Properties.RefuseValidation.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Prototype_Properties_Review_Label {
            get {
                return ResourceManager.GetString("Entities.Prototype.Properties.Review.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Prototype_Properties_Reviews_Label {
            get {
                return ResourceManager.GetString("Entities.Prototype.Properties.Reviews.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Prototype_Properties_SampleQuantity_Label {
            get {
                return ResourceManager.GetString("Entities.Prototype.Properties.SampleQuantity.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Prototype_Properties_SampleStatus_Label {
            get {
                return ResourceManager.GetString("Entities.Prototype.Properties.SampleStatus.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Prototype_Properties_ShowOnlyNotValidated_Label {
            get {
                return ResourceManager.GetString("Entities.Prototype.Properties.ShowOnlyNotValidated.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Prototype_Properties_Validate_Label {
            get {
                return ResourceManager.GetString("Entities.Prototype.Properties.Validate.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Prototype_Properties_Validation_Label {
            get {
                return ResourceManager.GetString("Entities.Prototype.Properties.Validation.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Prototype_Properties_ValidationDate_Label {
            get {
                return ResourceManager.GetString("Entities.Prototype.Properties.ValidationDate.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Prototype_Properties_ValidationStatus_Discarded_Label {
            get {
                return ResourceManager.GetString("Entities.Prototype.Properties.ValidationStatus.Discarded.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Prototype_Properties_ValidationStatus_ToValidate_Label {
            get {
                return ResourceManager.GetString("Entities.Prototype.Properties.ValidationStatus.ToValidate.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Prototype_Properties_ValidationStatus_Waiting_Label {
            get {
                return ResourceManager.GetString("Entities.Prototype.Properties.ValidationStatus.Waiting.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Prototype_Properties_WorkedHours_Label {
            get {
                return ResourceManager.GetString("Entities.Prototype.Properties.WorkedHours.Label", resourceCulture);
            }
        }
        
        internal static string Entities_PrototypeValidation_Properties_CanBeQuoted_Label {
            get {
                return ResourceManager.GetString("Entities.PrototypeValidation.Properties.CanBeQuoted.Label", resourceCulture);
            }
        }
        
        internal static string Entities_PurchaseCatalog_Properties_Machine_Label {
            get {
                return ResourceManager.GetString("Entities.PurchaseCatalog.Properties.Machine.Label", resourceCulture);
            }
        }
        
        internal static string Entities_PurchaseCatalog_Properties_PurchaseCatalogRow_Label {
            get {
                return ResourceManager.GetString("Entities.PurchaseCatalog.Properties.PurchaseCatalogRow.Label", resourceCulture);
            }
        }
        
        internal static string Entities_PurchaseCatalog_Properties_Quantity_Label {
            get {
                return ResourceManager.GetString("Entities.PurchaseCatalog.Properties.Quantity.Label", resourceCulture);
            }
        }
        
        internal static string Entities_PurchaseCatalog_Properties_RoundTypes_Label {
            get {
                return ResourceManager.GetString("Entities.PurchaseCatalog.Properties.RoundTypes.Label", resourceCulture);
            }
        }
        
        internal static string Entities_PurchaseCatalogs_ExportWindow_Label {
            get {
                return ResourceManager.GetString("Entities.PurchaseCatalogs.ExportWindow.Label", resourceCulture);
            }
        }
        
        internal static string Entities_PurchaseCatalogs_Properties_Product_Label {
            get {
                return ResourceManager.GetString("Entities.PurchaseCatalogs.Properties.Product.Label", resourceCulture);
            }
        }
        
        internal static string Entities_PurchaseCatalogs_Properties_ProductCategory_Label {
            get {
                return ResourceManager.GetString("Entities.PurchaseCatalogs.Properties.ProductCategory.Label", resourceCulture);
            }
        }
        
        internal static string Entities_PurchaseCatalogs_Properties_ProductGroup_Label {
            get {
                return ResourceManager.GetString("Entities.PurchaseCatalogs.Properties.ProductGroup.Label", resourceCulture);
            }
        }
        
        internal static string Entities_PurchaseCatalogsRecalculator_Properties_OtherInformations_Label {
            get {
                return ResourceManager.GetString("Entities.PurchaseCatalogsRecalculator.Properties.OtherInformations.Label", resourceCulture);
            }
        }
        
        internal static string Entities_PurchaseCatalogsReport_Properties_Active_Label {
            get {
                return ResourceManager.GetString("Entities.PurchaseCatalogsReport.Properties.Active.Label", resourceCulture);
            }
        }
        
        internal static string Entities_PurchaseCatalogsReport_Properties_All_Label {
            get {
                return ResourceManager.GetString("Entities.PurchaseCatalogsReport.Properties.All.Label", resourceCulture);
            }
        }
        
        internal static string Entities_PurchaseCatalogsReport_Properties_ExchangedValuePerUnit_Label {
            get {
                return ResourceManager.GetString("Entities.PurchaseCatalogsReport.Properties.ExchangedValuePerUnit.Label", resourceCulture);
            }
        }
        
        internal static string Entities_PurchaseCatalogsReport_Properties_GroupBy_Label {
            get {
                return ResourceManager.GetString("Entities.PurchaseCatalogsReport.Properties.GroupBy.Label", resourceCulture);
            }
        }
        
        internal static string Entities_PurchaseCatalogsReport_Properties_IsActive_Label {
            get {
                return ResourceManager.GetString("Entities.PurchaseCatalogsReport.Properties.IsActive.Label", resourceCulture);
            }
        }
        
        internal static string Entities_PurchaseCatalogsReport_Properties_NotActive_Label {
            get {
                return ResourceManager.GetString("Entities.PurchaseCatalogsReport.Properties.NotActive.Label", resourceCulture);
            }
        }
        
        internal static string Entities_PurchaseCatalogsReport_Properties_ShowOnly_Label {
            get {
                return ResourceManager.GetString("Entities.PurchaseCatalogsReport.Properties.ShowOnly.Label", resourceCulture);
            }
        }
        
        internal static string Entities_PurchaseCatalogsReport_Properties_SubContractorWorkCode_Label {
            get {
                return ResourceManager.GetString("Entities.PurchaseCatalogsReport.Properties.SubContractorWorkCode.Label", resourceCulture);
            }
        }
        
        internal static string Entities_PurchaseLimit_Properties_Limit_Label {
            get {
                return ResourceManager.GetString("Entities.PurchaseLimit.Properties.Limit.Label", resourceCulture);
            }
        }
        
        internal static string Entities_PurchaseOrder_Properties_AdditionalCosts_Label {
            get {
                return ResourceManager.GetString("Entities.PurchaseOrder.Properties.AdditionalCosts.Label", resourceCulture);
            }
        }
        
        internal static string Entities_PurchaseOrder_Properties_ProductTransactionRow_Label {
            get {
                return ResourceManager.GetString("Entities.PurchaseOrder.Properties.ProductTransactionRow.Label", resourceCulture);
            }
        }
        
        internal static string Entities_PurchaseOrder_Properties_ProductTransactionRows_Label {
            get {
                return ResourceManager.GetString("Entities.PurchaseOrder.Properties.ProductTransactionRows.Label", resourceCulture);
            }
        }
        
        internal static string Entities_PurchaseOrder_Properties_PurchaseOrderStatus_Label {
            get {
                return ResourceManager.GetString("Entities.PurchaseOrder.Properties.PurchaseOrderStatus.Label", resourceCulture);
            }
        }
        
        internal static string Entities_PurchaseOrder_Properties_PurchaseOrdersTotal_Label {
            get {
                return ResourceManager.GetString("Entities.PurchaseOrder.Properties.PurchaseOrdersTotal.Label", resourceCulture);
            }
        }
        
        internal static string Entities_PurchaseOrder_Properties_PurchaseRequestReference_Label {
            get {
                return ResourceManager.GetString("Entities.PurchaseOrder.Properties.PurchaseRequestReference.Label", resourceCulture);
            }
        }
        
        internal static string Entities_PurchaseOrder_Properties_PurchaseRequestReferenceDate_Label {
            get {
                return ResourceManager.GetString("Entities.PurchaseOrder.Properties.PurchaseRequestReferenceDate.Label", resourceCulture);
            }
        }
    }
}
