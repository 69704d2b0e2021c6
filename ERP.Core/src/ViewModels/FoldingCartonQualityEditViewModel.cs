/*
 * Edits a folding-carton quality. The editor loads the quality with its suppliers and their
 * specifications, and offers a supplier sub-list, a lookup for the linked production quality and a
 * type combo list. Each helper is built lazily from the shared Model and DbContext on first access
 * and torn down in Dispose. On save, a change to a non-empty code triggers a refresh of BOM
 * component product descriptions. Deletion is refused while any BOM detail still points at the
 * quality.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels.QualitySuppliers;
using ERP.Database;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Threading;

namespace ERP.Core.ViewModels
{
    public class FoldingCartonQualityEditViewModel : BaseEditViewModel<QualityModel, Quality>
    {
        private bool disposedValue;

        /// <summary>
        /// Built on first access from the entity's own QualitySuppliers collection and this
        /// editor's DbContext, so supplier edits act on the same collection this editor saves.
        /// </summary>
        public QualitySuppliersInnerEditableListViewModel QualitySuppliersInnerEditableListViewModel
        {
            get
            {

                if (_qualitySuppliersInnerEditableListViewModel == null)
                {
                    _qualitySuppliersInnerEditableListViewModel = new QualitySuppliersInnerEditableListViewModel(Model.Entity.QualitySuppliers, DbContext);
                }
                return _qualitySuppliersInnerEditableListViewModel;
            }
        }

        private QualitySuppliersInnerEditableListViewModel _qualitySuppliersInnerEditableListViewModel;

        public QualitiesSearchListViewModel ProductionQualitiesSearchListViewModel
        {
            get
            {
                if (_productionQualitiesSearchListViewModel == null)
                {
                    // Seeds the lookup with the current production quality, or 0 when there is no
                    // entity yet.
                    _productionQualitiesSearchListViewModel = new QualitiesSearchListViewModel(Model.Entity?.ProductionQualityId ?? 0, Window);
                    // Adds a permanent filter so the lookup lists only production qualities whose
                    // Type is (QualityType)2.
                    _productionQualitiesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.IsProductionQuality && x.Type == (QualityType)2);
                }

                return _productionQualitiesSearchListViewModel;
            }
        }

        private QualitiesSearchListViewModel _productionQualitiesSearchListViewModel;

        public Dictionary<int, string> FoldingCartonQualityTypesComboItems
        {
            get
            {
                // Loaded once per editor: later reads return the cached dictionary, keyed by combo
                // item Id and showing the item Name.
                if (_foldingCartonQualityTypesComboItems == null)
                {
                    using (var comboBoxItemModel = new ComboBoxItemModel())
                    {
                        _foldingCartonQualityTypesComboItems = comboBoxItemModel
                            .GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "FoldingCartonQualityTypes")
                            .Select(x => new { Key = x.Id, Value = x.Name })
                            .ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _foldingCartonQualityTypesComboItems;
            }
        }

        private Dictionary<int, string> _foldingCartonQualityTypesComboItems;

        public FoldingCartonQualityEditViewModel(Interfaces.ViewModels.Lists.IEditableListViewModel<QualityModel, Quality> editableListViewModel, int qualityId) : base(editableListViewModel, qualityId)
        {
            Model = new QualityModel(qualityId, DbContext, new List<string>() { "QualitySuppliers.QualitySupplierSpecifications" });
            InitializeViewModel();
        }

        public override async Task<bool> SaveAsync()
        {
            // IsWaterproof is only kept for production qualities and is cleared for any other
            // before saving.
            if (!Model.Entity.IsProductionQuality)
            {
                Model.Entity.IsWaterproof = false;
            }

            // Reads the stored code without tracking, before Model.Save, so it can be compared
            // with the edited code afterwards.
            var oldCode = DbContext.Qualities.AsNoTracking().FirstOrDefault(x => x.Id == Model.Entity.Id).Code;
            var entity = Model.Save(DbContext);
            if (entity != null)
            {
                // Descriptions are only rebuilt when a previous code existed and it changed. For
                // example, "A" renamed to "B" triggers the update, but a first code on a quality
                // with none does not.
                if (!string.IsNullOrWhiteSpace(oldCode) && oldCode != Model.Entity.Code)
                {
                    // Runs the BOM description update on a worker thread and waits for it before
                    // the list refresh and the message.
                    await Task.Run(() =>
                    {
                        QualityModel.UpdateBomComponentsProductDescriptions(Model.Entity, DbContext);
                    });
                }

                SourceEditableListViewModel?.Filter();
                // The snackbar is queued through the window's Dispatcher because code after the
                // await may not be on the UI thread.
                Window.Dispatcher.Invoke(() =>
                {
                    Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label"));
                });
                return true;
            }
            else
            {
                Window.Dispatcher.Invoke(() =>
                {
                    Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", ""));
                });
                return false;
            }
        }

        /// <summary>
        /// Returns false when any BOM detail uses this quality as its request quality or its
        /// production quality.
        /// </summary>
        public override bool CanDelete()
        {
            return !DbContext.BomDetails.Any(x => x.RequestQualityId == Model.Entity.Id || x.ProductionQualityId == Model.Entity.Id);
        }

        #region IDisposable Support
        /// <summary>
        /// The base class is disposed first. The disposedValue flag makes repeat calls do nothing,
        /// and the child view models are disposed and nulled only when disposing is true.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (!disposedValue)
            {
                if (disposing)
                {
                    if (_productionQualitiesSearchListViewModel != null)
                    {
                        _productionQualitiesSearchListViewModel.Dispose();
                        _productionQualitiesSearchListViewModel = null;
                    }

                    if (_qualitySuppliersInnerEditableListViewModel != null)
                    {
                        _qualitySuppliersInnerEditableListViewModel.Dispose();
                        _qualitySuppliersInnerEditableListViewModel = null;
                    }
                }

                disposedValue = true;
            }
        }
        #endregion
    }
}
