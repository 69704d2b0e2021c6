/*
 * Records minimum MinLm and MinM2 values for one flute definition within one quality catalog, next
 * to the catalog-wide MinLm and MinM2 on QualityCatalog. The row reaches its parent through
 * QualityCatalogId and the QualityCatalog navigation property. QualityCatalog lists such rows in
 * its QualityCatalogMinimumQuantities collection. Every setter writes through the base class's
 * SetProperty.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace ERP.Database
{
    public class QualityCatalogMinimumQuantity : BaseEntity
    {
        private int _id;
        private int _fluteDefinitionId;
        private int _qualityCatalogId;
        private int _minLm;
        private int _minM2;
        private bool _isDeleted;
        private DateTime _createdAt;
        private DateTime _updatedAt;

        /// <summary>
        /// Only IsDeleted is set here; both foreign keys and both minimums start at zero until they
        /// are assigned.
        /// </summary>
        public QualityCatalogMinimumQuantity()
        {
            IsDeleted = false;
        }

        /// <summary>
        /// The database generates this identity value, so it stays zero until the row is inserted.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public override int Id
        {
            get { return _id; }
            set { this.SetProperty(ref _id, value); }
        }
        [Required]
        public int FluteDefinitionId
        {
            get { return _fluteDefinitionId; }
            set { this.SetProperty(ref _fluteDefinitionId, value); }
        }
        [Required]
        public int QualityCatalogId
        {
            get { return _qualityCatalogId; }
            set { this.SetProperty(ref _qualityCatalogId, value); }
        }
        /// <summary>
        /// [Required] on an int is always met, so zero passes; unlike QualityCatalog, this row has
        /// no MinKg.
        /// </summary>
        [Required]
        public int MinLm
        {
            get { return _minLm; }
            set { this.SetProperty(ref _minLm, value); }
        }
        [Required]
        public int MinM2
        {
            get { return _minM2; }
            set { this.SetProperty(ref _minM2, value); }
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
        public virtual FluteDefinition FluteDefinition { get; set; }
        public virtual QualityCatalog QualityCatalog { get; set; }
    }
}
