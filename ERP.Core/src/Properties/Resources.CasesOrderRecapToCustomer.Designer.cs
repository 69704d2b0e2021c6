namespace ERP.Core.Properties {
    internal partial class Resources {
        
        internal static string Entities_CasesOrderRecap_RowTotal_Text {
            get {
                return ResourceManager.GetString("Entities.CasesOrderRecap.RowTotal.Text", resourceCulture);
            }
        }
        
        internal static string Entities_CasesOrderRecap_Title_Text {
            get {
                return ResourceManager.GetString("Entities.CasesOrderRecap.Title.Text", resourceCulture);
            }
        }
        
        internal static string Entities_CasesOrderRecap_WithCharges_Text {
            get {
                return ResourceManager.GetString("Entities.CasesOrderRecap.WithCharges.Text", resourceCulture);
            }
        }
        
        internal static string Entities_CashRegister_Description_Label {
            get {
                return ResourceManager.GetString("Entities.CashRegister.Description.Label", resourceCulture);
            }
        }
        
        internal static string Entities_CashRegisterClosures_Close_Label {
            get {
                return ResourceManager.GetString("Entities.CashRegisterClosures.Close.Label", resourceCulture);
            }
        }
        
        internal static string Entities_CashRegisterClosures_CurrentCashAmount_Label {
            get {
                return ResourceManager.GetString("Entities.CashRegisterClosures.CurrentCashAmount.Label", resourceCulture);
            }
        }
        
        internal static string Entities_CashRegisterClosures_LastAmount_Label {
            get {
                return ResourceManager.GetString("Entities.CashRegisterClosures.LastAmount.Label", resourceCulture);
            }
        }
        
        internal static string Entities_CashRegisterClosures_LastClosure_Label {
            get {
                return ResourceManager.GetString("Entities.CashRegisterClosures.LastClosure.Label", resourceCulture);
            }
        }
        
        internal static string Entities_CashRegisterMovement_CheckAmount_Label {
            get {
                return ResourceManager.GetString("Entities.CashRegisterMovement.CheckAmount.Label", resourceCulture);
            }
        }
        
        internal static string Entities_CashRegisterMovement_MovementTime_Label {
            get {
                return ResourceManager.GetString("Entities.CashRegisterMovement.MovementTime.Label", resourceCulture);
            }
        }
        
        internal static string Entities_CatalogRow_Properties_LastExpirationDate_Label {
            get {
                return ResourceManager.GetString("Entities.CatalogRow.Properties.LastExpirationDate.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Catalogs_DividePerCustomer_Label {
            get {
                return ResourceManager.GetString("Entities.Catalogs.DividePerCustomer.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Catalogs_DividePerHolder_Label {
            get {
                return ResourceManager.GetString("Entities.Catalogs.DividePerHolder.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Catalogs_DividePerSupplier_Label {
            get {
                return ResourceManager.GetString("Entities.Catalogs.DividePerSupplier.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Certification_Credits_Label {
            get {
                return ResourceManager.GetString("Entities.Certification.Credits.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Certification_Properties_Percentage_Label {
            get {
                return ResourceManager.GetString("Entities.Certification.Properties.Percentage.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Certification_Properties_RegistrationCode_Label {
            get {
                return ResourceManager.GetString("Entities.Certification.Properties.RegistrationCode.Label", resourceCulture);
            }
        }
        
        internal static string Entities_CertificationRule_Properties_HolderDeposit_Label {
            get {
                return ResourceManager.GetString("Entities.CertificationRule.Properties.HolderDeposit.Label", resourceCulture);
            }
        }
        
        internal static string Entities_CertificationRule_Properties_ShouldReverseSign_Label {
            get {
                return ResourceManager.GetString("Entities.CertificationRule.Properties.ShouldReverseSign.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Charge_ByProduct_Label {
            get {
                return ResourceManager.GetString("Entities.Charge.ByProduct.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Charge_Properties_IsAdvanced_Label {
            get {
                return ResourceManager.GetString("Entities.Charge.Properties.IsAdvanced.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Charge_Properties_IsToDivide_Label {
            get {
                return ResourceManager.GetString("Entities.Charge.Properties.IsToDivide.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ChargeReport_Properties_DateChange_Label {
            get {
                return ResourceManager.GetString("Entities.ChargeReport.Properties.DateChange.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ChargeReport_Properties_ForceDateOff_Label {
            get {
                return ResourceManager.GetString("Entities.ChargeReport.Properties.ForceDateOff.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ChargeReport_Properties_ForceDateOn_Label {
            get {
                return ResourceManager.GetString("Entities.ChargeReport.Properties.ForceDateOn.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ChargesManagementProductTransactionRowsReport_Properties_ConfirmDialog_Label {
            get {
                return ResourceManager.GetString("Entities.ChargesManagementProductTransactionRowsReport.Properties.ConfirmDialog.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ChargesManagementProductTransactionRowsReport_Properties_GenerateCharges_Label {
            get {
                return ResourceManager.GetString("Entities.ChargesManagementProductTransactionRowsReport.Properties.GenerateCharges.Label", resourceCulture);
            }
        }
        
        internal static string Entities_CheckList_Properties_CheckListType_Label {
            get {
                return ResourceManager.GetString("Entities.CheckList.Properties.CheckListType.Label", resourceCulture);
            }
        }
        
        internal static string Entities_CheckList_Properties_CheckListTypes_Label {
            get {
                return ResourceManager.GetString("Entities.CheckList.Properties.CheckListTypes.Label", resourceCulture);
            }
        }
        
        internal static string Entities_CleanerProductTransactionReport_Properties_ClearProductTransactions_Label {
            get {
                return ResourceManager.GetString("Entities.CleanerProductTransactionReport.Properties.ClearProductTransactions.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Cliche_Properties_Description_Label {
            get {
                return ResourceManager.GetString("Entities.Cliche.Properties.Description.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Cliche_Properties_Description2_Label {
            get {
                return ResourceManager.GetString("Entities.Cliche.Properties.Description2.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Cliche_Properties_Description3_Label {
            get {
                return ResourceManager.GetString("Entities.Cliche.Properties.Description3.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ComboBox_SupplierTypes_Label {
            get {
                return ResourceManager.GetString("Entities.ComboBox.SupplierTypes.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ConaiCodification_Properties_ConaiCodification_Label {
            get {
                return ResourceManager.GetString("Entities.ConaiCodification.Properties.ConaiCodification.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Container_Properties_InboundSealIdentifier_Label {
            get {
                return ResourceManager.GetString("Entities.Container.Properties.InboundSealIdentifier.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Container_Properties_IsClosed_Label {
            get {
                return ResourceManager.GetString("Entities.Container.Properties.IsClosed.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Container_Properties_IsEmpty_Label {
            get {
                return ResourceManager.GetString("Entities.Container.Properties.IsEmpty.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Container_Properties_Move_Label {
            get {
                return ResourceManager.GetString("Entities.Container.Properties.Move.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Container_Properties_OutboundSealIdentifier_Label {
            get {
                return ResourceManager.GetString("Entities.Container.Properties.OutboundSealIdentifier.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Container_Properties_SerialNumber_Label {
            get {
                return ResourceManager.GetString("Entities.Container.Properties.SerialNumber.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Container_Properties_ShowClosed_Label {
            get {
                return ResourceManager.GetString("Entities.Container.Properties.ShowClosed.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Container_Properties_ShowEmpty_Label {
            get {
                return ResourceManager.GetString("Entities.Container.Properties.ShowEmpty.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Container_Properties_ShowNotEmpty_Label {
            get {
                return ResourceManager.GetString("Entities.Container.Properties.ShowNotEmpty.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Container_Properties_ShowOpen_Label {
            get {
                return ResourceManager.GetString("Entities.Container.Properties.ShowOpen.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Container_Properties_Unlock_Label {
            get {
                return ResourceManager.GetString("Entities.Container.Properties.Unlock.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Contract_Message_BomStatusNotAllowCreateProductionOrder_Label {
            get {
                return ResourceManager.GetString("Entities.Contract.Message.BomStatusNotAllowCreateProductionOrder.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Contract_Properties_AddRow_Label {
            get {
                return ResourceManager.GetString("Entities.Contract.Properties.AddRow.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Contract_Properties_AddRows_Label {
            get {
                return ResourceManager.GetString("Entities.Contract.Properties.AddRows.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Contract_Properties_ContractNumber_Label {
            get {
                return ResourceManager.GetString("Entities.Contract.Properties.ContractNumber.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Contract_Properties_ContractRows_Label {
            get {
                return ResourceManager.GetString("Entities.Contract.Properties.ContractRows.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Contract_Properties_EditRow_Label {
            get {
                return ResourceManager.GetString("Entities.Contract.Properties.EditRow.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Contract_Properties_EditRows_Label {
            get {
                return ResourceManager.GetString("Entities.Contract.Properties.EditRows.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Contract_TitleMessage_RowNumber_Label {
            get {
                return ResourceManager.GetString("Entities.Contract.TitleMessage.RowNumber.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ContractRows_LinkedOrderRows_Label {
            get {
                return ResourceManager.GetString("Entities.ContractRows.LinkedOrderRows.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ContractsViewList_Properties_ExchangeRateValue_Label {
            get {
                return ResourceManager.GetString("Entities.ContractsViewList.Properties.ExchangeRateValue.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ContractsViewList_Properties_RemainingToShip_Label {
            get {
                return ResourceManager.GetString("Entities.ContractsViewList.Properties.RemainingToShip.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ContractView_Properties_ShowProdContracts_Label {
            get {
                return ResourceManager.GetString("Entities.ContractView.Properties.ShowProdContracts.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ContractView_Properties_ShowSalesContracts_Label {
            get {
                return ResourceManager.GetString("Entities.ContractView.Properties.ShowSalesContracts.Label", resourceCulture);
            }
        }
        
        internal static string Entities_CorrugatedSheetOrderTransfers_Properties_Certification_Label {
            get {
                return ResourceManager.GetString("Entities.CorrugatedSheetOrderTransfers.Properties.Certification.Label", resourceCulture);
            }
        }
        
        internal static string Entities_CorrugatedSheetOrderTransfers_Properties_ClosedOnly_Label {
            get {
                return ResourceManager.GetString("Entities.CorrugatedSheetOrderTransfers.Properties.ClosedOnly.Label", resourceCulture);
            }
        }
        
        internal static string Entities_CorrugatedSheetOrderTransfers_Properties_Selected_Label {
            get {
                return ResourceManager.GetString("Entities.CorrugatedSheetOrderTransfers.Properties.Selected.Label", resourceCulture);
            }
        }
        
        internal static string Entities_CorrugatedSheetOrderTransfers_Properties_SuitableOrders_Label {
            get {
                return ResourceManager.GetString("Entities.CorrugatedSheetOrderTransfers.Properties.SuitableOrders.Label", resourceCulture);
            }
        }
        
        internal static string Entities_CorrugatedSheetsCosts_Properties_ShowAllSuppliers_Label {
            get {
                return ResourceManager.GetString("Entities.CorrugatedSheetsCosts.Properties.ShowAllSuppliers.Label", resourceCulture);
            }
        }
        
        internal static string Entities_CorrugatedSheetsCosts_Properties_ShowCorrugatedSheetSuppliers_Label {
            get {
                return ResourceManager.GetString("Entities.CorrugatedSheetsCosts.Properties.ShowCorrugatedSheetSuppliers.Label", resourceCulture);
            }
        }
        
        internal static string Entities_CostCenter_CostCenter_Label {
            get {
                return ResourceManager.GetString("Entities.CostCenter.CostCenter.Label", resourceCulture);
            }
        }
        
        internal static string Entities_CostCenter_CostCenterCode_Label {
            get {
                return ResourceManager.GetString("Entities.CostCenter.CostCenterCode.Label", resourceCulture);
            }
        }
        
        internal static string Entities_CostCenter_CostCenterDescription_Label {
            get {
                return ResourceManager.GetString("Entities.CostCenter.CostCenterDescription.Label", resourceCulture);
            }
        }
        
        internal static string Entities_CostCenter_FatherCostCenter_Label {
            get {
                return ResourceManager.GetString("Entities.CostCenter.FatherCostCenter.Label", resourceCulture);
            }
        }
        
        internal static string Entities_CostCenter_Properties_Department_Label {
            get {
                return ResourceManager.GetString("Entities.CostCenter.Properties.Department.Label", resourceCulture);
            }
        }
        
        internal static string Entities_CostCenter_Properties_Plant_Label {
            get {
                return ResourceManager.GetString("Entities.CostCenter.Properties.Plant.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Costs_Properties_AGGCARTA_Label {
            get {
                return ResourceManager.GetString("Entities.Costs.Properties.AGGCARTA.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Costs_Properties_AGGCRT_Label {
            get {
                return ResourceManager.GetString("Entities.Costs.Properties.AGGCRT.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Costs_Properties_AMMAVV_Label {
            get {
                return ResourceManager.GetString("Entities.Costs.Properties.AMMAVV.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Costs_Properties_AMMPROD_Label {
            get {
                return ResourceManager.GetString("Entities.Costs.Properties.AMMPROD.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Costs_Properties_CARTA_Label {
            get {
                return ResourceManager.GetString("Entities.Costs.Properties.CARTA.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Costs_Properties_CATFIX_Label {
            get {
                return ResourceManager.GetString("Entities.Costs.Properties.CATFIX.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Costs_Properties_COMM_Label {
            get {
                return ResourceManager.GetString("Entities.Costs.Properties.COMM.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Costs_Properties_CRT_Label {
            get {
                return ResourceManager.GetString("Entities.Costs.Properties.CRT.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Costs_Properties_CRTINO_Label {
            get {
                return ResourceManager.GetString("Entities.Costs.Properties.CRTINO.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Costs_Properties_CRTW_Label {
            get {
                return ResourceManager.GetString("Entities.Costs.Properties.CRTW.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Costs_Properties_CTT_Label {
            get {
                return ResourceManager.GetString("Entities.Costs.Properties.CTT.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Costs_Properties_DISC1_Label {
            get {
                return ResourceManager.GetString("Entities.Costs.Properties.DISC1.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Costs_Properties_DISC2_Label {
            get {
                return ResourceManager.GetString("Entities.Costs.Properties.DISC2.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Costs_Properties_DISCS_Label {
            get {
                return ResourceManager.GetString("Entities.Costs.Properties.DISCS.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Costs_Properties_DYNS_Label {
            get {
                return ResourceManager.GetString("Entities.Costs.Properties.DYNS.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Costs_Properties_FIXAVV_Label {
            get {
                return ResourceManager.GetString("Entities.Costs.Properties.FIXAVV.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Costs_Properties_FIXPROD_Label {
            get {
                return ResourceManager.GetString("Entities.Costs.Properties.FIXPROD.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Costs_Properties_LAVINTA_Label {
            get {
                return ResourceManager.GetString("Entities.Costs.Properties.LAVINTA.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Costs_Properties_LAVINTF_Label {
            get {
                return ResourceManager.GetString("Entities.Costs.Properties.LAVINTF.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Costs_Properties_LAVINTV_Label {
            get {
                return ResourceManager.GetString("Entities.Costs.Properties.LAVINTV.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Costs_Properties_MAT_Label {
            get {
                return ResourceManager.GetString("Entities.Costs.Properties.MAT.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Costs_Properties_MATMAC_Label {
            get {
                return ResourceManager.GetString("Entities.Costs.Properties.MATMAC.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Costs_Properties_MRK_Label {
            get {
                return ResourceManager.GetString("Entities.Costs.Properties.MRK.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Costs_Properties_PLT_Label {
            get {
                return ResourceManager.GetString("Entities.Costs.Properties.PLT.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Costs_Properties_REB_Label {
            get {
                return ResourceManager.GetString("Entities.Costs.Properties.REB.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Costs_Properties_SLSCMM_Label {
            get {
                return ResourceManager.GetString("Entities.Costs.Properties.SLSCMM.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Costs_Properties_STR_Label {
            get {
                return ResourceManager.GetString("Entities.Costs.Properties.STR.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Costs_Properties_SUBW_Label {
            get {
                return ResourceManager.GetString("Entities.Costs.Properties.SUBW.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Costs_Properties_TRIPAGG_Label {
            get {
                return ResourceManager.GetString("Entities.Costs.Properties.TRIPAGG.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Costs_Properties_TRSP_Label {
            get {
                return ResourceManager.GetString("Entities.Costs.Properties.TRSP.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Costs_Properties_VARAVV_Label {
            get {
                return ResourceManager.GetString("Entities.Costs.Properties.VARAVV.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Costs_Properties_VARPROD_Label {
            get {
                return ResourceManager.GetString("Entities.Costs.Properties.VARPROD.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Costs_Properties_VAT_Label {
            get {
                return ResourceManager.GetString("Entities.Costs.Properties.VAT.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Costs_Validator_CARTA_CostIsZero_Label {
            get {
                return ResourceManager.GetString("Entities.Costs.Validator.CARTA.CostIsZero.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Counter_Properties_ConditionTableField_Label {
            get {
                return ResourceManager.GetString("Entities.Counter.Properties.ConditionTableField.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Counter_Properties_DynamicPrefix_Label {
            get {
                return ResourceManager.GetString("Entities.Counter.Properties.DynamicPrefix.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Counter_Properties_NextAvailableNumber_Label {
            get {
                return ResourceManager.GetString("Entities.Counter.Properties.NextAvailableNumber.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Counter_Properties_Padding_Label {
            get {
                return ResourceManager.GetString("Entities.Counter.Properties.Padding.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Counter_Properties_PaddingChar_Label {
            get {
                return ResourceManager.GetString("Entities.Counter.Properties.PaddingChar.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Counter_Properties_Prefix_Label {
            get {
                return ResourceManager.GetString("Entities.Counter.Properties.Prefix.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Counter_Properties_Suffix_Label {
            get {
                return ResourceManager.GetString("Entities.Counter.Properties.Suffix.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Counter_Properties_Table_Label {
            get {
                return ResourceManager.GetString("Entities.Counter.Properties.Table.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Counter_Properties_TableFieldValueConditions_Label {
            get {
                return ResourceManager.GetString("Entities.Counter.Properties.TableFieldValueConditions.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Counter_Properties_Users_Label {
            get {
                return ResourceManager.GetString("Entities.Counter.Properties.Users.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Country_Properties_CountryName_Spain_Label {
            get {
                return ResourceManager.GetString("Entities.Country.Properties.CountryName.Spain.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Country_Properties_IsoCode_Label {
            get {
                return ResourceManager.GetString("Entities.Country.Properties.IsoCode.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Country_Properties_PhonePrefix_Label {
            get {
                return ResourceManager.GetString("Entities.Country.Properties.PhonePrefix.Label", resourceCulture);
            }
        }
        
        internal static string Entities_CronJob_Properties_AlarmStock_Label {
            get {
                return ResourceManager.GetString("Entities.CronJob.Properties.AlarmStock.Label", resourceCulture);
            }
        }
        
        internal static string Entities_CronJob_Properties_AlarmStockCompleted_Label {
            get {
                return ResourceManager.GetString("Entities.CronJob.Properties.AlarmStockCompleted.Label", resourceCulture);
            }
        }
        
        internal static string Entities_CronJob_Properties_AlarmStockFailed_Label {
            get {
                return ResourceManager.GetString("Entities.CronJob.Properties.AlarmStockFailed.Label", resourceCulture);
            }
        }
        
        internal static string Entities_CronJob_Properties_CorrugatedSheetClosedStock_Label {
            get {
                return ResourceManager.GetString("Entities.CronJob.Properties.CorrugatedSheetClosedStock.Label", resourceCulture);
            }
        }
        
        internal static string Entities_CronJob_Properties_ExecutableArguments_Label {
            get {
                return ResourceManager.GetString("Entities.CronJob.Properties.ExecutableArguments.Label", resourceCulture);
            }
        }
        
        internal static string Entities_CronJob_Properties_ExecutablePath_Label {
            get {
                return ResourceManager.GetString("Entities.CronJob.Properties.ExecutablePath.Label", resourceCulture);
            }
        }
        
        internal static string Entities_CronJob_Properties_ExecutedRepetitions_Label {
            get {
                return ResourceManager.GetString("Entities.CronJob.Properties.ExecutedRepetitions.Label", resourceCulture);
            }
        }
        
        internal static string Entities_CronJob_Properties_ExecutionTime_Label {
            get {
                return ResourceManager.GetString("Entities.CronJob.Properties.ExecutionTime.Label", resourceCulture);
            }
        }
        
        internal static string Entities_CronJob_Properties_ExtraRun_Label {
            get {
                return ResourceManager.GetString("Entities.CronJob.Properties.ExtraRun.Label", resourceCulture);
            }
        }
        
        internal static string Entities_CronJob_Properties_ExtraRunAlreadySet_Label {
            get {
                return ResourceManager.GetString("Entities.CronJob.Properties.ExtraRunAlreadySet.Label", resourceCulture);
            }
        }
        
        internal static string Entities_CronJob_Properties_FreshPalletCronJob_Label {
            get {
                return ResourceManager.GetString("Entities.CronJob.Properties.FreshPalletCronJob.Label", resourceCulture);
            }
        }
        
        internal static string Entities_CronJob_Properties_FreshPalletCronJobBody_Label {
            get {
                return ResourceManager.GetString("Entities.CronJob.Properties.FreshPalletCronJobBody.Label", resourceCulture);
            }
        }
        
        internal static string Entities_CronJob_Properties_InternalCronJob_Label {
            get {
                return ResourceManager.GetString("Entities.CronJob.Properties.InternalCronJob.Label", resourceCulture);
            }
        }
        
        internal static string Entities_CronJob_Properties_LastRun_Label {
            get {
                return ResourceManager.GetString("Entities.CronJob.Properties.LastRun.Label", resourceCulture);
            }
        }
        
        internal static string Entities_CronJob_Properties_LateDeliveries_Label {
            get {
                return ResourceManager.GetString("Entities.CronJob.Properties.LateDeliveries.Label", resourceCulture);
            }
        }
        
        internal static string Entities_CronJob_Properties_LatePurchaseOrderRows_Label {
            get {
                return ResourceManager.GetString("Entities.CronJob.Properties.LatePurchaseOrderRows.Label", resourceCulture);
            }
        }
        
        internal static string Entities_CronJob_Properties_LogEventId_Label {
            get {
                return ResourceManager.GetString("Entities.CronJob.Properties.LogEventId.Label", resourceCulture);
            }
        }
        
        internal static string Entities_CronJob_Properties_MaxRepetitions_Label {
            get {
                return ResourceManager.GetString("Entities.CronJob.Properties.MaxRepetitions.Label", resourceCulture);
            }
        }
        
        internal static string Entities_CronJob_Properties_NoLateDeliveries_Label {
            get {
                return ResourceManager.GetString("Entities.CronJob.Properties.NoLateDeliveries.Label", resourceCulture);
            }
        }
        
        internal static string Entities_CronJob_Properties_NoLatePurchaseOrderRows_Label {
            get {
                return ResourceManager.GetString("Entities.CronJob.Properties.NoLatePurchaseOrderRows.Label", resourceCulture);
            }
        }
        
        internal static string Entities_CronJob_Properties_NoYesterdaySalesOrderRow_Label {
            get {
                return ResourceManager.GetString("Entities.CronJob.Properties.NoYesterdaySalesOrderRow.Label", resourceCulture);
            }
        }
        
        internal static string Entities_CronJob_Properties_OpenedAndExpiredQuoteRows_Label {
            get {
                return ResourceManager.GetString("Entities.CronJob.Properties.OpenedAndExpiredQuoteRows.Label", resourceCulture);
            }
        }
        
        internal static string Entities_CronJob_Properties_SetExtraRun_Label {
            get {
                return ResourceManager.GetString("Entities.CronJob.Properties.SetExtraRun.Label", resourceCulture);
            }
        }
        
        internal static string Entities_CronJob_Properties_YesterdaySalesOrderRows_Label {
            get {
                return ResourceManager.GetString("Entities.CronJob.Properties.YesterdaySalesOrderRows.Label", resourceCulture);
            }
        }
        
        internal static string Entities_CronJobUsers_Properties_UsersToNotify_Label {
            get {
                return ResourceManager.GetString("Entities.CronJobUsers.Properties.UsersToNotify.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Currency_Properties_ExchangeRatesHistory_Label {
            get {
                return ResourceManager.GetString("Entities.Currency.Properties.ExchangeRatesHistory.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Currency_Properties_Symbol_Label {
            get {
                return ResourceManager.GetString("Entities.Currency.Properties.Symbol.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_AssignSalesAgent_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.AssignSalesAgent.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_AssignSalesAgent2_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.AssignSalesAgent2.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_CustomerPalletization_Text {
            get {
                return ResourceManager.GetString("Entities.Customer.CustomerPalletization.Text", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_PreferredDeliveryMode_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.PreferredDeliveryMode.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_ProductionTolerances_Text {
            get {
                return ResourceManager.GetString("Entities.Customer.ProductionTolerances.Text", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_AccountingRisk_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.AccountingRisk.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_AdditionalCopies_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.AdditionalCopies.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_AddressType_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.AddressType.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_AdvanceAccountingRisk_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.AdvanceAccountingRisk.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_AreaTransportCost_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.AreaTransportCost.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Customer_Properties_AvailableRisk_Label {
            get {
                return ResourceManager.GetString("Entities.Customer.Properties.AvailableRisk.Label", resourceCulture);
            }
        }
    }
}
