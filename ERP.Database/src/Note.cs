/*
 * Holds one note as a BaseEntity: a text tied to a record id and a usage, an optional user, an
 * optional note it was cloned from, and a stored length. NoteRows derives the lines of the text on
 * demand. EntityObject holds any BaseEntity alongside the note without passing through
 * SetProperty.
 */
using MongoDB.Bson;
using MongoDB.Bson.Serialization.Attributes;
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace ERP.Database {
    public class Note : BaseEntity {

        #region Fields

        private int _id;
        private int _tableRecordId;
        private string _text;
        private int _usageId;
        private bool _isDeleted;
        private DateTime _createdAt;
        private DateTime _updatedAt;
        private int? _clonedFromNoteId;
        private int? _userId;
        private int _length;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Splits Text on Environment.NewLine and drops empty entries, so on Windows "a\r\n\r\nb"
        /// gives ["a","b"], while a text using only "\n" stays one row there. A null Text gives
        /// null rather than an empty array.
        /// </summary>
        public string[] NoteRows {
            get {
                return Text?.Split(new string[] { System.Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
            }
        }

        public Note() {
            IsDeleted = false;
        }

        #endregion Constructors

        #region Navigation Properties

        /// <summary>
        /// Retrieves informations about the note's tableId usage
        /// </summary>
        public int Length
        {
            // Uses nameof(Length) where the other properties pass string literals. The value is
            // set independently of Text, so nothing here keeps it equal to the length of Text.
            get { return _length; }
            set { SetProperty(ref _length, value, nameof(Length)); }
        }

        public virtual NoteUsage NoteUsage { get; set; }

        /// <summary>
        /// Self-reference through the nullable ClonedFromNoteId, so a note that was not cloned has
        /// no ClonedFromNote.
        /// </summary>
        [ForeignKey("ClonedFromNoteId")]
        public virtual Note ClonedFromNote { get; set; }

        /// <summary>
        /// Plain field behind EntityObject; its setter neither calls SetProperty nor notifies.
        /// </summary>
        BaseEntity _BaseEntity;

        public BaseEntity EntityObject {
            get {
                return _BaseEntity;
            }
            set {
                _BaseEntity = value;
            }
        }
        #endregion

        #region Properties

        public override int Id {
            get { return _id; }
            set { SetProperty(ref _id, value, "Id"); }
        }

        public int TableRecordId {
            get { return _tableRecordId; }
            set { SetProperty(ref _tableRecordId, value, "TableRecordId"); }
        }

        public string Text {
            get { return _text; }
            set { SetProperty(ref _text, value, "Text"); }
        }

        public int UsageId {
            get { return _usageId; }
            set { SetProperty(ref _usageId, value, "UsageId"); }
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

        public int? ClonedFromNoteId {
            get { return _clonedFromNoteId; }
            set { SetProperty(ref _clonedFromNoteId, value, "ClonedFromNoteId"); }
        }

        public int? UserId {
            get { return _userId; }
            set { SetProperty(ref _userId, value, "UserId"); }
        }
        #endregion Properties
    }
}
