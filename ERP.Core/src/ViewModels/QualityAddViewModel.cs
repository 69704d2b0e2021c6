/*
 * Backs the form that creates a box (corrugated sheet) quality: the constructor marks the new
 * entity as CorrugatedSheet, and the form reads lazily built lookup data (paper types, flute
 * definitions) and search lists for the product and the production quality. SaveAsync normalizes
 * the waterproof flag, saves the model through the shared DbContext, refreshes the originating
 * list and shows a result message. Dispose releases the child view models that were created on
 * demand.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Threading;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.ViewModels.QualitySuppliers;
using ERP.Database;
using ERP.Domain.Interfaces.Queries;
using ERP.Domain.Utilities;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// The quality add view model.
    /// </summary>
    public class QualityAddViewModel : BaseAddViewModel<QualityModel, Quality>
    {
        /// <summary>
        /// Created on first read; disposed in Dispose.
        /// </summary>
        private QualitySuppliersInnerEditableListViewModel _qualitySuppliersInnerEditableListViewModel;

        /// <summary>
        /// Paper type lookup keyed by Id; loaded once and dropped on dispose.
        /// </summary>
        private Dictionary<int, PaperType> _paperTypesComboItems;
        /// <summary>
        /// Flute definition lookup keyed by Id with a display text; loaded once.
        /// </summary>
        private Dictionary<int, string> _fluteDefinitionsComboItems;
        private ProductsSearchListViewModel _productsSearchListViewModel;
        private QualitiesSearchListViewModel _productionQualitiesSearchListViewModel;

        public QualitySuppliersInnerEditableListViewModel QualitySuppliersInnerEditableListViewModel
        {
            get
            {
                if (_qualitySuppliersInnerEditableListViewModel == null)
                {
                    // Wraps the new entity's own QualitySuppliers collection and shares this view
                    // model's DbContext, the same context SaveAsync passes to Model.Save.
                    _qualitySuppliersInnerEditableListViewModel = new QualitySuppliersInnerEditableListViewModel(Model.Entity.QualitySuppliers, DbContext);
                }

                return _qualitySuppliersInnerEditableListViewModel;
            }
        }

        public Dictionary<int, PaperType> PaperTypesComboItems
        {
            get
            {
                if (_paperTypesComboItems == null)
                {
                    using (var p = new PaperTypeModel())
                    {
                        // Only non-deleted paper types are listed; the loading model is disposed
                        // right away while the dictionary keeps the entities.
                        _paperTypesComboItems = p.GetEntities(x => !x.IsDeleted).Select(x => new { Key = x.Id, Value = x }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _paperTypesComboItems;
            }
        }

        public Dictionary<int, string> FluteDefinitionsComboItems
        {
            get
            {
                if (_fluteDefinitionsComboItems == null)
                {
                    using (var p = new FluteDefinitionModel())
                    {
                        // The display text joins code and flute with " - ", e.g. Code "C" and
                        // Flute "4" give "C - 4".
                        _fluteDefinitionsComboItems = p.GetEntities(x => !x.IsDeleted).Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Flute }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _fluteDefinitionsComboItems;
            }
        }

        public ProductsSearchListViewModel ProductsSearchListViewModel
        {
            get
            {
                if (_productsSearchListViewModel == null)
                {
                    // Preselects the entity's current product, or 0 when it has none.
                    _productsSearchListViewModel = new ProductsSearchListViewModel(Model.Entity.ProductId ?? 0, Window);
					// Allows creating a product from within the search.
					_productsSearchListViewModel.isAddEnabled = true;
				}

                return _productsSearchListViewModel;
            }

            set
            {
                _productsSearchListViewModel = value;
            }
        }

        public QualitiesSearchListViewModel ProductionQualitiesSearchListViewModel
        {
            get
            {
                if (_productionQualitiesSearchListViewModel == null)
                {
                    // Preselects the current production quality, or 0 when there is none.
                    _productionQualitiesSearchListViewModel = new QualitiesSearchListViewModel(Model.Entity?.ProductionQualityId ?? 0, Window);
                    // Adds a base condition so this search lists only production qualities; it is
                    // added once, when the search view model is created.
                    _productionQualitiesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.IsProductionQuality);
                }

                return _productionQualitiesSearchListViewModel;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="QualityAddViewModel"/> class.
        /// </summary>
        /// <param name="editableListViewModel"> The editable list view model. </param>
        /// <param name="entityModel"> The model. </param>
        public QualityAddViewModel(IEditableListViewModel<QualityModel, Quality> editableListViewModel, QualityModel entityModel)
        : base(editableListViewModel, entityModel)
        {
            // Every quality created through this form starts as a corrugated sheet quality; bag
            // qualities use a separate form.
            Model.Entity.Type = (int)QualityType.CorrugatedSheet;
        }

        /// <summary>
        /// Nothing to undo on cancel; the method completes immediately.
        /// </summary>
        public override async Task CancelAsync()
        {
        }

        public override async Task<bool> SaveAsync()
        {
            // Waterproof is kept only for production qualities, e.g. IsProductionQuality false
            // with IsWaterproof true is saved as false.
            if (!Model.Entity.IsProductionQuality)
            {
                Model.Entity.IsWaterproof = false;
            }

            // A null result signals a failed save.
            var result = Model.Save(DbContext);

            if (result != null)
            {
                // The source list is refreshed only when the form was opened from one.
                if (SourceEditableListViewModel != null)
                {
                    SourceEditableListViewModel.Filter();
                }

                // The message is queued through the window's dispatcher so it runs on its UI
                // thread.
                Window.Dispatcher.Invoke(() =>
                {
                    Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label"));
                });

                return true;
            }

            Window.Dispatcher.Invoke(() =>
            {
                Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", string.Empty));
            });

            return false;
        }

        #region IDisposable Support
        /// <summary>
        /// Guards the cleanup so repeated Dispose calls do not dispose the children twice.
        /// </summary>
        private bool disposedValue = false;

        protected override void Dispose(bool disposing)
        {
            // Base cleanup runs first, before this class releases its own children.
            base.Dispose(disposing);

            if (!disposedValue)
            {
                if (disposing)
                {
                    // The lookup dictionaries are only dropped; the search and supplier view
                    // models are also disposed.
                    if (_paperTypesComboItems != null)
                    {
                        _paperTypesComboItems = null;
                    }

                    if (_fluteDefinitionsComboItems != null)
                    {
                        _fluteDefinitionsComboItems = null;
                    }

                    if (_productionQualitiesSearchListViewModel != null)
                    {
                        _productionQualitiesSearchListViewModel.Dispose();
                        _productionQualitiesSearchListViewModel = null;
                    }

                    if (_productsSearchListViewModel != null)
                    {
                        _productsSearchListViewModel.Dispose();
                        _productsSearchListViewModel = null;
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
