/*
 * Edits one intervention row through its entity, so saving only raises ModelsList on the owning
 * list and canceling does nothing. Delete takes the entity out of the parent collection and, while
 * the context still tracks it, out of InterventionRows. The product search list is created on
 * first access from the row's ProductId.
 */
using System.Collections.Generic;
using ERP.Core.Interfaces.ViewModels.Lists;
using System.Data.Entity;
using ERP.Core.Models;
using System.Threading.Tasks;
using ERP.Database;
using System.Windows;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// The owning list is reached through SourceInnerEditableListViewModel, which supplies
    /// FatherCollection and DbContext.
    /// </summary>
    public class InterventionRowEditViewModel : BaseEditViewModel<InterventionRowModel, InterventionRow>
    {
        #region BaseProperties

        private ProductsSearchListViewModel _productsSearchListViewModel;
        public ProductsSearchListViewModel ProductsSearchListViewModel
        {
            get
            {
                if (_productsSearchListViewModel == null)
                {
                    // A null ProductId becomes 0; the instance is built once, so a later ProductId
                    // change does not rebuild it.
                    _productsSearchListViewModel = new ProductsSearchListViewModel(Model.Entity.ProductId.GetValueOrDefault(), Window);
                }
                return _productsSearchListViewModel;
            }
        }
        #endregion
        public InterventionRowEditViewModel(BaseInnerEditableListViewModel<InterventionRowModel, InterventionRow> editableListViewModel, InterventionRowModel model) : base(editableListViewModel, model)
        {

        }

        /// <summary>
        /// There is no validation, so this always reports success.
        /// </summary>
        public override async Task<bool> SaveAsync()
        {
            SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");
            return true;
        }

        /// <summary>
        /// Nothing is reverted on the entity by this method.
        /// </summary>
        public override async Task CancelAsync()
        {
        }

        public override void Delete()
        {
            SourceInnerEditableListViewModel.FatherCollection.Remove(Model.Entity);
            // Remove detaches a row still in the Added state, so an unsaved row is not inserted
            // on save; a stored row is marked for deletion. No Index is kept for these rows.
            if (SourceInnerEditableListViewModel.DbContext.Entry(Model.Entity).State != EntityState.Detached)
            {
                SourceInnerEditableListViewModel.DbContext.InterventionRows.Remove(Model.Entity);
            }
            // Raised after removal so the list rebuilds its models without the deleted row.
            SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");
        }
    }
}
