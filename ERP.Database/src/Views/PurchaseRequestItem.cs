/*
 * Holds one purchase request row as flat auto-properties. It covers the applicant, granting and
 * in-charge users, customer and supplier, deposit, cost center, product and its group, terms,
 * dates, quantities, values and status. There is no logic, so each value is read and written as
 * given.
 */
using System;

namespace ERP.Database.Views
{
    /// <summary>
    /// A purchase request in the list: users, customer, deposit, cost center, dates, quantities and amount.
    /// </summary>
    public class PurchaseRequestItem : BaseViewItem
    {
        public override int Id { get; set; }
        public decimal? Amount { get; set; }
        /// <summary>
        /// Each user appears as a nullable id with ready-made Informations text; the applicant and
        /// in-charge users also carry a nullable role id.
        /// </summary>
        public int? ApplicantUserId { get; set; }
        public string ApplicantUserInformations { get; set; }
        public int? ApplicantUserRoleId { get; set; }
        public int? CarriageTypeId { get; set; }
        public string CostCenterCode { get; set; }
        public string CostCenterDescription { get; set; }
        public int? CurrencyId { get; set; }
        public string CustomerFullName { get; set; }
        public int? CustomerId { get; set; }
        public string CutterFullName { get; set; }
        public int? DeadlineId { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int? DepositId { get; set; }
        /// <summary>
        /// DepositIsUdcHandled and ProductGroupIsUdcHandled are plain booleans that read false when
        /// never set.
        /// </summary>
        public bool DepositIsUdcHandled { get; set; }
        public decimal? Discount1 { get; set; }
        public decimal? Discount2 { get; set; }
        public DateTime DocumentDate { get; set; }
        public string DocumentNumber { get; set; }
        public int? GrantingUserId { get; set; }
        public string GrantingUserInformations { get; set; }
        public int? InChargeUserId { get; set; }
        public string InChargeUserInformations { get; set; }
        public int? InChargeUserRoleId { get; set; }
        public string InvoiceMeasureUnitDescription { get; set; }
        /// <summary>
        /// InvoiceQuantity and InvoiceValuePerUnit are nullable, while MainQuantity is not and
        /// reads 0 if unset. Nothing here converts between the main and invoice units.
        /// </summary>
        public decimal? InvoiceQuantity { get; set; }
        public decimal? InvoiceValuePerUnit { get; set; }
        public string MachineFullName { get; set; }
        public string MainMeasureUnitCode { get; set; }
        public string MainMeasureUnitDescription { get; set; }
        public decimal MainQuantity { get; set; }
        public DateTime? MaterialDeliveryDate { get; set; }
        public DateTime? OrderDate { get; set; }
        public string OrderJobFullName { get; set; }
        public int? PaymentMethodId { get; set; }
        public string ProductCode { get; set; }
        public string ProductCustomerReferenceDescription { get; set; }
        public string ProductDescription1 { get; set; }
        public string ProductDescription2 { get; set; }
        public string ProductDescription3 { get; set; }
        public string ProductDimensions { get; set; }
        public int? ProductGroupId { get; set; }
        public bool ProductGroupIsUdcHandled { get; set; }
        /// <summary>
        /// ProductId is non-nullable even though ProductGroupId is nullable, so a row with no
        /// product set reads 0.
        /// </summary>
        public int ProductId { get; set; }
        public string ProductionOrderDocumentNumber { get; set; }
        public int? ProductionOrderId { get; set; }
        public string ProductTransactionDocNumber { get; set; }
        public string SessionHash { get; set; }
        public int? StatusId { get; set; }
        public string StatusName { get; set; }
        public string SupplierFullName { get; set; }
        public int? SupplierId { get; set; }
        public int? TransportTypeId { get; set; }
        /// <summary>
        /// Type and StatusId sit beside StatusName, and the numbers and the text are set
        /// independently.
        /// </summary>
        public int Type { get; set; }
        public decimal? ValuePerUnit { get; set; }
    }
}
