/*
 * Defines, for one paper type and one product, a band of grammage and a band of height, each
 * stored as a min and max integer, with RowNumber ordering the rows. PaperType keeps a collection
 * of these rows, created empty in its constructor, so one paper type can list several product
 * bands.
 */
namespace ERP.Database
{
    public class PaperTypeProductRange : BaseEntity
    {
        private int _id;
        private int _paperTypeId;
        private int _rowNumber;
        private int _productId;
        private int _minGrammage;
        private int _maxGrammage;
        private int _minHeight;
        private int _maxHeight;
        private bool _isDeleted;
        private System.DateTime _createdAt;
        private System.DateTime _updatedAt;

        public override int Id { get { return _id; } set { this.SetProperty(ref _id, value); } }
        public int PaperTypeId { get { return _paperTypeId; } set { this.SetProperty(ref _paperTypeId, value); } }
        /// <summary>
        /// Gives the row's position within its paper type's list, and nothing in this class keeps
        /// it unique or contiguous.
        /// </summary>
        public int RowNumber { get { return _rowNumber; } set { this.SetProperty(ref _rowNumber, value); } }
        public int ProductId { get { return _productId; } set { this.SetProperty(ref _productId, value); } }
        /// <summary>
        /// The bounds are stored exactly as set, and the class never compares min with max, so a
        /// min above max is kept as given.
        /// </summary>
        public int MinGrammage { get { return _minGrammage; } set { this.SetProperty(ref _minGrammage, value); } }
        public int MaxGrammage { get { return _maxGrammage; } set { this.SetProperty(ref _maxGrammage, value); } }
        public int MinHeight { get { return _minHeight; } set { this.SetProperty(ref _minHeight, value); } }
        public int MaxHeight { get { return _maxHeight; } set { this.SetProperty(ref _maxHeight, value); } }
        public override bool IsDeleted { get { return _isDeleted; } set { this.SetProperty(ref _isDeleted, value); } }
        public override System.DateTime CreatedAt { get { return _createdAt; } set { this.SetProperty(ref _createdAt, value); } }
        public override System.DateTime UpdatedAt { get { return _updatedAt; } set { this.SetProperty(ref _updatedAt, value); } }

        public PaperTypeProductRange()
        {
            this.IsDeleted = false;
        }

        #region Relaciones
        public virtual PaperType PaperType { get; set; }

        public virtual Product Product { get; set; }
        #endregion
    }
}
