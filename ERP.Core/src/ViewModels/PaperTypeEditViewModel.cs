/*
 * Backs the form for editing an existing paper type, loaded by id with its product ranges and
 * technical data. It offers the same kind of cached lookups and inner product-range list as the
 * add form, and the same CanSave rule. SaveAsync numbers the ranges, reads the stored
 * ActualGrammage and then saves. When a setting asks for it and the grammage changed, it opens the
 * bulk BOM weight update window with this paper type preselected. It then refreshes the source
 * list and posts a message. CanDelete refuses deletion while any non-deleted quality uses this
 * paper type.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels.BulkBomConaiWeightUpdate;
using ERP.Core.ViewModels.PaperTypes;
using ERP.Database;
using ERP.Domain.Components;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Sorter;
using ERP.Core.Interfaces.ViewModels.Lists;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System;
using BulkBomConaiWeightUpdateUserControl = ERP.Core.UserControls.BulkBomConaiWeightUpdate.BulkBomConaiWeightUpdate;
using static ERP.Domain.DatabaseContextManager;
using System.Windows;

namespace ERP.Core.ViewModels
{
    public class PaperTypeEditViewModel : BaseEditViewModel<PaperTypeModel, PaperType>
    {
        #region Attributes

        /// <summary>
        /// Built lazily over the loaded entity's PaperTypeProductRanges, which the constructor
        /// includes, so the list starts with the stored ranges.
        /// </summary>
        private PaperTypeProductRangesInnerEditableListViewModel _paperTypeProductRangesInnerEditableListViewModel;

        private Dictionary<int, string> _paperTypeColorsComboItems;

        private Dictionary<int, string> _paperTypesComboItems;

        private Dictionary<int, string> _warehousePaperTypesComboItems;

        #endregion Attributes
        #region Properties
        public PaperTypeProductRangesInnerEditableListViewModel PaperTypeProductRangesInnerEditableListViewModel
        {
            get
            {
                if (_paperTypeProductRangesInnerEditableListViewModel == null)
                {
                    _paperTypeProductRangesInnerEditableListViewModel = new PaperTypeProductRangesInnerEditableListViewModel(Model.Entity.PaperTypeProductRanges, DbContext);
                }

                return _paperTypeProductRangesInnerEditableListViewModel;
            }
        }

        public Dictionary<int, string> PaperTypeColorsComboItems
        {
            get
            {
                if (_paperTypeColorsComboItems == null)
                {
                    using (ComboBoxItemModel comboBoxItemModel = new ComboBoxItemModel())
                    {
                        // Non-deleted PaperTypeColors combo items, each mapped to its localized
                        // name.
                        _paperTypeColorsComboItems = comboBoxItemModel.GetEntities(x=>x.IsDeleted == false && x.ComboBox.Description == "PaperTypeColors", new List<string> { "ComboBox" }).Select(x => new { Key = x.Id, Value = App.Resources.GetByKey(x.NameResourceKey) }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _paperTypeColorsComboItems;
            }
        }

        public Dictionary<int, string> PaperTypesComboItems
        {
            get
            {
                if (_paperTypesComboItems == null)
                {
                    using (PaperTypeModel paperTypeModel = new PaperTypeModel())
                    {
                        // Candidate parents are non-deleted top-level paper types, excluding the
                        // one being edited.
                        _paperTypesComboItems = paperTypeModel.GetEntities(x=> x.IsDeleted == false && x.FatherPaperTypeId == null && x.Id != Model.Entity.Id)
                            .Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Description }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _paperTypesComboItems;
            }
        }

        public Dictionary<int, string> WarehousePaperTypesComboItems
        {
            get
            {
                if (_warehousePaperTypesComboItems == null)
                {
                    using (PaperTypeModel paperTypeModel = new PaperTypeModel())
                    {
                        // Every non-deleted paper type except the one being edited, whether or not
                        // it has a parent.
                        _warehousePaperTypesComboItems = paperTypeModel.GetEntities(x=>x.IsDeleted == false && x.Id!= Model.Entity.Id).Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Description }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _warehousePaperTypesComboItems;
            }
        }

        #endregion Properties
        #region Constructors
        /// <summary>
        /// The base constructor gets a null third argument. The model is then loaded here through
        /// the shared DbContext with both navigations included, and InitializeViewModel runs only
        /// after Model is set.
        /// </summary>
        public PaperTypeEditViewModel(IEditableListViewModel<PaperTypeModel, PaperType> editableListViewModel, int paperTypeId) : base(editableListViewModel, paperTypeId, null)
        {
            Model = new PaperTypeModel(paperTypeId, DbContext, new List<string> { "PaperTypeProductRanges", "PaperTechnicalData" });
            InitializeViewModel();
            // Duplication is turned off for this form.
            canDuplicate = false;

        }
        #endregion Constructors

        #region Methods
        public override async Task<bool> SaveAsync()
        {
            int i = 0;

            // Renumbers the ranges from zero in collection order before the save, as the add form
            // does.
            foreach (var v in Model.Entity.PaperTypeProductRanges)
            {
                v.RowNumber = i;
                i++;


            }
            int existingPaperTypeActualGrammage = 0;

            // The stored grammage is read through a separate short-lived context, so it reflects
            // the database row rather than the edited value tracked by DbContext. If no row
            // matches, FirstOrDefaultAsync yields 0.
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                int existingPaperTypeActualGrammageAux = await dbContext.PaperTypes.Where(x => x.Id == Model.Entity.Id).Select(x => x.ActualGrammage).FirstOrDefaultAsync();
                existingPaperTypeActualGrammage = existingPaperTypeActualGrammageAux;
            }

            var result = Model.Save(DbContext);

            if (result != null)
            {
                // The bulk update opens only when the setting is on and the grammage actually
                // changed. For example, stored 120 and saved 125 opens it, while saving 120 again
                // does not.
                bool openBulkBomConaiWeightUpdateAfterWeightChange = AppSettings.GetValue<bool>("Boms.OpenBulkBomConaiWeightUpdateAfterWeightChange");

                if (openBulkBomConaiWeightUpdateAfterWeightChange && Model.Entity.ActualGrammage != existingPaperTypeActualGrammage)
                {
                    BulkBomConaiWeightUpdateUserControl bulkBomConaiWeightUpdate = new BulkBomConaiWeightUpdateUserControl();

                    // Preselects this paper type in the new control's selection list; if it is not
                    // listed, nothing is selected and the window still opens.
                    PaperTypeSelectionItem paperTypeSelectionItem = (bulkBomConaiWeightUpdate.DataContext as BulkBomConaiWeightUpdateViewModel).PaperTypeSelectionViewModel.Items.Where(x => x.Id == Model.Entity.Id).FirstOrDefault();


                    if (paperTypeSelectionItem != null)
                        paperTypeSelectionItem.IsSelected = true;

                    var window = new Child(ContentPresenterTemplate.BuildContentPresenterTemplate(bulkBomConaiWeightUpdate)) { WindowState = WindowState.Maximized, SizeToContent = SizeToContent.Manual };
                    WindowsManager.OpenWindow(window, "Views.MainWindow.Menu.Items.BulkBomConaiWeightUpdate.Text");

                    // Waits 200 ms after opening the window before asking its view model to build
                    // the report.
                    await Task.Delay(200);
                    (bulkBomConaiWeightUpdate.DataContext as BulkBomConaiWeightUpdateViewModel).BuildReport();
                }


                if (SourceEditableListViewModel != null)
                {
                    SourceEditableListViewModel.Filter();
                }

                Window.Dispatcher.Invoke(() =>
                {
                    Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label"));
                });

                return true;
            }

            Window.Dispatcher.Invoke(() =>
            {
                Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", ""));
            });

            return false;
        }

        public override bool CanSave()
        {
            var validated = Model.Validate();

            var innerListValidated = true;
            // The && short-circuits, so range validation stops after the first failure.
            foreach (PaperTypeProductRangeModel paperTypeProductRangeModel in PaperTypeProductRangesInnerEditableListViewModel.ModelsList)
            {
                innerListValidated = innerListValidated && paperTypeProductRangeModel.Validate();
            }

            return validated && innerListValidated;

        }

        public override bool CanDelete()
        {
            // The paper type can be deleted only when no non-deleted quality uses it as
            // outerliner, as any of the three flutes or as any of the three innerliners. The check
            // runs on a fresh context against current data.
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                int paperTypeId = Model.Entity.Id;
                var existOnQuality = dbContext.Qualities.Where(x => x.IsDeleted == false &&  (x.OuterlinerId == paperTypeId || x.Flute1Id == paperTypeId
                || x.Innerliner1Id == paperTypeId || x.Flute2Id == paperTypeId
            || x.Innerliner2Id == paperTypeId || x.Flute3Id == paperTypeId
            || x.Innerliner3Id == paperTypeId)).Any();
                return !existOnQuality;
            }
        }


        #endregion Methods
        #region Dispose
        private bool disposedValue = false;

        protected override void Dispose(bool disposing)
        {
            // Base disposal runs first; the flag keeps this class's cleanup to a single run.
            base.Dispose(disposing);

            if (!disposedValue)
            {
                if (disposing)
                {
                    if (_paperTypeProductRangesInnerEditableListViewModel != null)
                    {
                        _paperTypeProductRangesInnerEditableListViewModel.Dispose();
                        _paperTypeProductRangesInnerEditableListViewModel = null;
                    }


                    _paperTypeColorsComboItems = null;
                    _paperTypesComboItems = null;
                }

                disposedValue = true;
            }
        }
        #endregion Dispose
    }
}
