/*
 * Defines the columns used to export rebate report rows of type RebateExcelItem. The constructor
 * hands the rows to the base export view model, sets PageLimit to 0 and then calls
 * LoadUserBaseViewExportableFields. The LoadExportableFields override first runs the base version
 * and then builds a fresh list of twelve fields. Each field pairs a resource-string header with a
 * selector on RebateExcelItem and an integer that runs from 0 to 11 in the order the fields are
 * added.
 */
using ERP.Core.ViewModels.Base;
using ERP.Core.Properties;
using System.Collections.ObjectModel;

namespace ERP.Core.ViewModels.UtilityDynaReport.RebatesReport
{
    public class RebatesExportViewModel : BaseViewExportViewModel<RebateExcelItem>
    {
        #region Constructors
        public RebatesExportViewModel(ObservableCollection<RebateExcelItem> itemsCollection) : base(itemsCollection)
        {
            PageLimit = 0;
            LoadUserBaseViewExportableFields();
        }

        #endregion


        public override void LoadExportableFields()
        {
            base.LoadExportableFields();
            // The fields go into a local collection, and ExportableFields is assigned only after
            // all twelve have been added, so this method never publishes a partly filled list.
            ObservableCollection<BaseViewExportableField<RebateExcelItem>> exportableRebatesReportFields = new ObservableCollection<BaseViewExportableField<RebateExcelItem>>();


            // Customer.Code and Customer.Name1 are read through each row's Customer reference, so
            // every exported row needs a non-null Customer when these selectors are evaluated.
            exportableRebatesReportFields.Add(new BaseViewExportableField<RebateExcelItem>(Resources.Entities_Customer_Properties_CustomerCode_Label, x => x.Customer.Code, 0));
            exportableRebatesReportFields.Add(new BaseViewExportableField<RebateExcelItem>(Resources.Entities_Customer_Properties_BusinessNames_Label, x => x.Customer.Name1, 1));
            exportableRebatesReportFields.Add(new BaseViewExportableField<RebateExcelItem>(Resources.Entities_Rebate_Properties_EffectiveDate_Label, x => x.EffectiveDate, 2));
            exportableRebatesReportFields.Add(new BaseViewExportableField<RebateExcelItem>(Resources.Entities_Rebate_Properties_ExpirationDate_Label, x => x.ExpirationDate, 3));
            // The next six headers join two resource strings with ": ". The three turnover columns
            // share one prefix and the three rebate columns share another, and within each group
            // they differ only by the amount, quantity or M2 quantity suffix.
            exportableRebatesReportFields.Add(new BaseViewExportableField<RebateExcelItem>(Resources.Entities_Widget_Properties_Turnover_Label + ": " + Resources.Entities_CustomerRow_Properties_Import_Label, x => x.TotalAmount, 4));
            exportableRebatesReportFields.Add(new BaseViewExportableField<RebateExcelItem>(Resources.Entities_Widget_Properties_Turnover_Label + ": " + Resources.Entities_CustomerRow_Properties_Quantity_Label, x => x.TotalQuantity, 5));
            exportableRebatesReportFields.Add(new BaseViewExportableField<RebateExcelItem>(Resources.Entities_Widget_Properties_Turnover_Label + ": " + Resources.Entities_Rebate_Properties_M2Quantity_Label, x => x.TotalM2Quantity, 6));
            exportableRebatesReportFields.Add(new BaseViewExportableField<RebateExcelItem>(Resources.Entities_Rebate_Properties_Rebate_Label + ": " + Resources.Entities_CustomerRow_Properties_Import_Label, x => x.Amount, 7));
            exportableRebatesReportFields.Add(new BaseViewExportableField<RebateExcelItem>(Resources.Entities_Rebate_Properties_Rebate_Label + ": " + Resources.Entities_CustomerRow_Properties_Quantity_Label, x => x.Quantity, 8));
            exportableRebatesReportFields.Add(new BaseViewExportableField<RebateExcelItem>(Resources.Entities_Rebate_Properties_Rebate_Label + ": " + Resources.Entities_Rebate_Properties_M2Quantity_Label, x => x.M2Quantity, 9));
            exportableRebatesReportFields.Add(new BaseViewExportableField<RebateExcelItem>(Resources.Entities_Certification_Properties_Percentage_Label, x => x.Percentage, 10));
            // This last column uses the bare rebate label as its header, while its value comes
            // from RebateAmount rather than Amount.
            exportableRebatesReportFields.Add(new BaseViewExportableField<RebateExcelItem>(Resources.Entities_Rebate_Properties_Rebate_Label, x => x.RebateAmount, 11));

            ExportableFields = exportableRebatesReportFields;
        }
    }
}
