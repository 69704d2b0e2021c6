/*
 * Defines the columns offered when exporting tray assembly report rows. The constructor sets the
 * page limit and then calls LoadUserBaseViewExportableFields from the base class.
 * LoadExportableFields builds the default list of eighteen columns, each reading one property of a
 * GetTrayAssemblyReportResult row. The rows passed to the constructor are the Items collection of
 * TrayAssemblyReportViewModel, so an export covers whatever rows the last report query put into
 * that collection.
 */
using ERP.Core.Helpers;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using System.Collections.ObjectModel;
using System.Resources;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// View model for the export filter user control for <see cref="TrayAssemblyReportViewModel"/>
    /// </summary>
    public class TrayAssemblyReportExportViewModel : BaseViewExportViewModel<GetTrayAssemblyReportResult>
    {
        #region Constructors

        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="itemsCollection">Entities collection</param>
        public TrayAssemblyReportExportViewModel(ObservableCollection<GetTrayAssemblyReportResult> itemsCollection) : base(itemsCollection)
        {
            // PageLimit is assigned before the field loading call below, so that call already sees
            // the value 0.
            PageLimit = 0;
            LoadUserBaseViewExportableFields();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Load the collection of <see cref="BaseViewExportableField{GetTrayAssemblyReportResult}"/> 
        /// default list
        /// </summary>
        public override void LoadExportableFields()
        {
            // The base implementation runs first, but anything it puts into ExportableFields is
            // replaced, not merged, by the assignment at the end of this method.
            base.LoadExportableFields();

            // The list is filled in a local collection, so ExportableFields is only set once all
            // eighteen entries are in place.
            ObservableCollection<BaseViewExportableField<GetTrayAssemblyReportResult>> exportableFields = 
                new ObservableCollection<BaseViewExportableField<GetTrayAssemblyReportResult>>();

            // Each entry pairs a resource label with a selector over a result row, a consecutive
            // number and the same false flag. The numbers run from 0 here to 17 on the last entry,
            // in the order the entries are added. Some labels come from resource keys named after
            // other screens.
            exportableFields.Add(new BaseViewExportableField<GetTrayAssemblyReportResult>(Properties.Resources.ComboBoxes_CustomerTypes_Items_Supplier, x => x.SupplierFullName, 0, false));
            exportableFields.Add(new BaseViewExportableField<GetTrayAssemblyReportResult>(Properties.Resources.ComboBoxes_GroupInvoices_Items_GroupByCustomer, x => x.CustomerFullName, 1, false));
            exportableFields.Add(new BaseViewExportableField<GetTrayAssemblyReportResult>(Properties.Resources.ComboBoxes_SubjectTypes_Items_Destination, x => x.DestinationFullName, 2, false));
            exportableFields.Add(new BaseViewExportableField<GetTrayAssemblyReportResult>(Properties.Resources.Entities_ProductTransaction_Properties_DocumentNumber_Label, x => x.OutboundDocNumber, 3, false));
            // Date drops the time part of the outbound document date, so a document stamped in the
            // afternoon exports as that day at midnight.
            exportableFields.Add(new BaseViewExportableField<GetTrayAssemblyReportResult>(Properties.Resources.Entities_TransactionTypeChildrenRule_Properties_DocumentDateRule_Label, x => x.OutboundDocDate.Date, 4, false));
            exportableFields.Add(new BaseViewExportableField<GetTrayAssemblyReportResult>(Properties.Resources.Entities_Product_Properties_Code_Label, x => x.ProductCode, 5, false));
            exportableFields.Add(new BaseViewExportableField<GetTrayAssemblyReportResult>(Properties.Resources.Entities_Product_Properties_Description_Label, x => x.ProductDescription1, 6, false));
            exportableFields.Add(new BaseViewExportableField<GetTrayAssemblyReportResult>(Properties.Resources.Entities_Product_Properties_Description2_Label, x => x.ProductDescription2, 7, false));
            exportableFields.Add(new BaseViewExportableField<GetTrayAssemblyReportResult>(Properties.Resources.Entities_Product_Properties_Description3_Label, x => x.ProductDescription3, 8, false));
            exportableFields.Add(new BaseViewExportableField<GetTrayAssemblyReportResult>(Properties.Resources.Entities_CustomerRow_Properties_Quantity_Label, x => x.Quantity, 9, false));
            exportableFields.Add(new BaseViewExportableField<GetTrayAssemblyReportResult>(Properties.Resources.ComboBoxes_ProductGroupTreatments_Items_ProductionOrder, x => x.OrderFullName, 10, false));
            exportableFields.Add(new BaseViewExportableField<GetTrayAssemblyReportResult>(Properties.Resources.Entities_Customer_Properties_InvoicePeriod_Label, x => x.InvoicingTypeResx, 11, false));
            exportableFields.Add(new BaseViewExportableField<GetTrayAssemblyReportResult>(Properties.Resources.Entities_Bom_Properties_IsGeneric_Label, x => x.IsGenericResx, 12, false));
            // Column 13 is the cost already on the row. Column 14, the catalog cost, and the price
            // in column 17 are filled per row by TrayAssemblyReportViewModel.GetQueryResults after
            // the report query returns.
            exportableFields.Add(new BaseViewExportableField<GetTrayAssemblyReportResult>(Properties.Resources.TrayAssemblyCosts_TrayAssemblyCost_AssemblyCost_Label, x => x.InboundTrayAssemblyCost, 13, false));
            exportableFields.Add(new BaseViewExportableField<GetTrayAssemblyReportResult>(Properties.Resources.TrayAssemblyReport_CatalogTrayAssemblyCost_Label, x => x.TrayAssemblyCost, 14, false));
            exportableFields.Add(new BaseViewExportableField<GetTrayAssemblyReportResult>(Properties.Resources.TrayAssemblyReport_AreAssemblyCostEqual_Label, x => x.AreAssemblyCostEqualResx, 15, false));
            exportableFields.Add(new BaseViewExportableField<GetTrayAssemblyReportResult>(Properties.Resources.TrayAssemblyReport_OutboundPrice_Label, x => x.OutboundPrice, 16, false));
            exportableFields.Add(new BaseViewExportableField<GetTrayAssemblyReportResult>(Properties.Resources.Entities_SalesOrderRow_Properties_LongPrice_Label, x => x.PriceTypeValue, 17, false));

            ExportableFields = exportableFields;
        }

        #endregion
    }
}
