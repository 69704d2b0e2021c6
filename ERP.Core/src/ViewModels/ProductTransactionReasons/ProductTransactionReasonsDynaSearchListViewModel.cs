/*
 * Drives the searchable list of product transaction reasons. It creates its filter view model on
 * first use with BuildList as the callback, and builds the search window around the list control.
 * It refuses to open existing items. Add opens a window for a new reason, and when that window
 * finishes it reports and selects the new id.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.ProductTransactionReasons;
using ERP.Core.ViewModels.Base;
using ERP.Database.DynaSearchs;

namespace ERP.Core.ViewModels.ProductTransactionReasons
{
    public class ProductTransactionReasonsDynaSearchListViewModel : BaseDynaSearchListViewModel<ProductTransactionReasonDynaSearchItem>
    {
        private ProductTransactionReasonsDynaSearchFilterViewModel _filterViewModel;
        public override BaseDynaSearchFilterViewModel<ProductTransactionReasonDynaSearchItem> FilterViewModel
        {
            get
            {
                // The filter view model is created once, so the same instance and its filter text
                // are reused on every read.
                if (_filterViewModel == null)
                {
                    _filterViewModel = new ProductTransactionReasonsDynaSearchFilterViewModel(BuildList);
                }
                return _filterViewModel;
            }
        }

        public ProductTransactionReasonsDynaSearchListViewModel(int id, DynaWindow dynaWindow = null) : base(id, dynaWindow, true)
        {

        }

        public ProductTransactionReasonsDynaSearchListViewModel(DynaWindow dynaWindow = null) : base(dynaWindow, true)
        {
        }

        public override DynaSearchListWindow GetSearchListWindow()
        {
            return new DynaSearchListWindow(new ProductTransactionReasonsDynaSearchList() { DataContext = this });
        }

        /// <summary>
        /// Empty override: no filter setup or loading happens for this list.
        /// </summary>
        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
        }

        /// <summary>
        /// Returns false for every item, so no search item is reported as openable.
        /// </summary>
        public override bool CanOpenWindow(ProductTransactionReasonDynaSearchItem searchItem)
        {
            return false;
        }

        public override void Add(object param)
        {
            // A new ProductTransactionReason entity is wrapped in a model and handed to the add
            // page with a null list view model. That page then saves without refreshing any list.
            using var ProductTransactionReasonModel = new Models.ProductTransactionReasonModel(new Database.ProductTransactionReason());

            UserControls.ApplicationFunctionalities.WindowsManager.OpenWindow(
                new AddWindow(new UserControls.ProductTransactionReasons.ProductTransactionReasonAdd(null, ProductTransactionReasonModel), false),
                "ProductTransactionReasons.ProductTransactionReasonAdd.Title.Label",
                () =>
                {
                    // Once the add window finishes, AfterAdd gets the new Id if anything is
                    // attached to it, and the row with that Id is selected.
                    AfterAdd?.Invoke(ProductTransactionReasonModel.Entity.Id);
                    SetSelectedModel(ProductTransactionReasonModel.Entity.Id);
                });
        }
    }
}
