/*
 * Describes one purchase order status with a code, description, color, default flag, last-step
 * flag and sequence number, each held as a plain get and set over a private field. Nothing here
 * makes only one status the default or keeps sequences unique, so two items may hold equal values.
 */
using MongoDB.Bson;

namespace ERP.Database.Views
{
    public class PurchaseOrderStatusItem : BaseViewItem

    {
		private int _id;
		private string _code;
		private string _description;
		private bool _isDefault;
		private string _color;
		private bool _isLastStep;
		private int _sequence;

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

        public string Color
		{
			get
			{
				return _color;
			}
			set
			{
				_color = value;
			}
		}

        public bool IsLastStep
		{
			get
			{
				return _isLastStep;
			}
			set
			{
				_isLastStep = value;
			}
		}

        /// <summary>
        /// Sequence is a plain int, so an unassigned status reads 0.
        /// </summary>
        public int Sequence
		{
			get
			{
				return _sequence;
			}
			set
			{
				_sequence = value;
			}
		}

    }
}
