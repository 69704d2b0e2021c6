/*
 * Stores one request entry as a BaseEntity: the applicant user, a DynaConnectClass string, a
 * record id, read and processed flags, an error message and an import code. The constructor starts
 * every entry unread, unprocessed and not deleted. Two read-only properties split DynaConnectClass
 * on '#' so its parts are available without storing them separately.
 */
using MongoDB.Bson;
using MongoDB.Bson.Serialization.Attributes;
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace ERP.Database {
    public class DynaConnection : BaseEntity {

        #region Fields

        private int _id;
        private int _applicantUserId;
        private string _dynaConnectClass;
        private int _tableRecordId;
        private bool _read;
        private bool _processed;
        private string _errorMessage;
        private bool _isDeleted;
        private DateTime _createdAt;
        private DateTime _updatedAt;
        private string _importCode;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Sets the three flags through their properties, so the initial values also pass through
        /// SetProperty.
        /// </summary>
        public DynaConnection() {
            Read = false;
            Processed = false;
            IsDeleted = false;
        }

        #endregion Constructors

        #region Navigation Properties
        #endregion

        #region Properties

        public override int Id {
            get { return _id; }
            set { SetProperty(ref _id, value, "Id"); }
        }

        public int ApplicantUserId {
            get { return _applicantUserId; }
            set { SetProperty(ref _applicantUserId, value, "ApplicantUserId"); }
        }

        public string DynaConnectClass {
            get { return _dynaConnectClass; }
            set { SetProperty(ref _dynaConnectClass, value, "DynaConnectClass"); }
        }

        public int TableRecordId {
            get { return _tableRecordId; }
            set { SetProperty(ref _tableRecordId, value, "TableRecordId"); }
        }

        public bool Read {
            get { return _read; }
            set { SetProperty(ref _read, value, "Read"); }
        }

        public bool Processed {
            get { return _processed; }
            set { SetProperty(ref _processed, value, "Processed"); }
        }

        public string ErrorMessage {
            get { return _errorMessage; }
            set { SetProperty(ref _errorMessage, value, "ErrorMessage"); }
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

        public string ImportCode {
            get { return _importCode; }
            set { SetProperty(ref _importCode, value, "ImportCode"); }
        }

        /// <summary>
        /// Returns the part after the first '#'. For "Orders#Export" it gives "Export", and for
        /// "A#B#C" it gives only "B". It returns null when DynaConnectClass is null. The value must
        /// contain at least one '#'; otherwise index 1 is out of range and the getter throws.
        /// </summary>
        public string RequestName {
            get {
                if (DynaConnectClass != null) {
                    return DynaConnectClass.Split('#')[1];
                }
                return null;
            }
        }

        /// <summary>
        /// Returns the part before the first '#', so "Orders#Export" gives "Orders", and a value
        /// with no '#' comes back whole. Neither derived property has a setter, so both change only
        /// when DynaConnectClass does.
        /// </summary>
        public string ClassName {
            get {
                if (DynaConnectClass != null) {
                    return DynaConnectClass.Split('#')[0];
                }
                return null;
            }
        }
        #endregion Properties
    }
}
