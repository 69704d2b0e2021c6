/*
 * Edits one quality record. It loads the quality, its suppliers and their specifications into the
 * view model's DbContext, and lazily builds the combo lookups and child search and supplier view
 * models that the view binds to. SaveAsync clears IsWaterproof for non-production qualities and
 * reads the stored code before saving. When the code changed, it refreshes BOM component
 * descriptions in a background task, then refreshes the source list and shows a snackbar. Deletion
 * is allowed only while no BOM detail references the quality, and Dispose releases the lazily
 * created children.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels.QualitySuppliers;
using ERP.Database;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels
{
    public class QualityEditViewModel : BaseEditViewModel<QualityModel, Quality>
    {
        /// <summary>
        /// These backing fields stay null until their property is first read and are reset to null
        /// in Dispose.
        /// </summary>
        private QualitySuppliersInnerEditableListViewModel _qualitySuppliersInnerEditableListViewModel = null;
        private Dictionary<int, PaperType> _paperTypesComboItems = null;
        private Dictionary<int, string> _fluteDefinitionsComboItems = null;
        private ProductsSearchListViewModel _productsSearchListViewModel = null;
        private QualitiesSearchListViewModel _productionQualitiesSearchListViewModel = null;

        public QualitySuppliersInnerEditableListViewModel QualitySuppliersInnerEditableListViewModel
        {
            get
            {
                if (this._qualitySuppliersInnerEditableListViewModel == null)
                {
                    // The inner list shares this view model's DbContext, the same one SaveAsync
                    // passes to Model.Save, so supplier edits are saved with the quality.
                    this._qualitySuppliersInnerEditableListViewModel = new QualitySuppliersInnerEditableListViewModel(this.Model.Entity.QualitySuppliers, this.DbContext);
                }
                return this._qualitySuppliersInnerEditableListViewModel;
            }
        }

        public Dictionary<int, PaperType> PaperTypesComboItems
        {
            get
            {
                if (this._paperTypesComboItems == null)
                {
                    using (PaperTypeModel paperTypeModel = new PaperTypeModel())
                    {
                        // Non-deleted paper types keyed by Id are loaded once per view model
                        // through a short-lived model; types added later are not seen until a new
                        // view model is built.
                        this._paperTypesComboItems = (from x in paperTypeModel.GetEntities((x => !x.IsDeleted)) select new { x.Id, x }).ToDictionary(x => x.Id, x => x.x);
                    }
                }
                return this._paperTypesComboItems;
            }
        }

        public Dictionary<int, string> FluteDefinitionsComboItems
        {
            get
            {
                if (this._fluteDefinitionsComboItems == null)
                {
                    using (FluteDefinitionModel fluteDefinitionModel = new FluteDefinitionModel())
                    {
                        // The display text joins code and flute, e.g. Code "B" and Flute "3" give
                        // "B - 3".
                        this._fluteDefinitionsComboItems = (from x in fluteDefinitionModel.GetEntities(x => !x.IsDeleted) select new { x.Id, Value = x.Code + " - " + x.Flute }).ToDictionary(x => x.Id, x => x.Value);
                    }
                }
                return this._fluteDefinitionsComboItems;
            }
        }


        /// <summary>
        /// It is used for products search component
        /// </summary>
        public ProductsSearchListViewModel ProductsSearchListViewModel
        {
            get
            {
                if (_productsSearchListViewModel == null)
                {
                    // A null ProductId becomes 0 through GetValueOrDefault; the setter can replace
                    // this instance, and Dispose releases whichever one is held.
                    _productsSearchListViewModel = new ProductsSearchListViewModel(this.Model.Entity.ProductId.GetValueOrDefault(), this.Window);
                }
                return _productsSearchListViewModel;
            }
            set { _productsSearchListViewModel = value; }
        }


        /// <summary>
        /// It is used for production qualities search component
        /// </summary>
        public QualitiesSearchListViewModel ProductionQualitiesSearchListViewModel
        {
            get
            {
                if (_productionQualitiesSearchListViewModel == null)
                {
                    // A null Entity or a null ProductionQualityId both start the search at 0.
                    _productionQualitiesSearchListViewModel = new QualitiesSearchListViewModel(this.Model.Entity?.ProductionQualityId ?? 0, this.Window);
                    // The filter limits the search to production qualities; it is added only once,
                    // when the view model is created.
                    _productionQualitiesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.IsProductionQuality);
                }
                return _productionQualitiesSearchListViewModel;
            }
        }

        public QualityEditViewModel(IEditableListViewModel<QualityModel, Quality> editableListViewModel, int qualityId) : base(editableListViewModel, qualityId)
        {
            // The include path loads suppliers and their specifications with the quality, so the
            // supplier list above has them from the start.
            this.Model = new QualityModel(qualityId,
                this.DbContext,
                new List<string>
                {
                    "QualitySuppliers.QualitySupplierSpecifications"
                });

            this.InitializeViewModel();
        }

        public override async Task<bool> SaveAsync()
        {
            // Waterproof is kept only for production qualities; any other quality is saved with it
            // false.
            if (!Model.Entity.IsProductionQuality)
            {
                Model.Entity.IsWaterproof = false;
            }
            // AsNoTracking reads the row as stored before this save, giving the old code rather
            // than the edited value held in the tracked entity.
            var code = DbContext.Qualities.AsNoTracking().FirstOrDefault(x => x.Id == Model.Entity.Id).Code;

            // A null result means the save failed.
            var saveResult = Model.Save(DbContext);

            if (saveResult != null)
            {
                // Update component of bom if code has been changed
                if (!string.IsNullOrWhiteSpace(code)
                    && code != Model.Entity.Code)
                {
                    // This runs on a thread-pool thread with the same DbContext; it is awaited, so
                    // the list refresh and the message follow it. For example, old "Q1" and new
                    // "Q2" trigger it, while an empty old code skips it.
                    await Task.Run(() => Models.QualityModel.UpdateBomComponentsProductDescriptions(Model.Entity, this.DbContext));
                }

                if (this.SourceEditableListViewModel != null)
                {
                    // The source list is refreshed so it shows the saved values.
                    this.SourceEditableListViewModel.Filter();
                }

                // Dispatcher.Invoke puts the message on the window's UI thread, whichever thread
                // this continuation runs on.
                this.Window.Dispatcher.Invoke(() => this.Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label")));

                return true;
            }
            else
            {
                // On failure an error snackbar is shown and false tells the caller nothing was
                // saved.
                this.Window.Dispatcher.Invoke(() => this.Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", "")));
                return false;
            }
        }

        public override bool CanDelete()
        {
            // Delete is blocked while any BOM detail uses this quality as either its request or
            // its production quality.
            return !this.DbContext.BomDetails.Any(x => x.RequestQualityId == this.Model.Entity.Id || x.ProductionQualityId == this.Model.Entity.Id);
        }


        #region Dispose
        private bool disposedValue;

        protected override void Dispose(bool disposing)
        {
            // The base dispose runs on every call, before this class's own guard.
            base.Dispose(disposing);
            if (!disposedValue)
            {
                if (disposing)
                {
                    // The dictionaries hold no disposables, so dropping the references is enough.
                    if (this._paperTypesComboItems != null)
                    {
                        this._paperTypesComboItems = null;
                    }

                    if (this._fluteDefinitionsComboItems != null)
                    {
                        this._fluteDefinitionsComboItems = null;
                    }

                    // Child view models own resources of their own, so they are disposed and not
                    // just dropped.
                    if (this._productionQualitiesSearchListViewModel != null)
                    {
                        this._productionQualitiesSearchListViewModel.Dispose();
                        this._productionQualitiesSearchListViewModel = null;
                    }

                    if (this._productsSearchListViewModel != null)
                    {
                        this._productsSearchListViewModel.Dispose();
                        this._productsSearchListViewModel = null;
                    }

                    if (this._qualitySuppliersInnerEditableListViewModel != null)
                    {
                        this._qualitySuppliersInnerEditableListViewModel.Dispose();
                        this._qualitySuppliersInnerEditableListViewModel = null;
                    }
                }

                disposedValue = true;
            }
        }
        #endregion
    }
}
