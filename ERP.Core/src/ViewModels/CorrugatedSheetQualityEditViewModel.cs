/*
 * Backs the form that edits an existing corrugated-sheet quality, with the same cached lookups and
 * child list view models as the add form. The constructor loads the quality, its suppliers and
 * their specifications into the view model's DbContext before calling InitializeViewModel. Saving
 * first reads the stored row through a separate short-lived context to keep the pre-edit values,
 * then saves and compares. A changed code rewrites BOM component product descriptions. A change in
 * grammage or any flute or liner id can open the bulk BOM weight-update window when an app setting
 * enables it. Deletion is refused while any BOM detail references the quality.
 */
using ERP.Core.Helpers;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.BulkBomConaiWeightUpdate;
using ERP.Core.ViewModels.BulkBomConaiWeightUpdate;
using ERP.Core.ViewModels.QualitySuppliers;
using ERP.Database;
using ERP.Domain.Components;
using static ERP.Domain.DatabaseContextManager;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;

namespace ERP.Core.ViewModels
{
    public class CorrugatedSheetQualityEditViewModel : BaseEditViewModel<QualityModel, Quality>
    {
        private QualitySuppliersInnerEditableListViewModel _qualitySuppliersInnerEditableListViewModel;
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
                    // Reads the entity's QualitySuppliers, which the constructor's include path
                    // loads together with each supplier's specifications.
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
                        // Loaded once from non-deleted paper types through a short-lived
                        // PaperTypeModel, keyed by Id with the whole entity as value.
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
                        // Display text is code and flute joined by " - ", e.g. "C - 4mm".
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
                        // Only combo-box items of the "CorrugatedSheetQualityTypes" box that are
                        // not deleted are offered.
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
                    // Starts on the stored ProductionQualityId, or 0 when none is set.
                    _productionQualitiesSearchListViewModel = new QualitiesSearchListViewModel(this.Model.Entity?.ProductionQualityId ?? 0, this.Window);
                    // Restricts the picker to qualities flagged IsProductionQuality.
                    _productionQualitiesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.IsProductionQuality);
                }

                return _productionQualitiesSearchListViewModel;
            }
        }
        #endregion ProductionQuality

        public CorrugatedSheetQualityEditViewModel(IEditableListViewModel<QualityModel, Quality> editableListViewModel, int qualityId) : base(editableListViewModel, qualityId)
        {
            // Model replaces the one the base constructor may have set and eager-loads
            // QualitySuppliers with their QualitySupplierSpecifications. InitializeViewModel is
            // called only after this assignment.
            this.Model = new QualityModel(qualityId, this.DbContext, new List<string>
            {
                "QualitySuppliers.QualitySupplierSpecifications"
            });

            InitializeViewModel();
        }

        public async override Task<bool> SaveAsync()
        {
            if (!this.Model.Entity.IsProductionQuality)
            {
                // Non-production qualities never keep the waterproof flag.
                this.Model.Entity.IsWaterproof = false;
            }

            Quality originalQuality;
            // A fresh context on the selected connection string reads the row as it is stored,
            // without the unsaved edits tracked in DbContext. It must run before Model.Save, or
            // the comparisons below would see the new values.
            using (var dbContext = new ERP.Database.ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                // FirstOrDefaultAsync yields null when no row has this Id, and both post-save
                // checks then skip.
                originalQuality = await dbContext.Qualities.Where(x => x.Id == this.Model.Entity.Id).FirstOrDefaultAsync();
            }

            var quality = this.Model.Save(this.DbContext);
            
            if (quality != null)
            {
                // Only a real rename triggers the update: a blank or missing old code is ignored.
                // For example, "Q1" to "Q2" updates descriptions, while "" to "Q2" does not.
                if (originalQuality != null && !string.IsNullOrWhiteSpace(originalQuality.Code) && originalQuality.Code != this.Model.Entity.Code)
                {
                    // The description update runs on a worker thread and is awaited before
                    // continuing. It uses the same DbContext the save just used.
                    await Task.Run(() => 
                    {
                        QualityModel.UpdateBomComponentsProductDescriptions(this.Model.Entity, this.DbContext);
                    });
                }

                // The setting is read again on every save, so toggling it takes effect without
                // reopening the form.
                bool openBulkBomConaiWeightUpdate = AppSettings.GetValue<bool>("Boms.OpenBulkBomConaiWeightUpdateAfterWeightChange");
                // A difference in any one of grammage, FluteId, the three flute ids, the outer
                // liner or the three inner liner ids opens the window. If only the code or
                // description changed, nothing opens.
                if (openBulkBomConaiWeightUpdate && originalQuality != null &&
                    !(originalQuality.Grammage == this.Model.Entity.Grammage && 
                    originalQuality.Flute1Id == this.Model.Entity.Flute1Id &&
                    originalQuality.Flute2Id == this.Model.Entity.Flute2Id &&
                    originalQuality.Flute3Id == this.Model.Entity.Flute3Id &&
                    originalQuality.OuterlinerId == this.Model.Entity.OuterlinerId &&
                    originalQuality.Innerliner1Id == this.Model.Entity.Innerliner1Id &&
                    originalQuality.Innerliner2Id == this.Model.Entity.Innerliner2Id &&
                    originalQuality.Innerliner3Id == this.Model.Entity.Innerliner3Id &&
                    originalQuality.FluteId == this.Model.Entity.FluteId)
                   )
                {
                    // The report view is preset to this quality, both as ProductionQualityId and
                    // as the selection in its search list, before its window opens.
                    var userControl = new UserControls.BulkBomConaiWeightUpdate.BulkBomConaiWeightUpdate();
                    (userControl.DataContext as BulkBomConaiWeightUpdateViewModel).ProductionQualityId = this.Model.Entity.Id;
                    (userControl.DataContext as BulkBomConaiWeightUpdateViewModel).QualititesSearchListViewModel.SetSelectedModel(this.Model.Entity.Id);

                    var presenter = userControl.BuildContentPresenterTemplate();
                    var window = new Child(presenter)
                    {
                        WindowState = System.Windows.WindowState.Maximized,
                        SizeToContent = System.Windows.SizeToContent.Manual
                    };
                    WindowsManager.OpenWindow(window, "Views.MainWindow.Menu.Items.BulkBomConaiWeightUpdate.Text");

                    // BuildReport is called only after the window has been opened and a further
                    // 200 ms delay.
                    await Task.Delay(200);

                    (userControl.DataContext as BulkBomConaiWeightUpdateViewModel).BuildReport();
                }

                // The originating list is refreshed after the optional follow-up work, so it
                // reflects the saved values.
                if (this.SourceEditableListViewModel != null)
                {
                    this.SourceEditableListViewModel.Filter();
                }

                this.Window.Dispatcher.Invoke(() => Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label")));

                return true;
            }
            else
            {
                // On failure neither the description update nor the weight-update window runs,
                // since both sit in the success branch.
                this.Window.Dispatcher.Invoke(() => Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", "")));

                return false;
            }
        }

        //Validations
        public override bool CanDelete()
        {
            // A quality referenced by any BOM detail, as its requested or its production quality,
            // cannot be deleted. The check queries the database on each call.
            return !this.DbContext.BomDetails.Any(x => 
                x.RequestQualityId == this.Model.Entity.Id ||
                x.ProductionQualityId == this.Model.Entity.Id);
        }

        #region IDisposable

        private bool disposedValue;
        /// <summary>
        /// base.Dispose always runs first; disposedValue limits this class's own cleanup to a
        /// single pass.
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
