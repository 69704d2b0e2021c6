/*
 * Backs the form for creating a purchase order status, including a color. The color can be set
 * through the bound Color property or through a picker dialog opened by PromptColorPickerCommand.
 * Both routes store the color as a string on the model's entity. SaveAsync then persists the
 * model, refreshes the source list when present, and reports the result on the window's UI thread.
 */
namespace ERP.Core.ViewModels
{
    using ERP.Core.Interfaces;
    using ERP.Core.Interfaces.ViewModels.Lists;
    using ERP.Core.Models;
    using ERP.Core.UserControls.ApplicationFunctionalities;
    using ERP.Database;
    using System.Threading.Tasks;
    using System.Windows.Media;

    public class PurchaseOrderStatusAddViewModel : BaseAddViewModel<PurchaseOrderStatusModel, PurchaseOrderStatus>
    {
        private DelegateCommand _promptColorPickerCommand;
        public DelegateCommand PromptColorPickerCommand
        {
            get
            {
                // Created lazily on first read and reused afterwards. The command ignores its
                // parameter and does not await the task returned by PromptColorPicker.
                if (this._promptColorPickerCommand == null)
                    this._promptColorPickerCommand = new DelegateCommand((param) => this.PromptColorPicker());
                return this._promptColorPickerCommand;
            }
        }

        private Color _color;
        public Color Color
        {
            get { return this._color; }
            set
            {
                this._color = value;
                // The entity keeps the color as text. WPF's Color.ToString gives the #AARRGGBB
                // form, for example "#FF336699".
                this.Model.Entity.Color = this._color.ToString();
                this.NotifyPropertyChanged("Color");
            }
        }

        public PurchaseOrderStatusAddViewModel(IEditableListViewModel<PurchaseOrderStatusModel, PurchaseOrderStatus> editableListViewModel, PurchaseOrderStatusModel entityModel) : base(editableListViewModel, entityModel)
        {

        }

        public async Task PromptColorPicker()
        {
            // A null, empty or whitespace result leaves the entity's color unchanged. Any other
            // string is stored exactly as the dialog returned it.
            string result = await DialogsManager.PromptColorPicker();
            if (string.IsNullOrWhiteSpace(result) == false)
            {
                this.Model.Entity.Color = result;
            }

            return;
        }

        public override async Task<bool> SaveAsync()
        {
            // Save returns null on failure; with no await the method finishes synchronously.
            PurchaseOrderStatus result = this.Model.Save(this.DbContext);
            if (result != null)
            {
                if (this.SourceEditableListViewModel != null)
                {
                    // The source list is optional; re-filtering lets it show the new status.
                    this.SourceEditableListViewModel.Filter();
                }

                this.Window.Dispatcher.Invoke(() => this.Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label")));
                return true;
            }
            else
            {
                this.Window.Dispatcher.Invoke(() => this.Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", "")));
                return false;
            }
        }

        #region IDisposable Support
        private bool disposedValue = false;

        protected override void Dispose(bool disposing)
        {
            // Base disposal runs on every call. The local flag only records that disposal has
            // happened at least once.
            base.Dispose(disposing);

            if (!disposedValue)
            {
                disposedValue = true;
            }
        }
        #endregion
    }
}
