/*
 * Edits one flute recipe row inside a parent recipe form by working on the inner list's
 * FatherCollection instead of saving on its own. SaveAsync adds the row entity to that collection
 * if it is absent and raises a ModelsList change notification. Delete removes the row from the
 * collection and, for rows not flagged IsNew, also removes it from the DbContext's FluteRecipeRows
 * set.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels
{
    public class FluteRecipeRowEditViewModel : BaseEditViewModel<FluteRecipeRowModel, FluteRecipeRow>
    {
        #region Properties

        /// <summary>
        /// Created on the first read of the property from the row's ProductId and the window. The
        /// setter can replace it.
        /// </summary>
        private ProductsSearchListViewModel _productsSearchListViewModel;
        #endregion

        #region Constructor

        public FluteRecipeRowEditViewModel(IEditableListViewModel<FluteRecipeRowModel, FluteRecipeRow> editableListViewModel,
            FluteRecipeRowModel model) : base(editableListViewModel, model)
        {
        }
        public FluteRecipeRowEditViewModel(BaseInnerEditableListViewModel<FluteRecipeRowModel, FluteRecipeRow> innerEditableListViewModel,
            FluteRecipeRowModel model) : base(innerEditableListViewModel, model)
        {
        }
        public ProductsSearchListViewModel ProductsSearchListViewModel
        {
            get
            {
                if (_productsSearchListViewModel == null)
                {
                    _productsSearchListViewModel = new ProductsSearchListViewModel(this.Model.Entity.ProductId, this.Window);
                }
                return _productsSearchListViewModel;
            }
            set
            {
                _productsSearchListViewModel = value;
            }
        }
        

        #endregion

        #region Command Methods

        public override async Task<bool> SaveAsync()
        {
            // The containment check means saving the same row twice does not add it twice.
            if (!this.SourceInnerEditableListViewModel.FatherCollection.Contains(this.Model.Entity))
                this.SourceInnerEditableListViewModel.FatherCollection.Add(this.Model.Entity);
            // Raised by name so bindings on ModelsList re-read the changed collection.
            this.SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");
            return true;
        }


        public override async Task CancelAsync()
        {
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                CloseDialog();
            });
        }

        public override void Delete()
        {
            this.SourceInnerEditableListViewModel.FatherCollection.Remove(this.Model.Entity);
            // Rows flagged IsNew are only dropped from the collection. Existing rows are also
            // removed from the DbContext's FluteRecipeRows set.
            if (!this.Model.Entity.IsNew)
                this.DbContext.FluteRecipeRows.Remove(this.Model.Entity);
            this.SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");
        }
        #endregion
    }
}
