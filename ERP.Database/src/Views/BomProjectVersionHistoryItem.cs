/*
 * Row for one entry in a BOM project's version history, linking a version to its project, an
 * optional father version and an optional BOM, along with validation state and creation data.
 * Setters assign fields directly.
 */
using System;

namespace ERP.Database.Views
{
    public class BomProjectVersionHistoryItem : BaseViewItem
    {
        #region Genera - 0.1
        private int _id;
        public override int Id
        {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// Null when the version has no father; otherwise it holds the father version's id, so
        /// following these ids walks back to a version with none.
        /// </summary>
        private int? _fatherBomProjectVersionId;
        public int? FatherBomProjectVersionId
        {
            get { return _fatherBomProjectVersionId; }
            set { _fatherBomProjectVersionId = value; }
        }

        /// <summary>
        /// Because this is a nullable int, null stays distinct from every status number, including
        /// 0.
        /// </summary>
        private int? _validationStatus;
        public int? ValidationStatus
        {
            get { return _validationStatus; }
            set { _validationStatus = value; }
        }

        private string _validationNote;
        public string ValidationNote
        {
            get { return _validationNote; }
            set { _validationNote = value; }
        }

        private DateTime? _creationDate;
        public DateTime? CreationDate
        {
            get { return _creationDate; }
            set { _creationDate = value; }
        }

        private int _creationUserId;
        public int CreationUserId
        {
            get { return _creationUserId; }
            set { _creationUserId = value; }
        }

        private int _bomProjectId;
        public int BomProjectId
        {
            get { return _bomProjectId; }
            set { _bomProjectId = value; }
        }

        private int? _bomId;
        public int? BomId
        {
            get { return _bomId; }
            set { _bomId = value; }
        }
        #endregion
    }
}
