/*
 * Models an order request: a header with request date, customer, requester and role, carrying one
 * list of sheet rows and one list of box rows tied to a bill of materials. Each row has its own
 * confirmed, refused and deleted flags and a Motive text, so every row carries its own state apart
 * from the header's isDeleted and isClosed.
 */
using ERP.Domain.Interfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace ERP.Serialization.MelsaNex.ObjectModels
{
	public class OrdersRequestsObjectModel : IObjectModel
	{
		[DefaultValue(default(int))]
		public string _id { get; set; }
		public DateTime requestDate { get; set; }
		public string customerCode { get; set; }
		public int? salesAgentId { get; set; }
		public string customCode { get; set; }
		public string customerName { get; set; }
		public string requestedBy { get; set; }
		public string role { get; set; }
		/// <summary>
		/// sheets and boxes are not created here, so both are null on a new instance.
		/// </summary>
		public List<SheetOrderRow> sheets { get; set; }
		public List<Box> boxes { get; set; }
		public bool isDeleted { get; set; }
		public bool isClosed { get; set; }
	}

	/// <summary>
	/// A sheet line names its qualities by id, code and description. The production quality code
	/// and description start as empty strings rather than null, unlike the requested ones.
	/// </summary>
	public class SheetOrderRow
	{
		public string Id { get; set; }
		public bool IsSheet { get; set; }
		public bool IsConfirmed { get; set; }
		public bool IsDeleted { get; set; }
		public bool IsRefused { get; set; }
		public string Motive { get; set; }
		public int RequestQualityId { get; set; }
		public int ScoreTypeId { get; set; }
		public string RequestedQualityCode { get; set; }
		public string RequestedQualityDescription { get; set; }
		public int ProductionQualityId { get; set; }
		public string ProductionQualityCode { get; set; } = string.Empty;
		public string ProductionQualityDescription { get; set; } = string.Empty;
		public string Scores { get; set; }
		public int SheetLength { get; set; }
		public int SheetWidth { get; set; }
		public int Quantity { get; set; }
		public DateTime ShippingDate { get; set; }
		public int? CertificationId { get; set; }
		public string CertificationCode { get; set; }
		public string CertificationDescription { get; set; }
		public int? DeclarationId { get; set; }
		public string DeclarationCode { get; set; }
		public string DeclarationDescription { get; set; }
	}

	public class Box
	{
		public string Id { get; set; }
		public int BomId { get; set; }
		public string BomCode { get; set; }
		public string BomDescription { get; set; }
		public int Quantity { get; set; }
		public DateTime ShippingDate { get; set; }
		public bool IsBox { get; set; }
		public bool IsConfirmed { get; set; }
		public bool IsDeleted { get; set; }
		public bool IsRefused { get; set; }
		public string Motive { get; set; }
	}
}
