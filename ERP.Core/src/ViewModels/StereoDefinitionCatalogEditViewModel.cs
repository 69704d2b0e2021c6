/*
 * Edits an existing stereo definition catalog, loaded by Id together with its pre-assembly and
 * component child rows. The constructor replaces Model with a catalog model read through DbContext
 * with those collections included, then runs InitializeViewModel. The supplier search list and the
 * two inner child lists are created on first read from that model and share the same DbContext.
 * SaveAsync writes through Model.Save(DbContext) and queues a success or error snackbar on the
 * window's dispatcher.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels.StereoDefinitionCatalogs;
using ERP.Database;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Data.Entity;
using System.Windows;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using System.Linq.Expressions;
using System.Data.Entity.Validation;
using System.Globalization;
using ERP.Core.ViewModels.StereoDefinitionComponentCatalogs;
using ERP.Core.ViewModels.StereoDefinitionPreAssemblyCatalogs;
using System.Data.Entity.Infrastructure;
using ERP.Core.ViewModels.SuppliersView;

namespace ERP.Core.ViewModels
{
    public class StereoDefinitionCatalogEditViewModel : BaseEditViewModel<StereoDefinitionCatalogModel, StereoDefinitionCatalog>
    {

        #region Properties

        #region ViewModels
        /// <summary>
        /// Cached supplier search list; null until first read and set back to null on dispose.
        /// </summary>
        private SuppliersDynaSearchListViewModel _suppliersSearchListViewModel;
        public SuppliersDynaSearchListViewModel SuppliersSearchListViewModel
        {
            get
            {
                if (_suppliersSearchListViewModel is null)
                {
                    // Seeded with the loaded catalog's SupplierId at first read, then reused.
                    _suppliersSearchListViewModel = new SuppliersDynaSearchListViewModel(Model.Entity.SupplierId, Window);
                }

                return _suppliersSearchListViewModel;
            }
        }

        /// <summary>
        /// Cached inner list for component child rows; created on first read.
        /// </summary>
        private StereoDefinitionComponentCatalogsInnerEditableListViewModel _stereoDefinitionComponentCatalogsInnerEditableListViewModel;
        public StereoDefinitionComponentCatalogsInnerEditableListViewModel StereoDefinitionComponentCatalogsInnerEditableListViewModel
        {
            get
            {
                if (_stereoDefinitionComponentCatalogsInnerEditableListViewModel is null)
                {
                    // Uses the component collection loaded in the constructor and the shared
                    // DbContext, so its changes are part of what Model.Save writes.
                    _stereoDefinitionComponentCatalogsInnerEditableListViewModel = new StereoDefinitionComponentCatalogsInnerEditableListViewModel(Model.Entity.StereoDefinitionComponentCatalogs, DbContext);
                }

                return _stereoDefinitionComponentCatalogsInnerEditableListViewModel;
            }
        }

        /// <summary>
        /// Cached inner list for pre-assembly child rows; created on first read.
        /// </summary>
        private StereoDefinitionPreAssemblyCatalogsInnerEditableListViewModel _stereoDefinitionPreAssemblyCatalogsInnerEditableListViewModel;
        public StereoDefinitionPreAssemblyCatalogsInnerEditableListViewModel StereoDefinitionPreAssemblyCatalogsInnerEditableListViewModel
        {
            get
            {
                if (_stereoDefinitionPreAssemblyCatalogsInnerEditableListViewModel is null)
                {
                    // Uses the pre-assembly collection loaded in the constructor and the shared
                    // DbContext.
                    _stereoDefinitionPreAssemblyCatalogsInnerEditableListViewModel = new StereoDefinitionPreAssemblyCatalogsInnerEditableListViewModel(Model.Entity.StereoDefinitionPreAssemblyCatalogs, DbContext);
                }

                return _stereoDefinitionPreAssemblyCatalogsInnerEditableListViewModel;
            }
        }


        #endregion

        #endregion

        #region Constructors

        /// <summary>
        /// The parameter is the database Id of the catalog to edit.
        /// </summary>
        public StereoDefinitionCatalogEditViewModel(IEditableListViewModel<StereoDefinitionCatalogModel, StereoDefinitionCatalog> editableListViewModel,
            int StereoDefinitionCatalogId)

            /// <summary>
            /// Parent constructor.
            /// </summary>
            : base(editableListViewModel, StereoDefinitionCatalogId)
        {
            /// <summary>
            /// Initialize complex properties.
            /// </summary>
            List<string> includeDetails = new() { "StereoDefinitionPreAssemblyCatalogs", "StereoDefinitionComponentCatalogs" };
            // The names in includeDetails ask the model to load both child collections together
            // with the catalog. The inner editable lists above read these collections from
            // Model.Entity.
            Model = new StereoDefinitionCatalogModel(StereoDefinitionCatalogId, DbContext, includeDetails);
            // Runs after Model is replaced, so initialization sees the loaded catalog and not any
            // earlier Model.
            InitializeViewModel();
        }

        #endregion
        #region Methods

        /// <summary>
        /// A null result from Model.Save means the save failed and selects the error branch.
        /// </summary>
        public async override Task<bool> SaveAsync()
        {
            var entity = Model.Save(DbContext);

            // The success snackbar is queued on the window's thread through its dispatcher.
            if (entity is not null)
            {
                // Show a notification message
                Window.Dispatcher.Invoke(() =>
               Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label", (string)null, (CultureInfo)null)));
                // True tells the caller the catalog was saved.
                return true;
            }
            else
            {
                // The error snackbar is shown and false is returned to report the failure.
                Window.Dispatcher.Invoke(() =>
               Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", "", null)));
                return false;
            }
        }
        #endregion

        #region Dispose

        private bool disposedValue;

        /// <summary>
        /// The base is disposed first, then each child view model that was actually created.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            /// <summary>
            /// Dispose parent.
            /// </summary>
            base.Dispose(disposing);

            // The flag makes repeated Dispose calls skip the children after the first run.
            if (!disposedValue)
            {
                // MANAGED RESOURCES.
                if (disposing)
                {
                    // dispose managed state (managed objects)
                    if (_suppliersSearchListViewModel != null)
                    {
                        _suppliersSearchListViewModel.Dispose();
                        _suppliersSearchListViewModel = null;
                    }

                    if (_stereoDefinitionComponentCatalogsInnerEditableListViewModel != null)
                    {
                        _stereoDefinitionComponentCatalogsInnerEditableListViewModel.Dispose();
                        _stereoDefinitionComponentCatalogsInnerEditableListViewModel = null;
                    }

                    if (_stereoDefinitionPreAssemblyCatalogsInnerEditableListViewModel != null)
                    {
                        _stereoDefinitionPreAssemblyCatalogsInnerEditableListViewModel.Dispose();
                        _stereoDefinitionPreAssemblyCatalogsInnerEditableListViewModel = null;
                    }
                }

                disposedValue = true;
            }
        }
        #endregion
    }
}
