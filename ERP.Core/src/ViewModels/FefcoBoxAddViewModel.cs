/*
 * Backs the form for adding a FEFCO box. It offers lazily built lookup dictionaries for the
 * product category and routing combos, and two inner editable lists over the new entity's flute
 * definition adjustments and expressions. A command picks an image file into Model.Path. The inner
 * lists share this view model's DbContext and edit the collections on Model.Entity directly, so
 * SaveAsync persists their changes in one Model.Save call. It then refreshes the source list and
 * reports the outcome on the window's dispatcher.
 */
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.Dialogs;
using ERP.Database;
using ERP.Domain.Components;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels
{
    public class FefcoBoxAddViewModel : BaseAddViewModel<FefcoBoxModel, FefcoBox>
    {
        /// <summary>
        /// Created on the first read of ShowDialogCommand and reused afterwards.
        /// </summary>
        private DelegateCommand _showDialogCommand;
        /// <summary>
        /// Built once in the constructor and limited to .png and .jpg files; every ShowDialog call
        /// reuses the same picker.
        /// </summary>
        private FilePicker filePicker;
        private Core.ViewModels.FefcoBoxesFluteDefinitionAdjustments.FefcoBoxesFluteDefinitionAdjustmentsInnerEditableListViewModel _fefcoBoxesFluteDefinitionAdjustmentsInnerEditableListViewModel;
        private Core.ViewModels.FefcoBoxExpressions.FefcoBoxExpressionsInnerEditableListViewModel _fefcoBoxExpressionsInnerEditableListViewModel;
        /// <summary>
        /// Cache for ProductCategoriesComboItems: null until the first read, then kept for the life
        /// of this view model and never reloaded.
        /// </summary>
        private Dictionary<int, string> _productCategoriesComboItems;
        private Dictionary<int, string> _routingsComboItems;

        #region Commands
        /// <summary>
        /// Gets the show dialog command
        /// </summary>
        public DelegateCommand ShowDialogCommand
        {
            get
            {
                if (_showDialogCommand == null)
                    _showDialogCommand = new DelegateCommand(param => ShowDialog(param));
                return _showDialogCommand;
            }
        }
        #endregion Commands

        #region Add Viewmodels
        public Core.ViewModels.FefcoBoxesFluteDefinitionAdjustments.FefcoBoxesFluteDefinitionAdjustmentsInnerEditableListViewModel FefcoBoxesFluteDefinitionAdjustmentsInnerEditableListViewModel
        {
            get
            {
                // Built on first access over the entity's own collection, so rows added or removed
                // in this list are part of the entity graph that SaveAsync saves. The return sits
                // outside the if and runs on every call.
                if (_fefcoBoxesFluteDefinitionAdjustmentsInnerEditableListViewModel is null)
                    _fefcoBoxesFluteDefinitionAdjustmentsInnerEditableListViewModel = new Core.ViewModels.FefcoBoxesFluteDefinitionAdjustments.FefcoBoxesFluteDefinitionAdjustmentsInnerEditableListViewModel(Model.Entity.FefcoBoxFluteDefinitionAdjustments, DbContext);

                    return _fefcoBoxesFluteDefinitionAdjustmentsInnerEditableListViewModel;
            }
        }
        public Core.ViewModels.FefcoBoxExpressions.FefcoBoxExpressionsInnerEditableListViewModel FefcoBoxExpressionsInnerEditableListViewModel
        {
            get
            {
                // Same lazy pattern as the adjustments list: the expressions list edits
                // Model.Entity.FefcoBoxExpressions in place, and SaveAsync renumbers those rows
                // before saving.
                if (_fefcoBoxExpressionsInnerEditableListViewModel is null)
                    _fefcoBoxExpressionsInnerEditableListViewModel = new Core.ViewModels.FefcoBoxExpressions.FefcoBoxExpressionsInnerEditableListViewModel(Model.Entity.FefcoBoxExpressions, DbContext);

                    return _fefcoBoxExpressionsInnerEditableListViewModel;
            }
        }
        #endregion Add Viewmodels

        #region Other Properties
        public Dictionary<int, string> ProductCategoriesComboItems
        {
            get
            {
                if (_productCategoriesComboItems is null)
                {
                    using (var productCateogrieModel = new ProductCategoryModel())
                    {
                        // Only non-deleted categories are offered, keyed by Id, with the code and
                        // description joined by a dash: Id 4, code PC1 and description Boxes give
                        // 4 -> "PC1 - Boxes". The model is disposed as soon as the dictionary is
                        // built.
                        _productCategoriesComboItems = productCateogrieModel.GetEntities(x => !x.IsDeleted).Select(x => new { x.Id, Description = x.Code + " - " + x.Description }).ToDictionary(x => x.Id, x => x.Description);
                    }
                }
                return _productCategoriesComboItems;
            }
        }
        public Dictionary<int, string> RoutingsComboItems
        {
            get
            {
                if (_routingsComboItems is null)
                {
                    using (var routingModel = new RoutingModel())
                    {
                        // Same shape as the product category lookup: non-deleted routings keyed by
                        // Id, each with a "Code - Description" label.
                        _routingsComboItems = routingModel.GetEntities(x => !x.IsDeleted).Select(x => new { x.Id, Description = x.Code + " - " + x.Description }).ToDictionary(x => x.Id, x => x.Description);
                    }
                }
                return _routingsComboItems;
            }
        }
        #endregion Other Properties

        #region Constructor
        public FefcoBoxAddViewModel(IEditableListViewModel<FefcoBoxModel, FefcoBox> editableListViewModel, FefcoBoxModel entityModel) : base(editableListViewModel, entityModel)
        {
            // Configured once here, so every dialog opens with the same starting folder and
            // image-only filter.
            filePicker = new FilePicker(@"C:\Users");
           filePicker.SetExtensions("*.png", "*.jpg");
        }
        #endregion Constructor

        #region Public Methods
        /// <summary>
        /// Cancel the adding process
        /// </summary>
        public override async Task CancelAsync()
        {
        }

        /// <summary>
        /// Save the changes of the model
        /// </summary>
        public override async Task<bool> SaveAsync()
        {
            // The image data is held on the model, so it is copied onto the entity before the
            // save.
            Model.Entity.Base64 = Model.Base64;
            int count = 0;
            // Renumbers the expressions to a gap-free, zero-based sequence while keeping their
            // current order: stored sequences 5, 2, 9 become 1, 0, 2.
            foreach (var entity in Model.Entity.FefcoBoxExpressions.OrderBy(x => x.Sequence))
            {
                entity.Sequence = count;
                count++;
            }
            // A null result is treated as a failed save.
            var savedEntity = Model.Save(DbContext);
            if (savedEntity != null)
            {
                // Re-filters the originating list so the new box appears; a null source list is
                // skipped.
                if (SourceEditableListViewModel != null)
                    SourceEditableListViewModel.Filter();
                // Enqueue touches the window, so the call is marshalled onto the window's
                // dispatcher thread.
                Window.Dispatcher.Invoke(() => Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label")));
                return true;
            }
                Window.Dispatcher.Invoke(() => Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", "")));
                return false;
        }
        /// <summary>
        /// Stores the chosen file path on the model; the command parameter is ignored.
        /// </summary>
        public void ShowDialog(object param)
        {
           Model.Path =  filePicker.ShowDialog(CurrentWindow);
            
        }
        #endregion Public Methods
    }
}
