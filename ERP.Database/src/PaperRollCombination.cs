/*
 * Stores one paper-roll combination entry as flat integers: a program number, a run number and a
 * DrCorrRunReference value, tied to a pallet through PalletId and the Pallet navigation property.
 * Every setter goes through the inherited SetProperty, and the constructor only clears the
 * deletion flag.
 */
namespace ERP.Database
{
    public class PaperRollCombination : BaseEntity
    {
        private int _id;
        private int _programNumber;
        private int _runNumber;
        private int _drCorrRunReference;
        private int _palletId;
        private bool _isDeleted;
        private System.DateTime _createdAt;
        private System.DateTime _updatedAt;

        public override int Id { get { return _id; } set { this.SetProperty(ref _id, value); } }
        public int ProgramNumber { get { return _programNumber; } set { this.SetProperty(ref _programNumber, value); } }
        public int RunNumber { get { return _runNumber; } set { this.SetProperty(ref _runNumber, value); } }
        public int DrCorrRunReference { get { return _drCorrRunReference; } set { this.SetProperty(ref _drCorrRunReference, value); } }
        /// <summary>
        /// This key sits beside the Pallet navigation property, and neither updates the other, so
        /// setting only Pallet leaves this value unchanged.
        /// </summary>
        public int PalletId { get { return _palletId; } set { this.SetProperty(ref _palletId, value); } }
        public override bool IsDeleted { get { return _isDeleted; } set { this.SetProperty(ref _isDeleted, value); } }
        public override System.DateTime CreatedAt { get { return _createdAt; } set { this.SetProperty(ref _createdAt, value); } }
        public override System.DateTime UpdatedAt { get { return _updatedAt; } set { this.SetProperty(ref _updatedAt, value); } }

        public PaperRollCombination()
        {
            this.IsDeleted = false;
        }

        #region Relaciones
        public virtual Pallet Pallet { get; set; }
        #endregion
    }
}
