/*
 * One child row of a Deadline, linked by the DeadlineId key and the Deadline navigation, that
 * carries an integer Day. Its properties use the same SetProperty pattern as the parent.
 */
using System;

namespace ERP.Database {
	public class DeadlineRow : BaseEntity {
		private int _id;
		/// <summary>
		/// Not nullable, so every row must belong to a Deadline.
		/// </summary>
		private int _deadlineId;
		private int _day;
		private bool _isDeleted;
		private DateTime _createdAt;
		private DateTime _updatedAt;

		public DeadlineRow() {
			IsDeleted = false;
		}

		public override int Id {
			get { return _id; }
			set {
				SetProperty (ref _id, value);
			}
		}

		public int DeadlineId {
			get { return _deadlineId; }
			set {
				SetProperty (ref _deadlineId, value);
			}
		}

		/// <summary>
		/// A plain integer with no range check here. Zero or negative values are accepted as given.
		/// </summary>
		public int Day {
			get { return _day; }
			set {
				SetProperty (ref _day, value);
			}
		}

		public override bool IsDeleted {
			get { return _isDeleted; }
			set {
				SetProperty (ref _isDeleted, value);
			}
		}

		public override DateTime CreatedAt {
			get { return _createdAt; }
			set {
				SetProperty (ref _createdAt, value);
			}
		}

		public override DateTime UpdatedAt {
			get { return _updatedAt; }
			set {
				SetProperty (ref _updatedAt, value);
			}
		}

		public virtual Deadline Deadline { get; set; }
	}
}
