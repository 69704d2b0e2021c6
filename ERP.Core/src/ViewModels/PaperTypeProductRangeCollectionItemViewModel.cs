/*
 * Item view model for one paper type product range row in an editable list, exposing the row's
 * product id and a product search list. The search list is built on first read and preselected
 * with the entity's product. Its selection handler feeds the chosen id back through ProductId,
 * which writes the model and raises a change notice. Dispose releases the search list after the
 * base class has been disposed.
 */
using System;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Database;
namespace ERP.Core.ViewModels
{
    public class PaperTypeProductRangeCollectionItemViewModel : BaseCollectionItemViewModel<PaperTypeProductRangeModel, PaperTypeProductRange>
    {
        #region Attributes
        private ProductsSearchListViewModel _productsSearchListViewModel;
        #endregion

        #region Properties
        public ProductsSearchListViewModel ProductsSearchListViewModel
        {
            get
            {
                if (_productsSearchListViewModel == null)
                {
                    _productsSearchListViewModel = new ProductsSearchListViewModel(Model.Entity.ProductId, Window);

                    // A cleared selection stores 0, since ProductId is an int. A selection equal
                    // to the current id is ignored, so no redundant write or notification happens.
                    _productsSearchListViewModel.OnSelectedModelChanged += selectedModel =>
                    {
                        if (selectedModel is null)
                        {
                            ProductId = 0;
                        }
                        else if (selectedModel.Entity.Id != ProductId)
                        {
                            ProductId = selectedModel.Entity.Id;
                        }
                    };

                }
                return _productsSearchListViewModel;
            }
        }

        public int ProductId
        {
            get => Model.ProductId;
            set
            {
                Model.ProductId = value;
                NotifyPropertyChanged(nameof(ProductId));
            }
        }
        #endregion

        #region Constructors
        public PaperTypeProductRangeCollectionItemViewModel(PaperTypeProductRangeModel model, DynaWindow window, ErpDatabaseContainer dbContext, PaperTypeProductRangesInnerEditableListViewModel paperTypeProductRangesInnerEditableListViewModel) : base(model, window, dbContext, paperTypeProductRangesInnerEditableListViewModel)
        {
        }
        #endregion

        #region Methods
        #region IDisposable Support
        #region Attributes
        private bool disposedValue;
        #endregion

        #region Properties

        #endregion

        /// <summary>
        /// Base cleanup runs first. This class keeps its own disposedValue, so the search list is
        /// released once even if Dispose is called again.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (!disposedValue)
            {
                if (disposing)
                {
                    if (_productsSearchListViewModel != null)
                    {
                        _productsSearchListViewModel.Dispose();
                        // Cleared so a later read of the property would build a new list rather
                        // than return the disposed one.
                        _productsSearchListViewModel = null;
                    }
                }

                disposedValue = true;
            }
        }
        #endregion
        #endregion
    }
}
