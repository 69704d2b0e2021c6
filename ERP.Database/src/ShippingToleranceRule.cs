namespace ERP.Database
{
	using System;
    using System.Collections.ObjectModel;

	/// <summary>
	/// Modelul Entity Framework pentru tabela "ShippingToleranceRule".	
	/// </summary>
		
	public class ShippingToleranceRule: BaseEntity
	{
		/// <summary>
		/// Same layout as the production rule; fields change only through SetProperty so bindings
		/// see each edit.
		/// </summary>
		private System.Int32 _id;
		private System.Int32 _toleranceDefinitionId;
		/// <summary>
		/// Null marks a top-level shipping rule, otherwise it holds the Id of the parent shipping
		/// rule in this same table.
		/// </summary>
		private System.Int32? _fatherShippingToleranceRuleId;
		/// <summary>
		/// Nullable; null leaves the rule with no area unit, and the decimal type keeps fractional
		/// values exact.
		/// </summary>
		private System.Decimal? _m2Unit;
		/// <summary>
		/// Null means the rule applies without binding to one product.
		/// </summary>
		private System.Int32? _productId;
		private System.Boolean _isDeleted;
		private System.DateTime _createdAt;
		private System.DateTime _updatedAt;
		/// <summary>
		/// Constructor Entity Framework. Apeleaza constructorul clasei de baza si configureaza valorile default ale coloanelor sau ale proprietatilor de navigare.
		/// </summary>
		public ShippingToleranceRule() : base()
		{
			// Soft deletion starts cleared, so the new rule counts as live.
			IsDeleted = false;
			// Both collections exist from construction, so rows and child rules can be added
			// before the first save.
			ShippingToleranceRuleRows = new ObservableCollection<ShippingToleranceRuleRow>();
			ChildrenShippingToleranceRules = new ObservableCollection<ShippingToleranceRule>();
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
		/// ToleranceDefinitionId
		/// </summary>		
		public System.Int32 ToleranceDefinitionId
		{
			get { return _toleranceDefinitionId; }
			set { this.SetProperty(ref _toleranceDefinitionId, value, nameof(ToleranceDefinitionId)); }
		}

		/// <summary>
		/// FatherShippingToleranceRuleId
		/// </summary>		
		public System.Int32? FatherShippingToleranceRuleId
		{
			get { return _fatherShippingToleranceRuleId; }
			// A rule pointing to itself or to one of its own descendants would make the hierarchy
			// circular; this setter does not check for that.
			set { this.SetProperty(ref _fatherShippingToleranceRuleId, value, nameof(FatherShippingToleranceRuleId)); }
		}
		
		/// <summary>
		/// M2Unit
		/// </summary>		
		public System.Decimal? M2Unit
		{
			get { return _m2Unit; }
			set { this.SetProperty(ref _m2Unit, value, nameof(M2Unit)); }
		}

		/// <summary>
		/// ProductId
		/// </summary>		
		public System.Int32? ProductId
		{
			get { return _productId; }
			set { this.SetProperty(ref _productId, value, nameof(ProductId)); }
		}

		/// <summary>
		/// IsDeleted
		/// </summary>		
		public override System.Boolean IsDeleted
		{
			get { return _isDeleted; }
			// Overrides the base soft-delete flag; child rules and rows keep their own flags when
			// this changes.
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
		/// Proprietate de navigare. Mapata impotriva coloanei <see cref="ToleranceDefinition"/> din clasa Entity Framework <see cref="ERP.Database.ToleranceDefinition"/>.
		/// Poate fi null, in cazul in care valorile coloanei <see cref="ToleranceDefinitionId"/> nu au corespondent in coloana <see cref="ToleranceDefinition"/>.<see cref="ERP.Database.ToleranceDefinition.Id"/>
		/// </summary>
		public virtual ToleranceDefinition ToleranceDefinition { get; set; }

		/// <summary>
		/// Proprietate de navigare. Mapata impotriva coloanei <see cref="Product"/> din clasa Entity Framework <see cref="ERP.Database.Product"/>.
		/// Poate fi null, in cazul in care valorile coloanei <see cref="ProductId"/> nu au corespondent in coloana <see cref="Product"/>.<see cref="ERP.Database.Product.Id"/>
		/// </summary>
		public virtual Product Product { get; set; }

		/// <summary>
		/// Proprietate de navigare. Colectie Entity Framework de tip ShippingToleranceRuleRow. Relatie de tip One-to-Many cu tabela <see cref="ShippingToleranceRuleRow"/>, prin intermediul coloanei <see cref="ERP.Database.ShippingToleranceRuleRow.ShippingToleranceRuleId"/>
		/// </summary>
		public virtual ObservableCollection<ShippingToleranceRuleRow> ShippingToleranceRuleRows { get; set; }

		/// <summary>
		/// Proprietate de navigare. Colectie Entity Framework de tip ShippingToleranceRule. Relatie de tip One-to-Many cu tabela <see cref="ShippingToleranceRule"/>, prin intermediul coloanei <see cref="ERP.Database.ShippingToleranceRule.FatherShippingToleranceRuleId"/>
		/// </summary>
		public virtual ObservableCollection<ShippingToleranceRule> ChildrenShippingToleranceRules { get; set; }

		/// <summary>
		/// Proprietate de navigare. Mapata impotriva coloanei <see cref="FatherShippingToleranceRule"/> din clasa Entity Framework <see cref="ERP.Database.ShippingToleranceRule"/>.
		/// Poate fi null, in cazul in care valorile coloanei <see cref="FatherShippingToleranceRuleId"/> nu au corespondent in coloana <see cref="FatherShippingToleranceRule"/>.<see cref="ERP.Database.ShippingToleranceRule.Id"/>
		/// </summary>
		public virtual ShippingToleranceRule FatherShippingToleranceRule { get; set; }

	}
}
