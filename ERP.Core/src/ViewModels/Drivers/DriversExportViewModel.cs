/*
 * Defines what a driver export can contain: how a Driver entity is wrapped into a DriverModel, and
 * which columns are offered along with the value each one reads. The constructor calls
 * LoadUserDynaExportableFields straight after the base setup. LoadExportableFields lets the base
 * class run first, then puts in place its own thirteen columns.
 */
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using System.Collections.ObjectModel;
using ERP.Core.Models;
using ERP.Core.Properties;

namespace ERP.Core.ViewModels.Drivers
{
    public class DriversExportViewModel : DynaExportViewModel<DriverModel, Driver>
    {
        /// <summary>
        /// The paginator and false go to the base constructor, and only then are the user's
        /// exportable fields loaded.
        /// </summary>
        public DriversExportViewModel(Paginator<Driver> paginator) : base(paginator, false)
        {
            LoadUserDynaExportableFields();
        }

        /// <summary>
        /// Wraps each exported entity in a DriverModel. With no argument, null is passed through to
        /// the DriverModel constructor.
        /// </summary>
        public override DriverModel ModelBuilder(Driver entity = null) => new DriverModel(entity);

        /// <summary>
        /// Load the available fields for export
        /// </summary>
        public override void LoadExportableFields()
        {
            // The base method runs first. Whatever ExportableFields holds after that call is
            // overwritten at the end of this method.
            base.LoadExportableFields();

            // Thirteen columns are added, and their order values 0 to 12 match the order in which
            // they are added.
            ObservableCollection<DynaExportableField<Driver, DriverModel>> fields = new ObservableCollection<DynaExportableField<Driver, DriverModel>>();
            fields.Add(new DynaExportableField<Driver, DriverModel>(Resources.Entities_Default_Properties_Code_Label, x => x.Entity.Code, order: 0));
            fields.Add(new DynaExportableField<Driver, DriverModel>(Resources.Entities_Customer_Properties_BusinessName_Label, x => x.Entity.Name1, order: 1));
            fields.Add(new DynaExportableField<Driver, DriverModel>(Resources.Entities_Customer_Properties_PhoneNumber_Label, x => x.Entity.PhoneNumber, order: 2));
            fields.Add(new DynaExportableField<Driver, DriverModel>(Resources.Entities_Default_Properties_Address_Label, x => x.Entity.Address, order: 3));
            fields.Add(new DynaExportableField<Driver, DriverModel>(Resources.Entities_Customer_Properties_Cap_Label, x => x.Entity.Cap, order: 4));
            // City reads through the navigation, taking City.Name rather than a value stored on
            // the driver.
            fields.Add(new DynaExportableField<Driver, DriverModel>(Resources.Entities_Default_Properties_City_Label, x => x.Entity.City.Name, order: 5));
            fields.Add(new DynaExportableField<Driver, DriverModel>(Resources.Entities_Customer_Properties_FiscalCode_Label, x => x.Entity.FiscalCode, order: 6));
            fields.Add(new DynaExportableField<Driver, DriverModel>(Resources.Entities_Customer_Properties_VatNumber_Label, x => x.Entity.VatNumber, order: 7));
            fields.Add(new DynaExportableField<Driver, DriverModel>(Resources.Entities_Drivers_Properties_DrivingLicense_Label, x => x.Entity.DrivingLicense, order: 8));
            fields.Add(new DynaExportableField<Driver, DriverModel>(Resources.Entities_Drivers_Properties_DrivingLicenseExpiration_Label, x => x.Entity.DrivingLicenseExpiration, order: 9));
            // These headers join two labels with a space, for example the carrier label and the
            // description label. Their values come from the model's FirstCarrier and
            // FirstCarrierSupplier rather than from the entity.
            fields.Add(new DynaExportableField<Driver, DriverModel>(Resources.EntityTypes_Carrier_Label + " " + Resources.Entities_Default_Properties_Description_Label, x => x.FirstCarrier.Description, order: 10));
            fields.Add(new DynaExportableField<Driver, DriverModel>(Resources.Entities_Carrier_Properties_CarrierSupplier_Label + " " + Resources.Entities_Default_Properties_Code_Label, x => x.FirstCarrierSupplier.Code, order: 11));
            fields.Add(new DynaExportableField<Driver, DriverModel>(Resources.Entities_Carrier_Properties_CarrierSupplier_Label + " " + Resources.Entities_Default_Properties_Name_Label, x => x.FirstCarrierSupplier.Name1, order: 12));

            // Replaces the whole collection in one assignment instead of adding to the existing
            // one.
            ExportableFields = fields;
        }
    }
}
