/*
 * Backs the edit screen for an existing pallet type. The constructor replaces Model with a
 * PalletTypeModel built from the id, the base DbContext and the names of the PalletTypeDetails and
 * PalletTypePalletizationRules collections, then calls InitializeViewModel; the inner lists are
 * created lazily from that model's entity. CanSave and SaveAsync keep the same rules as the add
 * screen: every detail row must validate, and details are renumbered before Model.Save. Unlike the
 * add screen, CancelAsync closes the dialog and then reloads the entity from the database.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.ViewModels.PalletTypePallettizationRules;
using ERP.Database;
using ERP.Domain.Components;

#endregion

namespace ERP.Core.ViewModels
{
    public class PalletTypeEditViewModel : BaseEditViewModel<PalletTypeModel, PalletType>
    {
        #region Attributes

        private PalletTypeDetailsInnerEditableListViewModel _palletTypeDetailsInnerEditableListViewModel;
        private PalletTypePalletizationRulesInnerEditableListViewModel
            _palletTypePalletizationRulesInnerEditableListViewModel;

        /// <summary>
        /// Cached quality combo entries keyed by quality Id; null until first read.
        /// </summary>
        private Dictionary<int, string> _palletTypeQualitiesComboItems;
        private bool                    _shouldUseAdvancedPalletCostForEstimates;

        #endregion

        #region Properties

        public PalletTypeDetailsInnerEditableListViewModel PalletTypeDetailsInnerEditableListViewModel
        {
            get
            {
                if (_palletTypeDetailsInnerEditableListViewModel == null)
                {
                    // Created on first read, after the constructor has replaced Model, so it wraps
                    // the collection of the entity built from the id.
                    _palletTypeDetailsInnerEditableListViewModel =
                        new PalletTypeDetailsInnerEditableListViewModel(Model.Entity.PalletTypeDetails, DbContext);
                }

                return _palletTypeDetailsInnerEditableListViewModel;
            }
        }

        public PalletTypePalletizationRulesInnerEditableListViewModel
            PalletTypePalletizationRulesInnerEditableListViewModel
        {
            get
            {
                if (_palletTypePalletizationRulesInnerEditableListViewModel == null)
                {
                    _palletTypePalletizationRulesInnerEditableListViewModel =
                        new PalletTypePalletizationRulesInnerEditableListViewModel(
                            Model.Entity.PalletTypePalletizationRules, DbContext);
                }

                return _palletTypePalletizationRulesInnerEditableListViewModel;
            }
        }

        public Dictionary<int, string> PalletTypeQualitiesComboItems
        {
            get
            {
                if (_palletTypeQualitiesComboItems == null)
                {
                    // Same source as the add screen: only qualities with IsDeleted false, shown as
                    // code and description joined by " - ".
                    using (PalletTypeQualityModel palletTypeQualityModel = new PalletTypeQualityModel())
                        _palletTypeQualitiesComboItems =
                            palletTypeQualityModel
                                .GetEntities(x => x.IsDeleted == false)
                                .Select(x => new {Id = x.Id, Value = x.Code + " - " + x.Description})
                                .ToDictionary(x => x.Id, x => x.Value);
                }

                return _palletTypeQualitiesComboItems;
            }
        }

        /// <summary>
        /// Read from application settings on every access rather than cached.
        /// </summary>
        public bool ShouldUseAdvancedPalletCostForEstimates =>
            AppSettings.GetValue<bool>("Estimates.ShouldUseAdvancedPalletCostForEstimates");

        #endregion

        #region Constructors

        public PalletTypeEditViewModel(IEditableListViewModel<PalletTypeModel, PalletType> editableListViewModel,
                                       int                                                 palletTypeId) : base(
            editableListViewModel, palletTypeId)
        {
            // The base constructor only received the id; Model is assigned here, before
            // InitializeViewModel runs.
            Model = new PalletTypeModel(
                    palletTypeId,
                    DbContext,
                    new List<string>
                    {
                        "PalletTypeDetails", "PalletTypePalletizationRules"
                    }
                );

            InitializeViewModel();
        }

        #endregion

        #region Override Methods

        public override async Task CancelAsync()
        {
            // The dialog is closed on the UI thread first, and the reload below starts only after
            // that invoke returns.
            Application.Current.Dispatcher.Invoke(
                () =>
                {
                    CloseDialog();
                }
            );

            // Entity Framework's Reload overwrites the tracked entity's property values with the
            // database values, discarding unsaved edits held in the shared context.
            await DbContext.Entry(Model.Entity).ReloadAsync();
        }

        public override bool CanSave()
        {
            bool canSave = Model.Validate();

            bool canSavePalletTypeDetailsInnerEditableList = true;
            // The && short-circuits, so after the first failing row Validate is not called on
            // later rows.
            foreach (PalletTypeDetailModel palletTypeDetailModel in PalletTypeDetailsInnerEditableListViewModel
                 .ModelsList)
                canSavePalletTypeDetailsInnerEditableList = canSavePalletTypeDetailsInnerEditableList &&
                                                            palletTypeDetailModel.Validate();

            return canSave &&
                   canSavePalletTypeDetailsInnerEditableList;
        }

        public override async Task<bool> SaveAsync()
        {
            // Details are renumbered from zero in enumeration order before saving, e.g. three rows
            // get 0, 1 and 2.
            int position = 0;

            foreach (PalletTypeDetail palletTypeDetail in Model.Entity.PalletTypeDetails)
            {
                palletTypeDetail.Sequence = position;
                position++;
            }

            PalletType entity = Model.Save(DbContext);
            if (entity != null)
            {
                // The refresh is skipped when no source list was supplied.
                if (SourceEditableListViewModel != null) SourceEditableListViewModel.Filter();

                Window.Dispatcher.Invoke(() =>
                {
                    Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label"));
                });
                return true;
            }

            // Reached only when Model.Save returned null; an error snackbar is posted and false
            // returned.
            Window.Dispatcher.Invoke(() =>
            {
                Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", ""));
            });
            return false;
        }

        #endregion
    }
}
