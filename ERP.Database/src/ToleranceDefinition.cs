namespace ERP.Database
{
	using System;
    using System.Collections.ObjectModel;

	/// <summary>
	/// Modelul Entity Framework pentru tabela "ToleranceDefinition".	
	/// </summary>
		
	public class ToleranceDefinition: BaseEntity
	{
		/// <summary>
		/// Root of the tolerance model; each production and shipping rule refers back to this
		/// entity through ToleranceDefinitionId.
		/// </summary>
		private System.Int32 _id;
		/// <summary>
		/// Must hold the Id of an existing customer for the Customer navigation to resolve.
		/// </summary>
		private System.Int32 _customerId;
		private System.Boolean _isDeleted;
		private System.DateTime _createdAt;
		private System.DateTime _updatedAt;
		/// <summary>
		/// Constructor Entity Framework. Apeleaza constructorul clasei de baza si configureaza valorile default ale coloanelor sau ale proprietatilor de navigare.
		/// </summary>
		public ToleranceDefinition() : base()
		{
			// Starts live; soft-deleting the definition leaves its rules' own IsDeleted flags
			// unchanged.
			IsDeleted = false;
			// Both rule collections are created here, so a new definition can collect production
			// and shipping rules before it is saved.
			ProductionToleranceRules = new ObservableCollection<ProductionToleranceRule>();
			ShippingToleranceRules = new ObservableCollection<ShippingToleranceRule>();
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
		/// CustomerId
		/// </summary>		
		public System.Int32 CustomerId
		{
			get { return _customerId; }
			// Changing this moves the whole definition, with all of its rules, to another
			// customer.
			set { this.SetProperty(ref _customerId, value, nameof(CustomerId)); }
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
		/// Proprietate de navigare. Mapata impotriva coloanei <see cref="Customer"/> din clasa Entity Framework <see cref="ERP.Database.Customer"/>.
		/// Poate fi null, in cazul in care valorile coloanei <see cref="CustomerId"/> nu au corespondent in coloana <see cref="Customer"/>.<see cref="ERP.Database.Customer.Id"/>
		/// </summary>
		public virtual Customer Customer { get; set; }

		/// <summary>
		/// Proprietate de navigare. Colectie Entity Framework de tip ProductionToleranceRule. Relatie de tip One-to-Many cu tabela <see cref="ProductionToleranceRule"/>, prin intermediul coloanei <see cref="ERP.Database.ProductionToleranceRule.ToleranceDefinitionId"/>
		/// </summary>
		public virtual ObservableCollection<ProductionToleranceRule> ProductionToleranceRules { get; set; }

		/// <summary>
		/// Proprietate de navigare. Colectie Entity Framework de tip ShippingToleranceRule. Relatie de tip One-to-Many cu tabela <see cref="ShippingToleranceRule"/>, prin intermediul coloanei <see cref="ERP.Database.ShippingToleranceRule.ToleranceDefinitionId"/>
		/// </summary>
		public virtual ObservableCollection<ShippingToleranceRule> ShippingToleranceRules { get; set; }

	}
}
