/*
 * Creates a new stereo definition catalog together with its component and pre-assembly child rows.
 * The constructor sets the validity range to the current calendar year. A supplier search list and
 * two inner editable lists are built on first read. The inner lists receive the entity's child
 * collections and this view model's DbContext, the same context that SaveAsync later passes to
 * Model.Save. After a save the source list is refiltered when one exists, and a success or error
 * snackbar is queued on the window's dispatcher.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using System.Threading.Tasks;
using System.Windows;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Interfaces.Queries;
using System;
using System.Windows.Threading;
using System.Globalization;
using ERP.Core.ViewModels.StereoDefinitionComponentCatalogs;
using ERP.Core.ViewModels.StereoDefinitionPreAssemblyCatalogs;
using ERP.Core.ViewModels.SuppliersView;

namespace ERP.Core.ViewModels
{
    public class StereoDefinitionCatalogAddViewModel : BaseAddViewModel<StereoDefinitionCatalogModel, StereoDefinitionCatalog>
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
                      // Seeded with SupplierId as it is at first read, then reused for the life of
                      // this view model.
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
                    // Receives the entity's live component collection and the shared DbContext, so
                    // its edits act on the same entity graph that Model.Save receives.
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
                    // Receives the live pre-assembly collection and the shared DbContext, in the
                    // same way as the component list.
                    _stereoDefinitionPreAssemblyCatalogsInnerEditableListViewModel = new StereoDefinitionPreAssemblyCatalogsInnerEditableListViewModel(Model.Entity.StereoDefinitionPreAssemblyCatalogs, DbContext);
                }

                return _stereoDefinitionPreAssemblyCatalogsInnerEditableListViewModel;
            }
        }



        #endregion

        #endregion
        #region Constructors

        public StereoDefinitionCatalogAddViewModel(IEditableListViewModel<StereoDefinitionCatalogModel, StereoDefinitionCatalog> editableListViewModel,
                                        StereoDefinitionCatalogModel entityModel)
            : base(editableListViewModel, entityModel)
        {
            // For any day in year Y, EffectiveDate becomes 1 January Y and ExpirationDate 31
            // December Y, both at midnight, so the range covers the whole calendar year.
            Model.Entity.EffectiveDate = new DateTime(DateTime.Today.Year, 1, 1);
            Model.Entity.ExpirationDate = new DateTime(DateTime.Today.Year, 12, 31);
        }

        #endregion
        #region Methods

        /// <summary>
        /// Model.Save returns the saved entity, or null when saving failed; only that null check
        /// decides between the two branches.
        /// </summary>
        public async override Task<bool> SaveAsync()
        {

            var entity = Model.Save(DbContext);

            // Both branches queue their snackbar through Window.Dispatcher.Invoke, so the message
            // is enqueued on the window's thread.
            if (entity is not null)
            {
                // Refiltering makes the new catalog show up in the source list. The step is
                // skipped when the view was opened without a source list.
                if (SourceEditableListViewModel != null)
                {

                    // Refresh search results adding the new entity.
                    SourceEditableListViewModel.Filter();
                }

                // Show a notification message
                Window.Dispatcher.Invoke(() =>
                Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label", (string)null, (CultureInfo)null)));

                // True tells the caller the catalog was saved.
                return true;
            }
            else
            {
                // The error snackbar is shown and false reports the failure to the caller.
                Window.Dispatcher.Invoke(() =>
               Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", "", null)));
                return false;
            }
        }
        #endregion

        #region  Dispose

        // To detect redundant calls
        private bool disposedValue;

        /// <summary>
        /// The base is disposed first. Each of the three child view models is disposed only if its
        /// property was ever read, then nulled.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            /// <summary>
            /// Dispose parent.
            /// </summary>
            base.Dispose(disposing);

            // Guards against disposing the children twice when Dispose is called again.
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
