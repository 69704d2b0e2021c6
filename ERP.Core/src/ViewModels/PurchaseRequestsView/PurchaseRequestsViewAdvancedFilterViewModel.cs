/*
 * Supplies the lookup data for the advanced purchase-request filter panel. It holds six
 * search-list view models and three id-to-text dictionaries for combo boxes. Each one is built on
 * its first read and then cached for the life of this view model. The dictionaries come from one
 * database query each, run inside a using block so the model object is disposed right after. Data
 * loaded later is not picked up until a new instance is created.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using MaterialDesignThemes.Wpf;
using MahApps.Metro.Controls.Dialogs;
using System.Windows;
using ERP.Core.Models;
using ERP.Database.Authentication;
using ERP.Database.Views;
using ERP.Domain.Components;
using System.Windows.Forms;
using ERP.Core.UserControls.PurchaseRequestsView;
using Microsoft.Win32;
using MongoDB.Bson.Serialization.Attributes;
using TextBox = System.Windows.Controls.TextBox;

namespace ERP.Core.ViewModels.PurchaseRequestsView
{
    public class PurchaseRequestsViewAdvancedFilterViewModel : BaseViewAdvancedFilterViewModel<PurchaseRequestItem>
    {
        #region Properties

        /// <summary>
        /// Both user search lists (granting and applicant) and the supplier, customer, product
        /// group and product lists below follow the same pattern. Each is created on first read
        /// with the inherited Window and the same instance is returned afterwards, so the bound
        /// control keeps its state for as long as this view model lives.
        /// </summary>
        private UsersSearchListViewModel _grantingUsersSearchListViewModel;
        public UsersSearchListViewModel GrantingUsersSearchListViewModel
        {
            get
            {
                if (_grantingUsersSearchListViewModel == null) _grantingUsersSearchListViewModel = new UsersSearchListViewModel(Window);
                return _grantingUsersSearchListViewModel;
            }
        }

        private UsersSearchListViewModel _applicantUsersSearchListViewModel;
        public UsersSearchListViewModel ApplicantUsersSearchListViewModel
        {
            get
            {
                if (_applicantUsersSearchListViewModel == null) _applicantUsersSearchListViewModel = new UsersSearchListViewModel(Window);
                return _applicantUsersSearchListViewModel;
            }
        }

        private SuppliersSearchListViewModel _suppliersSearchListViewModel;
        public SuppliersSearchListViewModel SuppliersSearchListViewModel
        {
            get
            {
                if (_suppliersSearchListViewModel == null)
                    _suppliersSearchListViewModel = new SuppliersSearchListViewModel(Window);
                return _suppliersSearchListViewModel;
            }
        }

        private CustomersSearchListViewModel _customersSearchListViewModel;
        public CustomersSearchListViewModel CustomersSearchListViewModel
        {
            get
            {
                if (_customersSearchListViewModel == null)
                    _customersSearchListViewModel = new CustomersSearchListViewModel(Window);
                return _customersSearchListViewModel;
            }
        }

        private ProductGroupsSearchListViewModel _productGroupsSearchListViewModel;
        public ProductGroupsSearchListViewModel ProductGroupsSearchListViewModel
        {
            get
            {
                if (_productGroupsSearchListViewModel == null)
                    _productGroupsSearchListViewModel = new ProductGroupsSearchListViewModel(Window);
                return _productGroupsSearchListViewModel;
            }
        }

        private ProductsSearchListViewModel _productsSearchListViewModel;
        public ProductsSearchListViewModel ProductsSearchListViewModel
        {
            get
            {
                if (_productsSearchListViewModel == null)
                    _productsSearchListViewModel = new ProductsSearchListViewModel(Window);
                return _productsSearchListViewModel;
            }
        }

        private Dictionary<int, string> _requirementsStatusComboItems;
        public Dictionary<int, string> RequirementsStatusComboItems
        {
            get
            {
                // The query runs only while the cache is null. Its result is stored even when
                // empty, so an empty dictionary is not queried again.
                if (_requirementsStatusComboItems == null)
                    using (var comboBoxItemModel = new ComboBoxItemModel())
                    {
                        // The query keeps only non-deleted combo items whose parent combo box has
                        // the description "RequirementsStatus". Each item's id maps to the text
                        // that App.Resources returns for its NameResourceKey, so the labels follow
                        // the app's resource strings. ToDictionary throws if two items share an
                        // id.
                        _requirementsStatusComboItems = comboBoxItemModel
                            .GetEntities(x => x.IsDeleted == false && x.ComboBox.Description == "RequirementsStatus", new List<string> { "ComboBox" })
                            .Select(x => new { Key = x.Id, Value = App.Resources.GetByKey(x.NameResourceKey) })
                            .ToDictionary(x => x.Key, x => x.Value);
                    }

                return _requirementsStatusComboItems;
            }
        }

        private Dictionary<int, string> _userComboItems;
        public Dictionary<int, string> UserComboItems
        {
            get
            {
                if (_userComboItems == null)
                    using (var userModel = new UserModel())
                    {
                        // The dictionary maps each non-deleted user's id to their username. A null
                        // username becomes an empty string, so the combo shows a blank entry
                        // instead of failing on null.
                        _userComboItems = userModel.GetEntities(x => x.isDeleted == false, new List<string> { "Role" })
                            .Select(x => new { Key = x.Id, Value = x.Username ?? "" })
                            .ToDictionary(x => x.Key, x => x.Value);
                    }

                return _userComboItems;
            }
        }

        private Dictionary<int, string> _rolesComboItems;
        public Dictionary<int, string> RolesComboItems
        {
            get
            {
                if (_rolesComboItems == null)
                    using (var userModel = new RoleModel())
                    {
                        // The dictionary maps each non-deleted role's id to its name. A null name
                        // becomes an empty string.
                        _rolesComboItems = userModel.GetEntities(x => x.isDeleted == false)
                            .Select(x => new { Key = x.Id, Value = x.Name ?? "" })
                            .ToDictionary(x => x.Key, x => x.Value);
                    }

                return _rolesComboItems;
            }
        }

        #endregion

        /// <summary>
        /// No setup of its own happens here. The shared filter view model goes to the base class,
        /// which is where the inherited Window used by the lazy search lists comes from.
        /// </summary>
        public PurchaseRequestsViewAdvancedFilterViewModel(BaseViewFilterViewModel<PurchaseRequestItem> filterViewModel) : base(filterViewModel) { }
    }
}
