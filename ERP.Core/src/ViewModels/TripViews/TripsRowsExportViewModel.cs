/*
 * Builds the column list for exporting trip row items. Each column pairs a localized header with a
 * selector that reads a value from a TripRowItem, where trip-level values come through its
 * TripItem, and an integer position. The constructor fills this list, stores the row collection
 * and then calls LoadUserBaseViewExportableFields. The price and amount columns are added last,
 * and only when a permission lookup allows them. That lookup opens its own database context and
 * checks a secure-field record for the current user, then one for the current role, and otherwise
 * shows the columns.
 */
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Database.Views;
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;

namespace ERP.Core.ViewModels.TripViews
{
    internal class TripsRowsExportViewModel : BaseViewExportViewModel<TripRowItem>
    {
        /// <summary>
        /// The field list is built before LoadUserBaseViewExportableFields is called, so that call
        /// runs with this type's columns already in ExportableFields. ItemsCollection is assigned
        /// the same collection the base constructor received.
        /// </summary>
        public TripsRowsExportViewModel(ObservableCollection<TripRowItem> itemsCollection, ObservableCollection<TripItem> tripItem, TripsViewFilterViewModel tripsViewFilterViewModel)
            : base(itemsCollection)
        {
            LoadExportableFields();
            ItemsCollection = itemsCollection;
            LoadUserBaseViewExportableFields();
        }

        /// <summary>
        /// Calls the base version first, then assigns a new collection to ExportableFields,
        /// replacing whatever reference it held rather than adding to it. The permission check
        /// below runs on every call, so each reload queries the database again.
        /// </summary>
        public override void LoadExportableFields()
        {
            base.LoadExportableFields();
            ExportableFields = new ObservableCollection<BaseViewExportableField<TripRowItem>>
            {
                new(Core.Properties.Resources.Entities_ProductTransaction_Properties_TripDocumentNumber_Label, x => x.TripItem.DocumentNumber, 1),
                new(Core.Properties.Resources.Entities_ProductTransaction_Properties_TransportDate_Label, x => x.TripItem.TransportDateTime, 2),
                new(Core.Properties.Resources.Entities_ProductTransaction_Properties_Carrier_Label, x => x.TripItem.CarrierDescription, 3),
                new(Core.Properties.Resources.Entities_Default_Properties_Order_Label, x => x.OrderFullName, 5),
                new(Core.Properties.Resources.Entities_Customer_Properties_Name1_Label, x => x.OrderCustomerName1, 6),
                new(App.Resources.GetByKey("Entities.Customer.Properties.CustomerCode.Label"), x => x.OrderCustomerCode, 7),
                new(Core.Properties.Resources.Entities_SalesOrder_Properties_DeliveryModeCode_Label, x => x.DeliveryModeCode, 8),
                new(Core.Properties.Resources.Entities_SalesOrder_Properties_DeliveryModeDescription_Label, x => x.DeliveryModeDescription, 9),
                new(Core.Properties.Resources.Entities_Delivery_Properties_ShippingDate_Label, x => x.DeliveryShippingDate, 10),
                new(Core.Properties.Resources.Entities_TripRows_Properties_MustShipAllPallets_Label, x => x.MustShipAllPalletsString, 10),
                new(Core.Properties.Resources.Entities_ProductStock_Properties_HolderCode_Label, x => x.HolderCode, 11),
                new(Core.Properties.Resources.Entities_ProductStock_Properties_HolderName_Label, x => x.HolderName1, 12),
                new(Core.Properties.Resources.Entities_Default_Properties_HolderDestination_Label, x => x.DestinationName, 13),
                new(Core.Properties.Resources.Entities_Customer_Properties_Distance_Label, x => x.Distance, 14),
                new(Core.Properties.Resources.Entities_Default_Properties_City_Label, x => x.DestinationCity, 15),
                new(Core.Properties.Resources.Entities_Default_Properties_Address_Label, x => x.DestinationAddress, 16),
                new(Core.Properties.Resources.Entities_Customer_Properties_TransportArea_Label, x => x.TransportAreaDescription, 17),
                new(Core.Properties.Resources.Boms_BomNotesSummary_Product, x => x.ProductCode, 18),
                new(Core.Properties.Resources.Entities_Product_Properties_Description_Label, x => x.ProductDescription1, 19),
                new(Core.Properties.Resources.Entities_Product_Properties_Description2_Label, x => x.ProductDescription2, 20),
                new(Core.Properties.Resources.Entities_Product_Properties_Description3_Label, x => x.ProductDescription3, 21),
                new(Core.Properties.Resources.Entities_BomDetail_Properties_QualityCode_Label, x => x.QualityCode, 22),
                new(Core.Properties.Resources.Entities_BomDetail_Properties_PieceSize_Label, x => x.PieceSize, 23),
                new(Core.Properties.Resources.Entities_Pallet_Properties_DepositCode_Label, x => x.DepositCode, 24),
                new(Core.Properties.Resources.Entities_Default_Properties_Deposit_Label, x => x.DepositDescription, 25),
                new(Core.Properties.Resources.Entities_QuoteRow_Properties_ConaiWeight_Label, x => x.ScheduledWeightKg, 26),
                new(Core.Properties.Resources.Entities_Widget_Properties_M2_Label, x => x.ScheduledM2, 27),
                new(Core.Properties.Resources.Entities_Widget_Properties_M3_Label, x => x.ScheduledM3, 28),
                new(Core.Properties.Resources.Entities_Delivery_Properties_TruckPercentage_Label, x => x.TruckPercentage, 29),
                new(Core.Properties.Resources.Entities_ProductionOrderRowRoutingStatus_Properties_ScheduledTime_Label, x => x.ScheduledProduction, 30),
                new(Core.Properties.Resources.Entities_Machine_Properties_Code_Label, x => x.ScheduledMachineCode, 31),
                new(Core.Properties.Resources.Entities_Machine_Properties_Description_Label, x => x.ScheduledMachineDescription, 32),
                new(Core.Properties.Resources.ComboBoxes_DrCorrOutputOrderStatus_Items_Produced, x => x.ProducedQuantity, 33),
                new(Core.Properties.Resources.Entities_ProductionOrderRow_Properties_ProducedPallets_Label, x => x.ProducedPallets, 34),
                new(Core.Properties.Resources.Entities_ProductCustomerReference_ProductCode_Label, x => x.HolderProductReference, 35),
                new(Core.Properties.Resources.Entities_Order_Properties_CustomerOrderReference_Label, x => x.OrderReference, 36),
                new(Core.Properties.Resources.Entities_Delivery_Properties_ShippingQuantity_Label, x => x.ShippingQuantity, 37),
                new(Core.Properties.Resources.ComboBoxes_PalletRuleQuantityTypes_Items_Udc, x => x.ScheduledUdcNumber, 38),
                new(Core.Properties.Resources.Entities_ProductTransaction_Properties_Machine_Label, x => x.ProductionMachineDescription, 39),
                new(Core.Properties.Resources.Entities_Product_Properties_PalletTypeCode_Label, x => x.PalletTypeCode, 40),
                new(Core.Properties.Resources.Entities_Product_Properties_PalletTypeDescription_Label, x => x.PalletTypeDescription, 41),
                new(App.Resources.GetByKey("Entities.ProductionOrderRowRoutings.Properties.QuantityPerPallet.Label"), x => x.QuantityPerPallet, 42),
                new(Core.Properties.Resources.Views_MainWindow_Menu_Items_DepositLocations_Text, x => x.PalletLocations, 43),
                new(Core.Properties.Resources.Entities_CarriersDrivers_Driver_Label, x => x.TripItem.DriverName, 44),
            };

            // These are appended after the fixed columns, so when allowed, price per unit and
            // amount come last at 45 and 46. When not allowed, the list ends at the driver column.
            if (_checkMonetaryPermissions())
            {
                ExportableFields.Add(new BaseViewExportableField<TripRowItem>(App.Resources.GetByKey("Entities.SheetsCatalogRow.Properties.Price.Label"), x => x.ParsedPricePerUnit, 45));
                ExportableFields.Add(new BaseViewExportableField<TripRowItem>(App.Resources.GetByKey("Entities.CasesOrderRecap.RowTotal.Text"), x => x.ParsedAmount, 46));
            }
        }

        /// <summary>
        /// Decides whether the two money columns may be exported by looking for the secure field
        /// named "TotalShippingAmount": a record for the user wins, then a record for the role,
        /// otherwise the answer is true. Example: user 7 has no record and role 3 has one with
        /// IsVisible false, so this returns false and the columns are left out.
        /// </summary>
        private bool _checkMonetaryPermissions()
        {
            using (var context = new ErpDatabaseContainer(ERP.Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // A missing session or a user id of zero counts as no user, and the columns are
                // shown without any further query.
                int? userId = SessionHandler.CurrentSession?.UserId;
                if (MathExtensions.IsNullOrZero(userId))
                    return true;

                // Include loads the SecureField navigation that the filter compares by name.
                // Soft-deleted rows are ignored, and if several rows match, FirstOrDefault takes
                // whichever the query returns first.
                var userSecureField = context.UserSecureFields.Include("SecureField")
                    .Where(x => x.SecureField.Name == "TotalShippingAmount" && x.UserId == userId && !x.IsDeleted)
                    .FirstOrDefault();
                // A user-level record decides on its own, even when a role record says otherwise.
                if (userSecureField != null)
                    return userSecureField.IsVisible;

                // Role records live in the same UserSecureFields set and are told apart by RoleId.
                // A role id of zero skips this lookup.
                int roleId = SessionHandler.RoleId;
                if (!MathExtensions.IsNullOrZero(roleId))
                {
                    var roleSecureField = context.UserSecureFields.Include("SecureField")
                        .Where(x => x.SecureField.Name == "TotalShippingAmount" && x.RoleId == roleId && !x.IsDeleted)
                        .FirstOrDefault();
                    if (roleSecureField != null)
                        return roleSecureField.IsVisible;
                }

                // With no matching record at either level, the money columns stay visible.
                return true;
            }
        }
    }
}
