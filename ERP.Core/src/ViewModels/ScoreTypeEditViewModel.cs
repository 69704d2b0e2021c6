/*
 * Backs the edit form for one score type: it loads the score type by id into a ScoreTypeModel and
 * writes every edit straight onto Model and its Entity. The ScoresManagement choice drives the
 * rest. Picking a mode clears the entity's color and product, resets the Color property and raises
 * IsScoreRibbon along with it. Color converts between a WPF Color and the entity's "#AARRGGBB"
 * text. SaveAsync saves through Model.Save with the view model's DbContext, refreshes the source
 * list on success and reports the outcome in the window's message queue on the UI thread.
 */
using ERP.Database;
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.ViewModels.ProductsView;
using ERP.Domain.ComboBoxItems;
using ERP.Domain.Components;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Media;

namespace ERP.Core.ViewModels
{
    public class ScoreTypeEditViewModel : BaseEditViewModel<ScoreTypeModel, Database.ScoreType>
    {
        #region Fields

        private DelegateCommand _promptColorPickerCommand;

        private Dictionary<ScoresManagement, string> _scoresManagementComboItems;
        private ScoresManagement _scoresManagement;

        private ProductsDynaSearchListViewModel _productsSearchListViewModel;

        private Color _color;

        #endregion

        #region DelegateCommands

        public DelegateCommand PromptColorPickerCommand
        {
            get
            {
                if (_promptColorPickerCommand == null)
                {
                    _promptColorPickerCommand = new DelegateCommand(
                        (param) => PromptColorPicker()
                    );
                }
                return _promptColorPickerCommand;
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Built lazily as a map from mode to combo-box label. Ribbons is offered only when the
        /// "ManufacturingInformations.CanShowRibbonsTab" setting is true, and that setting is read
        /// once, on first access.
        /// </summary>
        public Dictionary<ScoresManagement, string> ScoresManagementComboItems
        {
            get
            {
                if (_scoresManagementComboItems == null)
                {
                    _scoresManagementComboItems = new Dictionary<ScoresManagement, string>();

                    _scoresManagementComboItems.Add(ScoresManagement.Scores, Properties.Resources.Boms_TabControls_Paper_Scores_Label);
                    _scoresManagementComboItems.Add(ScoresManagement.Cutting, Properties.Resources.Boms_TabControls_Paper_Scores_Label);

                    if (AppSettings.GetValue<bool>("ManufacturingInformations.CanShowRibbonsTab"))
                    {
                        _scoresManagementComboItems.Add(ScoresManagement.Ribbons, Properties.Resources.ComboBoxes_ScoresManagement_Items_Ribbons);
                    }
                }

                return _scoresManagementComboItems;
            }
        }

        public ScoresManagement ScoresManagement
        {
            // Every read forces Ribbons when the model already marks the score type as a ribbon,
            // then writes the mode back to Model. This keeps Model.ScoresManagement matching what
            // the view shows even if the setter was never called.
            get
            {
                if (Model.IsScoreRibbon)
                {
                    _scoresManagement = ScoresManagement.Ribbons;
                }

                Model.ScoresManagement = _scoresManagement;
                
                return _scoresManagement;
            }
            // Switching mode wipes the entity's Color and ProductId. The following assignment of
            // transparent black goes through the Color setter, which writes that color's text
            // ("#00000000") back into Entity.Color and raises its own change notification.
            set
            {
                _scoresManagement = value;
                Model.ScoresManagement = _scoresManagement;

                Model.Entity.Color = null;
                Model.Entity.ProductId = null;

                Color = Color.FromArgb(0, 0, 0, 0);

                NotifyPropertyChanged("ScoresManagement");
                // IsScoreRibbon depends on _scoresManagement, so it is raised here as well.
                NotifyPropertyChanged("IsScoreRibbon");
            }
        }

        public bool IsScoreRibbon
        {
            // True when either the model flags a ribbon or the user picked Ribbons.
            get { return Model.IsScoreRibbon || this._scoresManagement == ScoresManagement.Ribbons; }
        }

        public ProductsDynaSearchListViewModel ProductsSearchListViewModel
        {
            // Created once with the entity's current ProductId, or 0 when none is set; later
            // changes to ProductId do not recreate it.
            get 
            {
                if (_productsSearchListViewModel == null)
                {
                    _productsSearchListViewModel = new ProductsDynaSearchListViewModel(
                        Model.Entity.ProductId.GetValueOrDefault(),
                        Window,
                        true
                    );
                    int productTypeId = Domain.ComboBoxItems.ProductGroupProductTypes.Ribbon;
                    // Limits the search to products whose type is the Ribbon product type.
                    _productsSearchListViewModel.DefaultWhereExpressions.Add(x => x.ProductTypeId == productTypeId);
                }

                return _productsSearchListViewModel;
            }
        }

        public Color Color
        {
            get
            {
                // Parses Entity.Color only while _color still matches ScoreTypeModel.NoColor and
                // the entity has text. The text is read as hex #AARRGGBB, so "#FF102030" gives
                // A=255, R=16, G=32, B=48. After that, later changes to Entity.Color are not
                // picked up here.
                if (_color.ToString() == ScoreTypeModel.NoColor && !string.IsNullOrWhiteSpace(Model.Entity.Color))
                {
                    int colorA = System.Convert.ToInt32(Model.Entity.Color.Substring(1, 2), 16);
                    int colorR = System.Convert.ToInt32(Model.Entity.Color.Substring(3, 2), 16);
                    int colorG = System.Convert.ToInt32(Model.Entity.Color.Substring(5, 2), 16);
                    int colorB = System.Convert.ToInt32(Model.Entity.Color.Substring(7, 2), 16);
                    _color = Color.FromArgb(System.Convert.ToByte(colorA), System.Convert.ToByte(colorR), System.Convert.ToByte(colorG), System.Convert.ToByte(colorB));
                }

                return _color;
            }
            set 
            {
                // Stores the color's WPF text form, "#AARRGGBB", which is the same layout the
                // getter parses back.
                _color = value;
                Model.Entity.Color = _color.ToString();
                NotifyPropertyChanged("Color");
            }
        }

        #endregion

        #region Constructors

        public ScoreTypeEditViewModel(IEditableListViewModel<ScoreTypeModel, Database.ScoreType> editableListViewModel, int scoreTypeId)
            : base(editableListViewModel, scoreTypeId)
        {
            
            // Replaces Model with one loaded by id through this view model's DbContext, before
            // InitializeViewModel runs.
            this.Model = new ScoreTypeModel(scoreTypeId, this.DbContext);
            
            this.InitializeViewModel();
        }

        #endregion

        #region Methods

        public async Task PromptColorPicker()
        {
            // Only a non-blank result is written to Entity.Color; an empty result leaves the
            // current color as it is.
            var result = await DialogsManager.PromptColorPicker();

            if (!string.IsNullOrWhiteSpace(result))
            {
                Model.Entity.Color = result;
            }
        }

        #endregion

        #region Overriden methods

        public async override Task<bool> SaveAsync()
        {
            // Model.Save returning null selects the error branch below.
            ScoreType scoreType = Model.Save(this.DbContext);

            if (scoreType != null)
            {
                // Re-runs the list's filter so the saved score type shows with its new values.
                this.SourceEditableListViewModel.Filter();
                // The message is enqueued through the window's dispatcher so the UI update runs on
                // the UI thread.
                this.Window.Dispatcher.Invoke(
                    () =>
                    {
                        this.Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label"));
                    }
                );
                return true;
            }
            else
            {
                this.Window.Dispatcher.Invoke(
                    () =>
                    {
                        Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar"));
                    }
                );
                return false;
            }
        }

        public async override Task CancelAsync()
        {
            // Closes the dialog on the application's UI thread; no edits are reverted here.
            System.Windows.Application.Current.Dispatcher.Invoke(
                () =>
                {
                    this.CloseDialog();
                });
        }

        #endregion
    }
}
