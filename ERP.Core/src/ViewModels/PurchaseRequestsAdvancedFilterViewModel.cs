/*
 * Backs the advanced filter for purchase requests with search-list view models for granting users,
 * applicant users, suppliers and products, plus id-to-text dictionaries for machines, product
 * groups and request statuses. Each is created on first read of its property and then reused for
 * the life of the instance. A culture change raises a change notification so bound views read the
 * properties again.
 */
using ERP.Core.Models;
using ERP.Database;
using System.Collections.Generic;
using System.Linq;

namespace ERP.Core.ViewModels
{
    public class PurchaseRequestsAdvancedFilterViewModel : BaseAdvancedFilterViewModel<PurchaseRequestModel, PurchaseRequest>
    {
        #region Users

        /// <summary>
        /// Two distinct instances, one per user filter, so the granting and applicant searches do
        /// not share a view model.
        /// </summary>
        private UsersSearchListViewModel _grantingUsersSearchListViewModel;
        private UsersSearchListViewModel _applicantUsersSearchListViewModel;

        #endregion
        
        private SuppliersSearchListViewModel _suppliersSearchListViewModel;
        
        private ProductsSearchListViewModel _productsSearchListViewModel;

        #region Users

        /// <summary>
        /// The null-coalescing assignment creates the view model on first access against the same
        /// Window and returns the stored one afterwards.
        /// </summary>
        public UsersSearchListViewModel GrantingUsersSearchListViewModel =>
            _grantingUsersSearchListViewModel ?? (_grantingUsersSearchListViewModel = new UsersSearchListViewModel(Window));
        
        public UsersSearchListViewModel ApplicantUsersSearchListViewModel =>
            _applicantUsersSearchListViewModel ?? (_applicantUsersSearchListViewModel = new UsersSearchListViewModel(Window));
        
        #endregion
        
        public SuppliersSearchListViewModel SuppliersSearchListViewModel =>
            _suppliersSearchListViewModel ?? (_suppliersSearchListViewModel = new SuppliersSearchListViewModel(Window));
        
        public ProductsSearchListViewModel ProductsSearchListViewModel =>
            _productsSearchListViewModel ?? (_productsSearchListViewModel = new ProductsSearchListViewModel(Window));
        
        private Dictionary<int, string> _machineComboItems;
        public Dictionary<int, string> MachineComboItems
        {
            get 
            {
                if (_machineComboItems == null)
                {
                    // ToDictionary runs inside the using block, so the query is fully read before
                    // the model is disposed.
                    using (var machineModel = new MachineModel())
                    {
                        // Only entities not marked deleted are listed; the text joins code and
                        // description, so code "M1" with description "Press" shows as "M1 -
                        // Press". ToDictionary throws if two entities share an Id.
                        _machineComboItems = machineModel.GetEntities(x => !x.IsDeleted)
                            .Select(x => new { x.Id, Value = x.Code + " - " + x.Description }).ToDictionary(x => x.Id, x => x.Value);
                    }
                }
                
                return _machineComboItems;
            }
        }
        
        private Dictionary<int, string> _productGroupComboItems;
        public Dictionary<int, string> ProductGroupComboItems
        {
            get 
            {
                if (_productGroupComboItems == null)
                {
                    using (var productGroupModel = new ProductGroupModel())
                    {
                        _productGroupComboItems = productGroupModel.GetEntities(x => !x.IsDeleted)
                            .Select(x => new { x.Id, Value = x.Code + " - " + x.Description }).ToDictionary(x => x.Id, x => x.Value);
                    }
                }
                
                return _productGroupComboItems;
            }
        }
        
        private Dictionary<int, string> _purchaseRequestStatusComboItems;
        public Dictionary<int, string> PurchaseRequestStatusComboItems
        {
            get 
            {
                if (_purchaseRequestStatusComboItems == null)
                {
                    using (var comboBoxItemModel = new ComboBoxItemModel())
                    {
                        // Keeps only non-deleted items whose parent ComboBox description is
                        // "RequirementsStatus"; each display text is looked up from the app
                        // resources by its resource key.
                        _purchaseRequestStatusComboItems = comboBoxItemModel.GetEntities(
                            x => !x.IsDeleted && x.ComboBox.Description == "RequirementsStatus",
                            new List<string> {"ComboBox"}
                        ).Select(x => new {x.Id, Value = App.Resources.GetByKey(x.NameResourceKey)}).ToDictionary(
                            x => x.Id, x => x.Value);
                    }
                }
                
                return _purchaseRequestStatusComboItems;
            }
        }

        public PurchaseRequestsAdvancedFilterViewModel(BaseFilterViewModel<PurchaseRequestModel, PurchaseRequest> searchViewModel) : base(searchViewModel)
        {
        }
        
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, System.ComponentModel.PropertyChangedEventArgs args)
        {
            // An empty property name signals under INotifyPropertyChanged that all properties
            // changed. The cached dictionaries are not rebuilt here.
            NotifyPropertyChanged("");
        }
    }
}
