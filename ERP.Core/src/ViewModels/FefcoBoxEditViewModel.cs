/*
 * Edits one FEFCO box record in an edit window. The constructor loads the box by id through the
 * shared DbContext, together with its expressions and flute definition adjustments. Two lazily
 * built inner lists expose those child collections for editing, and the lookups for product
 * categories and routings are read once and cached. SaveAsync renumbers the expression sequences,
 * copies the image data onto the entity and saves through the model, while CancelAsync closes the
 * dialog and reloads an existing entity. Duplicate copies the record and its notes into a new add
 * window and closes this one.
 */
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.Geographics;
using ERP.Core.ViewModels.FefcoBoxes;
using ERP.Core.ViewModels.FefcoBoxesFluteDefinitionAdjustments;
using ERP.Core.ViewModels.FefcoBoxExpressions;
using ERP.Database;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels
{
    public class FefcoBoxEditViewModel : BaseEditViewModel<FefcoBoxModel, FefcoBox>
    {
        /// <summary>
        /// Created on first read and then reused, so every binding gets the same command instance.
        /// </summary>
        private DelegateCommand _showDialogCommand;
        
        /// <summary>
        /// File chooser set up in the constructor to start under C:\Users and to list .png and .jpg
        /// files; ShowDialog writes its result to Model.Path.
        /// </summary>
        private Domain.Components.FilePicker filePicker;
        private FefcoBoxesFluteDefinitionAdjustmentsInnerEditableListViewModel _fefcoBoxesFluteDefinitionAdjustmentsInnerEditableListViewModel;
        private FefcoBoxExpressionsInnerEditableListViewModel _fefcoBoxExpressionsInnerEditableListViewModel;
        public DelegateCommand ShowDialogCommand
        {
            get
            {
                if (_showDialogCommand == null)
                {
                    _showDialogCommand = new DelegateCommand(param => ShowDialog(param));
                }
                return _showDialogCommand;
            }
        }

        /// <summary>
        /// Built on first access over the entity's own adjustments collection and the same
        /// DbContext, so rows added or removed here are tracked and saved with the box. Model must
        /// already be set when this property is first read.
        /// </summary>
        public FefcoBoxesFluteDefinitionAdjustmentsInnerEditableListViewModel FefcoBoxesFluteDefinitionAdjustmentsInnerEditableListViewModel {
            get {
                if (_fefcoBoxesFluteDefinitionAdjustmentsInnerEditableListViewModel == null) {
                    _fefcoBoxesFluteDefinitionAdjustmentsInnerEditableListViewModel = new FefcoBoxesFluteDefinitionAdjustmentsInnerEditableListViewModel(Model.Entity.FefcoBoxFluteDefinitionAdjustments, DbContext);
                }
                return _fefcoBoxesFluteDefinitionAdjustmentsInnerEditableListViewModel;
            }
        }

        /// <summary>
        /// Uses the same lazy pattern as the adjustments list; SaveAsync reads its ModelsList to
        /// renumber sequences.
        /// </summary>
        public FefcoBoxExpressionsInnerEditableListViewModel FefcoBoxExpressionsInnerEditableListViewModel
        {
            get
            {
                if (_fefcoBoxExpressionsInnerEditableListViewModel == null)
                {
                    _fefcoBoxExpressionsInnerEditableListViewModel = new FefcoBoxExpressionsInnerEditableListViewModel(Model.Entity.FefcoBoxExpressions, DbContext);
                }
                return _fefcoBoxExpressionsInnerEditableListViewModel;
            }
        }

        private Dictionary<int, string> _productCategoriesComboItems;
        /// <summary>
        /// Loads the non-deleted product categories once per view model, keyed by Id, with text
        /// such as "A1 - Boxes" built from Code and Description. Later reads return the cached
        /// dictionary, so categories added elsewhere appear only in a new edit window.
        /// </summary>
        public Dictionary<int, string> ProductCategoriesComboItems
        {
            get
            {
                if (_productCategoriesComboItems == null)
                {
                    using (ProductCategoryModel model = new ProductCategoryModel())
                    {
                        _productCategoriesComboItems = model.GetEntities(x => !x.IsDeleted).Select(x =>
                            new { Key = x.Id, Value = x.Code + " - " + x.Description }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _productCategoriesComboItems;
            }
        }

        private Dictionary<int, string> _routingsComboItems;
        /// <summary>
        /// Cached the same way as the category items, but for routings.
        /// </summary>
        public Dictionary<int, string> RoutingsComboItems
        {
            get
            {
                if (_routingsComboItems == null)
                {
                    using (RoutingModel model = new RoutingModel())
                    {
                        _routingsComboItems = model.GetEntities(x => !x.IsDeleted).Select(x =>
                            new { Key = x.Id, Value = x.Code + " - " + x.Description }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _routingsComboItems;
            }
        }

        /// <summary>
        /// The include paths load the child collections, and each adjustment's flute definition,
        /// together with the box, so the inner lists have their data. Model is assigned before
        /// InitializeViewModel runs.
        /// </summary>
        public FefcoBoxEditViewModel(IEditableListViewModel<FefcoBoxModel, FefcoBox> editableListViewModel, int fefcoBoxId) : base(editableListViewModel, fefcoBoxId)
        {
            filePicker = new Domain.Components.FilePicker(@"C:\Users");
            filePicker.SetExtensions(new string[] { "*.png", "*.jpg" });
            Model = new ERP.Core.Models.FefcoBoxModel(fefcoBoxId, DbContext, new List<string> { "FefcoBoxExpressions", "FefcoBoxFluteDefinitionAdjustments", "FefcoBoxFluteDefinitionAdjustments.FluteDefinition" });
            InitializeViewModel();
        }

        public override async Task<bool> SaveAsync()
        {

            // Base64 is held on the model while editing and is copied onto the entity just before
            // saving.
            Model.Entity.Base64 = Model.Base64;
            // Renumbers the expressions 0, 1, 2 and so on in their current Sequence order, which
            // closes any gaps: sequences 3, 7 and 10 become 0, 1 and 2. OrderBy is stable, so
            // equal values keep their list order.
            int auxSequence = 0;
            foreach (FefcoBoxExpressionModel item in FefcoBoxExpressionsInnerEditableListViewModel.ModelsList.OrderBy(x => x.Entity.Sequence))
            {
                item.Entity.Sequence = auxSequence;
                auxSequence++;
            }

            // A null result means the save did not succeed. Both branches report through the
            // window's snackbar on its dispatcher, and on success the source list is refreshed if
            // one was given.
            FefcoBox dbModel = Model.Save(DbContext);
            if (dbModel != null)
            {
                SourceEditableListViewModel?.Filter();
                Window.Dispatcher.Invoke(() => { Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label")); });
                return true;
            } else
            {
                Window.Dispatcher.Invoke(() => { Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar")); });
                return false;
            }
            }

        public override bool CanDuplicate()
        {
            return true;
        }

        public override void Duplicate(FefcoBoxModel model)
        {
            // The copy gets a new model and opens in an add window. Its notes are attached through
            // that window's own DbContext, each carrying the original usage and text with
            // TableRecordId set to -1, and this window is closed afterwards.
            var model1 = new FefcoBoxModel(Model.Duplicate(DbContext));
            var dynaWindow = new UserControls.ApplicationFunctionalities.Templates.Windows.AddWindow(new UserControls.FefcoBoxes.FefcoBoxAdd(SourceEditableListViewModel as FefcoBoxesEditableListViewModel, model1));
            ErpDatabaseContainer dbContext = (dynaWindow.DataContext as FefcoBoxAddViewModel).DbContext;
            foreach (var item in Model.Notes)
            {
                Note note = new Note();
                note.TableRecordId = -1;
                note.UsageId = item.UsageId;
                note.Text = item.Text;
                model1.AddNote(dbContext, note);
            }
            UserControls.ApplicationFunctionalities.WindowsManager.OpenWindow(dynaWindow, "FEFCOBoxes.FEFCOBoxAdd.Title.Label");
            (Window as Window).Close();
        }

        public override async Task CancelAsync()
        {
            // The dialog is closed through the application dispatcher. For a record already in the
            // database, the entity is then reloaded so that edits made here do not stay in the
            // shared context; a new entity has no row to reload from.
            Application.Current.Dispatcher.Invoke(() => CloseDialog());
            if (!Model.Entity.IsNew)
            {
                await DbContext.Entry(Model.Entity).ReloadAsync();
            }
        }

        public void ShowDialog(object param)
        {
            // Stores whatever path the picker returns, with the picker shown over the current
            // window.
            Model.Path = filePicker.ShowDialog(CurrentWindow);
        }

        #region IDisposable

        private bool disposedValue;

        /// <summary>
        /// Base disposal runs first, and then the flag marks this instance as disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (!disposedValue)
            {
                disposedValue = true;
            }
        }

        #endregion
    }
}
