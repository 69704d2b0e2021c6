/*
 * Dialog view model for editing an existing strapping type. The constructor loads the entity by id
 * into a fresh model, then initializes the view model. Saving works like the add dialog: it
 * persists, refreshes the source list and shows a snackbar. Cancelling closes the dialog and then
 * reverts the tracked entity to its stored values, so abandoned edits do not linger in the
 * context.
 */
namespace ERP.Core.ViewModels.StrappingTypes
{
    using System;
    using System.Data.Entity;
    using System.Threading.Tasks;
    using System.Windows;

    using CrystalDecisions.CrystalReports.Engine;
    using CrystalDecisions.Shared;

    using ERP.Core.Interfaces.ViewModels.Lists;
    using ERP.Core.Models;
    using ERP.Core.Utils;
    using ERP.Core.ViewModels;
    using ERP.Database;
    using ERP.Domain.Extensions;

    /// <summary>
    /// View model of StrappingType edit.
    /// </summary>
    public class StrappingTypeEditViewModel : BaseEditViewModel<StrappingTypeModel, StrappingType>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StrappingTypeEditViewModel"/> class.
        /// </summary>
        /// <param name="editableListViewModel">Editable list of strapping types that opened this edition.</param>
        /// <param name="wrappingTypeId">the id of the object to show.</param>
        public StrappingTypeEditViewModel(IEditableListViewModel<StrappingTypeModel, StrappingType> editableListViewModel, int wrappingTypeId)
            : base(editableListViewModel, wrappingTypeId)
        {
            // The model is built with this view model's own DbContext, the same context that
            // SaveAsync and CancelAsync use later, so edits are tracked where they are saved or
            // reverted.
            this.Model = new StrappingTypeModel(wrappingTypeId, this.DbContext);
            this.InitializeViewModel();
        }

        public override async Task<bool> SaveAsync()
        {
            StrappingType savedEntity = this.Model.Save(this.DbContext);

            if (savedEntity != null)
            {
                this.SourceEditableListViewModel.Filter();
                this.Window.Dispatcher.Invoke(() => this.Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label")));
                return true;
            }

            this.Window.Dispatcher.Invoke(() => this.Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", string.Empty)));
            return false;
        }

        /// <inheritdoc />
        public override async Task CancelAsync()
        {
            // The dialog closes before the reload is awaited, so the user does not wait on the
            // database round trip.
            Application.Current.Dispatcher.Invoke(() => this.CloseDialog());

            // A new entity has no stored row to reload from, so it is skipped.
            if (!this.Model.Entity.IsNew)
            {
                // ReloadAsync overwrites the entity's current values with those in the database,
                // discarding changes made in the dialog.
                await this.DbContext.Entry(this.Model.Entity).ReloadAsync();
            }
        }
    }
}
