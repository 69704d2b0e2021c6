/*
 * Backs the form that edits an existing purchase validation rule. The constructor loads the rule
 * by id into Model and then initializes the view model. It offers four search lists for user,
 * product category, product group and cost center, each created on first read and seeded with the
 * rule's stored id, and a map of role ids to names that is loaded once. SaveAsync saves through
 * the view model's DbContext and queues a success or error message on the window. Dispose releases
 * the search lists after the base class has disposed.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Database;
using System.Collections.Generic;
using System.Linq;
using ERP.Database.Authentication;
using ERP.Core.Interfaces.ViewModels.Lists;
using System.Threading.Tasks;
using System.Windows.Threading;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.ViewModels.Users;
using ERP.Core.ViewModels.ProductCategories;
using ERP.Core.ViewModels.ProductGroups;
using ERP.Core.ViewModels.CostCenters;
using System.Windows.Controls;

namespace ERP.Core.ViewModels
{
    public class PurchaseValidationRuleEditViewModel : BaseEditViewModel<PurchaseValidationRuleModel, Database.PurchaseValidationRule>
    {
        private UsersDynaSearchListViewModel _usersDynaSearchListViewModel;
        private ProductCategoriesDynaSearchListViewModel _productCategoriesDynaSearchListViewModel;
        private ProductGroupsDynaSearchListViewModel _productGroupsDynaSearchListViewModel;
        private CostCentersDynaSearchListViewModel _costCentersDynaSearchListViewModel;
        private Dictionary<int, string> _rolesComboItems;

        public UsersDynaSearchListViewModel UsersDynaSearchListViewModel
        {
            get
            {
                if (_usersDynaSearchListViewModel == null)
                {
                    // GetValueOrDefault gives 0 when the rule has no user. Because the list is
                    // created only on first read, it uses the loaded rule's value rather than
                    // whatever Model held before the constructor replaced it.
                    _usersDynaSearchListViewModel = new UsersDynaSearchListViewModel(Model.Entity.UserId.GetValueOrDefault(), Window);
                }
                return _usersDynaSearchListViewModel;
            }
        }

        public ProductCategoriesDynaSearchListViewModel ProductCategoriesDynaSearchListViewModel
        {
            get
            {
                if (_productCategoriesDynaSearchListViewModel == null)
                {
                    _productCategoriesDynaSearchListViewModel = new ProductCategoriesDynaSearchListViewModel(Model.Entity.ProductCategoryId.GetValueOrDefault(), Window);
                }
                return _productCategoriesDynaSearchListViewModel;
            }
        }

        public ProductGroupsDynaSearchListViewModel ProductGroupsDynaSearchListViewModel
        {
            get
            {
                if (_productGroupsDynaSearchListViewModel == null)
                {
                    _productGroupsDynaSearchListViewModel = new ProductGroupsDynaSearchListViewModel(Model.Entity.ProductGroupId.GetValueOrDefault(), Window);
                }
                return _productGroupsDynaSearchListViewModel;
            }
        }

        public CostCentersDynaSearchListViewModel CostCentersDynaSearchListViewModel
        {
            get
            {
                if (_costCentersDynaSearchListViewModel == null)
                {
                    _costCentersDynaSearchListViewModel = new CostCentersDynaSearchListViewModel(Model.Entity.CostCenterId.GetValueOrDefault(), Window);
                }
                return _costCentersDynaSearchListViewModel;
            }
        }

        public Dictionary<int, string> RolesComboItems
        {
            get
            {
                if (_rolesComboItems == null)
                {
                    // Loaded once and cached until Dispose. Only non-deleted roles are read, and a
                    // null name becomes an empty label. The dictionary is filled inside the using
                    // block, before rolesModel is disposed.
                    using (var rolesModel = new Models.RoleModel())
                    {
                        _rolesComboItems = rolesModel.GetEntities(x => !x.isDeleted)
                                                     .Select(x => new { x.Id, Label = x.Name ?? "" })
                                                     .ToDictionary(x => x.Id, x => x.Label);
                    }
                }
                return _rolesComboItems;
            }
        }

        /// <summary>
        /// The parameter name starts with a capital letter but is the rule's id. It goes both to
        /// the base constructor and to the model load below.
        /// </summary>
        public PurchaseValidationRuleEditViewModel(IEditableListViewModel<PurchaseValidationRuleModel, PurchaseValidationRule> editableListViewModel,
                                                int PurchaseValidationRuleId) : base(editableListViewModel, PurchaseValidationRuleId)
        {
            // Model is assigned from the database before InitializeViewModel runs and before any
            // search list is read, because those lists take their starting ids from Model.Entity.
            Model = new PurchaseValidationRuleModel(PurchaseValidationRuleId, DbContext);
            InitializeViewModel();
        }

        /// <summary>
        /// Runs synchronously despite the async signature. A null result from Model.Save counts as
        /// failure and returns false after the error message is queued.
        /// </summary>
        public override async Task<bool> SaveAsync()
        {
            var insertedPurchaseValidationRule = Model.Save(DbContext);
            if (insertedPurchaseValidationRule != null)
            {
                // Invoke runs the enqueue on the window's dispatcher thread and blocks until it
                // finishes, so the message is queued before true is returned.
                Window.Dispatcher.Invoke(() =>
                {
                Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label"));
                });
                
                return true;
            }
            else
            {
                Window.Dispatcher.Invoke(() =>
                {
                Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", ""));
                });
                return false;
            }
        }

        #region Dispose

        private bool disposedValue = false;

        /// <summary>
        /// The base class disposes first, then this class's fields. After the first call,
        /// disposedValue leaves the search lists untouched. Each list that was created is disposed
        /// and cleared, and the roles dictionary is just set to null.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (!disposedValue)
            {
                if (disposing)
                {
                    if (_usersDynaSearchListViewModel != null)
                    {
                        _usersDynaSearchListViewModel.Dispose();
                        _usersDynaSearchListViewModel = null;
                    }

                    if (_productCategoriesDynaSearchListViewModel != null)
                    {
                        _productCategoriesDynaSearchListViewModel.Dispose();
                        _productCategoriesDynaSearchListViewModel = null;
                    }

                    if (_productGroupsDynaSearchListViewModel != null)
                    {
                        _productGroupsDynaSearchListViewModel.Dispose();
                        _productGroupsDynaSearchListViewModel = null;
                    }

                    if (_costCentersDynaSearchListViewModel != null)
                    {
                        _costCentersDynaSearchListViewModel.Dispose();
                        _costCentersDynaSearchListViewModel = null;
                    }

                    if (_rolesComboItems != null)
                    {
                        _rolesComboItems = null;
                    }
                }
                disposedValue = true;
            }
        }
        #endregion
    }
}
