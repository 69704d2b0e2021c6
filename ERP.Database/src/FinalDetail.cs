/*
 * Holds one priced line of a Final, linking a price to an EstimateStructureDetail and optionally
 * to a dynamic table record. Every scalar setter writes its backing field through the inherited
 * SetProperty helper. The two navigation properties are plain auto-properties, so within this
 * class assigning a related object does not change the stored id, and changing the id does not
 * change the related object.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace ERP.Database
{
    public class FinalDetail : BaseEntity
    {
        private int _id;
        private int _finalId;
        private decimal _price;
        private bool _isDeleted;
        private DateTime _createdAt;
        private DateTime _updatedAt;
        private int _estimateStructureDetailId;
        private int? _dynamicTableRecordId;

        /// <summary>
        /// Sets IsDeleted through the property, so the starting not-deleted state goes through
        /// SetProperty like any later change.
        /// </summary>
        public FinalDetail() => IsDeleted = false;

        public override int Id
        {
            get => _id;
            set => SetProperty(ref _id, value);
        }

        public int FinalId
        {
            get => _finalId;
            set => SetProperty(ref _finalId, value);
        }

        public decimal Price
        {
            get => _price;
            set => SetProperty(ref _price, value);
        }

        public override bool IsDeleted
        {
            get => _isDeleted;
            set => SetProperty(ref _isDeleted, value);
        }

        public override DateTime CreatedAt
        {
            get => _createdAt;
            set => SetProperty(ref _createdAt, value);
        }

        public override DateTime UpdatedAt
        {
            get => _updatedAt;
            set => SetProperty(ref _updatedAt, value);
        }

        public int EstimateStructureDetailId
        {
            get => _estimateStructureDetailId;
            set => SetProperty(ref _estimateStructureDetailId, value);
        }

        /// <summary>
        /// Nullable, unlike the other id properties: null means the line has no dynamic table
        /// record.
        /// </summary>
        public int? DynamicTableRecordId
        {
            get => _dynamicTableRecordId;
            set => SetProperty(ref _dynamicTableRecordId, value);
        }

        public virtual Final Final { get; set; }
        public virtual EstimateStructureDetail EstimateStructureDetail { get; set; }
    }
}
