/*
 * Holds a single decimal technical value linked to a paper type, and the class fixes no unit or
 * meaning for it. PaperType creates a collection of these in its constructor, so one paper type
 * can carry many rows.
 */
namespace ERP.Database
{
    public class PaperTechnicalData : BaseEntity
    {
        private int _id;
        private decimal _technicalData;
        private int _paperTypeId;
        private bool _isDeleted;
        private System.DateTime _createdAt;
        private System.DateTime _updatedAt;

        public override int Id { get { return _id; } set { this.SetProperty(ref _id, value); } }
        public decimal TechnicalData { get { return _technicalData; } set { this.SetProperty(ref _technicalData, value); } }
        /// <summary>
        /// This is the key of the owning PaperType, and the PaperType navigation property below is
        /// separate and does not change when this value is set.
        /// </summary>
        public int PaperTypeId { get { return _paperTypeId; } set { this.SetProperty(ref _paperTypeId, value); } }
        public override bool IsDeleted { get { return _isDeleted; } set { this.SetProperty(ref _isDeleted, value); } }
        public override System.DateTime CreatedAt { get { return _createdAt; } set { this.SetProperty(ref _createdAt, value); } }
        public override System.DateTime UpdatedAt { get { return _updatedAt; } set { this.SetProperty(ref _updatedAt, value); } }

        public PaperTechnicalData()
        {
            this.IsDeleted = false;
        }

        #region Relaciones
        public virtual PaperType PaperType { get; set; }
        #endregion
    }
}
