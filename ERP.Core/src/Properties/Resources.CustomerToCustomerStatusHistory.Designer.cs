namespace ERP.Core.Properties {
    internal partial class Resources {
        
        internal static string Entities_Customer_Properties_BankCreditLimit_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.BankCreditLimit.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_Block_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.Block.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_BlockingDays_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.BlockingDays.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_BusinessName_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.BusinessName.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_BusinessNames_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.BusinessNames.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_CanPrintPackingList_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.CanPrintPackingList.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_Cap_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.Cap.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_CarriageType_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.CarriageType.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_CashRisk_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.CashRisk.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_ChargeType_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.ChargeType.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_CollectionDay1_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.CollectionDay1.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_CollectionDay2_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.CollectionDay2.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_CollectionDay3_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.CollectionDay3.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_CollectionDays_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.CollectionDays.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_Commercial_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.Commercial.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_Commercial2_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.Commercial2.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_Commercial3_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.Commercial3.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_ConaiCeiling_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.ConaiCeiling.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_Counter_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.Counter.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_CreditLimit_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.CreditLimit.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_CustomerCode_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.CustomerCode.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_CustomerExternalCode_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.CustomerExternalCode.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_CustomerType_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.CustomerType.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_DefaultOrderTemplate_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.DefaultOrderTemplate.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_Destinations_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.Destinations.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_Discount_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.Discount.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_Distance_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.Distance.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_DistanceAdd_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.DistanceAdd.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_DistanceEdit_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.DistanceEdit.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_DocumentType_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.DocumentType.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_Edi_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.Edi.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_Email_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.Email.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_EndExoneration_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.EndExoneration.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_ExonerationAmount_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.ExonerationAmount.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_ExonerationLetter_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.ExonerationLetter.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_ExonerationUsedAmount_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.ExonerationUsedAmount.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_ExpensesRisk_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.ExpensesRisk.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_ExpiredAccountingRisk_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.ExpiredAccountingRisk.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_ExtendedBusinessName_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.ExtendedBusinessName.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_ExtendedBusinessName1_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.ExtendedBusinessName1.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_ExtendedBusinessName2_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.ExtendedBusinessName2.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_FactoringContract_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.FactoringContract.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_FaxNumber_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.FaxNumber.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_FinanceCharge_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.FinanceCharge.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_FiscalCode_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.FiscalCode.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_GroupInvoices_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.GroupInvoices.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_HasCommercialActivity_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.HasCommercialActivity.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_HasEnvironmentCost_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.HasEnvironmentCost.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_HasNoCommercialActivity_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.HasNoCommercialActivity.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_Insurance_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.Insurance.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_InsuranceAmountAwarded_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.InsuranceAmountAwarded.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_InsuranceCompany_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.InsuranceCompany.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_InsuranceContractAmount_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.InsuranceContractAmount.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_InsuranceEndDate_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.InsuranceEndDate.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_InsuranceGroup_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.InsuranceGroup.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_InsurancePolicy_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.InsurancePolicy.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_InsuranceStartDate_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.InsuranceStartDate.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_InvoiceCopies_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.InvoiceCopies.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_InvoicePeriod_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.InvoicePeriod.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_InvoiceType_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.InvoiceType.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_IsAssociatedCompany_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.IsAssociatedCompany.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_IsAvailableInBradetra_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.IsAvailableInBradetra.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_IsBlockIdManualFalse_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.IsBlockIdManualFalse.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_IsBlockIdManualTrue_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.IsBlockIdManualTrue.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_IsExonerated_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.IsExonerated.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_IsLeadTimeBlocking_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.IsLeadTimeBlocking.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_IsRecycleManaged_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.IsRecycleManaged.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_IsRiskBlockingsBypassActive_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.IsRiskBlockingsBypassActive.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_Language_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.Language.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_LastFinancialReportYear_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.LastFinancialReportYear.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_LastReliabilityIndexUpdate_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.LastReliabilityIndexUpdate.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_Latitude_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.Latitude.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_LeadTime_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.LeadTime.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_Longitude_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.Longitude.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_MachineWasteTolerance_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.MachineWasteTolerance.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_MachineWasteTolerancePercent_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.MachineWasteTolerancePercent.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_MaxM3_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.MaxM3.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_MaxOutboundAmount_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.MaxOutboundAmount.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_MaxPalletHeight_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.MaxPalletHeight.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_MaxPalletNumber_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.MaxPalletNumber.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_MaxPalletsPerProductTransactionRow_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.MaxPalletsPerProductTransactionRow.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_MaxRowsPerProductTransaction_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.MaxRowsPerProductTransaction.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_MustShipSameProduct_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.MustShipSameProduct.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_Name1_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.Name1.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_Name2_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.Name2.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_Name3_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.Name3.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_OnlyUseBomQuantityPerPallet_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.OnlyUseBomQuantityPerPallet.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_OrderAdmissionRules_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.OrderAdmissionRules.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_OrderConfirmationRules_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.OrderConfirmationRules.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_OurDeclaration_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.OurDeclaration.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_Oversize1_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.Oversize1.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_Oversize2_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.Oversize2.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_OverTolerancePercent_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.OverTolerancePercent.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_PalletMaxHeight_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.PalletMaxHeight.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_PalletMovementCustomRuleAdd_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.PalletMovementCustomRuleAdd.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_PalletMovementCustomRuleEdit_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.PalletMovementCustomRuleEdit.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_PaymentMethod_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.PaymentMethod.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_PendingOrdersRisk_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.PendingOrdersRisk.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_PhoneNumber_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.PhoneNumber.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_PreferredVehicleType_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.PreferredVehicleType.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_PriceInDocuments_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.PriceInDocuments.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_PrivateCode_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.PrivateCode.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_ProducingCustomer_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.ProducingCustomer.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_ProspectConversion_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.ProspectConversion.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_Rate_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.Rate.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_RebatePercentage_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.RebatePercentage.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_ReliabilityIndex_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.ReliabilityIndex.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_Risk_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.Risk.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_Risk30_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.Risk30.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_SafeCharge_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.SafeCharge.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_SalesAgent_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.SalesAgent.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_SalesAgent2_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.SalesAgent2.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_SheetsOrdersMeasureUnit_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.SheetsOrdersMeasureUnit.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_ShippedRisk_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.ShippedRisk.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_ShouldCreateNewDocumentForPalletMovementsRows_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.ShouldCreateNewDocumentForPalletMovementsRows.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_ShouldPrintConaiDetails {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.ShouldPrintConaiDetails", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_ShouldPrintQualityOnQuotes {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.ShouldPrintQualityOnQuotes", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_StartExoneration_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.StartExoneration.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_StatisticalGroup_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.StatisticalGroup.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_StockRisk_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.StockRisk.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_SurchargeEquivalence_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.SurchargeEquivalence.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_ToleranceType_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.ToleranceType.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_TotalCreditLimit_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.TotalCreditLimit.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_TotalRisk_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.TotalRisk.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_TransportArea_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.TransportArea.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_TransportType_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.TransportType.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_UnderTolerancePercent_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.UnderTolerancePercent.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_UnpaidBillsRisk_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.UnpaidBillsRisk.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_VatNumber_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.VatNumber.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_YourDeclaration_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.YourDeclaration.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_UpdateBomLabels_CustomerLabels_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.UpdateBomLabels.CustomerLabels.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_UpdateBomLabels_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.UpdateBomLabels.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_UpdatePaymentMethodAndDeadlines_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.UpdatePaymentMethodAndDeadlines.Label", resourceCulture);
            }
        }
        
        internal static string Entities_CustomerConsignmentStock_Properties_EvadedQuantity_Label {
            get {
                return ResourceManager.GetString("Entities.CustomerConsignmentStock.Properties.EvadedQuantity.Label", resourceCulture);
            }
        }
        
        internal static string Entities_CustomerDestination_Properties_DefaultDestination_Label {
            get {
                return ResourceManager.GetString("Entities.CustomerDestination.Properties.DefaultDestination.Label", resourceCulture);
            }
        }
        
        internal static string Entities_CustomerDestination_Properties_ShortDefaultDestination_Label {
            get {
                return ResourceManager.GetString("Entities.CustomerDestination.Properties.ShortDefaultDestination.Label", resourceCulture);
            }
        }
        
        internal static string Entities_CustomerDestination_UsedInDeliveries_Message {
            get {
                return ResourceManager.GetString("Entities.CustomerDestination.UsedInDeliveries.Message", resourceCulture);
            }
        }
        
        internal static string Entities_CustomerPriceAdjustments_CommissionAdjustmentPercentage_Label {
            get {
                return ResourceManager.GetString("Entities.CustomerPriceAdjustments.CommissionAdjustmentPercentage.Label", resourceCulture);
            }
        }
        
        internal static string Entities_CustomerRisksReport_Properties_ShouldSeeOnlyCustomersWithBankCreditLimit_Label {
            get {
                return ResourceManager.GetString("Entities.CustomerRisksReport.Properties.ShouldSeeOnlyCustomersWithBankCreditLimit.Label", resourceCulture);
            }
        }
        
        internal static string Entities_CustomerRisksReport_Properties_ShouldSeeOnlyCustomersWithCreditLimit_Label {
            get {
                return ResourceManager.GetString("Entities.CustomerRisksReport.Properties.ShouldSeeOnlyCustomersWithCreditLimit.Label", resourceCulture);
            }
        }
        
        internal static string Entities_CustomerRisksReport_Properties_ShouldSeeOnlyCustomersWithoutCredit_Label {
            get {
                return ResourceManager.GetString("Entities.CustomerRisksReport.Properties.ShouldSeeOnlyCustomersWithoutCredit.Label", resourceCulture);
            }
        }
        
        internal static string Entities_CustomerRow_Properties_DateCheck_Label {
            get {
                return ResourceManager.GetString("Entities.CustomerRow.Properties.DateCheck.Label", resourceCulture);
            }
        }
        
        internal static string Entities_CustomerRow_Properties_Deadline_Label {
            get {
                return ResourceManager.GetString("Entities.CustomerRow.Properties.Deadline.Label", resourceCulture);
            }
        }
        
        internal static string Entities_CustomerRow_Properties_Import_Label {
            get {
                return ResourceManager.GetString("Entities.CustomerRow.Properties.Import.Label", resourceCulture);
            }
        }
        
        internal static string Entities_CustomerRow_Properties_Price_Label {
            get {
                return ResourceManager.GetString("Entities.CustomerRow.Properties.Price.Label", resourceCulture);
            }
        }
        
        internal static string Entities_CustomerRow_Properties_Quantity_Label {
            get {
                return ResourceManager.GetString("Entities.CustomerRow.Properties.Quantity.Label", resourceCulture);
            }
        }
        
        internal static string Entities_CustomerRow_Properties_QuantityCheck_Label {
            get {
                return ResourceManager.GetString("Entities.CustomerRow.Properties.QuantityCheck.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customers_VatNumberWarning_Label {
            get {
                return ResourceManager.GetString("Entities.Customers.VatNumberWarning.Label", resourceCulture);
            }
        }
        
        internal static string Entities_CustomersStatisticalGroup_Properties_FatherCustomerStatisticalGroup_Label {
            get {
                return ResourceManager.GetString("Entities.CustomersStatisticalGroup.Properties.FatherCustomerStatisticalGroup.Label", resourceCulture);
            }
        }
        
        internal static string Entities_CustomerStatusesHistory_AddNote_Label {
            get {
                return ResourceManager.GetString("Entities.CustomerStatusesHistory.AddNote.Label", resourceCulture);
            }
        }
        
        internal static string Entities_CustomerStatusesHistory_Label {
            get {
                return ResourceManager.GetString("Entities.CustomerStatusesHistory.Label", resourceCulture);
            }
        }
        
        internal static string Entities_CustomerStatusHistory_Properties_CustomerStatus_Label {
            get {
                return ResourceManager.GetString("Entities.CustomerStatusHistory.Properties.CustomerStatus.Label", resourceCulture);
            }
        }
    }
}
