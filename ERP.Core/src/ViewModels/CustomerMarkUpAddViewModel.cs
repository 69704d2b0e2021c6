/*
 * Backs the dialog that adds one customer mark-up to a list owned by a list view model. The
 * constructor takes that list view model, a model wrapping the new entity and an optional father
 * model, and the father decides the starting mark-up type. SaveAsync puts the entity into the
 * list's shared father collection, links it to its father both ways when there is one, and raises
 * "ModelsList" so the list refreshes. SaveAsync itself calls no database API. The product-category
 * picker is built only when first read.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels.ProductCategories;

namespace ERP.Core.ViewModels
{
    public class CustomerMarkUpAddViewModel : BaseAddViewModel<CustomerMarkUpModel, Database.CustomerMarkUp>
    {

        #region Attributes

        /// <summary>
        /// Backing field for MarkUpType; assigning it directly skips the property's change
        /// notification, so the bound view is not told.
        /// </summary>
        public MarkUpType _markUpType;

        /// <summary>
        /// Null for a top-level mark-up; otherwise the mark-up the new entity is attached under in
        /// SaveAsync.
        /// </summary>
        private CustomerMarkUpModel _fatherModel;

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

        public CustomerMarkUpModel FatherModel
        {
            get
            {
                return this._fatherModel;
            }
            set
            {
                this._fatherModel = value;

                this.NotifyPropertyChanged("FatherModel");
            }
        }

        public ProductCategoriesDynaSearchListViewModel ProductCategoriesSearchListViewModel
        {
            get
            {
                // Built once on first read, so Model and Window must already be set by then; later
                // reads reuse the same instance.
                if (this._productCategoriesSearchListViewModel == null)
                {
                    // A null ProductCategoryId is passed as 0, so an entity with no category gives
                    // 0 and one with category 7 gives 7.
                    this._productCategoriesSearchListViewModel = new ProductCategoriesDynaSearchListViewModel(this.Model.Entity.ProductCategoryId == null ? 0 : (int)this.Model.Entity.ProductCategoryId, this.Window);
                }

                return this._productCategoriesSearchListViewModel;
            }
        }

        #endregion Properties

        #region Constructors

        //AddItemWindow
        public CustomerMarkUpAddViewModel(BaseInnerEditableListViewModel<CustomerMarkUpModel, Database.CustomerMarkUp> innerEditableListViewModel, CustomerMarkUpModel entityModel, CustomerMarkUpModel fatherModel) : base(innerEditableListViewModel, entityModel)
        {
            this.FatherModel = fatherModel;
            // A mark-up without a father starts as a product-category mark-up, and a child mark-up
            // starts as a per-quantity one.
            this.MarkUpType = fatherModel == null ? MarkUpType.ProductCategory : MarkUpType.Quantity;
        }

        #endregion Constructors

        #region Methods

        #region Implemented Methods

        public override async System.Threading.Tasks.Task CancelAsync()
        {
            // Dispatcher.Invoke runs CloseDialog synchronously on the WPF UI thread, which owns
            // the dialog's window objects.
            System.Windows.Application.Current.Dispatcher.Invoke(delegate {
                this.CloseDialog();
            });

        }

        public override async System.Threading.Tasks.Task<bool> SaveAsync()
        {
            // The Contains check keeps a second save of the same dialog from adding the entity to
            // the shared collection twice.
            if (!this.SourceInnerEditableListViewModel.FatherCollection.Contains(this.Model.Entity))
            {
                this.SourceInnerEditableListViewModel.FatherCollection.Add(this.Model.Entity);
            }

            if (this.FatherModel != null)
            {
                //Parent Entity
                this.Model.Entity.FatherCustomerMarkUp = this.FatherModel.Entity;
                // Setting both ends means the father's ChildrenCustomerMarkUps holds the new
                // entity in memory before any database save.
                this.FatherModel.Entity.ChildrenCustomerMarkUps.Add(this.Model.Entity);
            }

            // The list's filter hides entries whose FatherCustomerMarkUp is set, so a child added
            // here does not show in the top-level list after this refresh.
            this.SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");

            return true;
        }

        #region IDisposable Support

        private bool disposedValue = false;

        /// <summary>
        /// The base class is disposed first; the local flag only records that disposal ran.
        /// </summary>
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
