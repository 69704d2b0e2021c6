/*
 * Edits a folding carton board quality record. The constructor fixes the entity's type, and child
 * view models are built on first use: a supplier list, a production-quality picker and a
 * quality-type combo. SaveAsync persists the entity through Model.Save. The supplier list works on
 * the entity's own QualitySuppliers collection with the shared DbContext, so rows edited there are
 * written by the same save. After a successful save the source list is refreshed and a message is
 * queued on the window, and Dispose releases whichever child view models were created.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels.QualitySuppliers;
using ERP.Database;
using FluentValidation;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ERP.Database.DynaSearchs;

namespace ERP.Core.ViewModels
{
    public class FoldingCartonQualityAddViewModel : BaseAddViewModel<QualityModel, Quality>
    {
        #region View Models

        // Quality Suppliers
        QualitySuppliersInnerEditableListViewModel _qualitySuppliersInnerEditableListViewModel;
        /// <summary>
        /// Built on first access over the entity's QualitySuppliers collection and this view
        /// model's DbContext, so the list edits the same tracked data that SaveAsync writes.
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

        // Production Qualities
        QualitiesSearchListViewModel _productionQualitiesSearchListViewModel;
        /// <summary>
        /// Built on first access and preselects the entity's ProductionQualityId, or the int
        /// default 0 when the entity is null. The added where expression limits the search to
        /// production qualities of folding carton board type.
        /// </summary>
        public QualitiesSearchListViewModel ProductionQualitiesSearchListViewModel
        {
            get
            {
                if (_productionQualitiesSearchListViewModel == null)
                {
                    _productionQualitiesSearchListViewModel = new QualitiesSearchListViewModel(Model.Entity?.ProductionQualityId ?? default, Window);

                    // Production Qualities and SBS
                    _productionQualitiesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.IsProductionQuality && x.Type == QualityType.FoldingCartonBoard);
                } 

                return _productionQualitiesSearchListViewModel;
            }
        }

        Dictionary<int, string> _foldingCartonQualityTypesComboItems;
        /// <summary>
        /// Loaded once and then cached. It holds the non-deleted combo items whose ComboBox
        /// description is FoldingCartonQualityTypes, keyed by item Id with Name as display text,
        /// and the model is disposed right after the query.
        /// </summary>
        public Dictionary<int, string> FoldingCartonQualityTypesComboItems
        {
            get
            {
                if(_foldingCartonQualityTypesComboItems == null)
                {
                    using (ComboBoxItemModel comboBoxItemModel = new ComboBoxItemModel())
                    {
                        _foldingCartonQualityTypesComboItems = comboBoxItemModel.GetEntities(predicate: (x => !x.IsDeleted && x.ComboBox.Description == "FoldingCartonQualityTypes"))
                                                                   .Select(x => new { Key = x.Id, Value = x.Name })
                                                                   .ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _foldingCartonQualityTypesComboItems;
            }
        }

        #endregion

        #region Constructor

        public FoldingCartonQualityAddViewModel(IEditableListViewModel<QualityModel, Quality> editableListViewModel, QualityModel entityModel) : base(editableListViewModel, entityModel)
        {
            // Runs before any binding or save, so every quality added through this view model is
            // stored as folding carton board.
            Model.Entity.Type = QualityType.FoldingCartonBoard;
        }

        #endregion

        #region Save

        public async override Task<bool> SaveAsync()
        {
            // Waterproof is kept only for production qualities; for any other quality the flag is
            // cleared, so a value ticked earlier in the form is not stored.
            if (!Model.Entity.IsProductionQuality)
            {
                Model.Entity.IsWaterproof = false;
            }

            // A null result from Model.Save selects the error branch below.
            Quality newQuality = Model.Save(DbContext);
            if (newQuality != null)
            {
                // Source editable list'i güncelle
                if (SourceEditableListViewModel != null)
                    SourceEditableListViewModel.Filter();

                // The message is queued through the window's dispatcher so it runs on the UI
                // thread.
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

        #endregion

        #region Dispose

        #region Dispose Pattern

        private bool disposedValue;

        protected override void Dispose(bool disposing)
        {
            // Base disposal runs first. The disposedValue guard makes a second call skip the child
            // disposal, and nulling the fields means the lazy getters would build new instances if
            // they were read again.
            base.Dispose(disposing);

            if (!disposedValue)
            {
                if (disposing)
                {
                    // Disposes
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

        #endregion
    }
}
