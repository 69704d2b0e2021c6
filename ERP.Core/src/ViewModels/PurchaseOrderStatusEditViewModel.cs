/*
 * Backs the form for editing a purchase order status, including its color. The Color getter lazily
 * converts the entity's stored #AARRGGBB string into a Color and caches it in _color. The setter
 * and the picker dialog both write the string back to the entity. SaveAsync persists the model,
 * re-filters the source list when present, and reports the outcome on the window's UI thread.
 * After the picker changes the entity, the cache is reset so the next read parses the new value.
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

    public class PurchaseOrderStatusEditViewModel : BaseEditViewModel<PurchaseOrderStatusModel, PurchaseOrderStatus>
    {
        private DelegateCommand _promptColorPickerCommand;
        public DelegateCommand PromptColorPickerCommand
        {
            get
            {
                // Built once on first access. The lambda discards its parameter and fires
                // PromptColorPicker without awaiting it.
                if (this._promptColorPickerCommand == null)
                    this._promptColorPickerCommand = new DelegateCommand((param) => this.PromptColorPicker());
                return this._promptColorPickerCommand;
            }
        }

        private Color _color;
        public Color Color
        {
            get
            {
                // The string is parsed only while the cached value's text equals
                // ScoreTypeModel.NoColor and the entity has a non-blank color. Otherwise the
                // cached value is returned as is.
                if (this._color.ToString() == ScoreTypeModel.NoColor && string.IsNullOrWhiteSpace(this.Model.Entity.Color) == false)
                {
                    // The stored string must have at least nine characters in #AARRGGBB form,
                    // since it is read as four two-digit hex pairs after the leading character.
                    // For example, "#FF336699" gives A=255, R=51, G=102, B=153.
                    int scA = System.Convert.ToInt32(this.Model.Entity.Color.Substring(1, 2), 16);
                    int scR = System.Convert.ToInt32(this.Model.Entity.Color.Substring(3, 2), 16);
                    int scG = System.Convert.ToInt32(this.Model.Entity.Color.Substring(5, 2), 16);
                    int scB = System.Convert.ToInt32(this.Model.Entity.Color.Substring(7, 2), 16);

                    this._color = Color.FromArgb(System.Convert.ToByte(scA), System.Convert.ToByte(scR), System.Convert.ToByte(scG), System.Convert.ToByte(scB));
                }

                return this._color;
            }
            set
            {
                this._color = value;
                // Writing back through Color.ToString keeps the entity in the same #AARRGGBB form
                // that the getter parses.
                this.Model.Entity.Color = this._color.ToString();
                this.NotifyPropertyChanged("Color");
            }
        }

        public PurchaseOrderStatusEditViewModel(IEditableListViewModel<PurchaseOrderStatusModel, PurchaseOrderStatus> editableListViewModel, int PurchaseOrderStatusId) : base(editableListViewModel, PurchaseOrderStatusId)
        {
            // The model is loaded by id through the base's DbContext before InitializeViewModel
            // runs.
            this.Model = new PurchaseOrderStatusModel(PurchaseOrderStatusId, this.DbContext);
            this.InitializeViewModel();
        }

        public async Task PromptColorPicker()
        {
            string result = await DialogsManager.PromptColorPicker();
            if (string.IsNullOrWhiteSpace(result) == false)
            {
                this.Model.Entity.Color = result;
                // Resetting the cache to default(Color) and raising Color makes bindings read the
                // getter again. The getter re-parses the new string when the cached text matches
                // ScoreTypeModel.NoColor.
                this._color = default(Color);
                this.NotifyPropertyChanged("Color");
            }

            return;
        }

        public override async Task<bool> SaveAsync()
        {
            // Null from Save is the failure signal; the method has no await and runs
            // synchronously.
            PurchaseOrderStatus result = this.Model.Save(this.DbContext);
            if (result != null)
            {
                if (this.SourceEditableListViewModel != null)
                {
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
            // base.Dispose runs on every call; the flag is set only the first time.
            base.Dispose(disposing);

            if (!disposedValue)
            {
                disposedValue = true;
            }
        }
        #endregion
    }
}
