/*
 * Holds one customer search row from DYNASEARCH_Customers, flattening agent, payment method,
 * transport area, currency, statistical group and invoice-customer data into text columns. The
 * customer type is stored as a resource key. CustomerTypeName turns that key into a localized name
 * through the resource manager each time it is read.
 */
using System;
using System.Text;

using Infralution.Localization.Wpf.Properties;


namespace ERP.Database.DynaSearchs
{
    public class CustomerDynaSearchItem : BaseDynaSearchItem
    {
        #region Properties

        public override int Id { get; set; }
        public Nullable<int> TransportAreaId { get; set; }
        public Nullable<int> SalesAgentId { get; set; }
        public Nullable<int> SalesAgent2Id { get; set; }
        public string Code { get; set; }
        public string ExternalCode { get; set; }
        public string PrivateCode { get; set; }
        public string Name1 { get; set; }
        public string Name2 { get; set; }
        public string Name3 { get; set; }
        public string VatNumber { get; set; }
        public string FiscalCode { get; set; }
        public string Address { get; set; }
        public string CAP { get; set; }
        public string CityName { get; set; }
        public string PhoneNumber { get; set; }
        public string Email { get; set; }
        public string FaxNumber { get; set; }
        public string SalesAgentDescription { get; set; }
        public string SalesAgent2Description { get; set; }
        public string PaymentMethodDescription { get; set; }
        public string TransportAreaDescription { get; set; }
        public Boolean IsActive { get; set; }
        public string CustomerType { get; set; }
        public string CurrencyDescription { get; set; }
        public string CustomerStatisticalGroupDescription { get; set; }
        /// <summary>
        /// A stored value filled from the source row, unlike CustomerDestinationDynaSearchItem,
        /// whose FullName is computed from its parts.
        /// </summary>
        public string FullName { get; set; }

        public string CustomerTypeNameResourceKey { get; set; }

        /// <summary>
        /// Looks the key up on every read. The key must be set first, because
        /// ResourceManager.GetString rejects a null name; an unknown key yields null.
        /// </summary>
        public string CustomerTypeName => Resources.ResourceManager.GetString(CustomerTypeNameResourceKey);

        public Nullable<decimal> Distance { get; set; }
        public int CommercialId { get; set; }
        public int Commercial2Id { get; set; }
        public int Commercial3Id { get; set; }
        /// <summary>
        /// A nullable CustomerId alongside the item's own Id, separate from it; code must not
        /// assume the two are equal.
        /// </summary>
        public Nullable<int> CustomerId { get; set; }
        public bool HasAnyDestinations { get; set; }
        public string InvoiceCustomerCode { get; set; }
        public string InvoiceCustomerName1 { get; set; }

        #endregion
    }
}
