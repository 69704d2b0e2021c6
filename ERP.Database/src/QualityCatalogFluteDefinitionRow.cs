/*
 * Links one flute definition to one quality catalog. Each row holds the two foreign keys, a
 * take-up factor, a price and a discount, all stored as decimal, and navigation properties to the
 * QualityCatalog and FluteDefinition it joins. Setters go through the base class's SetProperty,
 * and the constructor only sets IsDeleted to false.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace ERP.Database
{
    public class QualityCatalogFluteDefinitionRow : BaseEntity
    {
        private int _id;
		private int _qualityCatalogId;
        private int _fluteDefinitionId;
		private decimal _takeUpFactor;
		private decimal _price;
        private bool _isDeleted;
        private DateTime _createdAt;
        private DateTime _updatedAt;
		private decimal _discount;

        public QualityCatalogFluteDefinitionRow()
        {
            IsDeleted = false;
        }

        /// <summary>
        /// The database generates this value on insert; it stays zero until the row is saved.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public override int Id
        {
            get { return _id; }
            set { this.SetProperty(ref _id, value); }
        }
		/// <summary>
		/// An int or decimal is never null, so [Required] on these properties cannot fail, and
		/// validation still accepts a zero key, factor, price or discount.
		/// </summary>
		[Required]
        public int QualityCatalogId
        {
            get { return _qualityCatalogId; }
            set { this.SetProperty(ref _qualityCatalogId, value); }
        }
		[Required]
        public int FluteDefinitionId
        {
            get { return _fluteDefinitionId; }
            set { this.SetProperty(ref _fluteDefinitionId, value); }
        }
		[Required]
		public decimal TakeUpFactor
        {
            get { return _takeUpFactor; }
            set { this.SetProperty(ref _takeUpFactor, value); }
        }
		[Required]
		public decimal Price
        {
            get { return _price; }
            set { this.SetProperty(ref _price, value); }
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
		/// Stored as a separate decimal from Price; neither setter reads or changes the other.
		/// </summary>
		[Required]
		public decimal Discount
        {
            get { return _discount; }
            set { this.SetProperty(ref _discount, value); }
        }

        public virtual QualityCatalog QualityCatalog { get; set; }
        public virtual FluteDefinition FluteDefinition { get; set; }
    }
}
