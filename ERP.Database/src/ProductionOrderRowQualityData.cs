/*
 * Holds quality readings recorded against one production order row: an optional machine and
 * production date, a set of nullable decimal readings, and a lot string. Every reading is
 * nullable, so a value that was not measured stays null instead of being stored as 0. It carries
 * the same soft-delete and timestamp columns as the other BaseEntity types.
 */
using System;

namespace ERP.Database
{
    public class ProductionOrderRowQualityData : BaseEntity
    {
        public ProductionOrderRowQualityData()
        {
            IsDeleted = false;
        }
        private int _id;
        public override int Id { get { return _id; } set { SetProperty(ref _id, value); } }

        private int _productionOrderRowId;
        /// <summary>
        /// Required int link to the production order row, paired with the ProductionOrderRow
        /// reference below.
        /// </summary>
        public int ProductionOrderRowId { get { return _productionOrderRowId; } set { SetProperty(ref _productionOrderRowId, value); } }

        private int? _machineId;
        /// <summary>
        /// Nullable, unlike the machine id in the routing combination status, so quality data can
        /// be saved without naming a machine.
        /// </summary>
        public int? MachineId { get { return _machineId; } set { SetProperty(ref _machineId, value); } }

        private DateTime? _productionDate;
        public DateTime? ProductionDate { get { return _productionDate; } set { SetProperty(ref _productionDate, value); } }

        private decimal? _grammage;
        /// <summary>
        /// No unit or range is enforced here for this or the readings that follow.
        /// </summary>
        public decimal? Grammage { get { return _grammage; } set { SetProperty(ref _grammage, value); } }

        private decimal? _boxWeight;
        public decimal? BoxWeight { get { return _boxWeight; } set { SetProperty(ref _boxWeight, value); } }

        private decimal? _ect;
        public decimal? Ect { get { return _ect; } set { SetProperty(ref _ect, value); } }

        private decimal? _bct;
        public decimal? Bct { get { return _bct; } set { SetProperty(ref _bct, value); } }

        private decimal? _cobb_Internal;
        /// <summary>
        /// The internal and external values are stored side by side as separate columns.
        /// </summary>
        public decimal? Cobb_Internal { get { return _cobb_Internal; } set { SetProperty(ref _cobb_Internal, value); } }

        private decimal? _cobb_External;
        public decimal? Cobb_External { get { return _cobb_External; } set { SetProperty(ref _cobb_External, value); } }

        private decimal? _thickness;
        public decimal? Thickness { get { return _thickness; } set { SetProperty(ref _thickness, value); } }

        private decimal? _compressionConverting;
        public decimal? CompressionConverting { get { return _compressionConverting; } set { SetProperty(ref _compressionConverting, value); } }

        private string _lot;
        /// <summary>
        /// Free-text lot; both null and empty are accepted.
        /// </summary>
        public string Lot { get { return _lot; } set { SetProperty(ref _lot, value); } }

        private bool _isDeleted;
        public override bool IsDeleted { get { return _isDeleted; } set { SetProperty(ref _isDeleted, value); } }

        private DateTime _createdAt;
        public override DateTime CreatedAt { get { return _createdAt; } set { SetProperty(ref _createdAt, value); } }

        private DateTime _updatedAt;
        public override DateTime UpdatedAt { get { return _updatedAt; } set { SetProperty(ref _updatedAt, value); } }

        public virtual ProductionOrderRow ProductionOrderRow { get; set; }
        public virtual Machine Machine { get; set; }
    }
}
