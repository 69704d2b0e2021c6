/*
 * Backs adding a flute recipe row. It can be opened from a standalone editable list or from an
 * inner list. Saving does not touch the database: it places the entity in the parent's in-memory
 * collection and raises a change notification so the list redraws.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels
{
    public class FluteRecipeRowAddViewModel : BaseAddViewModel<FluteRecipeRowModel, FluteRecipeRow>
    {
        private ProductsSearchListViewModel _productsSearchListViewModel;
        public ProductsSearchListViewModel ProductsSearchListViewModel
        {
            get
            {
                if (_productsSearchListViewModel is null)
                {
                    // Product search is seeded with the row's current ProductId.
                    _productsSearchListViewModel = new(Model.Entity.ProductId, Window);
                }

                return _productsSearchListViewModel;
            }
            set
            {
                _productsSearchListViewModel = value;
            }
        }


        public FluteRecipeRowAddViewModel(IEditableListViewModel<FluteRecipeRowModel, FluteRecipeRow> editableListViewModel, FluteRecipeRowModel entityModel) : base(editableListViewModel, entityModel)
        {
        }

        /// <summary>
        /// Overload used when the row is edited inside a parent form's inner list.
        /// </summary>
        public FluteRecipeRowAddViewModel(BaseInnerEditableListViewModel<FluteRecipeRowModel, FluteRecipeRow> innerEditableListViewModel, FluteRecipeRowModel entityModel) : base(innerEditableListViewModel, entityModel)
        {
        }

        public override async Task<bool> SaveAsync()
        {
            // The containment check keeps repeated saves of the same entity from adding it twice.
            if (!this.SourceInnerEditableListViewModel.FatherCollection.Contains(Model.Entity))
            {
                // SaveAsync relies on the view model having been created through the inner-list
                // constructor.
                SourceInnerEditableListViewModel.FatherCollection.Add(Model.Entity);
            }

            // Raising the ModelsList notification is what makes the bound grid pick up the new
            // row. SaveAsync always returns true.
            SourceInnerEditableListViewModel.NotifyPropertyChanged(nameof(SourceInnerEditableListViewModel.ModelsList));

            return true;
        }
        public override async Task CancelAsync()
        {
            // Closing happens on the application's UI thread. Nothing is reverted, because nothing
            // was added.
            Application.Current.Dispatcher.Invoke(delegate
            {
                this.CloseDialog();
            });
        }
    }
}
