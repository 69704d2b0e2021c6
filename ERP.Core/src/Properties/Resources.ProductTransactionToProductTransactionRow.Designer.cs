namespace ERP.Core.Properties {
    internal partial class Resources {
        
        internal static string Entities_ProductTransaction_Properties_TransportDate_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.TransportDate.Label", resourceCulture);
            }
        }

        internal static string Entities_ProductTransaction_Properties_TransportHour_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.TransportHour.Label", resourceCulture);
            }
        }

        internal static string Entities_ProductTransaction_Properties_TransportTime_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.TransportTime.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Properties_TripDocumentNumber_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.TripDocumentNumber.Label", resourceCulture);
            }
        }

        internal static string Entities_ProductTransaction_Properties_UdcNumber_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.UdcNumber.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Properties_ValueDiscount_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.ValueDiscount.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Properties_ValuePerUnit_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.ValuePerUnit.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Properties_VatlessTotal_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.VatlessTotal.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Properties_VoucherNumber_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.VoucherNumber.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Properties_WasteQuantityInvalid_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.WasteQuantityInvalid.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Properties_WasteReasonsNotCompiled_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.WasteReasonsNotCompiled.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_ReadPallets_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.ReadPallets.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionChild_Properties_NewProductTransactions_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionChild.Properties.NewProductTransactions.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionChild_Properties_OriginalProductTransaction_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionChild.Properties.OriginalProductTransaction.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionReasons_Properties_ProductTransactionReason_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionReasons.Properties.ProductTransactionReason.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRow_Properties_AdvancedInvoiceCreditNoteFound_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.AdvancedInvoiceCreditNoteFound.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRow_Properties_Amount_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.Amount.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRow_Properties_AmountValue_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.AmountValue.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRow_Properties_AmountValueSum_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.AmountValueSum.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRow_Properties_Assembled_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.Assembled.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRow_Properties_BlockedBySales_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.BlockedBySales.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRow_Properties_CantTransferUDCProductFromNONUdcDepositToUDCDeposit_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.CantTransferUDCProductFromNONUdcDepositToUDCDeposit.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRow_Properties_CatalogPriceWarningMessage_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.CatalogPriceWarningMessage.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRow_Properties_CloseSubContractorAndGenerateWaste_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.CloseSubContractorAndGenerateWaste.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRow_Properties_ConaiPriceDate_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.ConaiPriceDate.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRow_Properties_ConaiWeightWarning_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.ConaiWeightWarning.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRow_Properties_CostPerUnit_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.CostPerUnit.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRow_Properties_CustomerDeadlineWarning_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.CustomerDeadlineWarning.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRow_Properties_CustomerPaymentMethodWarning_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.CustomerPaymentMethodWarning.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRow_Properties_CustomerSalesAgentWarning_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.CustomerSalesAgentWarning.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRow_Properties_CustomsTariff_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.CustomsTariff.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRow_Properties_DeletedCustomerDestination_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.DeletedCustomerDestination.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRow_Properties_DeliveryAlert_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.DeliveryAlert.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRow_Properties_DeliveryAlertSameCustomerReference_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.DeliveryAlertSameCustomerReference.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRow_Properties_DeliveryAlertSameOrder_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.DeliveryAlertSameOrder.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRow_Properties_DepositLocationAlert_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.DepositLocationAlert.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRow_Properties_DimensionWarning_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.DimensionWarning.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRow_Properties_DiscountAmount_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.DiscountAmount.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRow_Properties_ExpirationDate_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.ExpirationDate.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRow_Properties_FinalBalancePerUnit_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.FinalBalancePerUnit.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRow_Properties_FinishedGoodTransformationMovementsWithoutProductionOrderRowAlert_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.FinishedGoodTransformationMovementsWithoutProductionOrderRowAlert.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRow_Properties_FoundLaterMovementsWithSameNumerCounterWarning_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.FoundLaterMovementsWithSameNumerCounterWarning.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRow_Properties_FoundPalletizationRowsWithoutQuantity_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.FoundPalletizationRowsWithoutQuantity.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRow_Properties_FoundPalletizationRowsWithoutUdcNumber_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.FoundPalletizationRowsWithoutUdcNumber.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRow_Properties_FoundPalletizationRowsWithSameQuantity_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.FoundPalletizationRowsWithSameQuantity.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRow_Properties_FreePalletQuantity_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.FreePalletQuantity.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRow_Properties_GrossWeight_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.GrossWeight.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRow_Properties_InboundProductTransactionsWithInvoiceValuePerUnitDiffrentFromPurchaseOrder_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.InboundProductTransactionsWithInvoiceValuePerUnitDiffrentFromPurchaseOrder.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRow_Properties_InboundProductTransactionsWithSupplierAndInvoiceValuePerUnitZero_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.InboundProductTransactionsWithSupplierAndInvoiceValuePerUnitZero.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRow_Properties_InboundProductTransactionsWithSupplierAndValuePerUnitZero_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.InboundProductTransactionsWithSupplierAndValuePerUnitZero.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRow_Properties_InboundProductTransactionsWithValuePerUnitDiffrentFromPurchaseOrder_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.InboundProductTransactionsWithValuePerUnitDiffrentFromPurchaseOrder.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRow_Properties_InitialBalancePerUnit_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.InitialBalancePerUnit.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRow_Properties_InvoiceCustomerWarning_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.InvoiceCustomerWarning.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRow_Properties_LastOrder_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.LastOrder.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRow_Properties_LastOrderDate_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.LastOrderDate.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRow_Properties_LinkedProduct_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.LinkedProduct.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRow_Properties_LinkedProductTransaction_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.LinkedProductTransaction.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRow_Properties_LinkedProductTransactionRow_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.LinkedProductTransactionRow.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRow_Properties_LinkedProductTransactionRowDate_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.LinkedProductTransactionRowDate.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRow_Properties_LinkedProductTransactionRowDateFrom_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.LinkedProductTransactionRowDateFrom.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRow_Properties_LinkedProductTransactionRowDateTo_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.LinkedProductTransactionRowDateTo.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRow_Properties_LoadBalancePerUnit_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.LoadBalancePerUnit.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRow_Properties_MaxOutboundAmountAlert_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.MaxOutboundAmountAlert.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRow_Properties_Mode_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.Mode.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRow_Properties_MustShipSameProductAlert_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.MustShipSameProductAlert.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRow_Properties_NegativeValueWarning_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.NegativeValueWarning.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRow_Properties_NetWeight_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.NetWeight.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRow_Properties_NewStock_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.NewStock.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRow_Properties_NotAssembled_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.NotAssembled.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRow_Properties_OrderCheckAlert_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.OrderCheckAlert.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRow_Properties_OrderNumber_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.OrderNumber.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRow_Properties_OrderProductWarning_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.OrderProductWarning.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRow_Properties_OriginalInvoiceCustomer_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.OriginalInvoiceCustomer.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRow_Properties_OriginalInvoiceCustomerCode_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.OriginalInvoiceCustomerCode.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRow_Properties_OriginalProductionOrderRow_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.OriginalProductionOrderRow.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRow_Properties_OtherCustomerDocuments_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.OtherCustomerDocuments.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRow_Properties_OtherSuppliersDocuments_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.OtherSuppliersDocuments.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRow_Properties_PalletQuantityFromBom_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.PalletQuantityFromBom.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRow_Properties_PalletsWeight_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.PalletsWeight.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRow_Properties_ProductAlert_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.ProductAlert.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRow_Properties_ProductCategoryAlert_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.ProductCategoryAlert.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRow_Properties_ProductConaiWeightWarning_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.ProductConaiWeightWarning.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRow_Properties_ProductCustomsCodeNotFound_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.ProductCustomsCodeNotFound.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRow_Properties_ProductionOrderNotCompleted_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.ProductionOrderNotCompleted.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRow_Properties_ProductTransaction_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.ProductTransaction.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRow_Properties_PurchaseOrderRowInvoiceValuePerUnitWarning_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.PurchaseOrderRowInvoiceValuePerUnitWarning.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRow_Properties_QuantityOnSupplierLotShouldBeBiggerThanConsumption_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.QuantityOnSupplierLotShouldBeBiggerThanConsumption.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRow_Properties_QuantityWarning_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.QuantityWarning.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRow_Properties_ReferenceMissingAlert_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.ReferenceMissingAlert.Label", resourceCulture);
            }
        }

        internal static string Entities_ProductTransactionRow_Properties_RemoveFromDocument_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.RemoveFromDocument.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRow_Properties_RevertSplittedPallets_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.RevertSplittedPallets.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRow_Properties_SalesOrderMissingAlert_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.SalesOrderMissingAlert.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRow_Properties_SalesOrderRowDifferentCustomer_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.SalesOrderRowDifferentCustomer.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRow_Properties_SalesOrderRowInvoiceValuePerUnitWarning_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.SalesOrderRowInvoiceValuePerUnitWarning.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRow_Properties_ShowUnselected_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.ShowUnselected.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRow_Properties_StereoOrCutterOpenOrders_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.StereoOrCutterOpenOrders.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRow_Properties_SupplierDeadlineWarning_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.SupplierDeadlineWarning.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRow_Properties_SupplierLot_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.SupplierLot.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRow_Properties_SupplierPaymentMethodWarning_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.SupplierPaymentMethodWarning.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRow_Properties_SupplierSalesAgentWarning_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.SupplierSalesAgentWarning.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRow_Properties_ToCheckPalletsFound_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.ToCheckPalletsFound.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRow_Properties_TotalAmountValue_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.TotalAmountValue.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRow_Properties_TransactionCarriageTypeAlert_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.TransactionCarriageTypeAlert.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRow_Properties_TransactionCertificationAlert_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.TransactionCertificationAlert.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRow_Properties_TransactionCurrencyAlert_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.TransactionCurrencyAlert.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRow_Properties_TransactionDeadlineAlert_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.TransactionDeadlineAlert.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRow_Properties_TransactionDepositAlert_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.TransactionDepositAlert.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRow_Properties_TransactionDestinationAlert_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.TransactionDestinationAlert.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRow_Properties_TransactionDiscountAlert_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.TransactionDiscountAlert.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRow_Properties_TransactionExchangeRateValueAlert_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.TransactionExchangeRateValueAlert.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRow_Properties_TransactionLinkedProductTransactionRowMissingAlert_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.TransactionLinkedProductTransactionRowMissingAlert.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRow_Properties_TransactionMachineAlert_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.TransactionMachineAlert.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRow_Properties_TransactionMainQuantityAlert_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.TransactionMainQuantityAlert.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRow_Properties_TransactionMainQuantityNegativeAlert_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.TransactionMainQuantityNegativeAlert.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRow_Properties_TransactionMainQuantityNotUdcAlert_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.TransactionMainQuantityNotUdcAlert.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRow_Properties_TransactionMainQuantityPositiveAlert_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.TransactionMainQuantityPositiveAlert.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRow_Properties_TransactionMainQuantityProvisionalStockInvalidAlert_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.TransactionMainQuantityProvisionalStockInvalidAlert.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRow_Properties_TransactionOnlyCasesOrdersAlert_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.TransactionOnlyCasesOrdersAlert.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRow_Properties_TransactionOnlySheetOrdersAlert_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.TransactionOnlySheetOrdersAlert.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRow_Properties_TransactionOrderAdmissionSameCustomerReferenceAlert_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.TransactionOrderAdmissionSameCustomerReferenceAlert.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRow_Properties_TransactionOrderAdmissionSameOrderAlert_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.TransactionOrderAdmissionSameOrderAlert.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRow_Properties_TransactionPaymentMethodAlert_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.TransactionPaymentMethodAlert.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRow_Properties_TransactionProductCategoryAlert_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.TransactionProductCategoryAlert.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRow_Properties_TransactionProductionOrderMissingAlert_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.TransactionProductionOrderMissingAlert.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRow_Properties_TransactionSalesAgentAlert_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.TransactionSalesAgentAlert.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRow_Properties_TransactionSeriesAlert_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.TransactionSeriesAlert.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRow_Properties_TransactionTransactionTypeAlert_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.TransactionTransactionTypeAlert.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRow_Properties_TransactionTransportTypeAlert_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.TransactionTransportTypeAlert.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRow_Properties_UnloadBalancePerUnit_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.UnloadBalancePerUnit.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRow_Properties_UnsuitablePalletsFound_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.UnsuitablePalletsFound.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRow_Properties_UsingTripPalletAlert_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.UsingTripPalletAlert.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRow_Properties_ValuePerUnitWarning_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.ValuePerUnitWarning.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransactionRow_Properties_Vat_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransactionRow.Properties.Vat.Label", resourceCulture);
            }
        }
    }
}
