/*
 * Holds one purchase request closing code: an id, a code, a description, and a type stored twice,
 * as the int Type and the text TypeString. Both type fields are set independently, and nothing
 * here keeps TypeString matching Type.
 */
using System;
using MongoDB.Bson;

namespace ERP.Database.Views
{
    public class PurchaseRequestClosingCodeItem : BaseViewItem

    {
		private int _id;
		private string _code;
		private string _description;
		private int _type;
		private string _typeString;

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

        public int Type
		{
			get
			{
				return _type;
			}
			set
			{
				_type = value;
			}
		}

        public string TypeString
		{
			get
			{
				return _typeString;
			}
			set
			{
				_typeString = value;
			}
		}

    }
}
