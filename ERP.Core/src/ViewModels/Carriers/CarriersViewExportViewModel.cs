/*
 * Defines which carrier columns the carriers list can export and what header each column gets. The
 * constructor passes the shared items collection to the base class and then calls
 * LoadUserBaseViewExportableFields. LoadExportableFields builds the full set of columns with
 * localized headers.
 */
using System.Collections.ObjectModel;
using ERP.Core.ViewModels.Base;
using ERP.Database.Views;

namespace ERP.Core.ViewModels.Carriers
{
    public class CarriersViewExportViewModel : BaseViewExportViewModel<CarrierItem>
    {
        public CarriersViewExportViewModel(ObservableCollection<CarrierItem> itemsCollection) : base(itemsCollection)
        {
            LoadUserBaseViewExportableFields();
        }

        public override void LoadExportableFields()
        {
            // The base logic runs first. Whatever it leaves in ExportableFields is then replaced
            // by the assignment at the end of this method.
            base.LoadExportableFields();
            
            // Each field pairs a header looked up in the resources with a getter on CarrierItem
            // and an integer that runs from 0 to 12 in listing order. Several headers reuse keys
            // from other entities, such as the customer phone number, postal code and VAT labels,
            // and the product transaction supplier label.
            var exportableFields = new ObservableCollection<BaseViewExportableField<CarrierItem>>
            {
                new BaseViewExportableField<CarrierItem>(App.Resources.GetByKey("Entities.Default.Properties.Description.Label"), x => x.Description, 0),
                new BaseViewExportableField<CarrierItem>(App.Resources.GetByKey("Entities.Header.Properties.TrailerSize.Label"), x => x.TrailerSizes, 1),
                new BaseViewExportableField<CarrierItem>(App.Resources.GetByKey("Entities.Header.Properties.CabSize.Label"), x => x.CabSizes, 2),
                new BaseViewExportableField<CarrierItem>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.Supplier.Label"), x => x.SupplierName1, 3),
                new BaseViewExportableField<CarrierItem>(App.Resources.GetByKey("Entities.Carrier.Properties.Register.Label"), x => x.Register, 4),
                new BaseViewExportableField<CarrierItem>(App.Resources.GetByKey("Entities.Carrier.Properties.LicensePlate.Label"), x => x.LicensePlate, 5),
                new BaseViewExportableField<CarrierItem>(App.Resources.GetByKey("Entities.Customer.Properties.PhoneNumber.Label"), x => x.PhoneNumber, 6),
                new BaseViewExportableField<CarrierItem>(App.Resources.GetByKey("Entities.Default.Properties.VehicleType.Label"), x => x.VehicleTypeDescription, 7),
                new BaseViewExportableField<CarrierItem>(App.Resources.GetByKey("Entities.Default.Properties.City.Label"), x => x.CityName, 8),
                new BaseViewExportableField<CarrierItem>(App.Resources.GetByKey("Entities.Customer.Properties.Cap.Label"), x => x.Cap, 9),
                new BaseViewExportableField<CarrierItem>(App.Resources.GetByKey("Entities.Default.Properties.Address.Label"), x => x.Address, 10),
                new BaseViewExportableField<CarrierItem>(App.Resources.GetByKey("Entities.Customer.Properties.VatNumber.Label"), x => x.VatNumber, 11),
                new BaseViewExportableField<CarrierItem>(App.Resources.GetByKey("Entities.Carrier.Properties.OwnerName.Label"), x => x.OwnerName, 12)
            };

            // The whole collection is replaced at once, rather than the fields being added to an
            // existing one.
            ExportableFields = exportableFields;
        }
    }
}
