/*
 * Presents a purchase request as flat text for supplier, customer, job, machine and the granting,
 * applicant and in-charge users, plus product, measure unit, quantities and amounts.
 */
using ERP.Domain.Interfaces;
using System.ComponentModel;

namespace ERP.Serialization.MelsaNex.ObjectModels
{
	public class PurchaseRequestObjectModel : IObjectModel
	{
		[DefaultValue(default(int))]
		public string _id { get; set; }
		public string supplierName { get; set; }
		public string customerName { get; set; }
		public string orderJobName { get; set; }
		public string machineName { get; set; }
		public string grantingUserInformations { get; set; }
		public string applicantUserInformations { get; set; }
		public string inChargeUserInformations { get; set; }
		public string productCode { get; set; }
		public string productDescription { get; set; }
		/// <summary>
		/// Only mainQuantity is non-nullable. The unit values, invoice quantity and amount may be
		/// null, and amount is stored as given rather than computed here from quantity and value.
		/// </summary>
		public decimal? valuePerUnit { get; set; }
		public decimal? invoiceValuePerUnit { get; set; }
		public decimal mainQuantity { get; set; }
		public decimal? invoiceQuantity { get; set; }
		public decimal? amount { get; set; }
		public string measureUnitCode { get; set; }
	}
}
