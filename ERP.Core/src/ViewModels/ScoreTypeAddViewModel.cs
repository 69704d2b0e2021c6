/*
 * Backs the dialog that creates a score type. The user picks a scores-management mode from combo
 * items built once, and the Ribbons mode is offered only when an app setting enables it. Picking a
 * mode writes it into the model and resets the color and product link. A product search limited to
 * ribbon products and a color-picker command support the form. SaveAsync persists the model,
 * refreshes the source list and shows a snackbar, while CancelAsync closes the dialog.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.ViewModels.Products;
using ERP.Core.ViewModels.ProductsView;
using ERP.Database;
using ERP.Database.DynaSearchs;
using ERP.Domain.Components.Queries;
using System.Linq.Expressions;
using ERP.Domain.ComboBoxItems;
using System.Threading.Tasks;
using ERP.Domain.Components;
using System.Data.Entity;
using System.Windows.Threading;

namespace ERP.Core.ViewModels
{
    public class ScoreTypeAddViewModel : BaseAddViewModel<ScoreTypeModel, ScoreType>
    {
        #region Properties declaration

        #region Commands
        private DelegateCommand _promptColorPickerCommand;
        /// <summary>
        /// Created on first read. The command runs PromptColorPicker and ignores the command
        /// parameter.
        /// </summary>
        public DelegateCommand PromptColorPickerCommand
        {
            get
            {
                if (_promptColorPickerCommand == null)
                {
                    _promptColorPickerCommand = new DelegateCommand(_ => PromptColorPicker());
                }

                return _promptColorPickerCommand;
            }
        }
        #endregion

        private Dictionary<ScoresManagement, string> _scoresManagementComboItems;
        /// <summary>
        /// Built once and cached. Scores and Cutting both use the same resource label. The Ribbons
        /// entry is added only if "ManufacturingInformations.CanShowRibbonsTab" is true at the
        /// first read, so later changes to that setting do not show up here.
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

                    // Verificar App Settings
                    if (AppSettings.GetValue<bool>("ManufacturingInformations.CanShowRibbonsTab"))
                    {
                        _scoresManagementComboItems.Add(ScoresManagement.Ribbons, Properties.Resources.ComboBoxes_ScoresManagement_Items_Ribbons);
                    }
                }

                return _scoresManagementComboItems;
            }
        }

        private ScoresManagement _scoresManagement;
        /// <summary>
        /// Reading this property also copies the backing value into Model.ScoresManagement, so a
        /// binding read keeps the model in step.
        /// </summary>
        public ScoresManagement ScoresManagement
        {
            get
            {
                Model.ScoresManagement = _scoresManagement;
                return _scoresManagement;
            }
            // Changing the mode clears the entity's ProductId and sets Color to zero-alpha black.
            // The Color setter then writes that color's string into Model.Entity.Color, so after
            // this setter the entity holds that string rather than null.
            set
            {
                _scoresManagement = value;
                Model.ScoresManagement = _scoresManagement;

                // Removemos a cor, para forçar o utilizador a escolher uma cor válida para as bobinas
                Model.Entity.Color = null;

                // Removemos a referência ao artigo
                Model.Entity.ProductId = null;

                Color = System.Windows.Media.Color.FromArgb(0, 0, 0, 0);

                NotifyPropertyChanged(nameof(ScoresManagement));
                // IsScoreRibbon depends on this mode, so it is notified here as well.
                NotifyPropertyChanged(nameof(IsScoreRibbon));
            }
        }

        /// <summary>
        /// This flag is true only for the Ribbons mode.
        /// </summary>
        public bool IsScoreRibbon
        {
            get => _scoresManagement == ScoresManagement.Ribbons;
        }

        private Color _color;
        /// <summary>
        /// Each assignment writes the color's string form into the entity. Model.Entity.Color
        /// therefore follows this property.
        /// </summary>
        public Color Color
        {
            get => _color;
            set
            {
                _color = value;
                Model.Entity.Color = _color.ToString();
                NotifyPropertyChanged(nameof(Color));
            }
        }

        private ProductsDynaSearchListViewModel _productsSearchListViewModel;
        /// <summary>
        /// Created on first read, bound to this dialog's Window and limited to products whose type
        /// is Ribbon. The id is copied into a local variable before the lambda captures it.
        /// </summary>
        public ProductsDynaSearchListViewModel ProductsSearchListViewModel
        {
            get
            {
                if (_productsSearchListViewModel == null)
                {
                    _productsSearchListViewModel = new ProductsDynaSearchListViewModel(Window);

                    int productTypeId = ProductGroupProductTypes.Ribbon;

                    _productsSearchListViewModel.DefaultWhereExpressions.Add(x => x.ProductTypeId == productTypeId);
                }

                return _productsSearchListViewModel;
            }
        }
        #endregion

        #region Class constructors
        public ScoreTypeAddViewModel(
            IEditableListViewModel<ScoreTypeModel, ScoreType> editableListViewModel,
            ScoreTypeModel entityModel) : base(editableListViewModel, entityModel)
        {

        }
        #endregion

        #region Class destructors
        #endregion

        #region Functions and methods
        /// <summary>
        /// A null or blank result from the picker leaves the entity's color unchanged. The value is
        /// written to the entity directly, not through the Color property, so Color and its change
        /// notification are not updated.
        /// </summary>
        public async Task PromptColorPicker()
        {
            string color = await DialogsManager.PromptColorPicker();

            if (!string.IsNullOrWhiteSpace(color))
            {
                Model.Entity.Color = color;
            }
        }

        /// <summary>
        /// The source list is refreshed only when the save succeeds, and the refresh happens before
        /// the snackbar is queued. A null result from Model.Save selects the error message. Nothing
        /// is awaited.
        /// </summary>
        public override async Task<bool> SaveAsync()
        {
            // Save the ScoreType
            var entity = Model.Save(DbContext);

            if (entity != null)
            {
                // Refresh Scores Type
                SourceEditableListViewModel.Filter();

                Window.Dispatcher.Invoke(() => {
                    Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label"));
                });

                return true;
            }
            else
            {
                Window.Dispatcher.Invoke(() => {
                    Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", ""));
                });

                return false;
            }
        }

        /// <summary>
        /// The dialog is closed on the application's dispatcher. Nothing is saved.
        /// </summary>
        public override async Task CancelAsync()
        {
            Application.Current.Dispatcher.Invoke(() => {
                CloseDialog();
            });
        }
        #endregion

        #region Event and events methods
        #endregion
    }
}
