namespace ERP.Core.Properties {
    internal partial class Resources {

        internal static string Entities_PurchaseOrder_Properties_Reason_Label {
            get {
                return ResourceManager.GetString("Entities.PurchaseOrder.Properties.Reason.Label", resourceCulture);
            }
        }
        
        internal static string Entities_PurchaseOrder_Properties_Show_Label {
            get {
                return ResourceManager.GetString("Entities.PurchaseOrder.Properties.Show.Label", resourceCulture);
            }
        }
        
        internal static string Entities_PurchaseOrder_Properties_ShowProductTransactionRow_Label {
            get {
                return ResourceManager.GetString("Entities.PurchaseOrder.Properties.ShowProductTransactionRow.Label", resourceCulture);
            }
        }
        
        internal static string Entities_PurchaseOrder_SupplierFilter_Label {
            get {
                return ResourceManager.GetString("Entities.PurchaseOrder.SupplierFilter.Label", resourceCulture);
            }
        }
        
        internal static string Entities_PurchaseOrderReason_Item_Label {
            get {
                return ResourceManager.GetString("Entities.PurchaseOrderReason.Item.Label", resourceCulture);
            }
        }
        
        internal static string Entities_PurchaseOrderReasonsTransactionTypes_Add_Label {
            get {
                return ResourceManager.GetString("Entities.PurchaseOrderReasonsTransactionTypes.Add.Label", resourceCulture);
            }
        }
        
        internal static string Entities_PurchaseOrderRow_Properties_DiscountedAmount_Label {
            get {
                return ResourceManager.GetString("Entities.PurchaseOrderRow.Properties.DiscountedAmount.Label", resourceCulture);
            }
        }
        
        internal static string Entities_PurchaseOrderRow_Properties_HasBeenReminded_Label {
            get {
                return ResourceManager.GetString("Entities.PurchaseOrderRow.Properties.HasBeenReminded.Label", resourceCulture);
            }
        }
        
        internal static string Entities_PurchaseOrderRow_Properties_IsClosed_Label {
            get {
                return ResourceManager.GetString("Entities.PurchaseOrderRow.Properties.IsClosed.Label", resourceCulture);
            }
        }
        
        internal static string Entities_PurchaseOrderRow_Properties_ManufacturerSupplierCode_Label {
            get {
                return ResourceManager.GetString("Entities.PurchaseOrderRow.Properties.ManufacturerSupplierCode.Label", resourceCulture);
            }
        }
        
        internal static string Entities_PurchaseOrderRow_Properties_ManufacturerSupplierName1_Label {
            get {
                return ResourceManager.GetString("Entities.PurchaseOrderRow.Properties.ManufacturerSupplierName1.Label", resourceCulture);
            }
        }
        
        internal static string Entities_PurchaseOrderRow_Properties_OpenMessage_Label {
            get {
                return ResourceManager.GetString("Entities.PurchaseOrderRow.Properties.OpenMessage.Label", resourceCulture);
            }
        }
        
        internal static string Entities_PurchaseOrderRow_Properties_PrePallet_Label {
            get {
                return ResourceManager.GetString("Entities.PurchaseOrderRow.Properties.PrePallet.Label", resourceCulture);
            }
        }
        
        internal static string Entities_PurchaseOrderRow_Properties_Product_Label {
            get {
                return ResourceManager.GetString("Entities.PurchaseOrderRow.Properties.Product.Label", resourceCulture);
            }
        }
        
        internal static string Entities_PurchaseOrderRow_Properties_PurchaseOrderRowReminders_Label {
            get {
                return ResourceManager.GetString("Entities.PurchaseOrderRow.Properties.PurchaseOrderRowReminders.Label", resourceCulture);
            }
        }
        
        internal static string Entities_PurchaseOrderRow_Properties_PurchaseReference_Label {
            get {
                return ResourceManager.GetString("Entities.PurchaseOrderRow.Properties.PurchaseReference.Label", resourceCulture);
            }
        }
        
        internal static string Entities_PurchaseOrderRow_Properties_PurchaseReferenceDate_Label {
            get {
                return ResourceManager.GetString("Entities.PurchaseOrderRow.Properties.PurchaseReferenceDate.Label", resourceCulture);
            }
        }
        
        internal static string Entities_PurchaseOrderRow_Properties_PurchaseReferenceRow_Label {
            get {
                return ResourceManager.GetString("Entities.PurchaseOrderRow.Properties.PurchaseReferenceRow.Label", resourceCulture);
            }
        }
        
        internal static string Entities_PurchaseOrderRow_Properties_RowDetails_Label {
            get {
                return ResourceManager.GetString("Entities.PurchaseOrderRow.Properties.RowDetails.Label", resourceCulture);
            }
        }
        
        internal static string Entities_PurchaseOrderRow_Properties_SentExpectedConsumption_Label {
            get {
                return ResourceManager.GetString("Entities.PurchaseOrderRow.Properties.SentExpectedConsumption.Label", resourceCulture);
            }
        }
        
        internal static string Entities_PurchaseOrderRow_Properties_SentProductCode_Label {
            get {
                return ResourceManager.GetString("Entities.PurchaseOrderRow.Properties.SentProductCode.Label", resourceCulture);
            }
        }
        
        internal static string Entities_PurchaseOrderRow_Properties_SentProductDescription_Label {
            get {
                return ResourceManager.GetString("Entities.PurchaseOrderRow.Properties.SentProductDescription.Label", resourceCulture);
            }
        }
        
        internal static string Entities_PurchaseOrderRow_Properties_SentProductGroupCode_Label {
            get {
                return ResourceManager.GetString("Entities.PurchaseOrderRow.Properties.SentProductGroupCode.Label", resourceCulture);
            }
        }
        
        internal static string Entities_PurchaseOrderRow_Properties_SentProductProductionOrder_Label {
            get {
                return ResourceManager.GetString("Entities.PurchaseOrderRow.Properties.SentProductProductionOrder.Label", resourceCulture);
            }
        }
        
        internal static string Entities_PurchaseOrderRow_ToBeDeliveredTo_Label {
            get {
                return ResourceManager.GetString("Entities.PurchaseOrderRow.ToBeDeliveredTo.Label", resourceCulture);
            }
        }
        
        internal static string Entities_PurchaseOrderRows_Properties_IsClosed_Label {
            get {
                return ResourceManager.GetString("Entities.PurchaseOrderRows.Properties.IsClosed.Label", resourceCulture);
            }
        }
        
        internal static string Entities_PurchaseOrderRows_Properties_PreExpense_Label {
            get {
                return ResourceManager.GetString("Entities.PurchaseOrderRows.Properties.PreExpense.Label", resourceCulture);
            }
        }
        
        internal static string Entities_PurchaseOrderRowsReport_Properties_ShouldSeeOnlyRowsWithReminders_Label {
            get {
                return ResourceManager.GetString("Entities.PurchaseOrderRowsReport.Properties.ShouldSeeOnlyRowsWithReminders.Label", resourceCulture);
            }
        }
        
        internal static string Entities_PurchaseOrders_Properties_Delivered_Label {
            get {
                return ResourceManager.GetString("Entities.PurchaseOrders.Properties.Delivered.Label", resourceCulture);
            }
        }
        
        internal static string Entities_PurchaseOrders_Properties_Delivery_Label {
            get {
                return ResourceManager.GetString("Entities.PurchaseOrders.Properties.Delivery.Label", resourceCulture);
            }
        }
        
        internal static string Entities_PurchaseOrders_Properties_PurchaseOrder_Label {
            get {
                return ResourceManager.GetString("Entities.PurchaseOrders.Properties.PurchaseOrder.Label", resourceCulture);
            }
        }
        
        internal static string Entities_PurchaseOrders_Properties_PurchaseOrderRow_Label {
            get {
                return ResourceManager.GetString("Entities.PurchaseOrders.Properties.PurchaseOrderRow.Label", resourceCulture);
            }
        }
        
        internal static string Entities_PurchaseQuality_Properties_InnerlinerColor_Label {
            get {
                return ResourceManager.GetString("Entities.PurchaseQuality.Properties.InnerlinerColor.Label", resourceCulture);
            }
        }
        
        internal static string Entities_PurchaseQuality_Properties_OuterlinerColor_Label {
            get {
                return ResourceManager.GetString("Entities.PurchaseQuality.Properties.OuterlinerColor.Label", resourceCulture);
            }
        }
        
        internal static string Entities_PurchaseRequest_Properties_ArrivalDate_Label {
            get {
                return ResourceManager.GetString("Entities.PurchaseRequest.Properties.ArrivalDate.Label", resourceCulture);
            }
        }
        
        internal static string Entities_PurchaseRequest_Properties_MaterialArrivalDate_Label {
            get {
                return ResourceManager.GetString("Entities.PurchaseRequest.Properties.MaterialArrivalDate.Label", resourceCulture);
            }
        }
        
        internal static string Entities_PurchaseRequest_Properties_ProductWarning_Label {
            get {
                return ResourceManager.GetString("Entities.PurchaseRequest.Properties.ProductWarning.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Quality_Properties_Corrugated_Label {
            get {
                return ResourceManager.GetString("Entities.Quality.Properties.Corrugated.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Quality_Properties_DisposeCode_Label {
            get {
                return ResourceManager.GetString("Entities.Quality.Properties.DisposeCode.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Quality_Properties_Ect_Label {
            get {
                return ResourceManager.GetString("Entities.Quality.Properties.Ect.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Quality_Properties_EctBiggerThan_Label {
            get {
                return ResourceManager.GetString("Entities.Quality.Properties.EctBiggerThan.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Quality_Properties_EctEqualWithTolerance_Label {
            get {
                return ResourceManager.GetString("Entities.Quality.Properties.EctEqualWithTolerance.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Quality_Properties_EctLessThan_Label {
            get {
                return ResourceManager.GetString("Entities.Quality.Properties.EctLessThan.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Quality_Properties_EstimateQuality_Label {
            get {
                return ResourceManager.GetString("Entities.Quality.Properties.EstimateQuality.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Quality_Properties_Flute1_Label {
            get {
                return ResourceManager.GetString("Entities.Quality.Properties.Flute1.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Quality_Properties_Flute2_Label {
            get {
                return ResourceManager.GetString("Entities.Quality.Properties.Flute2.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Quality_Properties_Flute3_Label {
            get {
                return ResourceManager.GetString("Entities.Quality.Properties.Flute3.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Quality_Properties_FluteDefinitionCode_Label {
            get {
                return ResourceManager.GetString("Entities.Quality.Properties.FluteDefinitionCode.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Quality_Properties_FoldingCarton_Label {
            get {
                return ResourceManager.GetString("Entities.Quality.Properties.FoldingCarton.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Quality_Properties_Grammage_Label {
            get {
                return ResourceManager.GetString("Entities.Quality.Properties.Grammage.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Quality_Properties_GrammageBiggerThan_Label {
            get {
                return ResourceManager.GetString("Entities.Quality.Properties.GrammageBiggerThan.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Quality_Properties_GrammageEqualWithTolerance_Label {
            get {
                return ResourceManager.GetString("Entities.Quality.Properties.GrammageEqualWithTolerance.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Quality_Properties_GrammageLessThan_Label {
            get {
                return ResourceManager.GetString("Entities.Quality.Properties.GrammageLessThan.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Quality_Properties_Innerliner_Label {
            get {
                return ResourceManager.GetString("Entities.Quality.Properties.Innerliner.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Quality_Properties_Innerliner1_Label {
            get {
                return ResourceManager.GetString("Entities.Quality.Properties.Innerliner1.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Quality_Properties_Innerliner2_Label {
            get {
                return ResourceManager.GetString("Entities.Quality.Properties.Innerliner2.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Quality_Properties_Innerliner3_Label {
            get {
                return ResourceManager.GetString("Entities.Quality.Properties.Innerliner3.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Quality_Properties_IsProductionQuality_Label {
            get {
                return ResourceManager.GetString("Entities.Quality.Properties.IsProductionQuality.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Quality_Properties_IsStandard_Label {
            get {
                return ResourceManager.GetString("Entities.Quality.Properties.IsStandard.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Quality_Properties_IsTreated_Label {
            get {
                return ResourceManager.GetString("Entities.Quality.Properties.IsTreated.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Quality_Properties_IsWaterproof_Label {
            get {
                return ResourceManager.GetString("Entities.Quality.Properties.IsWaterproof.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Quality_Properties_ManualEct_Label {
            get {
                return ResourceManager.GetString("Entities.Quality.Properties.ManualEct.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Quality_Properties_ManualGrammage_Label {
            get {
                return ResourceManager.GetString("Entities.Quality.Properties.ManualGrammage.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Quality_Properties_MinimumFinishedGoodM2Price_Label {
            get {
                return ResourceManager.GetString("Entities.Quality.Properties.MinimumFinishedGoodM2Price.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Quality_Properties_MinimumSheetsFinishedGoodM2Price_Label {
            get {
                return ResourceManager.GetString("Entities.Quality.Properties.MinimumSheetsFinishedGoodM2Price.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Quality_Properties_Outerliner_Label {
            get {
                return ResourceManager.GetString("Entities.Quality.Properties.Outerliner.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Quality_Properties_PaperCodes_Label {
            get {
                return ResourceManager.GetString("Entities.Quality.Properties.PaperCodes.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Quality_Properties_Product_Label {
            get {
                return ResourceManager.GetString("Entities.Quality.Properties.Product.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Quality_Properties_ProductionCost_Label {
            get {
                return ResourceManager.GetString("Entities.Quality.Properties.ProductionCost.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Quality_Properties_ShowBagQuality_Label {
            get {
                return ResourceManager.GetString("Entities.Quality.Properties.ShowBagQuality.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Quality_Properties_ShowBoxQuality_Label {
            get {
                return ResourceManager.GetString("Entities.Quality.Properties.ShowBoxQuality.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Quality_Properties_ShowFoldingCartonQuality_Label {
            get {
                return ResourceManager.GetString("Entities.Quality.Properties.ShowFoldingCartonQuality.Label", resourceCulture);
            }
        }
        
        internal static string Entities_QualityCatalog_ImportWindow_Label {
            get {
                return ResourceManager.GetString("Entities.QualityCatalog.ImportWindow.Label", resourceCulture);
            }
        }
        
        internal static string Entities_QualityCatalog_Properties_MinKg_Label {
            get {
                return ResourceManager.GetString("Entities.QualityCatalog.Properties.MinKg.Label", resourceCulture);
            }
        }
        
        internal static string Entities_QualityCatalog_Properties_MinLm_Label {
            get {
                return ResourceManager.GetString("Entities.QualityCatalog.Properties.MinLm.Label", resourceCulture);
            }
        }
        
        internal static string Entities_QualityCatalog_Properties_MinM2_Label {
            get {
                return ResourceManager.GetString("Entities.QualityCatalog.Properties.MinM2.Label", resourceCulture);
            }
        }
        
        internal static string Entities_QualityCatalog_Properties_OnlyShowActives_Label {
            get {
                return ResourceManager.GetString("Entities.QualityCatalog.Properties.OnlyShowActives.Label", resourceCulture);
            }
        }
        
        internal static string Entities_QualityCatalog_Properties_ShowExpired_Label {
            get {
                return ResourceManager.GetString("Entities.QualityCatalog.Properties.ShowExpired.Label", resourceCulture);
            }
        }
        
        internal static string Entities_QualityCatalogMinimumQuantities_Properties_Minimum_Label {
            get {
                return ResourceManager.GetString("Entities.QualityCatalogMinimumQuantities.Properties.Minimum.Label", resourceCulture);
            }
        }
        
        internal static string Entities_QualityCatalogRow_MeasureUnit_Label {
            get {
                return ResourceManager.GetString("Entities.QualityCatalogRow.MeasureUnit.Label", resourceCulture);
            }
        }
        
        internal static string Entities_QualitySupplier_Properties_Code_Label {
            get {
                return ResourceManager.GetString("Entities.QualitySupplier.Properties.Code.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Quote_Properties_ClosingCode_Label {
            get {
                return ResourceManager.GetString("Entities.Quote.Properties.ClosingCode.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Quote_Properties_EstimatesInQuote_Label {
            get {
                return ResourceManager.GetString("Entities.Quote.Properties.EstimatesInQuote.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Quote_Properties_EstimatesNotInQuote_Label {
            get {
                return ResourceManager.GetString("Entities.Quote.Properties.EstimatesNotInQuote.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Quote_Properties_ExistentQuote_Label {
            get {
                return ResourceManager.GetString("Entities.Quote.Properties.ExistentQuote.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Quote_Properties_InvalidEstimates_Label {
            get {
                return ResourceManager.GetString("Entities.Quote.Properties.InvalidEstimates.Label", resourceCulture);
            }
        }
        
        internal static string Entities_QuoteRow_Properties_CloseRowAndSetClosingCode_Label {
            get {
                return ResourceManager.GetString("Entities.QuoteRow.Properties.CloseRowAndSetClosingCode.Label", resourceCulture);
            }
        }
        
        internal static string Entities_QuoteRow_Properties_ConaiWeight_Label {
            get {
                return ResourceManager.GetString("Entities.QuoteRow.Properties.ConaiWeight.Label", resourceCulture);
            }
        }
        
        internal static string Entities_QuoteRow_Properties_ShowEstimate_Label {
            get {
                return ResourceManager.GetString("Entities.QuoteRow.Properties.ShowEstimate.Label", resourceCulture);
            }
        }
        
        internal static string Entities_QuoteRows_Actions_BulkQuoteRowsEdit_Label {
            get {
                return ResourceManager.GetString("Entities.QuoteRows.Actions.BulkQuoteRowsEdit.Label", resourceCulture);
            }
        }
        
        internal static string Entities_QuoteRows_Properties_ChargesAvailable_Label {
            get {
                return ResourceManager.GetString("Entities.QuoteRows.Properties.ChargesAvailable.Label", resourceCulture);
            }
        }
        
        internal static string Entities_QuoteRows_Properties_EstimateCutterCost_Label {
            get {
                return ResourceManager.GetString("Entities.QuoteRows.Properties.EstimateCutterCost.Label", resourceCulture);
            }
        }
        
        internal static string Entities_QuoteRowsReport_Properties_NegativeClosingCodeRows_Label {
            get {
                return ResourceManager.GetString("Entities.QuoteRowsReport.Properties.NegativeClosingCodeRows.Label", resourceCulture);
            }
        }
        
        internal static string Entities_QuoteRowsReport_Properties_NeutralClosingCodeRows_Label {
            get {
                return ResourceManager.GetString("Entities.QuoteRowsReport.Properties.NeutralClosingCodeRows.Label", resourceCulture);
            }
        }
        
        internal static string Entities_QuoteRowsReport_Properties_OpenRows_Label {
            get {
                return ResourceManager.GetString("Entities.QuoteRowsReport.Properties.OpenRows.Label", resourceCulture);
            }
        }
        
        internal static string Entities_QuoteRowsReport_Properties_PositiveClosingCodeRows_Label {
            get {
                return ResourceManager.GetString("Entities.QuoteRowsReport.Properties.PositiveClosingCodeRows.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Quotes_InQuotation_Label {
            get {
                return ResourceManager.GetString("Entities.Quotes.InQuotation.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Quotes_NotInQuotation_Label {
            get {
                return ResourceManager.GetString("Entities.Quotes.NotInQuotation.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Quotes_Properties_Complete_Label {
            get {
                return ResourceManager.GetString("Entities.Quotes.Properties.Complete.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Quotes_Properties_RevisionNumber_Label {
            get {
                return ResourceManager.GetString("Entities.Quotes.Properties.RevisionNumber.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Quotes_Properties_ShouldCreateSalesCatalogRowsMessage_Label {
            get {
                return ResourceManager.GetString("Entities.Quotes.Properties.ShouldCreateSalesCatalogRowsMessage.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Quotes_Properties_ShowAllProducts_Label {
            get {
                return ResourceManager.GetString("Entities.Quotes.Properties.ShowAllProducts.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Quotes_Properties_ShowCustomerProducts_Label {
            get {
                return ResourceManager.GetString("Entities.Quotes.Properties.ShowCustomerProducts.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Quotes_Properties_ShowSupplierProducts_Label {
            get {
                return ResourceManager.GetString("Entities.Quotes.Properties.ShowSupplierProducts.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Quotes_Properties_Uncomplete_Label {
            get {
                return ResourceManager.GetString("Entities.Quotes.Properties.Uncomplete.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Rate_Properties_RiskAmount_Label {
            get {
                return ResourceManager.GetString("Entities.Rate.Properties.RiskAmount.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Rate_Properties_RiskPercentage_Label {
            get {
                return ResourceManager.GetString("Entities.Rate.Properties.RiskPercentage.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Rebate_Properties_EffectiveDate_Label {
            get {
                return ResourceManager.GetString("Entities.Rebate.Properties.EffectiveDate.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Rebate_Properties_ExpirationDate_Label {
            get {
                return ResourceManager.GetString("Entities.Rebate.Properties.ExpirationDate.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Rebate_Properties_KGQuantity_Label {
            get {
                return ResourceManager.GetString("Entities.Rebate.Properties.KGQuantity.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Rebate_Properties_M2Quantity_Label {
            get {
                return ResourceManager.GetString("Entities.Rebate.Properties.M2Quantity.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Rebate_Properties_Percentage_Label {
            get {
                return ResourceManager.GetString("Entities.Rebate.Properties.Percentage.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Rebate_Properties_PurchasedValue_Label {
            get {
                return ResourceManager.GetString("Entities.Rebate.Properties.PurchasedValue.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Rebate_Properties_Rebate_Label {
            get {
                return ResourceManager.GetString("Entities.Rebate.Properties.Rebate.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Rebate_Properties_Threshold_Label {
            get {
                return ResourceManager.GetString("Entities.Rebate.Properties.Threshold.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Rebate_Properties_Value_Label {
            get {
                return ResourceManager.GetString("Entities.Rebate.Properties.Value.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Regions_Properties_Code_Label {
            get {
                return ResourceManager.GetString("Entities.Regions.Properties.Code.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Requirement_Properties_BomPurchaseOrderNotes_Label {
            get {
                return ResourceManager.GetString("Entities.Requirement.Properties.BomPurchaseOrderNotes.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Requirement_Properties_DeliveryDate_Label {
            get {
                return ResourceManager.GetString("Entities.Requirement.Properties.DeliveryDate.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Requirement_Properties_FirstDeliveryShippingDate_Label {
            get {
                return ResourceManager.GetString("Entities.Requirement.Properties.FirstDeliveryShippingDate.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Requirement_Properties_IsScored_label {
            get {
                return ResourceManager.GetString("Entities.Requirement.Properties.IsScored.label", resourceCulture);
            }
        }
        
        internal static string Entities_Requirement_Properties_OrderDocumentDate_Label {
            get {
                return ResourceManager.GetString("Entities.Requirement.Properties.OrderDocumentDate.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Requirement_Properties_PriceTitle_Label {
            get {
                return ResourceManager.GetString("Entities.Requirement.Properties.PriceTitle.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Requirements_Properties_AcceptRequests_Label {
            get {
                return ResourceManager.GetString("Entities.Requirements.Properties.AcceptRequests.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Requirements_Properties_AdministrativeStock_Label {
            get {
                return ResourceManager.GetString("Entities.Requirements.Properties.AdministrativeStock.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Requirements_Properties_AdministrativeStockM2_Label {
            get {
                return ResourceManager.GetString("Entities.Requirements.Properties.AdministrativeStockM2.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Requirements_Properties_ApplicantUser_Label {
            get {
                return ResourceManager.GetString("Entities.Requirements.Properties.ApplicantUser.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Requirements_Properties_ClearSelection_Label {
            get {
                return ResourceManager.GetString("Entities.Requirements.Properties.ClearSelection.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Requirements_Properties_CreatePurchaseOrders_Label {
            get {
                return ResourceManager.GetString("Entities.Requirements.Properties.CreatePurchaseOrders.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Requirements_Properties_CreatePurchaseQuotes_Label {
            get {
                return ResourceManager.GetString("Entities.Requirements.Properties.CreatePurchaseQuotes.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Requirements_Properties_CreateReservations_Label {
            get {
                return ResourceManager.GetString("Entities.Requirements.Properties.CreateReservations.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Requirements_Properties_ExternDepositsStock_Label {
            get {
                return ResourceManager.GetString("Entities.Requirements.Properties.ExternDepositsStock.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Requirements_Properties_FiscalStock_Label {
            get {
                return ResourceManager.GetString("Entities.Requirements.Properties.FiscalStock.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Requirements_Properties_GrantingUser_Label {
            get {
                return ResourceManager.GetString("Entities.Requirements.Properties.GrantingUser.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Requirements_Properties_InChargeUser_Label {
            get {
                return ResourceManager.GetString("Entities.Requirements.Properties.InChargeUser.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Requirements_Properties_InChargeUsers_Label {
            get {
                return ResourceManager.GetString("Entities.Requirements.Properties.InChargeUsers.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Requirements_Properties_InternalDepositsStock_Label {
            get {
                return ResourceManager.GetString("Entities.Requirements.Properties.InternalDepositsStock.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Requirements_Properties_InvoiceTotalMonetary_Label {
            get {
                return ResourceManager.GetString("Entities.Requirements.Properties.InvoiceTotalMonetary.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Requirements_Properties_OpenPurchaseQuote_Label {
            get {
                return ResourceManager.GetString("Entities.Requirements.Properties.OpenPurchaseQuote.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Requirements_Properties_PalletStock_Label {
            get {
                return ResourceManager.GetString("Entities.Requirements.Properties.PalletStock.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Requirements_Properties_PalletStockNumber_Label {
            get {
                return ResourceManager.GetString("Entities.Requirements.Properties.PalletStockNumber.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Requirements_Properties_QualityDepositsStock_Label {
            get {
                return ResourceManager.GetString("Entities.Requirements.Properties.QualityDepositsStock.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Requirements_Properties_QueuePurchaseOrders_Label {
            get {
                return ResourceManager.GetString("Entities.Requirements.Properties.QueuePurchaseOrders.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Requirements_Properties_QueuePurchaseQuotes_Label {
            get {
                return ResourceManager.GetString("Entities.Requirements.Properties.QueuePurchaseQuotes.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Requirements_Properties_RejectRequests_Label {
            get {
                return ResourceManager.GetString("Entities.Requirements.Properties.RejectRequests.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Requirements_Properties_ReservationQuantity_Label {
            get {
                return ResourceManager.GetString("Entities.Requirements.Properties.ReservationQuantity.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Requirements_Properties_StockAvailability_Label {
            get {
                return ResourceManager.GetString("Entities.Requirements.Properties.StockAvailability.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Requirements_PurchaseOrderReasonWarning_Label {
            get {
                return ResourceManager.GetString("Entities.Requirements.PurchaseOrderReasonWarning.Label", resourceCulture);
            }
        }
    }
}
