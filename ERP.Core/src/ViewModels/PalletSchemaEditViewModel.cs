/*
 * Drives the dialog for editing an existing pallet schema. The constructor loads the schema by id
 * through the base database context, then initialises the view model. Disposition and orientation
 * combo items are built the same way as when adding. Choosing the Mosaic disposition clears and
 * disables the second layer count. Saving works as in the add dialog: a success filters the list
 * again and shows a confirmation, and a failure shows an error message.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.PalletSchemas;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels {
    public class PalletSchemaEditViewModel : BaseEditViewModel<PalletSchemaModel, PalletSchema> {

        private Dictionary<string, string> _dispositionTypesComboItems;
        private Dictionary<string, string> _orientationsComboItems;
        public Dictionary<string, string> DispositionTypesComboItems => _dispositionTypesComboItems
           ?? (_dispositionTypesComboItems = Enum.GetNames(typeof(PalletSchemaDispositionTypeEnum))
                .Select(x => new { Key = x, Value = App.Resources.GetByKey($"ComboBoxes.DispositionTypes.Items.{x}") })
                .ToDictionary(x => x.Key, x => x.Value));
        public Dictionary<string, string> OrientationsComboItems => _orientationsComboItems
           ?? (_orientationsComboItems = Enum.GetNames(typeof(PalletSchemaOrientationEnum))
                .Select(x => new { Key = x, Value = App.Resources.GetByKey($"ComboBoxes.Orientations.Items.{x}") })
                .ToDictionary(x => x.Key, x => x.Value));

        public string DispositionType {
            get => Model.Entity.DispositionType;
            set {
                Model.Entity.DispositionType = value;
                if (Model.Entity.DispositionType == nameof(PalletSchemaDispositionTypeEnum.Mosaic)) {
                    // Writes the entity directly, so unlike the add dialog no Layers2 notification
                    // or redraw happens here.
                    Model.Entity.Layers2 = null;
                }

                NotifyPropertyChanged(nameof(DispositionType));
                NotifyPropertyChanged(nameof(IsLayers2Enabled));
            }
        }

        public bool IsLayers2Enabled => Model.Entity.DispositionType != nameof(PalletSchemaDispositionTypeEnum.Mosaic);

        public PalletSchemaEditViewModel(IEditableListViewModel<PalletSchemaModel, PalletSchema> editableListViewModel, int palletSchemaId) : base(editableListViewModel, palletSchemaId) {
            // The model must be in place before InitializeViewModel runs, since initialisation
            // works on the loaded schema.
            Model = new PalletSchemaModel(palletSchemaId, DbContext);
            InitializeViewModel();
        }

        /// <summary>
        /// Returns false with an error snackbar when Model.Save yields null; otherwise it filters
        /// the list again and confirms.
        /// </summary>
        public override async Task<bool> SaveAsync() {
            var entity = Model.Save(DbContext);

            if (entity != null) {
                SourceEditableListViewModel.Filter();
                Window.Dispatcher.Invoke(() => Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label")));
                return true;
            }

            Window.Dispatcher.Invoke(() => Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", "")));
            return false;
        }

        public override async Task CancelAsync() { }
    }
}
