/*
 * Backs the form that creates a corrugated-sheet quality. The constructor fixes the new entity's
 * type. Getters build and cache, on first read, the lookup dictionaries and child list view models
 * the form binds to. Saving clears the waterproof flag for non-production qualities and persists
 * through the model with this view model's DbContext. On success it refreshes the originating list
 * if there is one. It then posts a success or error message to the window's queue on the
 * dispatcher thread. Disposal drops the paper-type and flute caches and disposes the two child
 * view models.
 */
using ERP.Core.Helpers;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels.QualitySuppliers;
using ERP.Database;
using ERP.Domain.Components;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Threading;

namespace ERP.Core.ViewModels
{
    public class CorrugatedSheetQualityAddViewModel : BaseAddViewModel<QualityModel, Quality>
    {
        /// <summary>
        /// Built on first read over the entity's own QualitySuppliers collection and this view
        /// model's DbContext, so Model must already be set when the form first reads it.
        /// </summary>
        private QualitySuppliersInnerEditableListViewModel _qualitySuppliersInnerEditableListViewModel;
        /// <summary>
        /// Keyed by paper-type Id, with whole PaperType entities as values rather than display
        /// strings.
        /// </summary>
        private Dictionary<int, Database.PaperType> _paperTypesComboItems;
        private Dictionary<int, string> _fluteDefinitionsComboItems;
        private Dictionary<int, string> _corrugatedSheetQualityTypesComboItems;
        private QualitiesSearchListViewModel _productionQualitiesSearchListViewModel;

        public QualitySuppliersInnerEditableListViewModel QualitySuppliersInnerEditableListViewModel
        {
            get
            {
                if (_qualitySuppliersInnerEditableListViewModel == null)
                {
                    _qualitySuppliersInnerEditableListViewModel = new QualitySuppliersInnerEditableListViewModel(this.Model.Entity.QualitySuppliers, this.DbContext);
                }

                return _qualitySuppliersInnerEditableListViewModel;
            }
        }

        public Dictionary<int, Database.PaperType> PaperTypesComboItems
        {
            get
            {
                if (_paperTypesComboItems == null)
                {
                    using (var paperTypeModel = new PaperTypeModel())
                    {
                        // Only rows whose IsDeleted is false are loaded, and only once per view
                        // model. Rows added or removed later do not appear until a new view model
                        // is created.
                        _paperTypesComboItems = paperTypeModel
                            .GetEntities(x => !x.IsDeleted)
                            .Select(x => new { Key = x.Id, Value = x })
                            .ToDictionary(x => x.Key, x => x.Value);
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
                    using (var fluteDefinitionModel = new FluteDefinitionModel())
                    {
                        // The display text joins code and flute with " - ", so Code "B" with Flute
                        // "3mm" becomes "B - 3mm".
                        _fluteDefinitionsComboItems = fluteDefinitionModel
                            .GetEntities(x => !x.IsDeleted)
                            .Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Flute })
                            .ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _fluteDefinitionsComboItems;
            }
        }

        public Dictionary<int, string> CorrugatedSheetQualityTypesComboItems
        {
            get
            {
                if (_corrugatedSheetQualityTypesComboItems == null)
                {
                    using (var comboBoxItemModel = new ComboBoxItemModel())
                    {
                        // Items come from the shared combo-box table, limited to non-deleted
                        // entries whose combo box has the Description
                        // "CorrugatedSheetQualityTypes", and are keyed by item Id.
                        _corrugatedSheetQualityTypesComboItems = comboBoxItemModel
                            .GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "CorrugatedSheetQualityTypes")
                            .Select(x => new { Key = x.Id, Value = x.Name })
                            .ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _corrugatedSheetQualityTypesComboItems;
            }
        }

        //ProductionQuality
        #region ProductionQuality       
        public QualitiesSearchListViewModel ProductionQualitiesSearchListViewModel
        {
            get
            {
                if (_productionQualitiesSearchListViewModel == null)
                {
                    // Preselects the entity's current ProductionQualityId, or 0 when there is no
                    // entity or no id.
                    _productionQualitiesSearchListViewModel = new QualitiesSearchListViewModel(this.Model.Entity?.ProductionQualityId ?? 0, this.Window);
                    // This extra default filter limits the search to qualities flagged
                    // IsProductionQuality, so only those can be picked as the production quality.
                    _productionQualitiesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.IsProductionQuality);
                }

                return _productionQualitiesSearchListViewModel;
            }
        }
        #endregion ProductionQuality

        public CorrugatedSheetQualityAddViewModel(IEditableListViewModel<QualityModel, Quality> editableListViewModel, QualityModel entityModel) : base(editableListViewModel, entityModel)
        {
            // Every quality created through this form is stamped as Corrugated_sheet before the
            // form shows.
            this.Model.Entity.Type = Database.QualityType.Corrugated_sheet;
        }

        public async override Task<bool> SaveAsync()
        {
            // The waterproof flag is kept only for production qualities; for any other quality it
            // is forced to false before saving.
            if (!this.Model.Entity.IsProductionQuality)
            {
                this.Model.Entity.IsWaterproof = false;
            }

            // A null result from Model.Save is the only failure signal checked below.
            var quality = this.Model.Save(this.DbContext);

            if (quality != null)
            {
                if (this.SourceEditableListViewModel != null)
                {
                    this.SourceEditableListViewModel.Filter();
                }

                // Enqueue is routed through the window's Dispatcher, so the message is posted on
                // the UI thread whichever thread calls SaveAsync.
                this.Window.Dispatcher.Invoke(() => Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label")));

                return true;
            }
            else
            {
                this.Window.Dispatcher.Invoke(() => Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", "")));

                return false;
            }
        }

        #region IDisposable

        private bool disposedValue;
        /// <summary>
        /// base.Dispose runs on every call, while disposedValue makes this class's own cleanup run
        /// once, so repeated calls do nothing more here.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (!disposedValue)
            {
                if (disposing)
                {
                    if (_paperTypesComboItems != null) { _paperTypesComboItems = null; }
                    if (_fluteDefinitionsComboItems != null) { _fluteDefinitionsComboItems = null; }
                    if (_productionQualitiesSearchListViewModel != null) { _productionQualitiesSearchListViewModel.Dispose(); _productionQualitiesSearchListViewModel = null; }
                    if (_qualitySuppliersInnerEditableListViewModel != null) { _qualitySuppliersInnerEditableListViewModel.Dispose(); _qualitySuppliersInnerEditableListViewModel = null; }
                }

                disposedValue = true;
            }
        }
        #endregion IDisposable
    }
}
