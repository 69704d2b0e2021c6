/*
 * A lookup record for how deliveries are made, referenced by Delivery through DeliveryModeId. It
 * carries a code, a description, a priority key paired with a PriorityIdComboBoxItem navigation, a
 * display colour string and three flags: default, blocking and executive. Every property writes
 * its backing field through the inherited SetProperty.
 */
using System;

namespace ERP.Database {
	public class DeliveryMode : BaseEntity {
		private int _id;
		private string _code;
		private string _description;
		private int _priorityId;
		private string _displayColor;
		private bool _isDefault;
		private bool _isDeleted;
		private DateTime _createdAt;
		private DateTime _updatedAt;
		private bool _isBlocking;
		private bool _isExecutive;

		/// <summary>
		/// IsDefault is not set here, so it keeps the bool default of false, like the three flags
		/// that are set explicitly.
		/// </summary>
		public DeliveryMode() {
			IsDeleted = false;
			IsBlocking = false;
			IsExecutive = false;
		}

		public override int Id {
			get { return _id; }
			set {
				SetProperty (ref _id, value);
			}
		}

		public string Code {
			get { return _code; }
			set {
				SetProperty (ref _code, value);
			}
		}

		public string Description {
			get { return _description; }
			set {
				SetProperty (ref _description, value);
			}
		}

		public int PriorityId {
			get { return _priorityId; }
			set {
				SetProperty (ref _priorityId, value);
			}
		}

		/// <summary>
		/// Stored as a free string; no format is checked here.
		/// </summary>
		public string DisplayColor {
			get { return _displayColor; }
			set {
				SetProperty (ref _displayColor, value);
			}
		}

		public bool IsDefault {
			get { return _isDefault; }
			set {
				SetProperty (ref _isDefault, value);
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

		public bool IsBlocking {
			get { return _isBlocking; }
			set {
				SetProperty (ref _isBlocking, value);
			}
		}

		public bool IsExecutive {
			get { return _isExecutive; }
			set {
				SetProperty (ref _isExecutive, value);
			}
		}

		/// <summary>
		/// Navigation paired with PriorityId.
		/// </summary>
		public virtual ComboBoxItem PriorityIdComboBoxItem { get; set; }
	}
}
