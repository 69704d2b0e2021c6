/*
 * Edit dialog for a tool component that sits in a parent's collection and is tracked by the inner
 * list's DbContext. Its product search starts on the entity's ProductId, allows adding a product,
 * and writes the new product's id back onto the entity. Save only raises a change on the inner
 * list's ModelsList. Delete takes the entity out of FatherCollection and marks it removed while
 * the context still tracks it.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels.ProductsView;
using ERP.Database;
using System.Data.Entity;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels.ToolComponents
{
    public class ToolComponentEditViewModel : BaseEditViewModel<ToolComponentModel, ToolComponent>
    {
        #region Properties
        #region Searches

        private ProductsDynaSearchListViewModel _productsDynaSearchListViewModel;
        public ProductsDynaSearchListViewModel ProductsDynaSearchListViewModel
        {
            get
            {
                if (_productsDynaSearchListViewModel == null)
                {
                    _productsDynaSearchListViewModel = new ProductsDynaSearchListViewModel(Model.Entity.ProductId, Window, true);
                    _productsDynaSearchListViewModel.CanAddPermission = true;
                    // After a product is added from the search, its id becomes this component's
                    // product. Example: adding a product that gets id 31 sets
                    // Model.Entity.ProductId to 31.
                    _productsDynaSearchListViewModel.AfterAdd = (id) => Model.Entity.ProductId = id;
                }

                return _productsDynaSearchListViewModel;
            }
        }
        #endregion
        #endregion

        #region Constructors
        public ToolComponentEditViewModel(IEditableListViewModel<ToolComponentModel, ToolComponent> editableListViewModel,
            ToolComponentModel model) : base(editableListViewModel, model)
        {
            // This constructor turns duplication off and does not call InitializeViewModel; the
            // inner-list constructor calls InitializeViewModel and leaves canDuplicate as the base
            // set it.
            canDuplicate = false;
        }

        public ToolComponentEditViewModel(BaseInnerEditableListViewModel<ToolComponentModel, ToolComponent> innerEditableListViewModel, ToolComponentModel model)
            : base(innerEditableListViewModel, model)
        {
            InitializeViewModel();
        }
        #endregion
        #region Methods

        /// <summary>
        /// Unlike the supplier extra cost edit, save does not put the entity into FatherCollection;
        /// it only refreshes the list.
        /// </summary>
        public async override Task<bool> SaveAsync()
        {
            SourceInnerEditableListViewModel.NotifyPropertyChanged(nameof(SourceInnerEditableListViewModel.ModelsList));

            return true;
        }

        public override void Delete()
        {
            SourceInnerEditableListViewModel.FatherCollection.Remove(Model.Entity);
            // Remove detaches a row still in the Added state, so an unsaved row is not inserted
            // on save; a stored row is marked for deletion.
            if (SourceInnerEditableListViewModel.DbContext.Entry(Model.Entity).State != EntityState.Detached)
                SourceInnerEditableListViewModel.DbContext.ToolComponents.Remove(Model.Entity);

            SourceInnerEditableListViewModel.NotifyPropertyChanged(nameof(SourceInnerEditableListViewModel.ModelsList));
        }
        #endregion
    }
}
