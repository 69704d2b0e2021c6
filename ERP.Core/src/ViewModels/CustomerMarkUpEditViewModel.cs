/*
 * Backs the dialog that edits one existing customer mark-up from a list view model. The caller
 * passes in the mark-up type, which the list view model derives from the entity's product
 * category, so this class never infers it. SaveAsync copies no fields: it only makes sure the
 * entity is in the shared father collection and raises "ModelsList". Delete takes the entity out
 * of that collection and, when the list's shared DbContext tracks it, marks it for removal there;
 * the row goes away only when that context is saved.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels.ProductCategories;

namespace ERP.Core.ViewModels
{
    public class CustomerMarkUpEditViewModel : BaseEditViewModel<CustomerMarkUpModel, Database.CustomerMarkUp>
    {

        #region Attributes

        public MarkUpType _markUpType;

        private ProductCategoriesDynaSearchListViewModel _productCategoriesSearchListViewModel;

        #endregion Attributes

        #region Properties

        public MarkUpType MarkUpType
        {
            get
            {
                return this._markUpType;
            }
            set
            {
                this._markUpType = value;

                this.NotifyPropertyChanged("MarkUpType");
            }
        }

        public ProductCategoriesDynaSearchListViewModel ProductCategoriesSearchListViewModel
        {
            get
            {
                if (this._productCategoriesSearchListViewModel == null)
                {
                    // Created on first read from the entity's current ProductCategoryId, with null
                    // passed as 0; later changes to the id do not rebuild this instance.
                    this._productCategoriesSearchListViewModel = new ProductCategoriesDynaSearchListViewModel(this.Model.Entity.ProductCategoryId == null ? 0 : (int)this.Model.Entity.ProductCategoryId, this.Window);
                }

                return this._productCategoriesSearchListViewModel;
            }
        }

        #endregion Properties

        #region Constructors

        //EditItemWindow
        public CustomerMarkUpEditViewModel(BaseInnerEditableListViewModel<CustomerMarkUpModel, Database.CustomerMarkUp> innerEditableListViewModel, CustomerMarkUpModel model, MarkUpType markUpType) : base(innerEditableListViewModel, model)
        {
            // Chosen by the caller; for example, the list view model passes Quantity when the
            // entity has no product category.
            this.MarkUpType = markUpType;
        }

        #endregion Constructors

        #region Methods

        #region Implemented Methods

        public override async System.Threading.Tasks.Task<bool> SaveAsync()
        {
            // Re-adds the entity if it is no longer in the shared collection, and the Contains
            // check stops a duplicate when it is already there.
            if (!this.SourceInnerEditableListViewModel.FatherCollection.Contains(this.Model.Entity))
            {
                this.SourceInnerEditableListViewModel.FatherCollection.Add(this.Model.Entity);
            }

            this.SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");

            return true;
        }

        public override void Delete()
        {
            // ObservableCollection.Remove returns false rather than throwing when the entity is
            // not present.
            this.SourceInnerEditableListViewModel.FatherCollection.Remove(this.Model.Entity);

            // A Detached entity is not tracked by the context, as with one that was added but
            // never saved; EF's DbSet.Remove throws for such an entity, so only tracked ones are
            // marked Deleted.
            if (this.SourceInnerEditableListViewModel.DbContext.Entry(this.Model.Entity).State != System.Data.Entity.EntityState.Detached)
            {
                this.SourceInnerEditableListViewModel.DbContext.CustomerMarkUps.Remove(this.Model.Entity);
            }

            // Raised after both removals so the refreshed list no longer shows the entity.
            this.SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");
        }

        #region IDisposable Support

        private bool disposedValue = false;

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (!disposedValue)
            {
                this.disposedValue = true;
            }
        }

        #endregion IDisposable Support

        #endregion Implemented Methods

        #endregion Methods
    }
}
