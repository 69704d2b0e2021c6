/*
 * Defines the exportable columns for pallet rows. The constructor calls
 * LoadUserBaseViewExportableFields. The LoadExportableFields override runs the base step, builds a
 * new collection of 48 fields and assigns it to ExportableFields, replacing whatever the base step
 * left there. Each field pairs a display label with a selector on PalletItem, a SortIndex that
 * runs 0 to 47 in insertion order, and a DefaultValue flag. That flag is true only for the SSCC,
 * barcode and latest trip-without-outbound document number fields.
 */
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Database.Views;
using System.Collections.ObjectModel;

namespace ERP.Core.ViewModels.PalletsView
{
    public class PalletsViewExportViewModel : BaseViewExportViewModel<PalletItem>
    {
        public PalletsViewExportViewModel(ObservableCollection<PalletItem> itemsCollection) : base(itemsCollection)
        {
            // Runs right after the base constructor has received the items collection; the pallet
            // field list itself is built in LoadExportableFields.
            LoadUserBaseViewExportableFields();
        }

        public override void LoadExportableFields()
        {
            // Called first so that the assignment at the end is the last write to ExportableFields
            // in this method.
            base.LoadExportableFields();

            // Most labels are fetched with App.Resources.GetByKey while this method runs, and the
            // returned strings are stored in the fields. The exported headers therefore keep those
            // texts until the method runs again.
            ObservableCollection<BaseViewExportableField<PalletItem>> exportableFields = new ObservableCollection<BaseViewExportableField<PalletItem>>();

            // SSCC and barcode open the list at SortIndex 0 and 1. They are the first two of the
            // three fields passed DefaultValue true.
            exportableFields.Add(new BaseViewExportableField<PalletItem>(App.Resources.GetByKey("Entities.Pallet.Properties.Sscc.Label"), p => p.Sscc, SortIndex: 0, DefaultValue: true));
            exportableFields.Add(new BaseViewExportableField<PalletItem>(App.Resources.GetByKey("Entities.Pallets.Barcode.Label"), p => p.Barcode, SortIndex: 1, DefaultValue: true));
            // Exports the formatted production order document number under the job number label.
            exportableFields.Add(new BaseViewExportableField<PalletItem>(App.Resources.GetByKey("Entities.Order.Properties.JobNumber.Label"), p => p.FormattedProductionOrderDocumentNumber, SortIndex: 2, DefaultValue: false));
            // Indexes 3 to 6 carry the inbound document number, date, holder name and holder code.
            // Indexes 7 to 10 repeat the same four for the outbound side, in the same order.
            exportableFields.Add(new BaseViewExportableField<PalletItem>(App.Resources.GetByKey("Entities.Pallet.Properties.InboundDocumentNumber.Label"), p => p.InboundDocumentNumber, SortIndex: 3, DefaultValue: false));
            exportableFields.Add(new BaseViewExportableField<PalletItem>(App.Resources.GetByKey("Entities.Pallet.Properties.InboundDocumentDate.Label"), p => p.InboundDocumentDate, SortIndex: 4, DefaultValue: false));
            exportableFields.Add(new BaseViewExportableField<PalletItem>(App.Resources.GetByKey("Entities.Pallet.Properties.InboundHolderName.Label"), p => p.InboundHolderName, SortIndex: 5, DefaultValue: false));
            exportableFields.Add(new BaseViewExportableField<PalletItem>(App.Resources.GetByKey("Entities.Pallet.Properties.InboundHolderCode.Label"), p => p.InboundHolderCode, SortIndex: 6, DefaultValue: false));
            exportableFields.Add(new BaseViewExportableField<PalletItem>(App.Resources.GetByKey("Entities.Pallet.Properties.OutboundDocumentNumber.Label"), p => p.OutboundDocumentNumber, SortIndex: 7, DefaultValue: false));
            exportableFields.Add(new BaseViewExportableField<PalletItem>(App.Resources.GetByKey("Entities.Pallet.Properties.OutboundDocumentDate.Label"), p => p.OutboundDocumentDate, SortIndex: 8, DefaultValue: false));
            exportableFields.Add(new BaseViewExportableField<PalletItem>(App.Resources.GetByKey("Entities.Pallet.Properties.OutboundHolderName.Label"), p => p.OutboundHolderName, SortIndex: 9, DefaultValue: false));
            exportableFields.Add(new BaseViewExportableField<PalletItem>(App.Resources.GetByKey("Entities.Pallet.Properties.OutboundHolderCode.Label"), p => p.OutboundHolderCode, SortIndex: 10, DefaultValue: false));
            // Indexes 11 to 17 cover the product: its code, external code, three description
            // lines, and group code and description.
            exportableFields.Add(new BaseViewExportableField<PalletItem>(App.Resources.GetByKey("Entities.Product.Properties.Code.Label"), p => p.ProductCode, SortIndex: 11, DefaultValue: false));
            exportableFields.Add(new BaseViewExportableField<PalletItem>(App.Resources.GetByKey("Entities.Product.Properties.ExternalCode.Label"), p => p.ProductExternalCode, SortIndex: 12, DefaultValue: false));
            exportableFields.Add(new BaseViewExportableField<PalletItem>(App.Resources.GetByKey("Entities.Product.Properties.Description.Label"), p => p.ProductDescription1, SortIndex: 13, DefaultValue: false));
            exportableFields.Add(new BaseViewExportableField<PalletItem>(App.Resources.GetByKey("Entities.Product.Properties.Description2.Label"), p => p.ProductDescription2, SortIndex: 14, DefaultValue: false));
            exportableFields.Add(new BaseViewExportableField<PalletItem>(App.Resources.GetByKey("Entities.Product.Properties.Description3.Label"), p => p.ProductDescription3, SortIndex: 15, DefaultValue: false));
            exportableFields.Add(new BaseViewExportableField<PalletItem>(App.Resources.GetByKey("Entities.Product.Properties.ProductGroupCode.Label"), p => p.ProductGroupCode, SortIndex: 16, DefaultValue: false));
            exportableFields.Add(new BaseViewExportableField<PalletItem>(App.Resources.GetByKey("Entities.Product.Properties.ProductGroup.Label"), p => p.ProductGroupDescription, SortIndex: 17, DefaultValue: false));
            // Paper type, deposit and deposit location each export a code followed by its
            // description, filling indexes 18 to 23.
            exportableFields.Add(new BaseViewExportableField<PalletItem>(App.Resources.GetByKey("Entities.PaperTypeCatalog.Properties.PaperTypeCode.Label"), p => p.PaperTypeCode, SortIndex: 18, DefaultValue: false));
            exportableFields.Add(new BaseViewExportableField<PalletItem>(App.Resources.GetByKey("Entities.PaperTypeCatalog.Properties.PaperType.Label"), p => p.PaperTypeDescription, SortIndex: 19, DefaultValue: false));
            exportableFields.Add(new BaseViewExportableField<PalletItem>(App.Resources.GetByKey("Entities.Pallet.Properties.DepositCode.Label"), p => p.DepositCode, SortIndex: 20, DefaultValue: false));
            exportableFields.Add(new BaseViewExportableField<PalletItem>(App.Resources.GetByKey("Entities.Default.Properties.Deposit.Label"), p => p.DepositDescription, SortIndex: 21, DefaultValue: false));
            exportableFields.Add(new BaseViewExportableField<PalletItem>(App.Resources.GetByKey("Entities.Product.Properties.LocationCode.Label"), p => p.DepositLocationCode, SortIndex: 22, DefaultValue: false));
            exportableFields.Add(new BaseViewExportableField<PalletItem>(App.Resources.GetByKey("Entities.DepositLocation.Properties.DepositLocation.Label"), p => p.DepositLocationDescription, SortIndex: 23, DefaultValue: false));
            // Quantity is exported under the product's pallet quantity label rather than a pallet
            // label.
            exportableFields.Add(new BaseViewExportableField<PalletItem>(App.Resources.GetByKey("Entities.Product.Properties.PalletQuantity.Label"), p => p.Quantity, SortIndex: 24, DefaultValue: false));
            exportableFields.Add(new BaseViewExportableField<PalletItem>(App.Resources.GetByKey("Entities.Pallet.Properties.Printed.Label"), p => p.HasBeenPrinted, SortIndex: 25, DefaultValue: false));
            exportableFields.Add(new BaseViewExportableField<PalletItem>(App.Resources.GetByKey("Entities.Default.Properties.ExternalCode.Label"), p => p.ExternalReference, SortIndex: 26, DefaultValue: false));
            exportableFields.Add(new BaseViewExportableField<PalletItem>(App.Resources.GetByKey("Entities.Pallet.Properties.Lm.Label"), p => p.LinearMeters, SortIndex: 27, DefaultValue: false));
            // The column labelled in-stock-from takes its values from DaysInStock.
            exportableFields.Add(new BaseViewExportableField<PalletItem>(App.Resources.GetByKey("Entities.Pallet.Properties.InStockFrom.Label"), p => p.DaysInStock, SortIndex: 28, DefaultValue: false));
            // Certification, declaration and pallet type, at indexes 29 to 31, use product labels
            // although the values are read from the pallet row.
            exportableFields.Add(new BaseViewExportableField<PalletItem>(App.Resources.GetByKey("Entities.Product.Properties.Certification.Label"), p => p.CertificationDescription, SortIndex: 29, DefaultValue: false));
            exportableFields.Add(new BaseViewExportableField<PalletItem>(App.Resources.GetByKey("Entities.Product.Properties.Declaration.Label"), p => p.DeclarationDescription, SortIndex: 30, DefaultValue: false));
            exportableFields.Add(new BaseViewExportableField<PalletItem>(App.Resources.GetByKey("Entities.Product.Properties.PalletType.Label"), p => p.PalletType, SortIndex: 31, DefaultValue: false));
            // Customer columns follow: the product customer reference, then the customer code and
            // first name line at 33 and 34. The name column is labelled with the customer filter
            // text from product transactions.
            exportableFields.Add(new BaseViewExportableField<PalletItem>(App.Resources.GetByKey("Entities.Order.Properties.ProductCustomerReference.Label"), p => p.ProductCustomerReference, SortIndex: 32, DefaultValue: false));
            exportableFields.Add(new BaseViewExportableField<PalletItem>(App.Resources.GetByKey("Entities.Customer.Properties.CustomerCode.Label"), p => p.CustomerCode, SortIndex: 33, DefaultValue: false));
            exportableFields.Add(new BaseViewExportableField<PalletItem>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.CustomerFilter.Label"), p => p.CustomerName1, SortIndex: 34, DefaultValue: false));
            // PalletSequence reuses the routing status sequence label, and IsSuspended uses the
            // suspended item text of the activity status combo box.
            exportableFields.Add(new BaseViewExportableField<PalletItem>(App.Resources.GetByKey("Entities.ProductionOrderRowRoutingStatus.Properties.Sequence.Label"), p => p.PalletSequence, SortIndex: 35, DefaultValue: false));
            exportableFields.Add(new BaseViewExportableField<PalletItem>(App.Resources.GetByKey("ComboBoxes.ActivityStatusTypes.Items.Suspended"), p => p.IsSuspended, SortIndex: 36, DefaultValue: false));
            // The sales agent and business unit descriptions sit at 37 and 38. The business unit
            // key, unlike its neighbours, has no Label suffix.
            exportableFields.Add(new BaseViewExportableField<PalletItem>(App.Resources.GetByKey("Entities.Customer.Properties.SalesAgent.Label"), p => p.SalesAgentDescription, SortIndex: 37, DefaultValue: false));
            exportableFields.Add(new BaseViewExportableField<PalletItem>(App.Resources.GetByKey("Entities.BomDetail.Properties.BusinessUnit"), p => p.BusinessUnitDescription, SortIndex: 38, DefaultValue: false));
            // PalletM2 borrows the rebate m2 quantity label.
            exportableFields.Add(new BaseViewExportableField<PalletItem>(App.Resources.GetByKey("Entities.Rebate.Properties.M2Quantity.Label"), p => p.PalletM2, SortIndex: 39, DefaultValue: false));
            exportableFields.Add(new BaseViewExportableField<PalletItem>(App.Resources.GetByKey("Entities.Pallet.Properties.ProductionDateTime.Label"), p => p.ProductionDateTime, SortIndex: 40, DefaultValue: false));
            exportableFields.Add(new BaseViewExportableField<PalletItem>(App.Resources.GetByKey("Entities.Pallet.Properties.ConfirmationDateTime.Label"), p => p.ConfirmationDateTime, SortIndex: 41, DefaultValue: false));
            exportableFields.Add(new BaseViewExportableField<PalletItem>(App.Resources.GetByKey("Entities.Pallet.Properties.QuarantineType.Label"), p => p.QuarantineTypeNameResourceKey, SortIndex: 42, DefaultValue: false));
            exportableFields.Add(new BaseViewExportableField<PalletItem>(App.Resources.GetByKey("Entities.Pallet.Properties.QuarantineGroup.Label"), p => p.QuarantineGroupName, SortIndex: 43, DefaultValue: false));
            // These three labels are read from typed Properties.Resources members instead of being
            // looked up by key through App.Resources.
            exportableFields.Add(new BaseViewExportableField<PalletItem>(Properties.Resources.DeclarationsReport_BomWeightKgReal_Label, p => p.RealWeight, SortIndex: 44, DefaultValue: false));
            exportableFields.Add(new BaseViewExportableField<PalletItem>(Properties.Resources.Entities_ProductTransactionRow_Properties_ExpirationDate_Label, p => p.ExpirationDate, SortIndex: 45, DefaultValue: false));
            exportableFields.Add(new BaseViewExportableField<PalletItem>(Properties.Resources.Entities_Widget_Properties_M3_Label, p => p.M3, SortIndex: 46, DefaultValue: false));
            // The last field, at index 47, is the third and final one passed DefaultValue true.
            exportableFields.Add(new BaseViewExportableField<PalletItem>(App.Resources.GetByKey("Entities.Pallets.TripWithoutOutbound.Label"), p => p.LatestNoOutboundTripDocumentNumber, SortIndex: 47, DefaultValue: true));
            // Assigned only after all 48 fields have been added, so ExportableFields receives the
            // complete list in a single step.
            ExportableFields = exportableFields;
        }
    }
}
