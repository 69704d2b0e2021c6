namespace ERP.Database
{
	using System;
    using System.Collections.ObjectModel;

	/// <summary>
	/// Modelul Entity Framework pentru tabela "ProductionToleranceRule".	
	/// </summary>
		
	public class ProductionToleranceRule: BaseEntity
	{
		/// <summary>
		/// Backing fields are written only through SetProperty, so each change goes through the
		/// base entity's change notification instead of being assigned silently.
		/// </summary>
		private System.Int32 _id;
		private System.Int32 _toleranceDefinitionId;
		/// <summary>
		/// Nullable; a null value marks a top-level rule with no parent, while a set value must be
		/// the Id of another rule in this same table.
		/// </summary>
		private System.Int32? _fatherProductionToleranceRuleId;
		/// <summary>
		/// Nullable decimal; null leaves the rule without an area unit, and decimal keeps
		/// fractional square-metre values exact when compared.
		/// </summary>
		private System.Decimal? _m2Unit;
		/// <summary>
		/// Nullable; null means the rule is not tied to a single product.
		/// </summary>
		private System.Int32? _productId;
		private System.Boolean _isDeleted;
		private System.DateTime _createdAt;
		private System.DateTime _updatedAt;
		/// <summary>
		/// Constructor Entity Framework. Apeleaza constructorul clasei de baza si configureaza valorile default ale coloanelor sau ale proprietatilor de navigare.
		/// </summary>
		public ProductionToleranceRule() : base()
		{
			// Soft deletion starts cleared, so a freshly created rule is live until IsDeleted is
			// set to true.
			IsDeleted = false;
			// Collections are created here so that code adding rows or child rules to a new,
			// unsaved entity never meets a null collection.
			ProductionToleranceRuleRows = new ObservableCollection<ProductionToleranceRuleRow>();
			ChildrenProductionToleranceRules = new ObservableCollection<ProductionToleranceRule>();
		}


		/// <summary>
		/// Id
		/// </summary>		
		public override System.Int32 Id
		{
			get { return _id; }
			// Id is an override of the base entity's key, so it stays settable for Entity
			// Framework to fill after an insert or load.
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
		/// FatherProductionToleranceRuleId
		/// </summary>		
		public System.Int32? FatherProductionToleranceRuleId
		{
			get { return _fatherProductionToleranceRuleId; }
			// Setting this to the rule's own Id, or to a descendant's Id, would turn the parent
			// chain into a loop; nothing in this setter prevents that.
			set { this.SetProperty(ref _fatherProductionToleranceRuleId, value, nameof(FatherProductionToleranceRuleId)); }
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
			// Overrides the base soft-delete flag; the rule's rows and children are not touched
			// when it changes here.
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
		/// Proprietate de navigare. Colectie Entity Framework de tip ProductionToleranceRuleRow. Relatie de tip One-to-Many cu tabela <see cref="ProductionToleranceRuleRow"/>, prin intermediul coloanei <see cref="ERP.Database.ProductionToleranceRuleRow.ProductionToleranceRuleId"/>
		/// </summary>
		public virtual ObservableCollection<ProductionToleranceRuleRow> ProductionToleranceRuleRows { get; set; }

		/// <summary>
		/// Proprietate de navigare. Colectie Entity Framework de tip ProductionToleranceRule. Relatie de tip One-to-Many cu tabela <see cref="ProductionToleranceRule"/>, prin intermediul coloanei <see cref="ERP.Database.ProductionToleranceRule.FatherProductionToleranceRuleId"/>
		/// </summary>
		public virtual ObservableCollection<ProductionToleranceRule> ChildrenProductionToleranceRules { get; set; }

		/// <summary>
		/// Proprietate de navigare. Mapata impotriva coloanei <see cref="FatherProductionToleranceRule"/> din clasa Entity Framework <see cref="ERP.Database.ProductionToleranceRule"/>.
		/// Poate fi null, in cazul in care valorile coloanei <see cref="FatherProductionToleranceRuleId"/> nu au corespondent in coloana <see cref="FatherProductionToleranceRule"/>.<see cref="ERP.Database.ProductionToleranceRule.Id"/>
		/// </summary>
		public virtual ProductionToleranceRule FatherProductionToleranceRule { get; set; }

	}
}
