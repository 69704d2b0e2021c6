/*
 * Holds one version of a BOM project as an entity: its project key, version and revision numbers,
 * optional links to a Bom or MultiBom, validation status, reason and note, a soft-delete flag and
 * timestamps. Versions form a tree: each points to an optional father through
 * FatherBomProjectVersionId and FatherBomProjectVersion, and lists its own children in
 * ChildrenBomProjectVersions. Scalar values are stored through the inherited SetProperty, and
 * CreatedAtPartial gives a creation time even before one has been set.
 */
using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    public class BomProjectVersion : BaseEntity
    {
        private int _id;
        private int _bomProjectId;
        private int? _fatherBomProjectVersionId;
        private int? _bomId;
        private int? _multiBomId;
        private bool _isDeleted;
        private DateTime _createdAt;
        private DateTime _updatedAt;
        private int? _validationStatus;
        private int? _validationReasonId;
        private string _validationNote;
        private int _version;
        private int _revision;

        /// <summary>
        /// IsDeleted is set through the property, not the field, so the value passes through
        /// SetProperty. Children start as an empty collection so a new version can take child
        /// versions at once.
        /// </summary>
        public BomProjectVersion()
        {
            IsDeleted = false;
            ChildrenBomProjectVersions = new ObservableCollection<BomProjectVersion>();
        }

        public override int Id
        {
            get { return _id; }
            set { SetProperty(ref _id, value); }
        }

        public int BomProjectId
        {
            get { return _bomProjectId; }
            set { SetProperty(ref _bomProjectId, value); }
        }

        public int? FatherBomProjectVersionId
        {
            get { return _fatherBomProjectVersionId; }
            set { SetProperty(ref _fatherBomProjectVersionId, value); }
        }

        public int? BomId
        {
            get { return _bomId; }
            set { SetProperty(ref _bomId, value); }
        }

        public int? MultiBomId
        {
            get { return _multiBomId; }
            set { SetProperty(ref _multiBomId, value); }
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

        public int? ValidationStatus
        {
            get { return _validationStatus; }
            set { SetProperty(ref _validationStatus, value); }
        }

        public int? ValidationReasonId
        {
            get { return _validationReasonId; }
            set { SetProperty(ref _validationReasonId, value); }
        }

        public string ValidationNote
        {
            get { return _validationNote; }
            set { SetProperty(ref _validationNote, value); }
        }

        public int Version
        {
            get { return _version; }
            set { SetProperty(ref _version, value); }
        }

        public int Revision
        {
            get { return _revision; }
            set { SetProperty(ref _revision, value); }
        }

        public virtual BomProject BomProject { get; set; }
        public virtual Bom Bom { get; set; }
        public virtual MultiBom MultiBom { get; set; }
        public virtual ComboBoxItem BomProjectVersionsValidationReasonIdComboBoxItem { get; set; }
        public virtual ObservableCollection<BomProjectVersion> ChildrenBomProjectVersions { get; set; }
        public virtual BomProjectVersion FatherBomProjectVersion { get; set; }

        /// <summary>
        /// A CreatedAt of DateTime.MinValue, the default for an unset DateTime, counts as not yet
        /// created and yields the current UTC time, read anew on each get. Any other value comes
        /// back unchanged, so despite the nullable type the result is never null. Example: a fresh
        /// instance returns the time of the call.
        /// </summary>
        public DateTime? CreatedAtPartial
        {
            get { return CreatedAt == DateTime.MinValue ? DateTime.UtcNow : (DateTime?)CreatedAt; }
        }
    }
}
