/*
 * Holds a full bill of materials for serialization, with nested status, quality, VAT, category,
 * certification and declaration models, plus lists of routings and of vertical and horizontal
 * scores. Unlike the flat item model, it keeps most related data as nested objects. Its
 * constructor creates the three lists, so a new instance can be added to straight away.
 */
using ERP.Domain.Interfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace ERP.Serialization.MelsaNex.ObjectModels
{
	public class BomObjectModel : IObjectModel
	{
		/// <summary>
		/// The attribute only reports 0 as the default; _id itself starts as null.
		/// </summary>
		[DefaultValue(default(int))]
		public string _id { get; set; }
		public int type { get; set; }
		public string code { get; set; }
		public CustomerObjectModel customer { get; set; }
		public CustomerObjectModel invoiceCustomer { get; set; }
		public string externalCode { get; set; }
		public DateTime versionDate { get; set; }
		public int versionNumber { get; set; }
		public bool isGeneric { get; set; }
		public bool isToAssembly { get; set; }
		public string description1 { get; set; }
		public string description2 { get; set; }
		public string description3 { get; set; }
		/// <summary>
		/// conaiWeight and m2Conai are non-nullable here, so an absent value reads as 0.
		/// </summary>
		public decimal conaiWeight { get; set; }
		public int sheetWidth { get; set; }
		public int sheetLength { get; set; }
		public int pieceWidth { get; set; }
		public int pieceLength { get; set; }
		public int toolWidth { get; set; }
		public int toolLength { get; set; }
		public int boxWidth { get; set; }
		public int boxLength { get; set; }
		public int boxHeight { get; set; }
		public int boxInternalWidth { get; set; }
		public int boxInternalLength { get; set; }
		public int boxInternalHeight { get; set; }
		public decimal m2Sheet { get; set; }
		public decimal m2Tool { get; set; }
		public decimal m2Unit { get; set; }
		public decimal m2Conai { get; set; }
		public decimal grossM2Unit { get; set; }
		public ComboBoxItemObjectModel boxSizePrintingMode { get; set; }
		public BomStatusObjectModel bomStatus { get; set; }
		public ProductStatusObjectModel productStatus { get; set; }
		public QualityObjectModel productionQuality { get; set; }
		public QualityObjectModel requestQuality { get; set; }
		public VatObjectModel vat { get; set; }
		public ProductCategoryObjectModel productCategory { get; set; }
		public ConaiObjectModel conai { get; set; }
		public FefcoBoxObjectModel fefcoBox { get; set; }
		public CertificationObjectModel certification { get; set; }
		public DeclarationObjectModel declaration { get; set; }
		public List<BomRoutingObjectModel> routings { get; set; }
		public List<BomScoreTypeObjectModel> verticalScores { get; set; }
		public List<BomScoreTypeObjectModel> horizontalScores { get; set; }
		public string productCustomerReference { get; set; }

		/// <summary>
		/// Creating the lists up front means that calling routings.Add, or looping over the scores,
		/// on a fresh object never meets a null. A caller or deserializer that later assigns null
		/// to these properties takes that guarantee away.
		/// </summary>
		public BomObjectModel()
		{
			this.routings = new List<BomRoutingObjectModel>();
			this.horizontalScores = new List<BomScoreTypeObjectModel>();
			this.verticalScores = new List<BomScoreTypeObjectModel>();
		}
	}
}
