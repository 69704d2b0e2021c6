namespace ERP.Database
{
	using System;

	/// <summary>
	/// Modelul Entity Framework pentru tabela "ShippingToleranceRuleRow".	
	/// </summary>
		
	public class ShippingToleranceRuleRow: BaseEntity
	{
		/// <summary>
		/// Backing fields change only through SetProperty, so every change raises the base entity's
		/// notification.
		/// </summary>
		private System.Int32 _id;
		private System.Int32 _shippingToleranceRuleId;
		/// <summary>
		/// Base quantity for the band, e.g. quantity 200 with over 10 and under 5 allows 190 to
		/// 220.
		/// </summary>
		private System.Decimal _quantity;
		private System.Decimal _overTolerancePercent;
		private System.Decimal _underTolerancePercent;
		private System.Boolean _isDeleted;
		private System.DateTime _createdAt;
		private System.DateTime _updatedAt;
		/// <summary>
		/// Constructor Entity Framework. Apeleaza constructorul clasei de baza si configureaza valorile default ale coloanelor sau ale proprietatilor de navigare.
		/// </summary>
		public ShippingToleranceRuleRow() : base()
		{
			// A new shipping row starts live, and deleting it later only sets this flag.
			IsDeleted = false;
		}


		/// <summary>
		/// Id
		/// </summary>		
		public override System.Int32 Id
		{
			get { return _id; }
			set { this.SetProperty(ref _id, value, nameof(Id)); }
		}
		
		/// <summary>
		/// ShippingToleranceRuleId
		/// </summary>		
		public System.Int32 ShippingToleranceRuleId
		{
			get { return _shippingToleranceRuleId; }
			// Must match the Id of an existing shipping rule for the ShippingToleranceRule
			// navigation to resolve.
			set { this.SetProperty(ref _shippingToleranceRuleId, value, nameof(ShippingToleranceRuleId)); }
		}
		
		/// <summary>
		/// Quantity
		/// </summary>		
		public System.Decimal Quantity
		{
			get { return _quantity; }
			set { this.SetProperty(ref _quantity, value, nameof(Quantity)); }
		}
		
		/// <summary>
		/// OverTolerancePercent
		/// </summary>		
		public System.Decimal OverTolerancePercent
		{
			get { return _overTolerancePercent; }
			// A percentage value, so 10 means ten percent above Quantity.
			set { this.SetProperty(ref _overTolerancePercent, value, nameof(OverTolerancePercent)); }
		}
		
		/// <summary>
		/// UnderTolerancePercent
		/// </summary>		
		public System.Decimal UnderTolerancePercent
		{
			get { return _underTolerancePercent; }
			// A percentage applied below Quantity, kept apart from the over value so the two
			// limits can differ.
			set { this.SetProperty(ref _underTolerancePercent, value, nameof(UnderTolerancePercent)); }
		}

		/// <summary>
		/// IsDeleted
		/// </summary>		
		public override System.Boolean IsDeleted
		{
			get { return _isDeleted; }
			set { this.SetProperty(ref _isDeleted, value, nameof(IsDeleted)); }
		}

		/// <summary>
		/// CreatedAt
		/// </summary>		
		public override System.DateTime CreatedAt
		{
			get { return _createdAt; }
			set { this.SetProperty(ref _createdAt, value, nameof(CreatedAt)); }
		}

		/// <summary>
		/// UpdatedAt
		/// </summary>		
		public override System.DateTime UpdatedAt
		{
			get { return _updatedAt; }
			set { this.SetProperty(ref _updatedAt, value, nameof(UpdatedAt)); }
		}

		// class properties

		/// <summary>
		/// Proprietate de navigare. Mapata impotriva coloanei <see cref="ShippingToleranceRule"/> din clasa Entity Framework <see cref="ERP.Database.ShippingToleranceRule"/>.
		/// Poate fi null, in cazul in care valorile coloanei <see cref="ShippingToleranceRuleId"/> nu au corespondent in coloana <see cref="ShippingToleranceRule"/>.<see cref="ERP.Database.ShippingToleranceRule.Id"/>
		/// </summary>
		public virtual ShippingToleranceRule ShippingToleranceRule { get; set; }

	}
}
