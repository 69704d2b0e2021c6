namespace ERP.Core.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal partial class Resources {
        
        internal static string Entities_ProductStock_Properties_SubcontractorWorkDepositsStock_Label {
            get {
                return ResourceManager.GetString("Entities.ProductStock.Properties.SubcontractorWorkDepositsStock.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductStock_Properties_SubcontractorWorkDepositsStockMQ_Label {
            get {
                return ResourceManager.GetString("Entities.ProductStock.Properties.SubcontractorWorkDepositsStockMQ.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductStock_Properties_TotalFinalStock_Label {
            get {
                return ResourceManager.GetString("Entities.ProductStock.Properties.TotalFinalStock.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductStock_Properties_TotalInitialStock_Label {
            get {
                return ResourceManager.GetString("Entities.ProductStock.Properties.TotalInitialStock.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductStock_Properties_TotalLoadedQuantity_Label {
            get {
                return ResourceManager.GetString("Entities.ProductStock.Properties.TotalLoadedQuantity.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductStock_Properties_TotalUnloadedQuantity_Label {
            get {
                return ResourceManager.GetString("Entities.ProductStock.Properties.TotalUnloadedQuantity.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductStock_Properties_UnderAlarmStock_Label {
            get {
                return ResourceManager.GetString("Entities.ProductStock.Properties.UnderAlarmStock.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductStock_Properties_UnderMinimumStock_Label {
            get {
                return ResourceManager.GetString("Entities.ProductStock.Properties.UnderMinimumStock.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductStock_Properties_UnloadedQuantity_Label {
            get {
                return ResourceManager.GetString("Entities.ProductStock.Properties.UnloadedQuantity.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductStock_Properties_UnloadedQuantity2_Label {
            get {
                return ResourceManager.GetString("Entities.ProductStock.Properties.UnloadedQuantity2.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductStock_Properties_UnloadedQuantityKG_Label {
            get {
                return ResourceManager.GetString("Entities.ProductStock.Properties.UnloadedQuantityKG.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductStock_Properties_UnloadedQuantityM2_Label {
            get {
                return ResourceManager.GetString("Entities.ProductStock.Properties.UnloadedQuantityM2.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductStockPerDepositReport_Properties_ShowOnlyNegativeStock_Label {
            get {
                return ResourceManager.GetString("Entities.ProductStockPerDepositReport.Properties.ShowOnlyNegativeStock.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductStockPerDepositReport_Properties_ShowProductDatas_Label {
            get {
                return ResourceManager.GetString("Entities.ProductStockPerDepositReport.Properties.ShowProductDatas.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductStocks_Properties_AvailableStock_Label {
            get {
                return ResourceManager.GetString("Entities.ProductStocks.Properties.AvailableStock.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductStocks_Properties_ImmediateAvailableStock_Label {
            get {
                return ResourceManager.GetString("Entities.ProductStocks.Properties.ImmediateAvailableStock.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductStocks_Properties_ImmediateAvailableStockMQ_Label {
            get {
                return ResourceManager.GetString("Entities.ProductStocks.Properties.ImmediateAvailableStockMQ.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Deca_MissingAppearanceDescription {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Deca.MissingAppearanceDescription", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Deca_MissingCarrierName {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Deca.MissingCarrierName", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Deca_MissingCarrierVatnumber {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Deca.MissingCarrierVatnumber", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Deca_MissingDepositAddress {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Deca.MissingDepositAddress", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Deca_MissingGrossWeight {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Deca.MissingGrossWeight", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Deca_MissingHolderDestinationAddress {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Deca.MissingHolderDestinationAddress", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Deca_MissingLicensePlate {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Deca.MissingLicensePlate", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Deca_MissingTransportDateTime {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Deca.MissingTransportDateTime", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Messages_ReturnOrPayPalletsDocumentUpdated_Text {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Messages.ReturnOrPayPalletsDocumentUpdated.Text", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Parse_Text {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Parse.Text", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Properties_AlternativeAmount_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.AlternativeAmount.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Properties_AlternativeConsumed_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.AlternativeConsumed.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Properties_AlternativePrice_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.AlternativePrice.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Properties_AlternativeQuantity_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.AlternativeQuantity.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Properties_Appearance_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.Appearance.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Properties_AuthorSupplier_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.AuthorSupplier.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Properties_BuildTrip_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.BuildTrip.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Properties_Carrier_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.Carrier.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Properties_CarrierCopy_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.CarrierCopy.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Properties_CarrierFilter_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.CarrierFilter.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Properties_Consumed_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.Consumed.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Properties_Consumption_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.Consumption.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Properties_Counter_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.Counter.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Properties_CreateDeposit_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.CreateDeposit.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Properties_CreditGroup_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.CreditGroup.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Properties_Customer_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.Customer.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Properties_CustomerFilter_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.CustomerFilter.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Properties_CustomerIssueDate_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.CustomerIssueDate.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Properties_Delivered_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.Delivered.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Properties_DeliveryDate_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.DeliveryDate.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Properties_DeliveryTransactionTypeMatching_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.DeliveryTransactionTypeMatching.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Properties_Deposit_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.Deposit.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Properties_Deposit_UdcHandle_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.Deposit.UdcHandle.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Properties_DepositAndDestinationDepositEqual_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.DepositAndDestinationDepositEqual.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Properties_DepositFilter_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.DepositFilter.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Properties_DepositStock_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.DepositStock.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Properties_Destination_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.Destination.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Properties_DestinationDeposit_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.DestinationDeposit.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Properties_DestinationDepositCode_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.DestinationDepositCode.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Properties_Discount_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.Discount.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Properties_Document_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.Document.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Properties_DocumentDate_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.DocumentDate.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Properties_DocumentNumber_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.DocumentNumber.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Properties_DocumentNumberAlreadyUsed_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.DocumentNumberAlreadyUsed.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Properties_DocumentNumberCounterId_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.DocumentNumberCounterId.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Properties_EmissionDate_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.EmissionDate.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Properties_EstimatedQuantity_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.EstimatedQuantity.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Properties_ExpectedDeliveryDate_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.ExpectedDeliveryDate.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Properties_ExpectedDeliveryTime_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.ExpectedDeliveryTime.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Properties_ExternalDocumentNumber_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.ExternalDocumentNumber.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Properties_FirstWaste_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.FirstWaste.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Properties_FirstWasteQuantity_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.FirstWasteQuantity.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Properties_HolderDeposit_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.HolderDeposit.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Properties_HolderDeposit_NotUdcHandle_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.HolderDeposit.NotUdcHandle.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Properties_IncompatibleTransactionTypeDocumentNumber_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.IncompatibleTransactionTypeDocumentNumber.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Properties_InStockUdcNumber_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.InStockUdcNumber.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Properties_InvoiceCustomer_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.InvoiceCustomer.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Properties_InvoiceCustomerCode_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.InvoiceCustomerCode.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Properties_InvoiceDate_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.InvoiceDate.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Properties_InvoiceMeasureUnit_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.InvoiceMeasureUnit.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Properties_InvoiceNumber_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.InvoiceNumber.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Properties_InvoicePrice_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.InvoicePrice.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Properties_InvoiceQuantity_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.InvoiceQuantity.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Properties_InvoiceValuePerUnit_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.InvoiceValuePerUnit.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Properties_IsDeliveryDestintionMatching_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.IsDeliveryDestintionMatching.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Properties_IssueDate_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.IssueDate.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Properties_IssueDateTime_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.IssueDateTime.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Properties_LastOutbound_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.LastOutbound.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Properties_LinkedProductTransaction_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.LinkedProductTransaction.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Properties_LinkedRowsFound_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.LinkedRowsFound.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Properties_LinkedRowsFoundBody_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.LinkedRowsFoundBody.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Properties_LoadDate_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.LoadDate.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Properties_LoadTime_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.LoadTime.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Properties_Machine_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.Machine.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Properties_MachineFilter_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.MachineFilter.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Properties_MainPrice_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.MainPrice.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Properties_MainQuantity_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.MainQuantity.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Properties_MissingSubcontractorHolderDeposit_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.MissingSubcontractorHolderDeposit.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Properties_NotDelivered_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.NotDelivered.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Properties_OrderDateReference_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.OrderDateReference.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Properties_OrderNumberReference_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.OrderNumberReference.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Properties_OriginDeposit_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.OriginDeposit.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Properties_PaymentDate_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.PaymentDate.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Properties_PaymentMethodOrDeadlineNotMatching_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.PaymentMethodOrDeadlineNotMatching.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Properties_Plant_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.Plant.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Properties_PlantInbound_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.PlantInbound.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Properties_PreExpensePerUnit_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.PreExpensePerUnit.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Properties_ProductionOrderFilter_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.ProductionOrderFilter.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Properties_ProductionOrderRowStock_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.ProductionOrderRowStock.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Properties_ProductTransactionTypeId_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.ProductTransactionTypeId.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Properties_PurchaseOrderFilter_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.PurchaseOrderFilter.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Properties_QuantityBiggerThanStock_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.QuantityBiggerThanStock.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Properties_QuantityDifferentFromCalculated_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.QuantityDifferentFromCalculated.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Properties_QuantityLesserThanCalculated_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.QuantityLesserThanCalculated.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Properties_RawMaterialConsumption_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.RawMaterialConsumption.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Properties_Relabelling_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.Relabelling.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Properties_Return_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.Return.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Properties_ReturnToSupplier_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.ReturnToSupplier.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Properties_SalesOrderFilter_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.SalesOrderFilter.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Properties_SecondWaste_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.SecondWaste.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Properties_SecondWasteQuantity_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.SecondWasteQuantity.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Properties_SelectedQuantity_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.SelectedQuantity.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Properties_ShortAlternativeValuePerUnit_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.ShortAlternativeValuePerUnit.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Properties_ShortDiscountedValuePerUnit_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.ShortDiscountedValuePerUnit.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Properties_ShortDocument_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.ShortDocument.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Properties_ShortDocumentCurrenctInvoiceValuePerUnit_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.ShortDocumentCurrenctInvoiceValuePerUnit.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Properties_ShortInvoice_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.ShortInvoice.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Properties_ShortInvoiceMeasureUnit_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.ShortInvoiceMeasureUnit.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Properties_ShortInvoiceValuePerUnit_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.ShortInvoiceValuePerUnit.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Properties_ShortMainValuePerUnit_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.ShortMainValuePerUnit.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Properties_ShortSelectedQuantity_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.ShortSelectedQuantity.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Properties_ShowOnlyCustomerIssueDateEmpty_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.ShowOnlyCustomerIssueDateEmpty.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Properties_SignedCopy_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.SignedCopy.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Properties_State_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.State.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Properties_SubCarrier_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.SubCarrier.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Properties_Supplier_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.Supplier.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Properties_TheoreticalUdcNumber_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.TheoreticalUdcNumber.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Properties_ThirdWaste_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.ThirdWaste.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Properties_ThirdWasteQuantity_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.ThirdWasteQuantity.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Properties_TransactionType_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.TransactionType.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Properties_TransfereeCopy_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.TransfereeCopy.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductTransaction_Properties_TransfererCopy_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.TransfererCopy.Label", resourceCulture);
            }
        }
    }
}
