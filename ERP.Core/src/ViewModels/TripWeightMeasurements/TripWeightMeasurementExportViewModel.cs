/*
 * Defines the columns available when exporting trip weight measurement items: each column pairs a
 * localized header with a selector that reads one value from an item, either from its TripItem or
 * from its TripRowItem. The constructor passes the item collection to the base export view model
 * and then calls LoadUserBaseViewExportableFields. The override of LoadExportableFields first runs
 * the base version, then builds the full column list and assigns it to ExportableFields.
 */
using ERP.Core.ViewModels.Base;
using System.Collections.ObjectModel;

namespace ERP.Core.ViewModels.TripWeightMeasurements
{
    /// <summary>
    /// The generic argument ties every column selector below to TripWeightMeasurementExportItem, so
    /// each lambda receives one export item and returns the value for that item's cell.
    /// </summary>
    public class TripWeightMeasurementExportViewModel : BaseViewExportViewModel<TripWeightMeasurementExportItem>
    {
        /// <summary>
        /// The collection is handed unchanged to the base constructor. Only after the base
        /// constructor has finished does this constructor call LoadUserBaseViewExportableFields, so
        /// that call runs against an already initialized base.
        /// </summary>
        public TripWeightMeasurementExportViewModel(ObservableCollection<TripWeightMeasurementExportItem> itemsCollection) : base(itemsCollection)
        {
            // This call belongs to the base class and runs once for each new instance. Its effect
            // on the column list depends on base code and is not shown in this class.
            LoadUserBaseViewExportableFields();
        }

        /// <summary>
        /// The override produces 39 columns, indexed 0 to 38. Headers are fetched through
        /// App.Resources.GetByKey each time this method runs, so they use whatever resource text is
        /// current at that moment. The selectors read TripItem and TripRowItem with no null checks,
        /// so each item needs both members set for every column to evaluate.
        /// </summary>
        public override void LoadExportableFields()
        {
            // The base implementation runs first. This method then assigns its own collection to
            // ExportableFields at the end, so it does not add to or merge any list the base may
            // have produced.
            base.LoadExportableFields();

            // Entries 0 to 17 read trip-level values from TripItem, and entries 18 to 38 read
            // row-level values from TripRowItem, which gives 18 and 21 columns. The third
            // constructor argument always equals the entry's position in this list. Inserting a
            // column in the middle means renumbering every entry after it to keep that match. For
            // weight and volume columns, " KG" or " M3" is appended after the resource lookup, so
            // the unit suffix is never translated. For example, the TareWeight column gets the
            // localized tare label followed by " KG".
            ObservableCollection<BaseViewExportableField<TripWeightMeasurementExportItem>> exportableFields =
            [
                new BaseViewExportableField<TripWeightMeasurementExportItem>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.DocumentNumber.Label"), i => i.TripItem.DocumentNumber, 0),
                new BaseViewExportableField<TripWeightMeasurementExportItem>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.Carrier.Label"), i => i.TripItem.CarrierDescription, 1),
                new BaseViewExportableField<TripWeightMeasurementExportItem>(App.Resources.GetByKey("Entities.Customer.Properties.PhoneNumber.Label"), i => i.TripItem.CarrierPhoneNumber, 2),
                new BaseViewExportableField<TripWeightMeasurementExportItem>(App.Resources.GetByKey("Entities.CarriersDrivers.Driver.Label"), i => i.TripItem.DriverName, 3),
                new BaseViewExportableField<TripWeightMeasurementExportItem>(App.Resources.GetByKey("TripWeightMeasurements.DriverPhoneNumber.Text"), i => i.TripItem.DriverPhoneNumber, 4),
                new BaseViewExportableField<TripWeightMeasurementExportItem>(App.Resources.GetByKey("Entities.Carrier.Properties.LicensePlate.Label"), i => i.TripItem.LicensePlate, 5),
                new BaseViewExportableField<TripWeightMeasurementExportItem>(App.Resources.GetByKey("Entities.Carrier.Properties.TrailerLicensePlate.Label"), i => i.TripItem.TrailerLicensePlate, 6),
                new BaseViewExportableField<TripWeightMeasurementExportItem>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.UdcNumber.Label"), i => i.TripItem.TotalUdc, 7),
                new BaseViewExportableField<TripWeightMeasurementExportItem>(App.Resources.GetByKey("DeclarationsReport.BomWeightKgReal.Label") + " KG", i => i.TripItem.RealWeightSum, 8),
                new BaseViewExportableField<TripWeightMeasurementExportItem>(App.Resources.GetByKey("Entities.VehicleTpe.Properties.AvailableM3.Label") + " M3", i => i.TripItem.TotalM3, 9),
                new BaseViewExportableField<TripWeightMeasurementExportItem>(App.Resources.GetByKey("Entities.ProductionOrderRowsPaperFinalReport.Properties.TheoricalTotalWeight.Label") + " KG", i => i.TripItem.TheoricKG, 10),
                new BaseViewExportableField<TripWeightMeasurementExportItem>(App.Resources.GetByKey("TripWeightMeasurements.TareWeight.Label") + " KG", i => i.TripItem.TareWeight, 11),
                new BaseViewExportableField<TripWeightMeasurementExportItem>(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.NetWeight.Label") + " KG", i => i.TripItem.NetWeight, 12),
                new BaseViewExportableField<TripWeightMeasurementExportItem>(App.Resources.GetByKey("TripWeightMeasurements.GoodsNetWeight.Label") + " KG", i => i.TripItem.GoodsNetWeight, 13),
                new BaseViewExportableField<TripWeightMeasurementExportItem>(App.Resources.GetByKey("TripWeightMeasurements.GoodsNetWeightDelta.Label") + " KG", i => i.TripItem.GoodsNetWeightDelta, 14),
                new BaseViewExportableField<TripWeightMeasurementExportItem>(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.GrossWeight.Label") + " KG", i => i.TripItem.GrossWeight, 15),
                new BaseViewExportableField<TripWeightMeasurementExportItem>(App.Resources.GetByKey("TripWeightMeasurementList.Properties.TheoricWeightDelta.Label") + " KG", i => i.TripItem.TheoricWeightDelta, 16),
                new BaseViewExportableField<TripWeightMeasurementExportItem>(App.Resources.GetByKey("TripWeightMeasurementList.Properties.RealWeightDelta.Label") + " KG", i => i.TripItem.RealWeightDelta, 17),

                new BaseViewExportableField<TripWeightMeasurementExportItem>(App.Resources.GetByKey("Entities.SalesOrder.Properties.DeliveryMode.Label"), i => i.TripRowItem.DeliveryModeDescription, 18),
                new BaseViewExportableField<TripWeightMeasurementExportItem>(App.Resources.GetByKey("Entities.Default.Properties.Order.Label"), i => i.TripRowItem.OrderFullName, 19),
                new BaseViewExportableField<TripWeightMeasurementExportItem>(App.Resources.GetByKey("Entities.Order.Properties.CustomerOrderReference.Label"), i => i.TripRowItem.OrderReference, 20),
                new BaseViewExportableField<TripWeightMeasurementExportItem>(App.Resources.GetByKey("Entities.Delivery.Properties.ShippingDate.Label"), i => i.TripRowItem.DeliveryShippingDate, 21),
                new BaseViewExportableField<TripWeightMeasurementExportItem>(App.Resources.GetByKey("Entities.Customer.Properties.CustomerCode.Label"), i => i.TripRowItem.OrderCustomerCode, 22),
                new BaseViewExportableField<TripWeightMeasurementExportItem>(App.Resources.GetByKey("Entities.Default.Properties.Customer.Label"), i => i.TripRowItem.OrderCustomerName1, 23),
                new BaseViewExportableField<TripWeightMeasurementExportItem>(App.Resources.GetByKey("Entities.Product.Properties.Code.Label"), i => i.TripRowItem.ProductCode, 24),
                new BaseViewExportableField<TripWeightMeasurementExportItem>(App.Resources.GetByKey("Entities.Product.Properties.Description.Label"), i => i.TripRowItem.ProductDescription1, 25),
                new BaseViewExportableField<TripWeightMeasurementExportItem>(App.Resources.GetByKey("Entities.TransactionType.Properties.Reference.Label"), i => i.TripRowItem.HolderProductReference, 26),
                new BaseViewExportableField<TripWeightMeasurementExportItem>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.Destination.Label"), i => i.TripRowItem.DestinationName, 27),
                new BaseViewExportableField<TripWeightMeasurementExportItem>(App.Resources.GetByKey("Entities.OutboundProductTransaction.Properties.DestinationCity.Label"), i => i.TripRowItem.DestinationCity, 28),
                new BaseViewExportableField<TripWeightMeasurementExportItem>(App.Resources.GetByKey("Entities.Customer.Properties.TransportArea.Label"), i => i.TripRowItem.TransportAreaDescription, 29),
                new BaseViewExportableField<TripWeightMeasurementExportItem>(App.Resources.GetByKey("Entities.Pallet.Properties.DepositCode.Label"), i => i.TripRowItem.DepositCode, 30),
                new BaseViewExportableField<TripWeightMeasurementExportItem>(App.Resources.GetByKey("Entities.DepositLocation.Properties.Deposit.Label"), i => i.TripRowItem.DepositDescription, 31),
                new BaseViewExportableField<TripWeightMeasurementExportItem>(App.Resources.GetByKey("TripWeightMeasurements.ScheduledWeightKg.Label") + " KG", i => i.TripRowItem.ScheduledWeightKg, 32),
                new BaseViewExportableField<TripWeightMeasurementExportItem>(App.Resources.GetByKey("Entities.Default.Properties.Udc.Label"), i => i.TripRowItem.ScheduledUdcNumber, 33),
                new BaseViewExportableField<TripWeightMeasurementExportItem>(App.Resources.GetByKey("Entities.Delivery.Properties.TruckPercentage.Label"), i => i.TripRowItem.TruckPercentage, 34),
                new BaseViewExportableField<TripWeightMeasurementExportItem>(App.Resources.GetByKey("Entities.Product.Properties.PalletTypeCode.Label"), i => i.TripRowItem.PalletTypeCode, 35),
                new BaseViewExportableField<TripWeightMeasurementExportItem>(App.Resources.GetByKey("Entities.Product.Properties.PalletTypeDescription.Label"), i => i.TripRowItem.PalletTypeDescription, 36),
                new BaseViewExportableField<TripWeightMeasurementExportItem>(App.Resources.GetByKey("Entities.Default.Properties.Dimensions.Label"), i => i.TripRowItem.PalletDimensions, 37),
                new BaseViewExportableField<TripWeightMeasurementExportItem>(App.Resources.GetByKey("Entities.PalletTypes.Properties.Weight.Label"), i => i.TripRowItem.PalletTypeWeight, 38),
            ];

            // The finished collection replaces the property value in a single assignment, after
            // every entry has been built. Code that reads ExportableFields sees either the old
            // list or the complete new one, never a list that is only partly filled.
            ExportableFields = exportableFields;
        }
    }
}
