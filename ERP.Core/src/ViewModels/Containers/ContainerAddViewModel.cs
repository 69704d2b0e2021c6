using MindFusion.Diagramming;
using Newtonsoft.Json;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.Components.Queries;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using ERP.Core.Interfaces.ViewModels.Lists;

namespace ERP.Core.ViewModels.Containers
{
    /// <summary>
    /// Defines the <see cref="ContainerAddViewModel" />.
    /// </summary>
    public class ContainerAddViewModel : BaseAddViewModel<ContainerModel, Container>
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
            // Created on first use and kept for the life of this view model.
            get
            {
                if (_suppliersSearchListViewModel == null)
                {
                    _suppliersSearchListViewModel = new SuppliersSearchListViewModel();
                }
                return _suppliersSearchListViewModel;
            }
        }

        /// <summary>
        /// Gets a value indicating whether CanUserSaveAndClose.
        /// </summary>
        public virtual bool CanUserSaveAndClose => OnSave == null;
        /// <summary>
        /// Gets or sets the OnSave.
        /// </summary>
        public Func<ContainerModel, DynaWindow, Task> OnSave { get; set; }
        #endregion Public Properties

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="ContainerAddViewModel"/> class.
        /// </summary>
        /// <param name="editableListViewModel">The editableListViewModel<see cref="IEditableListViewModel{ContainerModel, Container}"/>.</param>
        /// <param name="entityModel">The entityModel<see cref="ContainerModel"/>.</param>
        public ContainerAddViewModel(IEditableListViewModel<ContainerModel, Container> editableListViewModel, ContainerModel entityModel) : base(editableListViewModel, entityModel)
        {
            // A new container that has no serial number yet starts out marked as closed.
            if (string.IsNullOrEmpty(entityModel.Entity.SerialNumber))
            {
                entityModel.Entity.IsClosed = true;
            }
        }
        #endregion Constructors

        #region Public Methods

        /// <summary>
        /// Performs no action on cancel.
        /// </summary>
        public override async Task CancelAsync()
        {
        }

        /// <summary>
        /// Does the save.
        /// </summary>
        public override async Task<bool> SaveAsync()
        {
            // When a caller supplies OnSave, it replaces the database save completely. Its task is
            // awaited before the method reports success.
            if (OnSave != null)
            {
                await OnSave(Model, Window);
                return true;
            }

            // A null result from Save is taken as a failed save.
            Container saveResult = Model.Save(DbContext);

            if (saveResult != null)
            {
                // The source list is optional; when present it is filtered again so the new
                // container appears in it.
                if (SourceEditableListViewModel != null)
                {
                    SourceEditableListViewModel.Filter();
                }
                // The snackbar message is marshalled onto the window's UI thread, because
                // SaveAsync may run off that thread.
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
            // Base cleanup runs on every call; the flag only records that disposal has happened.
            base.Dispose(disposing);
            if (!disposedValue)
            {
                disposedValue = true;
            }
        }
        #endregion IDisposable Support
        #endregion Private Methods
    }
}
