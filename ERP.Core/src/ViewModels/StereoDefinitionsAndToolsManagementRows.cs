/*
 * Declares the row types of the stereo definitions and tools management screen. These are the rows
 * of the pending purchase order grid, the rows of the unavailable plates and tools grid with the
 * production orders that need them, and a private shape for reading those production orders.
 * Read-only properties are fixed at construction. Only the values that the light dialogs edit are
 * settable, and they raise change notifications so bound dialogs show edits at once. The enum
 * selects which purchase order rows the pending grid loads.
 */
using System;
using System.Collections.Generic;
using ERP.Core.ViewModels.Base;
using ERP.Database.Views;

namespace ERP.Core.ViewModels
{
    public partial class StereoDefinitionsAndToolsManagementViewModel : BaseViewModel
    {
        /// <summary>
        /// Which purchase order rows the pending grid lists.
        /// </summary>
        public enum StereoDefinitionsAndToolsOrderState
        {
            /// <summary>
            /// Explicit values keep each state's number fixed, whatever the order of the members.
            /// </summary>
            Open = 0,

            Closed = 1,

            OpenAndClose = 2
        }

        /// <summary>
        /// A purchase order row of a plate, tool or plant material, with what the light inbound
        /// dialogs change on it before saving (status, unit value, location, cost centre).
        /// </summary>
        public class PendantPurchaseOrderRow : BaseViewItem
        {
            private int _systemStatusId;
            private decimal _invoiceValuePerUnit;
            private string _locationCode;
            private int? _depositLocationId;
            private int? _costCenterId;

            /// <summary>
            /// Takes every value from the loaded row; Id is the purchase order row's own id, which
            /// the reminder commands pass on.
            /// </summary>
            public PendantPurchaseOrderRow(int id, int purchaseOrderId, int currencyId, int supplierId, int productId, string documentNumber, DateTime documentDate, DateTime? deliveryDate, string supplierName, string productGroupCode, string productCode, string description, decimal? invoiceValuePerUnit, bool isClosed, string locationCode, int? depositLocationId, int? costCenterId, bool hasRows, int bomId, string bomCode, string bomCustomerName, string costCenterFullName, bool supportsAdditionalFields, bool hasAdditionalFields, bool hasSystemStatus, bool isSystemStatusAvailable, List<int> activeBomIds, List<int> bomIds)
            {
                Id = id;
                PurchaseOrderId = purchaseOrderId;
                CurrencyId = currencyId;
                SupplierId = supplierId;
                ProductId = productId;
                DocumentNumber = documentNumber;
                DocumentDate = documentDate;
                DeliveryDate = deliveryDate;
                SupplierName = supplierName;
                ProductGroupCode = productGroupCode;
                ProductCode = productCode;
                Description = description;
                // A row without an invoice value starts at 0.
                _invoiceValuePerUnit = invoiceValuePerUnit ?? 0;
                IsClosed = isClosed;
                // Editable values are set through their fields, so building a row raises no change
                // notifications.
                _locationCode = locationCode;
                _depositLocationId = depositLocationId;
                _costCenterId = costCenterId;
                HasRows = hasRows;
                BomId = bomId;
                BomCode = bomCode;
                BomCustomerName = bomCustomerName;
                CostCenterFullName = costCenterFullName;
                SupportsAdditionalFields = supportsAdditionalFields;
                HasAdditionalFields = hasAdditionalFields;
                HasSystemStatus = hasSystemStatus;
                IsSystemStatusAvailable = isSystemStatusAvailable;
                // Both id lists are stored as passed, not copied, so the row shares them with the
                // caller.
                ActiveBomIds = activeBomIds;
                BomIds = bomIds;
            }

            public int PurchaseOrderId { get; }
            public int CurrencyId { get; }
            /// <summary>
            /// All rows of one bulk inbound must share this supplier.
            /// </summary>
            public int SupplierId { get; }
            public int ProductId { get; }
            public string DocumentNumber { get; }
            public DateTime DocumentDate { get; }
            public DateTime? DeliveryDate { get; }
            public string SupplierName { get; }
            public string ProductGroupCode { get; }
            public string ProductCode { get; }
            public string Description { get; }
            public bool IsClosed { get; }
            public bool HasRows { get; }
            /// <summary>
            /// The BOM that OpenBom opens for this row.
            /// </summary>
            public int BomId { get; }
            public string BomCode { get; }
            public string BomCustomerName { get; }
            public string CostCenterFullName { get; }
            public bool SupportsAdditionalFields { get; }
            public bool HasAdditionalFields { get; }
            /// <summary>
            /// Only rows with this flag get the default status when an inbound is opened.
            /// </summary>
            public bool HasSystemStatus { get; }
            public bool IsSystemStatusAvailable { get; }
            public List<int> ActiveBomIds { get; }
            public List<int> BomIds { get; }

            /// <summary>
            /// The constructor does not set this, so it starts at 0; opening an inbound treats 0 as
            /// no status and replaces it with the default.
            /// </summary>
            public int SystemStatusId
            {
                get => _systemStatusId;
                set
                {
                    _systemStatusId = value;
                    NotifyPropertyChanged(nameof(SystemStatusId));
                }
            }

            /// <summary>
            /// Edited in the inbound dialogs; the setter notifies so bound fields refresh.
            /// </summary>
            public decimal InvoiceValuePerUnit
            {
                get => _invoiceValuePerUnit;
                set
                {
                    _invoiceValuePerUnit = value;
                    NotifyPropertyChanged(nameof(InvoiceValuePerUnit));
                }
            }

            public string LocationCode
            {
                get => _locationCode;
                set
                {
                    _locationCode = value;
                    NotifyPropertyChanged(nameof(LocationCode));
                }
            }

            public int? DepositLocationId
            {
                get => _depositLocationId;
                set
                {
                    _depositLocationId = value;
                    NotifyPropertyChanged(nameof(DepositLocationId));
                }
            }

            public int? CostCenterId
            {
                get => _costCenterId;
                set
                {
                    _costCenterId = value;
                    NotifyPropertyChanged(nameof(CostCenterId));
                }
            }
        }

        /// <summary>
        /// A product whose plate or tool is not available and is not on order, with the bill of
        /// materials that uses it, and what the purchase order dialogs set before ordering it
        /// (delivery date, unit value, cost centre).
        /// </summary>
        public class UnavailableStereoDefinitionAndTool : BaseViewItem
        {
            private DateTime? _deliveryDate;
            private decimal _valuePerUnit;
            private int? _costCenterId;

            /// <summary>
            /// Takes the product, its BOM and the BOM's production orders as loaded; the ordering
            /// values are left empty for the purchase order dialogs to fill.
            /// </summary>
            public UnavailableStereoDefinitionAndTool(int id, int bomId, int bomProductId, string productGroupCode, string code, string description, string stateDescription, string bomCode, string bomDescription, string bomStateDescription, string bomCustomerName, List<UnavailableStereoDefinitionAndToolProductionOrderRow> productionOrderRows, int productPriceDecimals, List<int> activeBomIds, List<int> bomIds)
            {
                Id = id;
                BomId = bomId;
                BomProductId = bomProductId;
                ProductGroupCode = productGroupCode;
                Code = code;
                Description = description;
                StateDescription = stateDescription;
                BomCode = bomCode;
                BomDescription = bomDescription;
                BomStateDescription = bomStateDescription;
                BomCustomerName = bomCustomerName;
                // Held by reference, as are the two id lists below.
                ProductionOrderRows = productionOrderRows;
                ProductPriceDecimals = productPriceDecimals;
                ActiveBomIds = activeBomIds;
                BomIds = bomIds;
            }

            public int BomId { get; }
            public int BomProductId { get; }
            public string ProductGroupCode { get; }
            public string Code { get; }
            public string Description { get; }
            public string StateDescription { get; }
            public string BomCode { get; }
            public string BomDescription { get; }
            public string BomStateDescription { get; }
            public string BomCustomerName { get; }
            public List<UnavailableStereoDefinitionAndToolProductionOrderRow> ProductionOrderRows { get; }
            public int ProductPriceDecimals { get; }
            public List<int> ActiveBomIds { get; }
            public List<int> BomIds { get; }

            /// <summary>
            /// Starts null until a purchase order dialog sets it.
            /// </summary>
            public DateTime? DeliveryDate
            {
                get => _deliveryDate;
                set
                {
                    _deliveryDate = value;
                    NotifyPropertyChanged(nameof(DeliveryDate));
                }
            }

            /// <summary>
            /// Starts at 0 until a purchase order dialog sets it.
            /// </summary>
            public decimal ValuePerUnit
            {
                get => _valuePerUnit;
                set
                {
                    _valuePerUnit = value;
                    NotifyPropertyChanged(nameof(ValuePerUnit));
                }
            }

            public int? CostCenterId
            {
                get => _costCenterId;
                set
                {
                    _costCenterId = value;
                    NotifyPropertyChanged(nameof(CostCenterId));
                }
            }
        }

        /// <summary>
        /// An open production order row of the bill of materials that uses an unavailable plate
        /// or tool.
        /// </summary>
        public class UnavailableStereoDefinitionAndToolProductionOrderRow
        {
            /// <summary>
            /// An immutable copy of a production order row, shown beside an unavailable plate or
            /// tool.
            /// </summary>
            public UnavailableStereoDefinitionAndToolProductionOrderRow(string documentNumber, DateTime productionDate, string customerName)
            {
                DocumentNumber = documentNumber;
                ProductionDate = productionDate;
                CustomerName = customerName;
            }

            public string DocumentNumber { get; }
            public DateTime ProductionDate { get; }
            public string CustomerName { get; }
        }

        /// <summary>
        /// A production order row as read for <see cref="UnavailableStereoDefinitionAndToolProductionOrderRow"/>.
        /// </summary>
        private class BomProductionOrderRow
        {
            /// <summary>
            /// Settable properties and the implicit parameterless constructor let an Entity
            /// Framework query fill this class directly, which the immutable row above does not
            /// allow.
            /// </summary>
            public string DocumentNumber { get; set; }
            public int RowNumber { get; set; }
            public DateTime ProductionDate { get; set; }
            public string CustomerName { get; set; }
        }
    }
}
