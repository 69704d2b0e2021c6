// ReSharper disable ExpressionIsAlwaysNull
// StyleCop.Analyzers.ReadabilityRules, SA1118: Parameter should not span multiple lines
// StyleCop.Analyzers.ReadabilityRules, SA1119: Statement should not use unnecessary parenthesis
#pragma warning disable SA1118
#pragma warning disable SA1119

namespace ERP.Core.ViewModels
{
    using System.Threading.Tasks;
    using System.Windows;

    using ERP.Core.Interfaces.ViewModels.Lists;
    using ERP.Core.Models;
    using ERP.Database;


    /// <summary>
    /// Edits one transport type, loaded by Id.
    /// </summary>
    public class TransportTypeEditViewModel
        : BaseEditViewModel<TransportTypeModel, TransportType>
    {
        public TransportTypeEditViewModel(IEditableListViewModel<TransportTypeModel, TransportType> editableListViewModel, int transportTypeId)
            : base(editableListViewModel, transportTypeId)
        {
            // The model is reloaded from the Id with this view model's DbContext, which SaveAsync
            // reuses, and InitializeViewModel is called only once Model is set.
            this.Model = new TransportTypeModel(transportTypeId, this.DbContext);
            this.InitializeViewModel();
        }

        /// <summary>
        /// Runs synchronously with no await. A non-null result from Save refreshes the owning list
        /// before the success message is queued, and null queues only the error message.
        /// </summary>
        public override async Task<bool> SaveAsync()
        {
            TransportType savedTransportType = this.Model.Save(this.DbContext);

            if (savedTransportType != null)
            {
                this.SourceEditableListViewModel.Filter();
                this.Window.Dispatcher.Invoke(
                    () =>
                        {
                            this.Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label"));
                        });

                return true;
            }
            else
            {
                this.Window.Dispatcher.Invoke(
                    () =>
                        {
                            this.Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", ""));
                        });

                return false;
            }
        }

        /// <summary>
        /// Cancel performs no work.
        /// </summary>
        public override async Task CancelAsync()
        {
        }
    }
}
