/*
 * Describes one quality catalog as a stored entity. It holds identifying codes and a description,
 * an optional customer and an optional supplier, an effective date and an expiration date, a trim
 * percent, minimum quantities and a measure unit, plus four collections of child rows. Every
 * scalar property keeps its value in a private backing field and is written through the base
 * class's SetProperty. Child entities such as QualityCatalogFluteDefinitionRow and
 * QualityCatalogMinimumQuantity point back to the catalog through their QualityCatalogId and
 * QualityCatalog properties.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Collections.ObjectModel;

namespace ERP.Database
{
	public class QualityCatalog : BaseEntity
	{
		private int _id;
		private string _code;
		private string _externalCode;
		private string _description;
		private int? _customerId;
		private int? _supplierId;
		private DateTime _effectiveDate;
		private DateTime _expirationDate;
		private int _trimPercent;
		private int _minLm;
		private int _minM2;
		private int _minKg;
		private bool _isDeleted;
		private DateTime _createdAt;
		private DateTime _updatedAt;
		private int? _decimalsNumber;
		private int _measureUnitId;
		private QualityType _type;

		/// <summary>
		/// Each new instance starts with MinKg at zero, IsDeleted false and all four child
		/// collections empty rather than null, so rows can be added at once; these assignments go
		/// through the property setters, not the fields.
		/// </summary>
		public QualityCatalog()
		{
			MinKg = 0;
			IsDeleted = false;
			QualityCatalogQualityRows = new ObservableCollection<QualityCatalogQualityRow>();
			QualityCatalogPaperTypeRows = new ObservableCollection<QualityCatalogPaperTypeRow>();
			QualityCatalogFluteDefinitionRows = new ObservableCollection<QualityCatalogFluteDefinitionRow>();
            QualityCatalogMinimumQuantities = new ObservableCollection<QualityCatalogMinimumQuantity>();
		}

		/// <summary>
		/// The database assigns the key on insert, so a new instance that has not been saved keeps
		/// Id at zero.
		/// </summary>
		[Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
		public override int Id
		{
			get { return _id; }
			set { this.SetProperty(ref _id, value); }
		}
		public string Code
		{
			get { return _code; }
			set { this.SetProperty(ref _code, value); }
		}
		public string ExternalCode
		{
			get { return _externalCode; }
			set { this.SetProperty(ref _externalCode, value); }
		}
		public string Description
		{
			get { return _description; }
			set { this.SetProperty(ref _description, value); }
		}
		/// <summary>
		/// Nullable, so a catalog can be saved with no customer; SupplierId below works the same
		/// way, and neither setter looks at the other.
		/// </summary>
		public int? CustomerId
		{
			get { return _customerId; }
			set { this.SetProperty(ref _customerId, value); }
		}
		public virtual Customer Customer { get; set; }
		public int? SupplierId
		{
			get { return _supplierId; }
			set { this.SetProperty(ref _supplierId, value); }
		}
		public virtual Supplier Supplier { get; set; }
		/// <summary>
		/// The constructor sets neither date, so both read DateTime.MinValue until they are
		/// assigned.
		/// </summary>
		public DateTime EffectiveDate
		{
			get { return _effectiveDate; }
			set { this.SetProperty(ref _effectiveDate, value); }
		}
		public DateTime ExpirationDate
		{
			get { return _expirationDate; }
			set { this.SetProperty(ref _expirationDate, value); }
		}
		public int TrimPercent
		{
			get { return _trimPercent; }
			set { this.SetProperty(ref _trimPercent, value); }
		}
		public int MinLm
		{
			get { return _minLm; }
			set { this.SetProperty(ref _minLm, value); }
		}
		public int MinM2
		{
			get { return _minM2; }
			set { this.SetProperty(ref _minM2, value); }
		}
		public int MinKg
		{
			get { return _minKg; }
			set { this.SetProperty(ref _minKg, value); }
		}
		public override bool IsDeleted
		{
			get { return _isDeleted; }
			set { this.SetProperty(ref _isDeleted, value); }
		}
		public override DateTime CreatedAt
		{
			get { return _createdAt; }
			set { this.SetProperty(ref _createdAt, value); }
		}
		public override DateTime UpdatedAt
		{
			get { return _updatedAt; }
			set { this.SetProperty(ref _updatedAt, value); }
		}
        /// <summary>
        /// Null means no decimals count has been given, unlike the non-nullable integers above,
        /// which read zero when they are unset.
        /// </summary>
        public int? DecimalsNumber
        {
            get { return _decimalsNumber; }
            set { this.SetProperty(ref _decimalsNumber, value); }
        }
        /// <summary>
        /// Because an int is never null, [Required] here does not reject zero; the id goes with the
        /// MeasureUnit navigation property below.
        /// </summary>
        [Required]
        public int MeasureUnitId
        {
            get { return _measureUnitId; }
            set { this.SetProperty(ref _measureUnitId, value); }
        }
        public QualityType Type
        {
            get { return _type; }
            set { this.SetProperty(ref _type, value); }
        }
        public virtual ObservableCollection<QualityCatalogQualityRow> QualityCatalogQualityRows { get; set; }
		public virtual ObservableCollection<QualityCatalogPaperTypeRow> QualityCatalogPaperTypeRows { get; set; }
		public virtual ObservableCollection<QualityCatalogFluteDefinitionRow> QualityCatalogFluteDefinitionRows { get; set; }
		public virtual MeasureUnit MeasureUnit { get; set; }
        public virtual ObservableCollection<QualityCatalogMinimumQuantity> QualityCatalogMinimumQuantities { get; set; }
    }
}
