/*
 * Builds the list of columns that can be exported from the lite order rows view, choosing it per
 * user. The constructor passes the row collection to the generic export base, runs the base's user
 * field loading and then attaches this view's filter view model. The LoadExportableFields override
 * runs the base implementation and then replaces ExportableFields with one of two fixed lists,
 * picked by whether the session user is a sales agent. Each entry pairs a localized header with a
 * selector that reads one value from a LiteOrderRowItem, plus a sequence number and a false flag.
 */
using ERP.Core.ViewModels.Base;
using ERP.Database.Views;
using ERP.Domain.Components;
using System.Collections.ObjectModel;

namespace ERP.Core.ViewModels.LiteOrderRowsView
{
    /// <summary>
    /// Specializes the generic export view model for LiteOrderRowItem rows. This class adds only
    /// the constructor wiring and the override that decides which columns are offered; it declares
    /// no fields of its own, so all state it touches (ExportableFields, FilterViewModel) belongs to
    /// the base type.
    /// </summary>
    internal class LiteOrderRowsViewExportViewModel : BaseViewExportViewModel<LiteOrderRowItem>
    {
        /// <summary>
        /// itemsCollection goes straight to the base constructor and is not stored here. The filter
        /// parameter is typed to LiteOrderRowsViewFilterViewModel rather than a general filter
        /// type, so callers must pass this view's own filter. It is assigned to the inherited
        /// FilterViewModel only after the base constructor and the field loading below have run.
        /// </summary>
        public LiteOrderRowsViewExportViewModel(ObservableCollection<LiteOrderRowItem> itemsCollection, LiteOrderRowsViewFilterViewModel orderRowsViewFilterViewModel) : base(itemsCollection)
        {
            // Runs before FilterViewModel is assigned on the next line. Any code this call
            // reaches, including any override it dispatches to, sees FilterViewModel as the base
            // constructor left it, not the filter passed in. Swapping these two lines would change
            // what that loading step can read, so keep the order unless the loading is meant to
            // depend on the filter.
            LoadUserBaseViewExportableFields();
            // Stores the filter last, after the rows and the exportable fields are in place, so
            // the finished object holds the caller's filter.
            FilterViewModel = orderRowsViewFilterViewModel;
        }

        /// <summary>
        /// Rebuilds the exportable field list each time it is called. The choice between the two
        /// lists is made from SessionHandler.IsUserSalesAgent at the moment of the call, not when
        /// the object is built, so calling it again after that flag changes yields the other list.
        /// Both branches assign a new collection instance, so code holding a reference to the old
        /// ExportableFields collection keeps the old entries.
        /// </summary>
        public override void LoadExportableFields()
        {
            // Both branches below assign ExportableFields unconditionally, so any collection the
            // base call puts there does not survive this method. The call stays first so that
            // whatever else the base implementation does still happens before the replacement.
            base.LoadExportableFields();

            // Sales agents get 41 columns numbered 0 to 40; all other users get 48 numbered 0 to
            // 47. The first 30 entries (0 to 29, document number through price) are the same field
            // with the same number in both lists. After that the lists diverge, so the same field
            // can carry a different number: ShippedToDeposit is 35 here and 34 in the other list,
            // and CommercialDescription is 40 here and 39 there.
            if (SessionHandler.IsUserSalesAgent)
            {
                // Sales agent list. Compared with the list below it adds M2Price at 30 and
                // InStockSince at 34, and leaves out ProductionQualityDescription,
                // FirstOutboundDate, the quote number and date, DeliveryModeCode, the routings
                // mode name, ProgramNumbers and both sales agent columns. Numbers run from 0
                // without gaps in the same order as the entries, and every entry passes false as
                // its last argument. A field added here is not added to the other list; entries
                // present in both must be edited in both places, and inserting one mid-list means
                // renumbering every later entry to keep the sequence unbroken.
                this.ExportableFields = new ObservableCollection<BaseViewExportableField<LiteOrderRowItem>>
                {
                    new BaseViewExportableField<LiteOrderRowItem>(Core.Properties.Resources.Entities_ProductTransaction_Properties_DocumentNumber_Label, x => x.FormattedDocumentNumber, 0,
                        false),
                    new BaseViewExportableField<LiteOrderRowItem>(Core.Properties.Resources.Entities_ProductTransaction_Properties_DocumentDate_Label, x => x.OrderDate, 1,
                       false),
                    new BaseViewExportableField<LiteOrderRowItem>(Core.Properties.Resources.Entities_Order_Properties_ConfirmNumber_Label, x => x.ConfirmationNumber, 2,
                        false),

                    new BaseViewExportableField<LiteOrderRowItem>(Core.Properties.Resources.Entities_Default_Properties_CustomerCode_Label, x => x.CustomerCode, 3,
                        false),
                    new BaseViewExportableField<LiteOrderRowItem>(Core.Properties.Resources.Entities_Customer_Properties_Name1_Label, x => x.CustomerName1, 4,
                        false),
                    new BaseViewExportableField<LiteOrderRowItem>(Core.Properties.Resources.Entities_Customer_Properties_Name2_Label, x => x.CustomerName2, 5,
                        false),
                    new BaseViewExportableField<LiteOrderRowItem>(Core.Properties.Resources.Entities_Customer_Properties_Name3_Label, x => x.CustomerName3, 6,
                        false),
                    new BaseViewExportableField<LiteOrderRowItem>(Core.Properties.Resources.Entities_Order_Properties_CustomerReference_Label, x => x.FormattedCustomerReference, 7,
                        false),

                    new BaseViewExportableField<LiteOrderRowItem>(Core.Properties.Resources.Entities_ProductionOrderRow_Properties_ProductFullName_Label, x => x.ProductCode, 8,
                        false),
                    new BaseViewExportableField<LiteOrderRowItem>(Core.Properties.Resources.Entities_Order_Properties_ProductCustomerReference_Label, x => x.ProductCustomerReference, 9,
                        false),
                    new BaseViewExportableField<LiteOrderRowItem>(Core.Properties.Resources.Entities_Product_Properties_Description_Label, x => x.ProductDescription1, 10,
                        false),
                    new BaseViewExportableField<LiteOrderRowItem>(Core.Properties.Resources.Entities_Product_Properties_Description2_Label, x => x.ProductDescription2, 11,
                        false),
                    new BaseViewExportableField<LiteOrderRowItem>(Core.Properties.Resources.Entities_Product_Properties_Description3_Label, x => x.ProductDescription3, 12,
                        false),
                    new BaseViewExportableField<LiteOrderRowItem>(Core.Properties.Resources.Entities_BomDetail_Properties_SheetSize_Label, x => x.SheetDimensions, 13,
                        false),
                    new BaseViewExportableField<LiteOrderRowItem>(Core.Properties.Resources.Entities_Default_Properties_ExternalDimensions_Label, x => x.BoxDimensions, 14,
                        false),
                    new BaseViewExportableField<LiteOrderRowItem>(Core.Properties.Resources.Entities_Default_Properties_InternalDimensions_Label, x => x.BoxInternalDimensions, 15,
                        false),

                    new BaseViewExportableField<LiteOrderRowItem>(Core.Properties.Resources.Entities_ProductTransaction_Properties_Destination_Label, x => x.DestinationName1, 16,
                        false),
                    new BaseViewExportableField<LiteOrderRowItem>(Core.Properties.Resources.Entities_Default_Properties_HolderDestination2_Label, x => x.DestinationName2, 17,
                        false),
                    new BaseViewExportableField<LiteOrderRowItem>(Core.Properties.Resources.Entities_Default_Properties_HolderDestination3_Label, x => x.DestinationName3, 18,
                        false),

                    new BaseViewExportableField<LiteOrderRowItem>(Core.Properties.Resources.Entities_ProductionOrderRow_Properties_ProductionDate_Label, x => x.ProductionDate, 19,
                        false),
                    new BaseViewExportableField<LiteOrderRowItem>(Core.Properties.Resources.Entities_Delivery_Properties_ShippingDate_Label, x => x.ShippingDate, 20,
                        false),
                    new BaseViewExportableField<LiteOrderRowItem>(Core.Properties.Resources.Entities_SalesOrderRow_Properties_FirstShippingDate_Label, x => x.FirstDeliveryDate, 21,
                        false),

                    new BaseViewExportableField<LiteOrderRowItem>(Core.Properties.Resources.Entities_ProductionOrderRow_Properties_OrderedQuantity_Label, x => x.OrderedQuantity, 22,
                        false),
                    new BaseViewExportableField<LiteOrderRowItem>(Core.Properties.Resources.Entities_ProductionOrderRow_Properties_StocksReportProducedQuantity_Label, x => x.ProducedQuantity, 23,
                        false),
                    new BaseViewExportableField<LiteOrderRowItem>(Core.Properties.Resources.Entities_Delivery_Properties_ShippedQuantity_Label, x => x.ShippedQuantity, 24,
                        false),
                    new BaseViewExportableField<LiteOrderRowItem>(Core.Properties.Resources.Entities_ProductTransaction_Properties_ProductionOrderRowStock_Label, x => x.CurrentStock, 25,
                        false),

                    new BaseViewExportableField<LiteOrderRowItem>(Core.Properties.Resources.Entities_ProductionOrderRow_Properties_PalletsCountPrevision_Label, x => x.PalletsCountPrevision, 26,
                        false),
                    new BaseViewExportableField<LiteOrderRowItem>(Core.Properties.Resources.Entities_ProductionOrderRow_Properties_ProducedPallets_Label, x => x.PalletsCount, 27,
                        false),
                    new BaseViewExportableField<LiteOrderRowItem>(Core.Properties.Resources.Entities_Requirements_Properties_PalletStock_Label, x => x.PalletsStockCount, 28,
                        false),

                    new BaseViewExportableField<LiteOrderRowItem>(Core.Properties.Resources.Entities_SalesOrderRow_Properties_LongPrice_Label, x => x.Price, 29,
                        false),
                    new BaseViewExportableField<LiteOrderRowItem>(Core.Properties.Resources.Entities_SalesCatalogRowLot_Properties_M2Price_Label, x => x.M2Price, 30,
                        false),

                    new BaseViewExportableField<LiteOrderRowItem>(Core.Properties.Resources.ComboBoxes_BomRoutingMaterialsTypes_Items_Output, x => x.NumberOut, 31,
                        false),

                    new BaseViewExportableField<LiteOrderRowItem>(Core.Properties.Resources.Entities_BomDetail_Properties_RequestQuality_Label, x => x.RequestQualityDescription, 32,
                        false),
                    new BaseViewExportableField<LiteOrderRowItem>(Core.Properties.Resources.Entities_ProductionOrderRowRoutings_Properties_QuantityPerPallet_Label, x => x.QuantityPerPallet, 33,
                        false),
                    new BaseViewExportableField<LiteOrderRowItem>(Core.Properties.Resources.Entities_Pallet_Properties_InStockFrom_Label, x => x.InStockSince, 34,
                        false),
                    new BaseViewExportableField<LiteOrderRowItem>(Core.Properties.Resources.Entities_ProductionOrderRow_Properties_ShippedToDeposit_Label, x => x.ShippedToDeposit, 35,
                        false),
                    new BaseViewExportableField<LiteOrderRowItem>(Core.Properties.Resources.Entities_ProductionOrderRow_Properties_ShippedToSubcontractor_Label, x => x.ShippedToSubcontractor, 36,
                        false),
                    new BaseViewExportableField<LiteOrderRowItem>(Core.Properties.Resources.Entities_ProductionOrderRow_Properties_ArrivedFromSubcontractor_Label, x => x.ArrivedFromSubcontractor, 37,
                        false),
                    new BaseViewExportableField<LiteOrderRowItem>(Core.Properties.Resources.Entities_ProductionOrderRow_Properties_QualityDepositStock_Label, x => x.QualityStock, 38,
                        false),
                    new BaseViewExportableField<LiteOrderRowItem>(Core.Properties.Resources.Entities_ProductionOrderRow_Properties_ProductionEnd_Label, x => x.ProducedAt, 39,
                        false),

                    new BaseViewExportableField<LiteOrderRowItem>(Core.Properties.Resources.Entities_Customer_Properties_Commercial_Label, x => x.CommercialDescription, 40,
                        false),
                };
            }
            else
            {
                // List for every user who is not a sales agent, numbered 0 to 47 in entry order
                // with false as every last argument. From 30 on it differs from the sales agent
                // list: NumberOut moves up to 30, ProductionQualityDescription takes 31, M2Price
                // and InStockSince are absent, and after CommercialDescription at 39 it appends
                // FirstOutboundDate, the quote number and date, DeliveryModeCode, the routings
                // mode name, ProgramNumbers and two sales agent descriptions. Those last two share
                // one resource label and are told apart only by a "1 " or "2 " prefix: if the
                // label reads Agent, the headers become "1 Agent" for SalesAgentDescription at 46
                // and "2 Agent" for SalesAgent2Description at 47. Because the shared tail is
                // renumbered relative to the other list, a number alone does not identify the same
                // column across the two lists.
                this.ExportableFields = new ObservableCollection<BaseViewExportableField<LiteOrderRowItem>>
                {
                    new BaseViewExportableField<LiteOrderRowItem>(Core.Properties.Resources.Entities_ProductTransaction_Properties_DocumentNumber_Label, x => x.FormattedDocumentNumber, 0,
                        false),
                    new BaseViewExportableField<LiteOrderRowItem>(Core.Properties.Resources.Entities_ProductTransaction_Properties_DocumentDate_Label, x => x.OrderDate, 1,
                       false),
                    new BaseViewExportableField<LiteOrderRowItem>(Core.Properties.Resources.Entities_Order_Properties_ConfirmNumber_Label, x => x.ConfirmationNumber, 2,
                        false),
                    new BaseViewExportableField<LiteOrderRowItem>(Core.Properties.Resources.Entities_Default_Properties_CustomerCode_Label, x => x.CustomerCode, 3,
                        false),
                    new BaseViewExportableField<LiteOrderRowItem>(Core.Properties.Resources.Entities_Customer_Properties_Name1_Label, x => x.CustomerName1, 4,
                        false),
                    new BaseViewExportableField<LiteOrderRowItem>(Core.Properties.Resources.Entities_Customer_Properties_Name2_Label, x => x.CustomerName2, 5,
                        false),
                    new BaseViewExportableField<LiteOrderRowItem>(Core.Properties.Resources.Entities_Customer_Properties_Name3_Label, x => x.CustomerName3, 6,
                        false),
                    new BaseViewExportableField<LiteOrderRowItem>(Core.Properties.Resources.Entities_Order_Properties_CustomerReference_Label, x => x.FormattedCustomerReference, 7,
                        false),

                    new BaseViewExportableField<LiteOrderRowItem>(Core.Properties.Resources.Entities_ProductionOrderRow_Properties_ProductFullName_Label, x => x.ProductCode, 8,
                        false),
                    new BaseViewExportableField<LiteOrderRowItem>(Core.Properties.Resources.Entities_Order_Properties_ProductCustomerReference_Label, x => x.ProductCustomerReference, 9,
                        false),
                    new BaseViewExportableField<LiteOrderRowItem>(Core.Properties.Resources.Entities_Product_Properties_Description_Label, x => x.ProductDescription1, 10,
                        false),
                    new BaseViewExportableField<LiteOrderRowItem>(Core.Properties.Resources.Entities_Product_Properties_Description2_Label, x => x.ProductDescription2, 11,
                        false),
                    new BaseViewExportableField<LiteOrderRowItem>(Core.Properties.Resources.Entities_Product_Properties_Description3_Label, x => x.ProductDescription3, 12,
                        false),
                    new BaseViewExportableField<LiteOrderRowItem>(Core.Properties.Resources.Entities_BomDetail_Properties_SheetSize_Label, x => x.SheetDimensions, 13,
                        false),
                    new BaseViewExportableField<LiteOrderRowItem>(Core.Properties.Resources.Entities_Default_Properties_ExternalDimensions_Label, x => x.BoxDimensions, 14,
                        false),
                    new BaseViewExportableField<LiteOrderRowItem>(Core.Properties.Resources.Entities_Default_Properties_InternalDimensions_Label, x => x.BoxInternalDimensions, 15,
                        false),

                    new BaseViewExportableField<LiteOrderRowItem>(Core.Properties.Resources.Entities_ProductTransaction_Properties_Destination_Label, x => x.DestinationName1, 16,
                        false),
                    new BaseViewExportableField<LiteOrderRowItem>(Core.Properties.Resources.Entities_Default_Properties_HolderDestination2_Label, x => x.DestinationName2, 17,
                        false),
                    new BaseViewExportableField<LiteOrderRowItem>(Core.Properties.Resources.Entities_Default_Properties_HolderDestination3_Label, x => x.DestinationName3, 18,
                        false),

                    new BaseViewExportableField<LiteOrderRowItem>(Core.Properties.Resources.Entities_ProductionOrderRow_Properties_ProductionDate_Label, x => x.ProductionDate, 19,
                        false),
                    new BaseViewExportableField<LiteOrderRowItem>(Core.Properties.Resources.Entities_Delivery_Properties_ShippingDate_Label, x => x.ShippingDate, 20,
                        false),
                    new BaseViewExportableField<LiteOrderRowItem>(Core.Properties.Resources.Entities_SalesOrderRow_Properties_FirstShippingDate_Label, x => x.FirstDeliveryDate, 21,
                        false),

                    new BaseViewExportableField<LiteOrderRowItem>(Core.Properties.Resources.Entities_ProductionOrderRow_Properties_OrderedQuantity_Label, x => x.OrderedQuantity, 22,
                        false),
                    new BaseViewExportableField<LiteOrderRowItem>(Core.Properties.Resources.Entities_ProductionOrderRow_Properties_StocksReportProducedQuantity_Label, x => x.ProducedQuantity, 23,
                        false),
                    new BaseViewExportableField<LiteOrderRowItem>(Core.Properties.Resources.Entities_Delivery_Properties_ShippedQuantity_Label, x => x.ShippedQuantity, 24,
                        false),
                    new BaseViewExportableField<LiteOrderRowItem>(Core.Properties.Resources.Entities_ProductTransaction_Properties_ProductionOrderRowStock_Label, x => x.CurrentStock, 25,
                        false),

                    new BaseViewExportableField<LiteOrderRowItem>(Core.Properties.Resources.Entities_ProductionOrderRow_Properties_PalletsCountPrevision_Label, x => x.PalletsCountPrevision, 26,
                        false),
                    new BaseViewExportableField<LiteOrderRowItem>(Core.Properties.Resources.Entities_ProductionOrderRow_Properties_ProducedPallets_Label, x => x.PalletsCount, 27,
                        false),
                    new BaseViewExportableField<LiteOrderRowItem>(Core.Properties.Resources.Entities_Requirements_Properties_PalletStock_Label, x => x.PalletsStockCount, 28,
                        false),

                    new BaseViewExportableField<LiteOrderRowItem>(Core.Properties.Resources.Entities_SalesOrderRow_Properties_LongPrice_Label, x => x.Price, 29,
                        false),

                    new BaseViewExportableField<LiteOrderRowItem>(Core.Properties.Resources.ComboBoxes_BomRoutingMaterialsTypes_Items_Output, x => x.NumberOut, 30,
                        false),

                    new BaseViewExportableField<LiteOrderRowItem>(Core.Properties.Resources.Entities_Quality_Properties_IsProductionQuality_Label, x => x.ProductionQualityDescription, 31,
                        false),
                    new BaseViewExportableField<LiteOrderRowItem>(Core.Properties.Resources.Entities_BomDetail_Properties_RequestQuality_Label, x => x.RequestQualityDescription, 32,
                        false),
                    new BaseViewExportableField<LiteOrderRowItem>(Core.Properties.Resources.Entities_ProductionOrderRowRoutings_Properties_QuantityPerPallet_Label, x => x.QuantityPerPallet, 33,
                        false),
                    new BaseViewExportableField<LiteOrderRowItem>(Core.Properties.Resources.Entities_ProductionOrderRow_Properties_ShippedToDeposit_Label, x => x.ShippedToDeposit, 34,
                        false),
                    new BaseViewExportableField<LiteOrderRowItem>(Core.Properties.Resources.Entities_ProductionOrderRow_Properties_ShippedToSubcontractor_Label, x => x.ShippedToSubcontractor, 35,
                        false),
                    new BaseViewExportableField<LiteOrderRowItem>(Core.Properties.Resources.Entities_ProductionOrderRow_Properties_ArrivedFromSubcontractor_Label, x => x.ArrivedFromSubcontractor, 36,
                        false),
                    new BaseViewExportableField<LiteOrderRowItem>(Core.Properties.Resources.Entities_ProductionOrderRow_Properties_QualityDepositStock_Label, x => x.QualityStock, 37,
                        false),
                    new BaseViewExportableField<LiteOrderRowItem>(Core.Properties.Resources.Entities_ProductionOrderRow_Properties_ProductionEnd_Label, x => x.ProducedAt, 38,
                        false),

                    new BaseViewExportableField<LiteOrderRowItem>(Core.Properties.Resources.Entities_Customer_Properties_Commercial_Label, x => x.CommercialDescription, 39,
                        false),

                    new BaseViewExportableField<LiteOrderRowItem>(Core.Properties.Resources.Entities_SalesOrderRow_Properties_FirstOutboundDate_Label, x => x.FirstOutboundDate, 40,
                        false),

                    new BaseViewExportableField<LiteOrderRowItem>(Core.Properties.Resources.Entities_Estimate_Properties_Quote_Label, x => x.SalesQuoteDocumentNumber, 41,
                        false),
                    new BaseViewExportableField<LiteOrderRowItem>(Core.Properties.Resources.Entities_Estimate_Properties_QuoteDate_Label, x => x.SalesQuoteDocumentDate, 42,
                        false),
                    new BaseViewExportableField<LiteOrderRowItem>(Core.Properties.Resources.Entities_SalesOrder_Properties_DeliveryModeCode_Label, x => x.DeliveryModeCode, 43,
                        false),
                    new BaseViewExportableField<LiteOrderRowItem>(Core.Properties.Resources.Entities_ProductionOrderRow_Properties_ProductionOrderRowRoutingsMode_Label, x => x.ProductionOrderRowRoutingsModeName, 44,
                        false),
                    new BaseViewExportableField<LiteOrderRowItem>(Core.Properties.Resources.Entities_Final_Properties_ProgramNumber_Label, x => x.ProgramNumbers, 45,
                        false),

                        new BaseViewExportableField<LiteOrderRowItem>("1 " + Core.Properties.Resources.Entities_SalesAgent_Properties_Description_Label, x => x.SalesAgentDescription, 46,
                        false),
                        new BaseViewExportableField<LiteOrderRowItem>("2 " + Core.Properties.Resources.Entities_SalesAgent_Properties_Description_Label, x => x.SalesAgent2Description, 47,
                        false),
                };
            }
        }
    }
}
