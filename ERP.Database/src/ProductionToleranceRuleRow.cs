namespace ERP.Database
{
	using System;

	/// <summary>
	/// Modelul Entity Framework pentru tabela "ProductionToleranceRuleRow".	
	/// </summary>
		
	public class ProductionToleranceRuleRow: BaseEntity
	{
		/// <summary>
		/// Backing fields change only through SetProperty, so every edit raises the base entity's
		/// change notification.
		/// </summary>
		private System.Int32 _id;
		private System.Int32 _productionToleranceRuleId;
		/// <summary>
		/// Quantity is the point the over and under percentages apply to, e.g. quantity 1000 with
		/// over 5 and under 3 gives a band of 970 to 1050.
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
		public ProductionToleranceRuleRow() : base()
		{
			// A new row starts live; soft deletion only flips this flag and keeps the row in the
			// table.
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
		/// ProductionToleranceRuleId
		/// </summary>		
		public System.Int32 ProductionToleranceRuleId
		{
			get { return _productionToleranceRuleId; }
			// Must hold the Id of an existing production rule; the ProductionToleranceRule
			// navigation resolves from this value.
			set { this.SetProperty(ref _productionToleranceRuleId, value, nameof(ProductionToleranceRuleId)); }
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
			// Stored as a percentage, not a fraction, so 5 means 5 percent above Quantity.
			set { this.SetProperty(ref _overTolerancePercent, value, nameof(OverTolerancePercent)); }
		}
		
		/// <summary>
		/// UnderTolerancePercent
		/// </summary>		
		public System.Decimal UnderTolerancePercent
		{
			get { return _underTolerancePercent; }
			// Also a percentage, applied below Quantity; it is kept separately from the over value
			// so the band can be uneven.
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
		/// Proprietate de navigare. Mapata impotriva coloanei <see cref="ProductionToleranceRule"/> din clasa Entity Framework <see cref="ERP.Database.ProductionToleranceRule"/>.
		/// Poate fi null, in cazul in care valorile coloanei <see cref="ProductionToleranceRuleId"/> nu au corespondent in coloana <see cref="ProductionToleranceRule"/>.<see cref="ERP.Database.ProductionToleranceRule.Id"/>
		/// </summary>
		public virtual ProductionToleranceRule ProductionToleranceRule { get; set; }

	}
}
