/*
 * Holds the advanced-filter options for requirements: child view models for picking granting
 * users, applicant users, suppliers, products, a product group and a requirement status. Each is
 * created on first read of its property and cached in a backing field; all but
 * ProductsSearchListViewModel can also be replaced through a setter. A culture change raises
 * PropertyChanged for every property so bound labels refresh.
 */
using ERP.Core.Interfaces.ViewModels;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels {

	public class RequirementsAdvancedFilterViewModel : BaseAdvancedFilterViewModel<RequirementModel, Requirement> {

		public RequirementsAdvancedFilterViewModel(BaseFilterViewModel<RequirementModel, Requirement> searchViewModel) : base(searchViewModel) { }

		UsersSearchListViewModel _grantingUsersSearchListViewModel;
		public UsersSearchListViewModel GrantingUsersSearchListViewModel {
			get {
				// Built with the current Window on first read, so a Window assigned later isn't
				// passed to an already created child.
				if (_grantingUsersSearchListViewModel is null) {
					_grantingUsersSearchListViewModel = new(Window);
				}
				return _grantingUsersSearchListViewModel;
			}
			set {
				_grantingUsersSearchListViewModel = value;
			}
		}

		SuppliersSearchListViewModel _suppliersSearchListViewModel;
		public SuppliersSearchListViewModel SuppliersSearchListViewModel {
			get {
				if (_suppliersSearchListViewModel is null) {
					_suppliersSearchListViewModel = new(Window);
				}
				return _suppliersSearchListViewModel;
			}
			set {
				_suppliersSearchListViewModel = value;
			}
		}

		UsersSearchListViewModel _applicantUsersSearchListViewModel;
		public UsersSearchListViewModel ApplicantUsersSearchListViewModel {
			get {
				if (_applicantUsersSearchListViewModel is null) {
					_applicantUsersSearchListViewModel = new(Window);
				}
				return _applicantUsersSearchListViewModel;
			}
			set {
				_applicantUsersSearchListViewModel = value;
			}
		}

		ProductsSearchListViewModel _productsSearchListViewModel;
		public ProductsSearchListViewModel ProductsSearchListViewModel {
			get {
				if (_productsSearchListViewModel is null) {
					// Having no setter, this one can only be the instance created here on first
					// read.
					_productsSearchListViewModel = new(Window);
				}
				return _productsSearchListViewModel;
			}
		}

		IComboBoxViewModel<ComboBoxItemModel, ComboBoxItem> _requirementStatusComboBoxViewModel;
		public IComboBoxViewModel<ComboBoxItemModel, ComboBoxItem> RequirementStatusComboBoxViewModel {
			get {
				if (_requirementStatusComboBoxViewModel is null) {
					// Loads combo box items under the "RequirementsStatus" key and shows each item
					// by its Name property.
					_requirementStatusComboBoxViewModel = new ComboBoxItemsListViewModel("RequirementsStatus", nameof(ComboBoxItem.Name));
				}
				return _requirementStatusComboBoxViewModel;
			}
			set {
				_requirementStatusComboBoxViewModel = value;
			}
		}

		ProductGroupsEditableListViewModel _productGroupsEditableListViewModel;
		public ProductGroupsEditableListViewModel ProductGroupsEditableListViewModel {
			get {
				if (_productGroupsEditableListViewModel is null) {
					// Passing false turns off pagination, so every product group is listed.
					_productGroupsEditableListViewModel = new(false);
				}
				return _productGroupsEditableListViewModel;
			}
			set {
				_productGroupsEditableListViewModel = value;
			}
		}

		/// <summary>
		/// An empty property name tells WPF bindings that all properties changed, so every
		/// localized binding is read again.
		/// </summary>
		protected override void OnCurrentCulturePropertyChangedEventHandler(object target, System.ComponentModel.PropertyChangedEventArgs args) {
			// Notify bound UI of a language change.
			NotifyPropertyChanged("");
		}

	}

}
