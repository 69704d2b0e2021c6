/*
 * Drives the dialog for adding a pallet schema. Most editable properties write straight into the
 * model or its entity, ask for a redraw of the pallet drawing, then raise a change notification so
 * the form updates live. Disposition and orientation choices come from enum names mapped to
 * localised labels. Choosing the Mosaic disposition clears and disables the second layer count.
 * Saving persists through the model, refreshes the source list and shows a localised message on
 * the window.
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
    public class PalletSchemaAddViewModel : BaseAddViewModel<PalletSchemaModel, PalletSchema> {
        private Dictionary<string, string> _dispositionTypesComboItems;
        private Dictionary<string, string> _orientationsComboItems;

        /// <summary>
        /// Built on first read and then reused. Keys are the enum member names stored in the
        /// entity, and values are resource texts looked up under a key made from each name.
        /// </summary>
        public Dictionary<string, string> DispositionTypesComboItems => _dispositionTypesComboItems
            ?? (_dispositionTypesComboItems = Enum.GetNames(typeof(PalletSchemaDispositionTypeEnum))
                .Select(x => new { Key = x, Value = App.Resources.GetByKey($"ComboBoxes.DispositionTypes.Items.{x}") })
                .ToDictionary(x => x.Key, x => x.Value));

        public Dictionary<string, string> OrientationsComboItems => _orientationsComboItems
            ?? (_orientationsComboItems = Enum.GetNames(typeof(PalletSchemaOrientationEnum))
                .Select(x => new { Key = x, Value = App.Resources.GetByKey($"ComboBoxes.Orientations.Items.{x}") })
                .ToDictionary(x => x.Key, x => x.Value));


        /// <summary>
        /// Each setter writes first and redraws before notifying, so the drawing already reflects
        /// the new value when the UI reacts.
        /// </summary>
        public string Code {
            get => Model.Entity.Code;
            set {
                Model.Entity.Code = value;
                RefreshDrawing();
                NotifyPropertyChanged(nameof(Code));
            }
        }
        public string DispositionType {
            get => Model.Entity.DispositionType;
            set {
                Model.Entity.DispositionType = value;
                // Mosaic clears Layers2 through its property setter, which redraws and notifies as
                // well, so this path redraws twice.
                if (Model.Entity.DispositionType == nameof(PalletSchemaDispositionTypeEnum.Mosaic)) {
                    Layers2 = null;
                }

                RefreshDrawing();
                NotifyPropertyChanged(nameof(DispositionType));
                // Lets the Layers2 input switch its enabled state as soon as the disposition
                // changes.
                NotifyPropertyChanged(nameof(IsLayers2Enabled));
            }
        }
        public string Orientation {
            get => Model.Entity.Orientation;
            set {
                Model.Entity.Orientation = value;
                RefreshDrawing();
                NotifyPropertyChanged(nameof(Orientation));
            }
        }
        public int Layers1 {
            get => Model.Entity.Layers1;
            set {
                Model.Entity.Layers1 = value;
                RefreshDrawing();
                NotifyPropertyChanged(nameof(Layers1));
            }
        }
        public int? Layers2 {
            get => Model.Entity.Layers2;
            set {
                Model.Entity.Layers2 = value;
                RefreshDrawing();
                NotifyPropertyChanged(nameof(Layers2));
            }
        }

        public bool IsLayers2Enabled => Model.Entity.DispositionType != nameof(PalletSchemaDispositionTypeEnum.Mosaic);

        /// <summary>
        /// The volumetric, pallet and oversize values live on the model rather than on the entity,
        /// but they follow the same write, redraw and notify order.
        /// </summary>
        public int VolumetricDimension1 {
            get => Model.VolumetricDimension1;
            set {
                Model.VolumetricDimension1 = value;
                RefreshDrawing();
                NotifyPropertyChanged(nameof(VolumetricDimension1));
            }
        }
        public int VolumetricDimension2 {
            get => Model.VolumetricDimension2;
            set {
                Model.VolumetricDimension2 = value;
                RefreshDrawing();
                NotifyPropertyChanged(nameof(VolumetricDimension2));
            }
        }
        public int PalletDimension1 {
            get => Model.PalletDimension1;
            set {
                Model.PalletDimension1 = value;
                RefreshDrawing();
                NotifyPropertyChanged(nameof(PalletDimension1));
            }
        }
        public int PalletDimension2 {
            get => Model.PalletDimension2;
            set {
                Model.PalletDimension2 = value;
                RefreshDrawing();
                NotifyPropertyChanged(nameof(PalletDimension2));
            }
        }
        public int MaxOversize1 {
            get => Model.MaxOversize1;
            set {
                Model.MaxOversize1 = value;
                RefreshDrawing();
                NotifyPropertyChanged(nameof(MaxOversize1));
            }
        }
        public int MaxOversize2 {
            get => Model.MaxOversize2;
            set {
                Model.MaxOversize2 = value;
                RefreshDrawing();
                NotifyPropertyChanged(nameof(MaxOversize2));
            }
        }

        public PalletSchemaAddViewModel(IEditableListViewModel<PalletSchemaModel, PalletSchema> editableListViewModel, PalletSchemaModel entityModel) : base(editableListViewModel, entityModel) {

        }

        /// <summary>
        /// Redraws only while CanSave holds, so an input that fails it leaves the previous drawing
        /// in place.
        /// </summary>
        public void RefreshDrawing() {
            if (CanSave()) {
                Model.RefreshDrawing();
            }
        }

        /// <summary>
        /// Nothing to undo here, because edits go straight to the model.
        /// </summary>
        public override async Task CancelAsync() { }

        /// <summary>
        /// Model.Save returns null on failure. On success the source list is filtered again so the
        /// new schema shows, and the method returns true.
        /// </summary>
        public override async Task<bool> SaveAsync() {
            var entity = Model.Save(DbContext);

            if (entity != null) {
                SourceEditableListViewModel.Filter();
                // Runs on the window's dispatcher so the snackbar is queued on the UI thread even
                // if saving ran elsewhere.
                Window.Dispatcher.Invoke(() => Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label")));
                return true;
            }

            Window.Dispatcher.Invoke(() => Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", "")));
            return false;
        }
    }
}
