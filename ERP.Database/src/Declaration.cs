/*
 * A coded record with a description and an integer TypeId. The TypeIdComboBoxItem navigation sits
 * beside TypeId, and the Customers collection links the record to customers. Every property writes
 * its backing field through the inherited SetProperty. The constructor clears IsDeleted and
 * creates an empty Customers collection.
 */
using System;
using System.Collections.ObjectModel;

namespace ERP.Database {
	public class Declaration : BaseEntity {
		private int _id;
		private int _typeId;
		private string _code;
		private string _description;
		private bool _isDeleted;
		private DateTime _createdAt;
		private DateTime _updatedAt;

		/// <summary>
		/// Customers starts empty rather than null, so new instances can have customers added to
		/// them at once.
		/// </summary>
		public Declaration() {
			IsDeleted = false;
			Customers = new ObservableCollection<Customer>();
		}

		public override int Id {
			get { return _id; }
			set {
				SetProperty (ref _id, value);
			}
		}

		public int TypeId {
			get { return _typeId; }
			set {
				SetProperty (ref _typeId, value);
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

		/// <summary>
		/// Navigation paired with TypeId, which is the only key on this class it can match.
		/// </summary>
		public virtual ComboBoxItem TypeIdComboBoxItem { get; set; }
		public virtual ObservableCollection<Customer> Customers { get; set; }
	}
}
