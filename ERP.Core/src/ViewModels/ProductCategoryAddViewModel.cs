/*
 * Backs the form that creates a product category. Cancel closes the dialog on the application's UI
 * thread. Save stores the model through the shared context, refreshes the opening list when there
 * is one, and shows a success or error message in the hosting window.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using System.Data.SqlClient;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;

namespace ERP.Core.ViewModels
{
    public class ProductCategoryAddViewModel : BaseAddViewModel<ProductCategoryModel, ProductCategory>
    {
        #region Public Constructors

        public ProductCategoryAddViewModel(
            IEditableListViewModel<ProductCategoryModel, ProductCategory> editableListViewModel,
            ProductCategoryModel entityModel
        ) : base(editableListViewModel, entityModel)
        {
        }

        #endregion Public Constructors

        #region Public Methods

        /// <summary>
        /// Invoked through the application dispatcher so CloseDialog runs on the UI thread,
        /// whichever thread calls it.
        /// </summary>
        public override async Task CancelAsync()
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                CloseDialog();
            });
        }

        /// <summary>
        /// A null result from Save means failure, which queues only the error message and returns
        /// false.
        /// </summary>
        public override async Task<bool> SaveAsync()
        {
            var result = Model.Save(DbContext);

            if (result != null)
            {
                // The form can be opened without a source list, in which case no refresh happens.
                if(SourceEditableListViewModel != null)
                {
                    SourceEditableListViewModel.Filter();
                }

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

        #endregion Public Methods
    }
}
