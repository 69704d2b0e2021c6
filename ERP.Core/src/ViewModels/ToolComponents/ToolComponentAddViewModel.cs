/*
 * Backs the window that adds a tool component to a parent's in-memory collection. SaveAsync puts
 * Model.Entity into the source list's FatherCollection and raises a change notification for
 * ModelsList; it does not call DbContext itself. A product search list is created on first access
 * and writes the id of any product added through it back into Model.Entity.ProductId. Dispose
 * releases that search list only if it was created.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels.ProductsView;
using ERP.Database;
using System;
using System.Threading.Tasks;


namespace ERP.Core.ViewModels.ToolComponents
{
    public class ToolComponentAddViewModel : BaseAddViewModel<ToolComponentModel, ToolComponent>
    {
        #region Private attributes
        private bool disposedValue;
        private ProductsDynaSearchListViewModel _productsDynaSearchListViewModel;
        #endregion
        #region Public properties
        public ProductsDynaSearchListViewModel ProductsDynaSearchListViewModel 
        { 
            get
            {
                if (_productsDynaSearchListViewModel == null)
                {
                    // Created on first read, so it starts from whatever ProductId the entity holds
                    // at that moment; later reads return the same instance.
                    _productsDynaSearchListViewModel = new ProductsDynaSearchListViewModel(Model.Entity.ProductId, Window, true);
                    _productsDynaSearchListViewModel.CanAddPermission = true;
                    // When a product is added from the search list, its new id becomes the
                    // component's ProductId.
                    _productsDynaSearchListViewModel.AfterAdd = id => Model.Entity.ProductId = id;
                }
                return _productsDynaSearchListViewModel;
            }
        }
        #endregion
        #region Constructors
        public ToolComponentAddViewModel(BaseInnerEditableListViewModel<ToolComponentModel, ToolComponent> innerEditableListViewModel, ToolComponentModel entityModel)
            : base(innerEditableListViewModel, entityModel) { }
        #endregion
        #region Public methods
        public override async Task CancelAsync() { }
        public override async Task<bool> SaveAsync()
        {
            #region Save
            // The Contains check stops a second save of the same entity from adding it to the
            // collection twice.
            if (!SourceInnerEditableListViewModel.FatherCollection.Contains(Model.Entity))
            {
                SourceInnerEditableListViewModel.FatherCollection.Add(Model.Entity);
            }
            // Raising ModelsList tells listeners of the parent list to re-read its models, so the
            // added entity is picked up.
            SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");
            return true;
            #endregion
        }
        #endregion
        #region Dispose
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (!disposedValue)
            {
                // The null check means a search list that was never opened is not created just to
                // dispose it. disposedValue stops a second call from repeating this cleanup.
                if (disposing && _productsDynaSearchListViewModel != null)
                {
                    _productsDynaSearchListViewModel.Dispose();
                    _productsDynaSearchListViewModel = null;
                }
                disposedValue = true;
            }
        }
        #endregion
    }
}
