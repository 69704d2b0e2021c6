/*
 * Links a quality to a supplier and an optional plant, with a default flag and its own code and
 * description. All properties are plain get and set members. The QualityItem navigation is tied to
 * the QualityId property by the data annotations ForeignKey attribute.
 */
using System.ComponentModel.DataAnnotations.Schema;
using MongoDB.Bson;

namespace ERP.Database.Views
{
    public class QualitySupplierItem : BaseViewItem

    {
		private int _id;
		private int _qualityId;
		private int _supplierId;
		private int? _plantId;
		private bool _isDefault;
		private string _code;
		private string _description;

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

        public int QualityId
		{
			get
			{
				return _qualityId;
			}
			set
			{
				_qualityId = value;
			}
		}

        public int SupplierId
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

        public int? PlantId
		{
			get
			{
				return _plantId;
			}
			set
			{
				_plantId = value;
			}
		}

        public bool IsDefault
		{
			get
			{
				return _isDefault;
			}
			set
			{
				_isDefault = value;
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

        /// <summary>
        /// The attribute names QualityId as the key for this navigation. Within this class,
        /// assigning either QualityId or QualityItem leaves the other unchanged.
        /// </summary>
        [ForeignKey("QualityId")]
		public virtual QualityItem QualityItem { get; set; }

    }
}
