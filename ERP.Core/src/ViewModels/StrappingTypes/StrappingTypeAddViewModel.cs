/*
 * Dialog view model for adding a strapping type. Saving persists the model through the view
 * model's DbContext, refreshes the list that opened the dialog, and reports the outcome as a
 * snackbar message. Cancelling only closes the dialog on the UI thread.
 */
namespace ERP.Core.ViewModels.StrappingTypes
{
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

    public class StrappingTypeAddViewModel : BaseAddViewModel<StrappingTypeModel, StrappingType>
    {
        public StrappingTypeAddViewModel(IEditableListViewModel<StrappingTypeModel, StrappingType> editableListViewModel, StrappingTypeModel model)
            : base(editableListViewModel, model)
        {
        }

        /// <inheritdoc />
        public override async Task<bool> SaveAsync()
        {
            // A null result is treated as a failed save; any non-null entity counts as success.
            StrappingType savedEntity = this.Model.Save(this.DbContext);

            if (savedEntity != null)
            {
                // Refreshing the source list first means the new row is already visible when the
                // success message appears.
                this.SourceEditableListViewModel.Filter();
                // Dispatcher.Invoke runs the enqueue on the thread that owns the window, because
                // WPF controls may only be touched there.
                this.Window.Dispatcher.Invoke(() => this.Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label")));
                return true;
            }

            // On failure the dialog stays open with its data intact, and the false result tells
            // the caller that nothing was saved.
            this.Window.Dispatcher.Invoke(() => this.Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", string.Empty)));
            return false;
        }

        /// <inheritdoc />
        public override async Task CancelAsync()
        {
            Application.Current.Dispatcher.Invoke(() => this.CloseDialog());
        }
    }
}
