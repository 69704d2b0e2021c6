/*
 * Describes a pallet schema identified by a code, with text values for disposition, oversize and
 * orientation, one or two layer counts, an overlap flag, and the usual soft-delete and timestamp
 * columns. Each setter hands the new value to the inherited SetProperty rather than storing it
 * directly.
 */
namespace ERP.Database
{
    using System;

    public class PalletSchema : BaseEntity
    {
        private int _id;
        private string _code;
        private string _dispositionType;
        private string _oversizeType;
        private string _orientation;
        private int _layers1;
        private int? _layers2;
        private bool _isDeleted;
        private DateTime _createdAt;
        private DateTime _updatedAt;
        private bool _overlap;

        public PalletSchema()
        {
            // New schemas start as not deleted and without overlap, both set through the
            // properties so SetProperty handles them.
            IsDeleted = false;
            Overlap = false;
        }

        public override int Id
        {
            get { return _id; }
            set { SetProperty(ref _id, value); }
        }

        public string Code
        {
            get { return _code; }
            set { SetProperty(ref _code, value); }
        }

        public string DispositionType
        {
            get { return _dispositionType; }
            set { SetProperty(ref _dispositionType, value); }
        }

        public string OversizeType
        {
            get { return _oversizeType; }
            set { SetProperty(ref _oversizeType, value); }
        }

        public string Orientation
        {
            get { return _orientation; }
            set { SetProperty(ref _orientation, value); }
        }

        /// <summary>
        /// Layers1 is a plain int, so a schema always carries a first layer count, which reads 0
        /// until set.
        /// </summary>
        public int Layers1
        {
            get { return _layers1; }
            set { SetProperty(ref _layers1, value); }
        }

        /// <summary>
        /// Layers2 is nullable: null means no second layer count was given, which is different from
        /// 0.
        /// </summary>
        public int? Layers2
        {
            get { return _layers2; }
            set { SetProperty(ref _layers2, value); }
        }

        public override bool IsDeleted
        {
            get { return _isDeleted; }
            set { SetProperty(ref _isDeleted, value); }
        }

        public override DateTime CreatedAt
        {
            get { return _createdAt; }
            set { SetProperty(ref _createdAt, value); }
        }

        public override DateTime UpdatedAt
        {
            get { return _updatedAt; }
            set { SetProperty(ref _updatedAt, value); }
        }

        public bool Overlap
        {
            get { return _overlap; }
            set { SetProperty(ref _overlap, value); }
        }
    }
}
