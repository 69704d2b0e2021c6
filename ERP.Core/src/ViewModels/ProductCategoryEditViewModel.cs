/*
 * Backs the form that edits or views an existing product category, loaded by id through its own
 * DbContext. Save refreshes the source list and reports the outcome. Cancel reloads the entity
 * from the database, discarding unsaved edits.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using System;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels
{
    public class ProductCategoryEditViewModel : BaseEditViewModel<ProductCategoryModel, ProductCategory>
    {
        #region Public Constructors

        /// <summary>
        /// Model is loaded from the record with the given id before InitializeViewModel is called.
        /// </summary>
        public ProductCategoryEditViewModel(IEditableListViewModel<ProductCategoryModel, ProductCategory> editableListViewModel, int productCategoryId) : base(editableListViewModel, productCategoryId)
        {
            Model = new ProductCategoryModel(productCategoryId, DbContext);

            InitializeViewModel();
        }

        #endregion Public Constructors

        #region Public Methods

        /// <summary>
        /// A null result from Save counts as failure, which queues the error message and returns
        /// false. Otherwise the list is re-filtered and true is returned.
        /// </summary>
        public override async Task<bool> SaveAsync()
        {
            var result = Model.Save(DbContext);

            if (result != null)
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

        /// <summary>
        /// ReloadAsync overwrites the tracked entity's values with the database values, so any
        /// edits made in the form are thrown away.
        /// </summary>
        public override async Task CancelAsync()
        {
            await DbContext.Entry<ProductCategory>(Model.Entity).ReloadAsync();
        }

        #endregion Public Methods
    }
}
