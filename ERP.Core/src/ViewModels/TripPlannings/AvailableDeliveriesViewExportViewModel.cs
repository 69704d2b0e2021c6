/*
 * Defines the columns a delivery-list export can produce: each column is a header, an expression
 * that reads a value from a DeliveryItemWrapper row, and a sequence number. LoadExportableFields
 * replaces ExportableFields with 58 fixed order, customer, destination, product, quantity and
 * production columns. It adds a price column and an amount column only when
 * _checkMonetaryPermissions allows them, then appends stock columns numbered after the highest
 * sequence present. The stock columns come from the Deposits collection, each reading one keyed
 * entry of a stock dictionary through an expression tree built by _stockValue. The permission
 * check reads secure-field rules for the current user, then for the current role, and shows the
 * monetary columns when neither has a rule.
 */
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;
using System.Collections.ObjectModel;
using System.Linq;
using ERP.Domain;

namespace ERP.Core.ViewModels.TripPlannings
{
    /// <summary>
    /// Every fixed column reads through the row's DeliveryItem, while the stock columns read the
    /// wrapper's own Stocks and UdcStocks dictionaries.
    /// </summary>
    internal class AvailableDeliveriesViewExportViewModel : BaseViewExportViewModel<DeliveryItemWrapper>
    {
        /// <summary>
        /// Read only when stock columns are built, so its order sets the order of the per-deposit
        /// columns; changes made to it afterwards add or remove no columns until
        /// LoadExportableFields runs again.
        /// </summary>
        public ObservableCollection<Deposit> Deposits { get; set; }

        public AvailableDeliveriesViewExportViewModel(ObservableCollection<DeliveryItemWrapper> itemsCollection, ObservableCollection<Deposit> deposits) : base(itemsCollection)
        {
            // Must be set before LoadExportableFields, because _buildStocksColums iterates
            // Deposits in a foreach; a null collection would throw a NullReferenceException there.
            Deposits = deposits;
            // Building the columns includes the permission check, so constructing this view model
            // opens a database context and may run up to two queries.
            LoadExportableFields();
            ItemsCollection = itemsCollection;
            // Runs last, once ExportableFields holds the complete list, including any monetary
            // columns and every stock column.
            LoadUserBaseViewExportableFields();
        }

        public override void LoadExportableFields()
        {
            // The base implementation runs first; the assignment after the fixed list then points
            // ExportableFields at a new collection, so fields the base put into the previous
            // collection are not part of it.
            base.LoadExportableFields();

            // Fixed columns with sequences 0 to 57 in declaration order. Most headers are resource
            // properties, three are looked up by key through App.Resources.GetByKey, and the
            // header at 56 joins the Routings label with the Missing label in parentheses.
            ObservableCollection<BaseViewExportableField<DeliveryItemWrapper>> exportableFields = new ObservableCollection<BaseViewExportableField<DeliveryItemWrapper>>()
            {
                new BaseViewExportableField<DeliveryItemWrapper>(global::ERP.Core.Properties.Resources.Entities_Default_Properties_Order_Label, x => x.DeliveryItem.OrderFullName, 0),
                new BaseViewExportableField<DeliveryItemWrapper>(global::ERP.Core.Properties.Resources.Entities_Default_Properties_Locked_Label, x => x.DeliveryItem.IsLocked_Export, 1),
                new BaseViewExportableField<DeliveryItemWrapper>(global::ERP.Core.Properties.Resources.Entities_Customer_Properties_Name1_Label, x => x.DeliveryItem.OrderCustomerName1, 2),
                new BaseViewExportableField<DeliveryItemWrapper>(global::ERP.Core.Properties.Resources.Entities_Customer_Properties_Name2_Label, x => x.DeliveryItem.OrderCustomerName2, 3),
                new BaseViewExportableField<DeliveryItemWrapper>(global::ERP.Core.Properties.Resources.Entities_Customer_Properties_Name3_Label, x => x.DeliveryItem.OrderCustomerName3, 4),
                new BaseViewExportableField<DeliveryItemWrapper>(global::ERP.Core.Properties.Resources.Entities_Customer_Properties_StatisticalGroup_Label, x => x.DeliveryItem.CustomerStatisticalGroup, 5),
                new BaseViewExportableField<DeliveryItemWrapper>(global::ERP.Core.Properties.Resources.Entities_SalesOrder_Properties_DeliveryModeCode_Label, x => x.DeliveryItem.DeliveryModeCode, 6),
                new BaseViewExportableField<DeliveryItemWrapper>(global::ERP.Core.Properties.Resources.Entities_SalesOrder_Properties_DeliveryModeDescription_Label, x => x.DeliveryItem.DeliveryModeDescription, 7),
                new BaseViewExportableField<DeliveryItemWrapper>(global::ERP.Core.Properties.Resources.Entities_Delivery_Properties_ShippingDate_Label, x => x.DeliveryItem.ShippingDate, 8),
                new BaseViewExportableField<DeliveryItemWrapper>(global::ERP.Core.Properties.Resources.Entities_ProductStock_Properties_HolderCode_Label, x => x.DeliveryItem.HolderCode, 9),
                new BaseViewExportableField<DeliveryItemWrapper>(global::ERP.Core.Properties.Resources.Entities_ProductStock_Properties_HolderName_Label, x => x.DeliveryItem.HolderName1, 10),
                new BaseViewExportableField<DeliveryItemWrapper>(global::ERP.Core.Properties.Resources.Entities_ProductStock_Properties_HolderName2_Label, x => x.DeliveryItem.HolderName2, 11),
                new BaseViewExportableField<DeliveryItemWrapper>(global::ERP.Core.Properties.Resources.Entities_ProductStock_Properties_HolderName3_Label, x => x.DeliveryItem.HolderName3, 12),
                new BaseViewExportableField<DeliveryItemWrapper>(global::ERP.Core.Properties.Resources.Entities_Default_Properties_HolderDestination_Label, x => x.DeliveryItem.DestinationName, 13),
                new BaseViewExportableField<DeliveryItemWrapper>(global::ERP.Core.Properties.Resources.Entities_Default_Properties_HolderDestination2_Label, x => x.DeliveryItem.DestinationName2, 14),
                new BaseViewExportableField<DeliveryItemWrapper>(global::ERP.Core.Properties.Resources.Entities_Default_Properties_HolderDestination3_Label, x => x.DeliveryItem.DestinationName3, 15),
                new BaseViewExportableField<DeliveryItemWrapper>(global::ERP.Core.Properties.Resources.Entities_Customer_Properties_Distance_Label, x => x.DeliveryItem.Distance, 16),
                new BaseViewExportableField<DeliveryItemWrapper>(global::ERP.Core.Properties.Resources.Entities_Default_Properties_Region_Label, x => x.DeliveryItem.DestinationRegion, 17),
                new BaseViewExportableField<DeliveryItemWrapper>(global::ERP.Core.Properties.Resources.Entities_Default_Properties_Province_Label, x => x.DeliveryItem.DestinationProvince, 18),
                new BaseViewExportableField<DeliveryItemWrapper>(global::ERP.Core.Properties.Resources.Entities_Default_Properties_City_Label, x => x.DeliveryItem.DestinationCity, 19),
                new BaseViewExportableField<DeliveryItemWrapper>(global::ERP.Core.Properties.Resources.Entities_Default_Properties_Address_Label, x => x.DeliveryItem.DestinationAddress, 20),
                new BaseViewExportableField<DeliveryItemWrapper>(global::ERP.Core.Properties.Resources.Entities_Customer_Properties_TransportArea_Label, x => x.DeliveryItem.TransportAreaDescription, 21),
                new BaseViewExportableField<DeliveryItemWrapper>(global::ERP.Core.Properties.Resources.Boms_BomNotesSummary_Product, x => x.DeliveryItem.ProductCode, 22),
                new BaseViewExportableField<DeliveryItemWrapper>(global::ERP.Core.Properties.Resources.Entities_Product_Properties_Description_Label, x => x.DeliveryItem.ProductDescription1, 23),
                new BaseViewExportableField<DeliveryItemWrapper>(global::ERP.Core.Properties.Resources.Entities_Product_Properties_Description2_Label, x => x.DeliveryItem.ProductDescription2, 24),
                new BaseViewExportableField<DeliveryItemWrapper>(global::ERP.Core.Properties.Resources.Entities_Product_Properties_Description3_Label, x => x.DeliveryItem.ProductDescription3, 25),
                new BaseViewExportableField<DeliveryItemWrapper>(global::ERP.Core.Properties.Resources.Entities_PurchaseCatalogs_Properties_ProductCategory_Label, x => x.DeliveryItem.ProductCategoryDescription, 26),
                new BaseViewExportableField<DeliveryItemWrapper>(global::ERP.Core.Properties.Resources.Entities_BomDetail_Properties_BusinessUnit, x => x.DeliveryItem.BusinessUnitCode, 27),
                new BaseViewExportableField<DeliveryItemWrapper>(global::ERP.Core.Properties.Resources.Entities_ProductCustomerReference_ProductCode_Label, x => x.DeliveryItem.HolderProductReference, 28),
                new BaseViewExportableField<DeliveryItemWrapper>(global::ERP.Core.Properties.Resources.Entities_Order_Properties_CustomerOrderReference_Label, x => x.DeliveryItem.OrderReference, 29),
                new BaseViewExportableField<DeliveryItemWrapper>(global::ERP.Core.Properties.Resources.Entities_Delivery_Properties_ShippingQuantity_Label, x => x.DeliveryItem.ShippingQuantity, 30),
                new BaseViewExportableField<DeliveryItemWrapper>(global::ERP.Core.Properties.Resources.Entities_ProductionOrderRow_Properties_OrderedQuantity_Label, x => x.DeliveryItem.OrderRowQuantity, 31),
                new BaseViewExportableField<DeliveryItemWrapper>(global::ERP.Core.Properties.Resources.ComboBoxes_PalletRuleQuantityTypes_Items_Udc, x => x.DeliveryItem.UdcNumber, 32),
                new BaseViewExportableField<DeliveryItemWrapper>(global::ERP.Core.Properties.Resources.Entities_Widget_Properties_Kg_Label, x => x.DeliveryItem.TotalWeightKg, 33),
                new BaseViewExportableField<DeliveryItemWrapper>(global::ERP.Core.Properties.Resources.Entities_Widget_Properties_M2_Label, x => x.DeliveryItem.TotalM2, 34),
                new BaseViewExportableField<DeliveryItemWrapper>(global::ERP.Core.Properties.Resources.Entities_Widget_Properties_M3_Label, x => x.DeliveryItem.TotalM3, 35),
                new BaseViewExportableField<DeliveryItemWrapper>(global::ERP.Core.Properties.Resources.Entities_ProductionOrderRowRoutingStatus_Properties_ScheduledTime_Label, x => x.DeliveryItem.ScheduledProduction, 36),
                new BaseViewExportableField<DeliveryItemWrapper>(global::ERP.Core.Properties.Resources.Entities_ProductTransaction_Properties_Machine_Label, x => x.DeliveryItem.ProductionMachineDescription, 37),
                new BaseViewExportableField<DeliveryItemWrapper>(global::ERP.Core.Properties.Resources.Entities_Product_Properties_PalletTypeCode_Label, x => x.DeliveryItem.PalletTypeCode, 38),
                new BaseViewExportableField<DeliveryItemWrapper>(global::ERP.Core.Properties.Resources.Entities_Product_Properties_PalletTypeDescription_Label, x => x.DeliveryItem.PalletTypeDescription, 39),
                new BaseViewExportableField<DeliveryItemWrapper>(App.Resources.GetByKey("Entities.PalletType.Properties.PalletTypeDimensions.Label"), x => x.DeliveryItem.PalletDimensions, 40),
                new BaseViewExportableField<DeliveryItemWrapper>(App.Resources.GetByKey("Entities.ProductionOrderRowRoutings.Properties.QuantityPerPallet.Label"), x => x.DeliveryItem.QuantityPerPallet, 41),
                new BaseViewExportableField<DeliveryItemWrapper>(App.Resources.GetByKey("Entities.Delivery.Properties.TruckPercentage.Label"), x => x.DeliveryItem.DefaultTruckPercentage_Exportation, 42),
                new BaseViewExportableField<DeliveryItemWrapper>(global::ERP.Core.Properties.Resources.Entities_ProductTransaction_Properties_TripDocumentNumber_Label, x => x.DeliveryItem.TripDocumentNumber, 43),
                new BaseViewExportableField<DeliveryItemWrapper>(global::ERP.Core.Properties.Resources.Entities_Pallet_Properties_OutboundProductTransaction_Label, x => x.DeliveryItem.ProductTransactionDocumentNumber, 44),
                new BaseViewExportableField<DeliveryItemWrapper>(global::ERP.Core.Properties.Resources.Views_MainWindow_Menu_Items_DepositLocations_Text, x => x.DeliveryItem.PalletLocations, 45),
                new BaseViewExportableField<DeliveryItemWrapper>(global::ERP.Core.Properties.Resources.ShowDeliveryOnTimeOrNotComboItems_Late_Label, x => x.DeliveryItem.IsLate_Export, 46),
                new BaseViewExportableField<DeliveryItemWrapper>(global::ERP.Core.Properties.Resources.Entities_BomDetail_Properties_QualityCode_Label, x => x.DeliveryItem.QualityCode, 47),
                new BaseViewExportableField<DeliveryItemWrapper>(global::ERP.Core.Properties.Resources.Entities_BomDetail_Properties_PieceWidth_Label, x => x.DeliveryItem.PieceWidth, 48),
                new BaseViewExportableField<DeliveryItemWrapper>(global::ERP.Core.Properties.Resources.Entities_BomDetail_Properties_PieceLength_Label, x => x.DeliveryItem.PieceLength, 49),
                new BaseViewExportableField<DeliveryItemWrapper>(global::ERP.Core.Properties.Resources.Views_MainWindow_Menu_Items_Routings_Text, x => x.DeliveryItem.RoutingCycle, 50),
                new BaseViewExportableField<DeliveryItemWrapper>(global::ERP.Core.Properties.Resources.Entities_ProductionOrderRow_Properties_RawMaterialPurchaseOrders_Label, x => x.DeliveryItem.OrderedRawMaterialString, 51),
                new BaseViewExportableField<DeliveryItemWrapper>(global::ERP.Core.Properties.Resources.Entities_ProductionOrderRow_Properties_ReceivedRawMaterial_Label, x => x.DeliveryItem.ArrivedRawMaterialString, 52),
                new BaseViewExportableField<DeliveryItemWrapper>(global::ERP.Core.Properties.Resources.Views_MainWindow_Menu_Items_PurchaseOrderSubContractorWorks_Text, x => x.DeliveryItem.OrderedSubcontractorMaterialString, 53),
                new BaseViewExportableField<DeliveryItemWrapper>(global::ERP.Core.Properties.Resources.Entities_ProductionOrderRow_Properties_ArrivedFromSubcontractor_Label, x => x.DeliveryItem.ArrivedSubcontractorMaterialString, 54),
                new BaseViewExportableField<DeliveryItemWrapper>(global::ERP.Core.Properties.Resources.Default_Tooltips_Notes_Text, x => x.DeliveryItem.AllNotes, 55),
                new BaseViewExportableField<DeliveryItemWrapper>($"{(global::ERP.Core.Properties.Resources.Views_MainWindow_Menu_Items_Routings_Text)} ({(global::ERP.Core.Properties.Resources.Default_Messages_Missing_Label)})", x => x.DeliveryItem.MissingRoutingCycleString, 56),
                new BaseViewExportableField<DeliveryItemWrapper>(global::ERP.Core.Properties.Resources.Entities_Delivery_Properties_CallOffReference_Label, x => x.DeliveryItem.CallOffReference, 57),
            };

            // Every later column is added to this same collection, after the fixed ones.
            ExportableFields = exportableFields;

            // When the check returns false, the price and amount columns are not in
            // ExportableFields at all, and the stock numbering below starts one lower.
            if (_checkMonetaryPermissions())
            {
                ExportableFields.Add(new BaseViewExportableField<DeliveryItemWrapper>(
                    App.Resources.GetByKey("Entities.SheetsCatalogRow.Properties.Price.Label"),
                    x => x.DeliveryItem.Price, 57));

                // ParsedAmount gets sequence 58, which becomes the highest sequence whenever the
                // monetary columns are present.
                ExportableFields.Add(new BaseViewExportableField<DeliveryItemWrapper>(
                    App.Resources.GetByKey("Entities.CasesOrderRecap.RowTotal.Text"),
                    x => x.DeliveryItem.ParsedAmount, 58));
            }

            // Stock numbering continues after the highest sequence present: with the monetary
            // columns the maximum is 58 and stock columns start at 59, and without them it is 57
            // and they start at 58. Max cannot meet an empty sequence here, because the fixed
            // columns are always in the collection.
            _buildStocksColums(ExportableFields.Select(x => x.Sequence).Max() + 1);
        }

        /// <summary>
        /// Appends one total stock column and then two columns per deposit, numbered consecutively
        /// from index. Starting at 59 with two deposits gives 59 for the total, 60 and 61 for the
        /// first deposit, and 62 and 63 for the second. The index parameter is a copy, so the
        /// increments stay inside this method.
        /// </summary>
        private void _buildStocksColums(int index)
        {
            // The value comes from the Stocks indexer under the "All" key, so each wrapper's Stocks
            // must contain that key.
            ExportableFields.Add(new BaseViewExportableField<DeliveryItemWrapper>(
                    global::ERP.Core.Properties.Resources.Entities_ProductValues_Properties_Stock_Label,
                    _stockValue(nameof(DeliveryItemWrapper.Stocks), "All"),
                    index++));

            // An empty Deposits collection leaves only the total column. Two deposits with the
            // same Description produce two columns that share a header.
            foreach (Deposit deposit in Deposits)
            {
                // The indexer key is the raw deposit code: code "A-01" is read from Stocks["A-01"].
                ExportableFields.Add(new BaseViewExportableField<DeliveryItemWrapper>(
                    deposit.Description,
                    _stockValue(nameof(DeliveryItemWrapper.Stocks), deposit.Code),
                    index++));

                // Same deposit read from UdcStocks, with the header suffixed " Udc".
                ExportableFields.Add(new BaseViewExportableField<DeliveryItemWrapper>(
                    deposit.Description + " Udc",
                    _stockValue(nameof(DeliveryItemWrapper.UdcStocks), deposit.Code),
                    index++));
            }
        }

        /// <summary>
        /// The value of one key of a stock dictionary of the row (x => x.Stocks["A-01"]), built with
        /// the key as a constant so each column keeps a name of its own.
        /// </summary>
        private static System.Linq.Expressions.Expression<System.Func<DeliveryItemWrapper, object>> _stockValue(string dictionaryName, string key)
        {
            // The lambda's single parameter, standing for the row being exported.
            var row = System.Linq.Expressions.Expression.Parameter(typeof(DeliveryItemWrapper), "x");
            // Item is the name C# gives an indexer by default, so this reads dictionaryName[key]
            // with the key fixed as a constant. Expression.Property throws an ArgumentException
            // when the named property or a matching indexer is not found, so a wrong name fails
            // while the columns are being built rather than during export; the callers pass nameof
            // values to keep the names in step with the wrapper's properties.
            var value = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.Property(row, dictionaryName), "Item", System.Linq.Expressions.Expression.Constant(key));
            // Convert to object boxes value-type stock values, so the result matches
            // Func<DeliveryItemWrapper, object>, the shape the field constructor takes here.
            return System.Linq.Expressions.Expression.Lambda<System.Func<DeliveryItemWrapper, object>>(System.Linq.Expressions.Expression.Convert(value, typeof(object)), row);
        }
        /// <summary>
        /// Decides whether the monetary columns are exported from secure-field rules for the field
        /// named TotalShippingAmount. A non-deleted rule for the current user decides first, then
        /// one for the current role, and with neither rule, or with no user id, the answer is true.
        /// Example: no user rule and a role rule with IsVisible false give false, so Price and the
        /// amount column are left out and the stock columns start at 58.
        /// </summary>
        private bool _checkMonetaryPermissions()
        {
            // A fresh context is created on each call and disposed when the using block ends,
            // whichever return is taken.
            using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // The null-conditional gives a null user id when there is no current session,
                // instead of throwing.
                var userId = SessionHandler.CurrentSession?.UserId;
                if (!userId.IsNullOrZero())
                {
                    // nameof(SecureField) yields the path SecureField, matching the navigation
                    // property used in the filter, so Include loads it for the returned rule.
                    // Rules marked deleted are ignored, and with several matches FirstOrDefault
                    // takes whichever row the query returns first, since no order is given.
                    UserSecureField userSecureField = context.UserSecureFields.Include(nameof(SecureField)).Where(x =>
                        x.SecureField.Name == "TotalShippingAmount"
                        && x.UserId == userId
                        && !x.IsDeleted).FirstOrDefault();

                    // A user-level rule decides alone, whether it shows or hides the columns; the
                    // role is looked at only when the user has no rule.
                    if (userSecureField != null)
                    {
                        if (!userSecureField.IsVisible)
                        {
                            return false;
                        }

                        return true;
                    }
                    else
                    {
                        // The role id is read from SessionHandler directly, not from
                        // CurrentSession, so it does not depend on the null check made for the
                        // user id.
                        var roleId = SessionHandler.RoleId;

                        if (!roleId.IsNullOrZero())
                        {
                            // The same query keyed on RoleId instead of UserId.
                            UserSecureField userRoleSecureField = context.UserSecureFields.Include(nameof(SecureField)).Where(x =>
                                x.SecureField.Name == "TotalShippingAmount"
                                && x.RoleId == roleId
                                && !x.IsDeleted).FirstOrDefault();

                            // The role rule's IsVisible decides; without a role rule, control
                            // falls through to the default true below.
                            if (userRoleSecureField != null)
                            {
                                if (!userRoleSecureField.IsVisible)
                                {
                                    return false;
                                }

                                return true;
                            }
                        }
                    }

                    // Reached when the user has no rule and either the role id is null or zero or
                    // the role has no rule, so the monetary columns are shown by default.
                    return true;
                }

                // With a null or zero user id no rule is queried at all, and the monetary columns
                // are shown.
                return true;
            }
        }
    }
}
