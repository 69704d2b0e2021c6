/*
 * Holds one supplier search row with names, address, tax ids, contacts, discounts, commercial
 * terms and flags, plus a computed display name.
 */
using System;
using System.Linq;


namespace ERP.Database.DynaSearchs
{
    public class SupplierDynaSearchItem : BaseDynaSearchItem
    {
        public override int Id { get; set; }

        public string Code { get; set; }

        public string ExternalCode { get; set; }

        public string Name1 { get; set; }

        public string Name2 { get; set; }

        public string Name3 { get; set; }

        public string Address { get; set; }

        public string Cap { get; set; }

        public string CityName { get; set; }

        public string VatNumber { get; set; }

        public string FiscalCode { get; set; }

        public string PhoneNumber { get; set; }

        public string FaxNumber { get; set; }

        public string Email { get; set; }

        public decimal? Discount1 { get; set; }

        public decimal? Discount2 { get; set; }

        public string SalesAgentDescription { get; set; }

        public string PaymentMethodDescription { get; set; }

        public string CarriageTypeDescription { get; set; }

        public string TransportTypeDescription { get; set; }

        public string CurrencyCode { get; set; }

        public bool IsActive { get; set; }

        public string SupplierStatisticalGroupDescription { get; set; }

        public bool IsTrayAssembly { get; set; }

        public bool IsBroker { get; set; }

        /// <summary>
        /// Trims Name1, VatNumber and FiscalCode, drops null or empty results, and joins the rest
        /// with " - " in that order; a whitespace-only value trims to empty and is dropped. For
        /// example, Name1 " North Mill ", VatNumber null and FiscalCode "AB12" give "North Mill -
        /// AB12", and all three missing give an empty string.
        /// </summary>
        public string FullName
        {
            get
            {
                string[] components = { Name1?.Trim(), VatNumber?.Trim(), FiscalCode?.Trim() };
                return string.Join(" - ", components.Where(component => component != null && component != ""));
            }
        }
    }
}
