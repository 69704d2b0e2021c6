/*
 * Adds a flute definition. It exposes three child view models, each created on first read from the
 * current entity and then kept: a product group search limited to finished-good materials, a
 * product category search, and an inner editable list of the entity's palletization rules. Either
 * constructor can supply the source list, a full editable list or an inner editable list.
 * SaveAsync saves through DbContext, calls the source list's Filter and queues a message.
 * CancelAsync closes the dialog on the application's dispatcher.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels.FluteDefinitionPalletizationRules;
using ERP.Database;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels
{
    public class FluteDefinitionAddViewModel : BaseAddViewModel<FluteDefinitionModel, FluteDefinition>
    {
        #region Properties

        private ProductGroupsSearchListViewModel _productGroupsSearchListViewModel = null;
        public ProductGroupsSearchListViewModel ProductGroupsSearchListViewModel
        {
            get
            {
                if (_productGroupsSearchListViewModel == null)
                {
                    // The constant is copied into a local, and the filter lambda below captures
                    // that local.
                    int finishedGood = Domain.ComboBoxItems.ProductGroupProductTypes.FinishedGood;
                    // GetValueOrDefault gives 0 when the entity has no product group yet, and that
                    // 0 is what the search list is built with.
                    _productGroupsSearchListViewModel = new ProductGroupsSearchListViewModel(Model.Entity.SheetsOrdersFinishedGoodProductGroupId.GetValueOrDefault(), Window);
                    // The extra condition is added to the search list's own query builder right
                    // after creation. Because creation happens only once, the condition is added
                    // once.
                    _productGroupsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.Material.ProductTypeId == finishedGood);
                }

                return _productGroupsSearchListViewModel;
            }
        }

        private ProductCategoriesSearchListViewModel _productCategoriesSearchListViewModel = null;
        public ProductCategoriesSearchListViewModel ProductCategoriesSearchListViewModel
        {
            get
            {
                if (_productCategoriesSearchListViewModel == null)
                {
                    // As with the group search, a missing category id is passed as 0.
                    _productCategoriesSearchListViewModel = new ProductCategoriesSearchListViewModel(Model.Entity.SheetsOrdersFinishedGoodProductCategoryId.GetValueOrDefault(), Window);
                }

                return _productCategoriesSearchListViewModel;
            }
        }

        private FluteDefinitionPalletizationRulesInnerEditableListViewModel _fluteDefinitionPalletizationRulesInnerEditableListViewModel = null;
        public FluteDefinitionPalletizationRulesInnerEditableListViewModel FluteDefinitionPalletizationRulesInnerEditableListViewModel
        {
            get
            {
                if (_fluteDefinitionPalletizationRulesInnerEditableListViewModel == null)
                {
                    // The rule list works on the entity's own FluteDefinitionPalletizationRules
                    // collection and on this view model's DbContext. Rule changes therefore sit in
                    // the context that Model.Save uses.
                    _fluteDefinitionPalletizationRulesInnerEditableListViewModel = new FluteDefinitionPalletizationRulesInnerEditableListViewModel(Model.Entity.FluteDefinitionPalletizationRules, DbContext);
                }

                return _fluteDefinitionPalletizationRulesInnerEditableListViewModel;
            }
        }

        #endregion

        public FluteDefinitionAddViewModel(Interfaces.ViewModels.Lists.IEditableListViewModel<FluteDefinitionModel, FluteDefinition> editableListViewModel, FluteDefinitionModel entityModel) : base(editableListViewModel, entityModel)
        {

        }

        /// <summary>
        /// This overload is for a flute definition added from an inner editable list rather than
        /// from a full list.
        /// </summary>
        public FluteDefinitionAddViewModel(BaseInnerEditableListViewModel<FluteDefinitionModel, FluteDefinition> innerEditableListViewModel, FluteDefinitionModel entityModel) : base(innerEditableListViewModel, entityModel)
        {

        }

        public override async Task<bool> SaveAsync()
        {
            FluteDefinition savedEntity = Model.Save(DbContext);

            if (savedEntity != null)
            {
                SourceEditableListViewModel.Filter();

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

        public override async Task CancelAsync()
        {
            // Application.Current.Dispatcher runs CloseDialog on the application's UI thread.
            Application.Current.Dispatcher.Invoke(() =>
            {
                CloseDialog();
            });
        }
    }
}
