/*
 * Holds one record with a code, an external code, a description, customer and supplier default
 * flags, and an optional FirstPaymentIn value. Every property writes its backing field through the
 * inherited SetProperty. The record owns a DeadlineRows collection, and each DeadlineRow points
 * back to it through DeadlineId and its Deadline navigation.
 */
using System;
using System.Collections.ObjectModel;

namespace ERP.Database {
	public class Deadline : BaseEntity {
		private int _id;
		private string _description;
		private bool _isDeleted;
		private DateTime _createdAt;
		private DateTime _updatedAt;
		private string _code;
		private string _externalCode;
		private bool _isCustomerDefault;
		private bool _isSupplierDefault;
		/// <summary>
		/// Nullable, so "not set" stays apart from zero.
		/// </summary>
		private int? _firstPaymentIn;

		/// <summary>
		/// New instances start with both default flags false and an empty DeadlineRows collection.
		/// Rows can therefore be added right away, without a null check.
		/// </summary>
		public Deadline() {
			IsDeleted = false;
			IsCustomerDefault = false;
			IsSupplierDefault = false;
			DeadlineRows = new ObservableCollection<DeadlineRow>();
		}

		public override int Id {
			get { return _id; }
			set {
				SetProperty (ref _id, value);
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

		public string Code {
			get { return _code; }
			set {
				SetProperty (ref _code, value);
			}
		}

		public string ExternalCode {
			get { return _externalCode; }
			set {
				SetProperty (ref _externalCode, value);
			}
		}

		public bool IsCustomerDefault {
			get { return _isCustomerDefault; }
			set {
				SetProperty (ref _isCustomerDefault, value);
			}
		}

		public bool IsSupplierDefault {
			get { return _isSupplierDefault; }
			set {
				SetProperty (ref _isSupplierDefault, value);
			}
		}

		public int? FirstPaymentIn {
			get { return _firstPaymentIn; }
			set {
				SetProperty (ref _firstPaymentIn, value);
			}
		}

		/// <summary>
		/// Virtual, so a runtime-generated subclass can override it. The setter is public and may
		/// replace the collection made in the constructor.
		/// </summary>
		public virtual ObservableCollection<DeadlineRow> DeadlineRows { get; set; }
	}
}
