using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Database;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// View model associated with quote status add
    /// </summary>
    public class QuoteStatusAddViewModel : BaseAddViewModel<QuoteStatusModel, QuoteStatus>
    {
        #region FIELDS
        /// <summary>
        /// The command is created the first time it is requested and then reused.
        /// </summary>
        private DelegateCommand _promptColorPickerCommand;
        private Color _color;
        #endregion

        #region PROPERTIES

        public DelegateCommand PromptColorPickerCommand => _promptColorPickerCommand ?? (_promptColorPickerCommand = new DelegateCommand(param => PromptColorPicker()));

        public Color Color
        {
            get => _color;
            set
            {
                _color = value;
                // Setting Color also writes its string form to the entity, so the stored value
                // follows whatever Color.ToString() produces.
                Model.Entity.Color = _color.ToString();
                NotifyPropertyChanged("Color");
            }
        }

        #endregion

        #region CONSTRUCTORS

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="editableListViewModel">Source list viewmodel where the action is requested</param>
        /// <param name="entityModel">Model to work with</param>
        public QuoteStatusAddViewModel(IEditableListViewModel<QuoteStatusModel, QuoteStatus> editableListViewModel, QuoteStatusModel entityModel) : base(editableListViewModel, entityModel) { }

        #endregion

        #region METHODS

        /// <summary>
        /// Prompts a color picker to apply a color to the model
        /// </summary>
        /// <returns>Async task</returns>
        public async Task PromptColorPicker()
        {
            // The picker returns the colour as a string. An empty, whitespace or null result keeps
            // the current colour.
            string selectedColor = await DialogsManager.PromptColorPicker();

            if (!string.IsNullOrWhiteSpace(selectedColor))
                Model.Entity.Color = selectedColor;
        }

        /// <summary>
        /// Save the current ViewModel entity model into the database. Also executes some common operations, like cache clear or informe user footer
        /// </summary>
        /// <returns>Entity collection async task</returns>
        public override async Task<bool> SaveAsync()
        {
            // A null result from Model.Save is treated as a failed save.
            var finalEntity = Model.Save(DbContext);

            if (finalEntity != null)
            {
                // The source list is refreshed only when the screen was opened from a list, which
                // brings the new status into view.
                if (SourceEditableListViewModel != null)
                    SourceEditableListViewModel.Filter();

                // Snackbar messages are queued through the window's dispatcher so that SaveAsync
                // can be called from a non-UI thread.
                Window.Dispatcher.Invoke(() => Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label")));

                return true;
            }

            Window.Dispatcher.Invoke(() => Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", "")));

            return false;
        }

        #endregion

        #region IDisposable

        private bool disposedValue;

        protected override void Dispose(bool disposing)
        {
            // The base class is disposed first. This class has no resources of its own and only
            // records that disposal has happened.
            base.Dispose(disposing);

            if (!disposedValue)
            {
                disposedValue = true;
            }
        }

        #endregion
    }
}
