/*
 * Holds one quality catalog entry: a code and description, a customer and optional supplier with
 * their first names, a validity window, MinM2, an external code, several commercial and sales
 * agent ids, and a QualityType number. Each property is a plain get and set over its own field
 * with no checks.
 */
using System;

namespace ERP.Database.Views
{
    public class QualityCatalogItem : BaseViewItem

    {
		private int _id;
		private string _code;
		private string _description;
		private int _customerId;
		private string _customerName1;
		/// <summary>
		/// SupplierId is nullable while CustomerId is not, so a missing customer reads 0 but a
		/// missing supplier reads null.
		/// </summary>
		private int? _supplierId;
		private string _supplierName1;
		/// <summary>
		/// Both dates are non-nullable, so an unset one reads DateTime.MinValue. Nothing here
		/// checks that EffectiveDate precedes ExpirationDate, so an entry whose EffectiveDate is
		/// later than its ExpirationDate is accepted as is.
		/// </summary>
		private DateTime _effectiveDate;
		private DateTime _expirationDate;
		private int _minM2;
		private string _externalCode;
		/// <summary>
		/// The commercial and sales agent ids are plain int, so an unassigned one reads 0 and
		/// cannot be told apart from an id of 0.
		/// </summary>
		private int _commercial3Id;
		private int _commercial2Id;
		private int _commercialId;
		private int _salesAgentId;
		private int _salesAgent2Id;
		private int _qualityType;

        public override int Id
		{
			get
			{
				return _id;
			}
			set
			{
				_id = value;
			}
		}

        public string Code
		{
			get
			{
				return _code;
			}
			set
			{
				_code = value;
			}
		}

        public string Description
		{
			get
			{
				return _description;
			}
			set
			{
				_description = value;
			}
		}

        public int CustomerId
		{
			get
			{
				return _customerId;
			}
			set
			{
				_customerId = value;
			}
		}

        public string CustomerName1
		{
			get
			{
				return _customerName1;
			}
			set
			{
				_customerName1 = value;
			}
		}

        public int? SupplierId
		{
			get
			{
				return _supplierId;
			}
			set
			{
				_supplierId = value;
			}
		}

        public string SupplierName1
		{
			get
			{
				return _supplierName1;
			}
			set
			{
				_supplierName1 = value;
			}
		}

        public DateTime EffectiveDate
		{
			get
			{
				return _effectiveDate;
			}
			set
			{
				_effectiveDate = value;
			}
		}

        public DateTime ExpirationDate
		{
			get
			{
				return _expirationDate;
			}
			set
			{
				_expirationDate = value;
			}
		}

        public int MinM2
		{
			get
			{
				return _minM2;
			}
			set
			{
				_minM2 = value;
			}
		}

        public string ExternalCode
		{
			get
			{
				return _externalCode;
			}
			set
			{
				_externalCode = value;
			}
		}

        public int Commercial3Id
		{
			get
			{
				return _commercial3Id;
			}
			set
			{
				_commercial3Id = value;
			}
		}

        public int Commercial2Id
		{
			get
			{
				return _commercial2Id;
			}
			set
			{
				_commercial2Id = value;
			}
		}

        public int CommercialId
		{
			get
			{
				return _commercialId;
			}
			set
			{
				_commercialId = value;
			}
		}

        public int SalesAgentId
		{
			get
			{
				return _salesAgentId;
			}
			set
			{
				_salesAgentId = value;
			}
		}

        public int SalesAgent2Id
		{
			get
			{
				return _salesAgent2Id;
			}
			set
			{
				_salesAgent2Id = value;
			}
		}

        public int QualityType
		{
			get
			{
				return _qualityType;
			}
			set
			{
				_qualityType = value;
			}
		}

    }
}
