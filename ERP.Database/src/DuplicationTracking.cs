/*
 * Records one duplication event as a BaseEntity: the table involved, three record ids and the date
 * of the duplication, plus the deleted flag and timestamps. Each property writes its private field
 * through SetProperty with its own name.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace ERP.Database {
    public class DuplicationTracking : BaseEntity {

        #region Fields

        private int _id;
        private int _tableId;
        private int _originalTableRecordId;
        private int _fromTableRecordId;
        private int _newTableRecordId;
        private DateTime _duplicationDate;
        private bool _isDeleted;
        private DateTime _createdAt;
        private DateTime _updatedAt;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Only IsDeleted is set here. The three record ids start at 0 and DuplicationDate starts
        /// at DateTime.MinValue until they are assigned.
        /// </summary>
        public DuplicationTracking() {
            IsDeleted = false;
        }

        #endregion Constructors

        #region Navigation Properties

        /// <summary>
        /// Only TableId has a navigation. OriginalTableRecordId, FromTableRecordId and
        /// NewTableRecordId are plain ints, so nothing in this class checks that they name rows of
        /// that table.
        /// </summary>
        [ForeignKey("TableId")]
        public virtual Table Table { get; set; }

        #endregion

        #region Properties

        public override int Id {
            get { return _id; }
            set { SetProperty(ref _id, value, "Id"); }
        }

        public int TableId {
            get { return _tableId; }
            set { SetProperty(ref _tableId, value, "TableId"); }
        }

        public int OriginalTableRecordId {
            get { return _originalTableRecordId; }
            set { SetProperty(ref _originalTableRecordId, value, "OriginalTableRecordId"); }
        }

        public int FromTableRecordId {
            get { return _fromTableRecordId; }
            set { SetProperty(ref _fromTableRecordId, value, "FromTableRecordId"); }
        }

        public int NewTableRecordId {
            get { return _newTableRecordId; }
            set { SetProperty(ref _newTableRecordId, value, "NewTableRecordId"); }
        }

        /// <summary>
        /// Non-nullable, so every tracking row carries a date. It is kept separate from CreatedAt,
        /// and nothing here keeps the two equal.
        /// </summary>
        public DateTime DuplicationDate {
            get { return _duplicationDate; }
            set { SetProperty(ref _duplicationDate, value, "DuplicationDate"); }
        }

        public override bool IsDeleted {
            get { return _isDeleted; }
            set { SetProperty(ref _isDeleted, value, "IsDeleted"); }
        }

        public override DateTime CreatedAt {
            get { return _createdAt; }
            set { SetProperty(ref _createdAt, value, "CreatedAt"); }
        }

        public override DateTime UpdatedAt {
            get { return _updatedAt; }
            set { SetProperty(ref _updatedAt, value, "UpdatedAt"); }
        }
        #endregion Properties
    }
}
