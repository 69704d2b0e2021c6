/*
 * Backs the form that adds a purchase validation rule. It offers four search lists for user,
 * product category, product group and cost center, each created on first read and seeded with the
 * matching id already on the rule's entity, and a map of role ids to names that is loaded once.
 * SaveAsync saves the model through the view model's DbContext and queues a success or error
 * message on the window. Dispose releases the search lists after the base class has disposed.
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
    public class PurchaseValidationRuleAddViewModel : BaseAddViewModel<PurchaseValidationRuleModel, Database.PurchaseValidationRule>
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
                    // GetValueOrDefault passes 0 when the entity has no user yet. Model and Window
                    // must already be set when this is first read.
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
                    // Roles are loaded once and cached until Dispose. Only non-deleted roles are
                    // read, and a null name becomes an empty label. ToDictionary runs inside the
                    // using block, so the dictionary is filled before rolesModel is disposed.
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

        public PurchaseValidationRuleAddViewModel(IEditableListViewModel<PurchaseValidationRuleModel, PurchaseValidationRule> editableListViewModel, PurchaseValidationRuleModel entityModel) : base(editableListViewModel, entityModel)
        {
        }

        /// <summary>
        /// Runs synchronously despite the async signature. A null result from Model.Save is treated
        /// as a failed save.
        /// </summary>
        public override async Task<bool> SaveAsync()
        {
            var insertedPurchaseValidationRule = Model.Save(DbContext);
            if (insertedPurchaseValidationRule != null)
            {
                // Dispatcher.Invoke queues the message on the window's thread and waits for it, so
                // this works even when SaveAsync is called from another thread.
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
        /// The base class disposes first, then this class's own fields. disposedValue keeps later
        /// calls from disposing the search lists again. The roles dictionary is only dropped, since
        /// it holds no resources.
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
