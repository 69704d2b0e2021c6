/*
 * Holds a project: code and description, required references to a customer, a commercial, an iter
 * and a status, an optional result, dates, an expected duration, and child ProjectRows and
 * IterFields. The constructor creates both collections so rows and fields can be added at once.
 * Every scalar goes through the inherited SetProperty, and each id is kept apart from its
 * navigation object.
 */
using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    public class Project : BaseEntity
    {
        #region costruttore
        public Project()
        {
            IsDeleted = false;
            ProjectRows = new ObservableCollection<ProjectRow>();
            IterFields = new ObservableCollection<IterField>();
        }
        #endregion costruttore

        #region properties      
        private int _id;
        public override int Id { get { return _id; } set { SetProperty<int>(ref _id, value); } }

        private string _code;
        public string Code { get { return _code; } set { SetProperty<string>(ref _code, value); } }

        private string _description;
        public string Description { get { return _description; } set { SetProperty<string>(ref _description, value); } }

        private int _customerId;
        /// <summary>
        /// CustomerId, CommercialId, IterId and StatusId are non-nullable, so they read 0 until
        /// set, whereas ResultId is nullable and null means no result.
        /// </summary>
        public int CustomerId { get { return _customerId; } set { SetProperty<int>(ref _customerId, value); } }

        private int _commercialId;
        public int CommercialId { get { return _commercialId; } set { SetProperty<int>(ref _commercialId, value); } }

        private DateTime _creationDate;
        public DateTime CreationDate { get { return _creationDate; } set { SetProperty<DateTime>(ref _creationDate, value); } }

        private DateTime _requestedEndDate;
        /// <summary>
        /// Non-nullable, so an unset value is DateTime.MinValue; no check here keeps it after
        /// CreationDate.
        /// </summary>
        public DateTime RequestedEndDate { get { return _requestedEndDate; } set { SetProperty<DateTime>(ref _requestedEndDate, value); } }

        private int _iterId;
        public int IterId { get { return _iterId; } set { SetProperty<int>(ref _iterId, value); } }

        private int _expectedDuration;
        /// <summary>
        /// Plain int; this class gives it no unit.
        /// </summary>
        public int ExpectedDuration { get { return _expectedDuration; } set { SetProperty<int>(ref _expectedDuration, value); } }
     
        private int _statusId;
        public int StatusId { get { return _statusId; } set { SetProperty<int>(ref _statusId, value); } }

        private int? _resultId;
        public int? ResultId { get { return _resultId; } set { SetProperty<int?>(ref _resultId, value); } }

        private bool _isDeleted;
        public override bool IsDeleted { get { return _isDeleted; } set { SetProperty<bool>(ref _isDeleted, value); } }

        private DateTime _createdAt;
        public override DateTime CreatedAt { get { return _createdAt; } set { SetProperty<DateTime>(ref _createdAt, value); } }

        private DateTime _updatedAt;
        public override DateTime UpdatedAt { get { return _updatedAt; } set { SetProperty<DateTime>(ref _updatedAt, value); } }
        #endregion properties
        #region navigation properties  
        
        public virtual Customer Customer { get; set; }
        public virtual Commercial Commercial { get; set; }
        public virtual Iter Iter { get; set; }
        public virtual ProjectStatus ProjectStatus { get; set; }
        /// <summary>
        /// These collections carry no JsonIgnore attribute, unlike the child collections of
        /// ProductTransactionRow.
        /// </summary>
        public virtual ObservableCollection<ProjectRow> ProjectRows { get; set; }
        public virtual ObservableCollection<IterField> IterFields { get; set; }
        public virtual ProjectResult ProjectResult { get; set; }

        #endregion navigation properties
    }
}
