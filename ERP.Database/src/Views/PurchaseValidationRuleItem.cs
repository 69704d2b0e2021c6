/*
 * Represents one purchase validation rule: an optional parent rule, optional user, role, product
 * category, product group and cost center ids, their codes and descriptions, and a nullable Limit.
 * Every property is a plain get and set over its own field, with no checks. Because all the link
 * ids are int?, any combination of them can be null, and nothing here requires at least one to be
 * set. Nothing here keeps a code or description matching its id either.
 */
namespace ERP.Database.Views
{
    public class PurchaseValidationRuleItem : BaseViewItem

    {
		private int _id;
		/// <summary>
		/// This is only a number. The class holds no reference to another rule object and does not
		/// check that the id exists or differs from Id.
		/// </summary>
		private int? _fatherPurchaseValidationRuleId;
		private int? _userId;
		private int? _roleId;
		private int? _productCategoryId;
		private int? _productGroupId;
		private int? _costCenterId;
		private string _userUsername;
		private string _roleDescription;
		private string _productCategoryCode;
		private string _productCategoryDescription;
		private string _productGroupCode;
		private string _productGroupDescription;
		private string _costCenterCode;
		private string _costCenterDescription;
		/// <summary>
		/// Limit is nullable, so null stays distinct from a limit of 0. No comparison against any
		/// amount happens in this class.
		/// </summary>
		private decimal? _limit;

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

        public int? FatherPurchaseValidationRuleId
		{
			get
			{
				return _fatherPurchaseValidationRuleId;
			}
			set
			{
				_fatherPurchaseValidationRuleId = value;
			}
		}

        public int? UserId
		{
			get
			{
				return _userId;
			}
			set
			{
				_userId = value;
			}
		}

        public int? RoleId
		{
			get
			{
				return _roleId;
			}
			set
			{
				_roleId = value;
			}
		}

        public int? ProductCategoryId
		{
			get
			{
				return _productCategoryId;
			}
			set
			{
				_productCategoryId = value;
			}
		}

        public int? ProductGroupId
		{
			get
			{
				return _productGroupId;
			}
			set
			{
				_productGroupId = value;
			}
		}

        public int? CostCenterId
		{
			get
			{
				return _costCenterId;
			}
			set
			{
				_costCenterId = value;
			}
		}

        public string UserUsername
		{
			get
			{
				return _userUsername;
			}
			set
			{
				_userUsername = value;
			}
		}

        public string RoleDescription
		{
			get
			{
				return _roleDescription;
			}
			set
			{
				_roleDescription = value;
			}
		}

        public string ProductCategoryCode
		{
			get
			{
				return _productCategoryCode;
			}
			set
			{
				_productCategoryCode = value;
			}
		}

        public string ProductCategoryDescription
		{
			get
			{
				return _productCategoryDescription;
			}
			set
			{
				_productCategoryDescription = value;
			}
		}

        public string ProductGroupCode
		{
			get
			{
				return _productGroupCode;
			}
			set
			{
				_productGroupCode = value;
			}
		}

        public string ProductGroupDescription
		{
			get
			{
				return _productGroupDescription;
			}
			set
			{
				_productGroupDescription = value;
			}
		}

        public string CostCenterCode
		{
			get
			{
				return _costCenterCode;
			}
			set
			{
				_costCenterCode = value;
			}
		}

        public string CostCenterDescription
		{
			get
			{
				return _costCenterDescription;
			}
			set
			{
				_costCenterDescription = value;
			}
		}

        public decimal? Limit
		{
			get
			{
				return _limit;
			}
			set
			{
				_limit = value;
			}
		}
    }
}
