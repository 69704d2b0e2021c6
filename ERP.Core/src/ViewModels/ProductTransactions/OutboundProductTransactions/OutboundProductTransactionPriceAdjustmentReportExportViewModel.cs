/*
 * Describes the columns offered when the outbound price-adjustment report is exported. The
 * constructor hands the rows to the base export view model and loads the user's field settings.
 * LoadExportableFields then defines thirteen columns, each with a localized header, a selector
 * that reads one ExportPriceAdjustment property, and a position.
 */
using ERP.Core.ViewModels.Base;
using System.Collections.ObjectModel;

namespace ERP.Core.ViewModels.ProductTransactions.OutboundProductTransactions
{
    public class OutboundProductTransactionPriceAdjustmentReportExportViewModel : BaseViewExportViewModel<ExportPriceAdjustment>
    {
        public OutboundProductTransactionPriceAdjustmentReportExportViewModel(ObservableCollection<ExportPriceAdjustment> itemsCollection)
            : base(itemsCollection)
        {
            // Runs after the base constructor has received itemsCollection, so the rows are in
            // place before the user's exportable fields are loaded.
            LoadUserBaseViewExportableFields();
        }

        public override void LoadExportableFields()
        {
            // Called first for whatever else the base does; any ExportableFields it assigns is
            // then replaced by the list below.
            base.LoadExportableFields();

            // Positions run from 0 to 12 in list order. Customer and document data come first,
            // then the starting price, then the adjustment and commission figures, with the final
            // price last.
            ExportableFields = new ObservableCollection<BaseViewExportableField<ExportPriceAdjustment>>
            {
                 new BaseViewExportableField<ExportPriceAdjustment>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.Customer.Label"), x => x.CustomerName, 0),
                 new BaseViewExportableField<ExportPriceAdjustment>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.DocumentNumber.Label"), x => x.DocumentNumber, 1),
                 new BaseViewExportableField<ExportPriceAdjustment>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.DocumentDate.Label"), x => x.DocumentDate, 2),
                 new BaseViewExportableField<ExportPriceAdjustment>(App.Resources.GetByKey("Entities.Default.Properties.RowNumber.Label"), x => x.Row, 3),
                 new BaseViewExportableField<ExportPriceAdjustment>(App.Resources.GetByKey("Entities.Product.Properties.CommodityCategory.Label"), x => x.ProductCategoryCode, 4),
                 new BaseViewExportableField<ExportPriceAdjustment>(App.Resources.GetByKey("Entities.SalesOrderRow.Properties.StartingPrice.Label"), x => x.StartingPrice, 5),
                 new BaseViewExportableField<ExportPriceAdjustment>(App.Resources.GetByKey("Customers.Properties.PercentageAdjustment.Label"), x => x.AdjustmentPercentage, 6),
                 new BaseViewExportableField<ExportPriceAdjustment>(App.Resources.GetByKey("Customers.Properties.AdjustmentValue.Label"), x => x.AdjustmentValue, 7),
                 new BaseViewExportableField<ExportPriceAdjustment>(App.Resources.GetByKey("SalesAgents.SalesAgentCommissionAdjustmentPercentage.Label"), x => x.CommissionPercentage, 8),
                 new BaseViewExportableField<ExportPriceAdjustment>(App.Resources.GetByKey("Entities.CustomerPriceAdjustments.CommissionAdjustmentPercentage.Label"), x => x.CommissionAdjustmentPercentage, 9),
                 new BaseViewExportableField<ExportPriceAdjustment>(App.Resources.GetByKey("InvoicePaymentChecks.CommissionSum.Text"), x => x.TotalCommissionPercentage, 10),
                 new BaseViewExportableField<ExportPriceAdjustment>(App.Resources.GetByKey("Views.MainWindow.Menu.Items.SalesAgentCommissionAdjustments.Text"), x => x.CommissionValue, 11),
                 new BaseViewExportableField<ExportPriceAdjustment>(App.Resources.GetByKey("Entities.SalesOrderRow.Properties.FinalPrice.Label"), x => x.FinalPrice, 12)
            };
        }
    }
}
