/*
 * Edits one existing container: the constructor loads it by id from the view model's DbContext
 * into Model, and SaveAsync writes it back and reports the outcome on the window's message queue.
 * A supplier search list is created lazily from the container's SupplierId, so Model must be
 * loaded before that property is first read.
 */
using MindFusion.Diagramming;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.ViewModels.Containers
{
    /// <summary>
    /// Defines the <see cref="ContainerEditViewModel" />.
    /// </summary>
    public class ContainerEditViewModel : BaseEditViewModel<ContainerModel, Container>
    {
        #region Private Fields
        private bool disposedValue;
        #endregion Private Fields

        #region Public Properties

        /// <summary>
        /// Gets the _suppliersSearchListViewModel.
        /// </summary>
        private SuppliersSearchListViewModel _suppliersSearchListViewModel;

        /// <summary>
        /// Gets the SuppliersSearchListViewModel.
        /// </summary>
        public SuppliersSearchListViewModel SuppliersSearchListViewModel
        {
            get
            {
                if (_suppliersSearchListViewModel == null)
                {
                    // GetValueOrDefault turns a missing SupplierId into 0; the search list is
                    // built once and is not rebuilt if SupplierId changes later.
                    _suppliersSearchListViewModel = new SuppliersSearchListViewModel(Model.Entity.SupplierId.GetValueOrDefault());
                }
                return _suppliersSearchListViewModel;
            }
        }
        #endregion Public Properties

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="ContainerEditViewModel"/> class.
        /// </summary>
        /// <param name="editableListViewModel">The editableListViewModel<see cref="IEditableListViewModel{ContainerModel, Container}"/>.</param>
        /// <param name="containerId">The containerId<see cref="int"/>.</param>
        public ContainerEditViewModel(IEditableListViewModel<ContainerModel, Container> editableListViewModel, int containerId) : base(editableListViewModel, containerId)
        {
            // Empty, so no related entities are requested explicitly when the container is loaded.
            List<string> explicitInclusionsList = new List<string>();

            // Model is set to the container loaded by containerId.
            Model = new ContainerModel(containerId, DbContext, explicitInclusionsList);
        }
        #endregion Constructors

        #region Public Methods

        /// <summary>
        /// Does the save.
        /// </summary>
        public override async Task<bool> SaveAsync()
        {
            // A null result counts as a failed save; any non-null entity counts as success.
            Container saveResult = Model.Save(DbContext);

            if (saveResult != null)
            {
                // Dispatcher.Invoke runs the enqueue on the window's UI thread and blocks until it
                // has run.
                Window.Dispatcher.Invoke(() =>
                {
                    Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label"));
                });
                return true;
            }

            Window.Dispatcher.Invoke(() =>
            {
                Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar"));
            });
            return false;
        }
        #endregion Public Methods

        #region Private Methods

        #region IDisposable Support

        /// <summary>
        /// The Dispose.
        /// </summary>
        /// <param name="disposing">The disposing<see cref="bool"/>.</param>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            // The flag only records that disposal happened; base.Dispose runs first on every call,
            // repeated ones included.
            if (!disposedValue)
            {
                disposedValue = true;
            }
        }
        #endregion IDisposable Support
        #endregion Private Methods
    }
}
