/*
 * Defines the columns offered when exporting requirement rows. The constructor hands the rows to
 * the base export view model, loads the user's saved export fields and then attaches the
 * requirements filter. LoadExportableFields supplies the full column list, where each column pairs
 * a localized header with a getter on RequirementItem.
 */
using System.Collections.ObjectModel;
using ERP.Core.Properties;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.RequirementsViews;
using ERP.Database.Views;

namespace ERP.Core.ViewModels.RequirementsView
{
    /// <summary>
    /// Exports RequirementItem rows; the set of available columns is fixed in LoadExportableFields.
    /// </summary>
    internal class RequirementsViewExportViewModel : BaseViewExportViewModel<RequirementItem>
    {
        #region Constructor(s)
        /// <summary>
        /// itemsCollection goes to the base as the rows to export; the filter view model is kept in
        /// FilterViewModel.
        /// </summary>
        public RequirementsViewExportViewModel(
            ObservableCollection<RequirementItem> itemsCollection,
            RequirementsViewFilterViewModel requirementsViewFilterViewModel)
            : base(itemsCollection)
        {
            // Runs before FilterViewModel is assigned, so during this call that property still
            // holds whatever the base left in it.
            LoadUserBaseViewExportableFields();
            FilterViewModel = requirementsViewFilterViewModel;
        }
        #endregion
        #region Method(s)
        /// <summary>
        /// Runs the base version first, then assigns a new collection to ExportableFields, so the
        /// list seen afterwards is the one built here. The header for the last-purchase unit column
        /// is made by joining two resource strings with a space.
        /// </summary>
        public override void LoadExportableFields()
        {
            // Called first so that any setup the base performs still happens before the collection
            // is replaced.
            base.LoadExportableFields();
            // Columns run in this order: customer code and name, the customer's product reference,
            // supplier code, formatted document number, routing cycle, and the first delivery's
            // city, destination code and name. Next come order date, first shipping and delivery
            // dates, product group, code and three descriptions, BOM purchase notes, dimensions,
            // main and invoice quantities with their units and number out. Then supplier name,
            // status, applicant and granting users, and the last purchase's supplier, date, unit
            // value and unit. The third argument numbers the columns 0 to 31 in sequence, then 41
            // and 42 for series and subcontractor work; the fourth is false throughout.
            ExportableFields = new ObservableCollection<BaseViewExportableField<RequirementItem>>()
            {
                new BaseViewExportableField<RequirementItem>(
                    Resources.Entities_Default_Properties_CustomerCode_Label,
                    x => x.CustomerCode, 0, false),
                new BaseViewExportableField<RequirementItem>(
                    Resources.Entities_Customer_Properties_Name1_Label,
                    x => x.CustomerName1, 1, false),
                new BaseViewExportableField<RequirementItem>(
                    Resources.Entities_Order_Properties_ProductCustomerReference_Label,
                    x => x.ProductCustomerReference, 2, false),
                new BaseViewExportableField<RequirementItem>(
                    Resources.Entities_Default_Properties_SupplierCode_Label,
                    x => x.SupplierCode, 3, false),
                new BaseViewExportableField<RequirementItem>(
                    Resources.Entities_ProductTransaction_Properties_DocumentNumber_Label,
                    x => x.FormattedDocumentNumber, 4, false),
                new BaseViewExportableField<RequirementItem>(
                    Resources.Entities_Order_Properties_ManufacturingRouting_Label,
                    x => x.RoutingCycle, 5, false),
                new BaseViewExportableField<RequirementItem>(
                    Resources.Entities_SalesOrderRow_Properties_DestinationCity_Label,
                    x => x.FirstDeliveryCityName, 6, false),
                new BaseViewExportableField<RequirementItem>(
                    Resources.Entities_SalesOrderRow_Properties_DestinationCode_Label,
                    x => x.FirstDeliveryDestinationCode, 7, false),
                new BaseViewExportableField<RequirementItem>(
                    Resources.Entities_SalesOrderRow_Properties_DestinationName1_Label,
                    x => x.FirstDeliveryDestinationName1, 8, false),
                new BaseViewExportableField<RequirementItem>(
                    Resources.Entities_Requirement_Properties_OrderDocumentDate_Label,
                    x => x.OrderDocumentDate, 9, false),
                new BaseViewExportableField<RequirementItem>(
                    Resources.Entities_Requirement_Properties_FirstDeliveryShippingDate_Label,
                    x => x.FirstDeliveryShippingDate, 10, false),
                new BaseViewExportableField<RequirementItem>(
                    Resources.Entities_Requirement_Properties_DeliveryDate_Label,
                    x => x.DeliveryDate, 11, false),
                new BaseViewExportableField<RequirementItem>(
                    Resources.ComboBoxes_PalletsInvetoryAddFilterParameters_ProductGroup_Box,
                    x => x.ProductProductGroupCode, 12, false),
                new BaseViewExportableField<RequirementItem>(
                    Resources.Entities_Product_Properties_Code_Label,
                    x => x.ProductCode, 13, false),
                new BaseViewExportableField<RequirementItem>(
                    Resources.Entities_Product_Properties_Description_Label,
                    x => x.ProductDescription1, 14, false),
                new BaseViewExportableField<RequirementItem>(
                    Resources.Entities_Product_Properties_Description2_Label,
                    x => x.ProductDescription2, 15, false),
                new BaseViewExportableField<RequirementItem>(
                    Resources.Entities_Product_Properties_Description3_Label,
                    x => x.ProductDescription3, 16, false),
                new BaseViewExportableField<RequirementItem>(
                    Resources.Entities_Requirement_Properties_BomPurchaseOrderNotes_Label,
                    x => x.BomPurchaseOrderNotes, 17, false),
                new BaseViewExportableField<RequirementItem>(
                    Resources.Boms_TabControls_FinishedGood_Sizes_Label,
                    x => x.ProductDimensions, 18, false),
                new BaseViewExportableField<RequirementItem>(
                    Resources.Entities_ProductTransaction_Properties_MainQuantity_Label,
                    x => x.MainQuantity, 19, false),
                new BaseViewExportableField<RequirementItem>(
                    Resources.Entities_Product_Properties_MainMeasureUnit_Label,
                    x => x.MainMeasureUnitCode, 20, false),
                new BaseViewExportableField<RequirementItem>(
                    Resources.Entities_ProductionOrderRowRoutings_Properties_NumberOut_Label,
                    x => x.NumberOut, 21, false),
                new BaseViewExportableField<RequirementItem>(
                    Resources.Entities_ProductTransaction_Properties_InvoiceQuantity_Label,
                    x => x.InvoiceQuantity, 22, false),
                new BaseViewExportableField<RequirementItem>(
                    Resources.Entities_ProductTransaction_Properties_InvoiceMeasureUnit_Label,
                    x => x.InvoiceMeasureUnitCode, 23, false),
                new BaseViewExportableField<RequirementItem>(
                    Resources.Entities_Supplier_Properties_Name1_Label,
                    x => x.SupplierName1, 24, false),
                new BaseViewExportableField<RequirementItem>(
                    Resources.Entities_Default_Properties_Status_Label,
                    x => x.StatusName, 25, false),
                new BaseViewExportableField<RequirementItem>(
                    Resources.Entities_Requirements_Properties_ApplicantUser_Label,
                    x => x.ApplicantUserInformations, 26, false),
                new BaseViewExportableField<RequirementItem>(
                    Resources.Entities_Requirements_Properties_GrantingUser_Label,
                    x => x.GrantingUserInformations, 27, false),
                new BaseViewExportableField<RequirementItem>(
                    Resources.Requirements_RequirementsView_LastPurchaseSupplier_Label,
                    x => x.LastPurchaseOrderSupplierName, 28, false),
                new BaseViewExportableField<RequirementItem>(
                    Resources.Entities_ProductTransactionRow_Properties_LastOrder_Label,
                    x => x.LastPurchaseOrderDocumentDate, 29, false),
                new BaseViewExportableField<RequirementItem>(
                    Resources.BomRecap_LastPurchasePrice_Label,
                    x => x.LastPurchaseValuePerUnit, 30, false),
                new BaseViewExportableField<RequirementItem>(
                    Resources.Views_MainWindow_Menu_Items_MeasureUnits_Text +" "+ Resources.Entities_ProductTransactionRow_Properties_LastOrder_Label,
                    x => x.LastPurchaseMeasureUnitCode, 31, false),
                new BaseViewExportableField<RequirementItem>(
                    Resources.Entities_Default_Properties_Series_Label,
                    x => x.SeriesDescription, 41, false),
                new BaseViewExportableField<RequirementItem>(
                    Resources.ComboBoxes_DepositTypes_Items_SubcontractorWork,
                    x => x.SubContractorWorkDescription, 42, false)

            };
        }

        #endregion
    }
}
