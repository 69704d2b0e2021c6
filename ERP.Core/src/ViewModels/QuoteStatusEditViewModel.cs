/*
 * Edit screen for a quote status, mainly its colour. The Color property converts between the
 * entity's colour string and a WPF Color. On read, it parses the string when the backing field's
 * text equals ScoreTypeModel.NoColor and the entity has a colour. On write, it stores
 * Color.ToString() back on the entity. PromptColorPicker writes the picked string straight to the
 * entity. SaveAsync saves through the model, refreshes the source list when there is one, and
 * queues a success or error message.
 */
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using System;
using System.Threading.Tasks;
using System.Windows.Media;

namespace ERP.Core.ViewModels
{
    public class QuoteStatusEditViewModel : BaseEditViewModel<QuoteStatusModel, Database.QuoteStatus>
    {
        #region Parameters

        private DelegateCommand _promptColorPickerCommand;
        public DelegateCommand PromptColorPickerCommand
        {
            get
            {
                if (_promptColorPickerCommand == null)
                    _promptColorPickerCommand = new DelegateCommand((param) => PromptColorPicker());
                return _promptColorPickerCommand;
            }
        }

        private Color _color;
        public Color Color
        {
            get
            {
                //Hack to bypass if the object is null
                if (_color.ToString() == ScoreTypeModel.NoColor && !string.IsNullOrWhiteSpace(Model.Entity.Color))
                {
                    //Split and convert all the numbers
                    var a = Convert.ToInt32(Model.Entity.Color.Substring(1, 2), 16);
                    // Reads the string as "#AARRGGBB", e.g. "#FF336699" gives 255, 51, 102, 153
                    // for alpha, red, green and blue; a string shorter than nine characters makes
                    // Substring throw.
                    var b = Convert.ToInt32(Model.Entity.Color.Substring(3, 2), 16);
                    var c = Convert.ToInt32(Model.Entity.Color.Substring(5, 2), 16);
                    var d = Convert.ToInt32(Model.Entity.Color.Substring(7, 2), 16);
                    _color = Color.FromArgb(Convert.ToByte(a), Convert.ToByte(b), Convert.ToByte(c), Convert.ToByte(d));
                }
                return _color;
            }
            set
            {
                _color = value;
                // Color.ToString yields the same "#AARRGGBB" form, so the stored string can be
                // parsed again by the getter.
                Model.Entity.Color = _color.ToString();
                NotifyPropertyChanged("Color");
            }
        }

        #endregion

        #region Constructor(s)
        public QuoteStatusEditViewModel(IEditableListViewModel<QuoteStatusModel, Database.QuoteStatus> editableListViewModel, int QuoteStatusId)
            : base(editableListViewModel, QuoteStatusId)
        {
            // The model is reloaded by id with this view model's DbContext before
            // InitializeViewModel runs.
            Model = new QuoteStatusModel(QuoteStatusId, DbContext);
            InitializeViewModel();
        }
        #endregion
        #region Methods
        public async Task PromptColorPicker()
        {
            var ColorString = await DialogsManager.PromptColorPicker();
            // An empty or whitespace result leaves the stored colour unchanged.
            if (!string.IsNullOrWhiteSpace(ColorString))
                Model.Entity.Color = ColorString;
        }

        public override async Task<bool> SaveAsync()
        {
            var model = Model.Save(DbContext);
            if (model != null)
            {
                // The source list may be null, so it is refreshed only when one was supplied.
                if (SourceEditableListViewModel != null)
                    SourceEditableListViewModel.Filter();

                Window.Dispatcher.Invoke(() =>
                    Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label", null, null))
                );
                return true;
            }
            Window.Dispatcher.Invoke(() =>
            Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", "", null))
        );
            return false;
        }
        #endregion
        #region IDisposable Support
        private bool disposedValue = false;

        /// <summary>
        /// The base class is disposed first; the flag records that disposal has already taken
        /// place.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (!disposedValue)
            {
                disposedValue = true;
            }
        }
        #endregion
    }
}
