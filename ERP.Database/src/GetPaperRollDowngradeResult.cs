/*
 * Carries one flat row: an id, product, deposit, value per unit, SSCC, external reference and
 * quantity, plus product, document, purchase order, supplier and deposit labels. It derives from
 * BaseViewItem and has no logic.
 */
using System;
using ERP.Database.Views;

namespace ERP.Database
{
	public class GetPaperRollDowngradeResult : BaseViewItem
	{
		public int Id { get; set; }
		public int ProductId { get; set; }
		public int DepositId { get; set; }
		public decimal InvoiceValuePerUnit { get; set; }
		public string Sscc { get; set; }
		public string ExternalReference { get; set; }
		public decimal Quantity { get; set; }

		public string ProductCode { get; set; }
		public string ProductDescription1 { get; set; }
		public decimal? ProductDimension1 { get; set; }
		public int? ProductGrammage { get; set; }
		
		public string DocumentNumberFullName { get; set; }
		/// <summary>
		/// DocumentDate is non-nullable, while IssueDate and the purchase order date below may be
		/// null.
		/// </summary>
		public DateTime DocumentDate { get; set; }
		public DateTime? IssueDate { get; set; }
		
		public string PurchaseOrderFullName { get; set; }
		public DateTime? PurchaseOrderDocumenteDate { get; set; }
		
		public string SupplierCode { get; set; }
		public string SupplierName1 { get; set; }
	
		public string DepositCode { get; set; }
		public string DepositDescription { get; set; }
	}
}
