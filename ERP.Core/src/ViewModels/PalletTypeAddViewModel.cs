/*
 * Backs the add screen for a pallet type, with two inner editable lists, one over the entity's
 * PalletTypeDetails and one over its palletization rules, both created lazily from Model.Entity
 * and the shared DbContext. CanSave requires the model and every detail row to validate;
 * palletization rules are not checked there. SaveAsync renumbers detail sequences in collection
 * order, saves through Model.Save, refreshes the source list when one exists and posts a success
 * or error snackbar on the window's dispatcher. CancelAsync does nothing on this screen.
 */
#region

using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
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
    public class PalletTypeAddViewModel : BaseAddViewModel<PalletTypeModel, PalletType>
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
                    // Wraps the entity's own PalletTypeDetails collection, the same collection
                    // SaveAsync renumbers before saving.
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
                    // Lists only qualities whose IsDeleted is false, each shown as code and
                    // description joined by " - ", e.g. code A and description Standard give "A -
                    // Standard"; the using block disposes the model once the dictionary is built.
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

        public PalletTypeAddViewModel(IEditableListViewModel<PalletTypeModel, PalletType> editableListViewModel,
                                      PalletTypeModel                                     entityModel) : base(
            editableListViewModel, entityModel)
        {
        }

        #endregion

        #region Override Methods

        public override async Task CancelAsync()
        {
        }

        public override bool CanSave()
        {
            // The model's own validation must pass as well as every detail row's.
            bool canSave = Model.Validate();

            bool canSavePalletTypeDetailsInnerEditableList = true;
            // The loop visits every row, but the && short-circuits, so once one row fails Validate
            // is not called on any later row.
            foreach (PalletTypeDetailModel palletTypeDetailModel in PalletTypeDetailsInnerEditableListViewModel
                 .ModelsList)
                canSavePalletTypeDetailsInnerEditableList = canSavePalletTypeDetailsInnerEditableList &&
                                                            palletTypeDetailModel.Validate();

            return canSave &&
                   canSavePalletTypeDetailsInnerEditableList;
        }

        public override async Task<bool> SaveAsync()
        {
            // Sequences follow the collection's enumeration order from zero: three details get 0,
            // 1 and 2.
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

            // Reached only when Model.Save returned null.
            Window.Dispatcher.Invoke(() =>
            {
                Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", ""));
            });

            return false;
        }

        #endregion
    }
}
