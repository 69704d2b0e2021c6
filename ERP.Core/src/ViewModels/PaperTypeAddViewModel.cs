/*
 * Backs the form for creating a paper type. It exposes the paper type model, lazily built lookup
 * dictionaries and an inner editable list of product ranges bound to the entity's
 * PaperTypeProductRanges collection. CanSave validates the model and the range models shown in the
 * inner list. SaveAsync numbers the ranges, saves through the shared DbContext, refreshes the
 * originating list and posts a success or error message to the window. The lookups and the inner
 * list are created on first read and cached; Dispose releases the inner list.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels.PaperTypes;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Database;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Sorter;
using ERP.Domain.Components;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels
{
    public class PaperTypeAddViewModel : BaseAddViewModel<PaperTypeModel, PaperType>
    {
        #region Attributes

        /// <summary>
        /// Created on first access over the entity's PaperTypeProductRanges, so the inner list
        /// edits the same collection that SaveAsync later numbers and saves.
        /// </summary>
        private PaperTypeProductRangesInnerEditableListViewModel _paperTypeProductRangesInnerEditableListViewModel;

        /// <summary>
        /// Cached lookups from id to display text; null means not loaded yet, and each property
        /// getter fills its dictionary once.
        /// </summary>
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
                        // Loads non-deleted items whose combo box is described as PaperTypeColors,
                        // including the ComboBox navigation the filter needs, and maps each id to
                        // the localized text of its resource key.
                        _paperTypeColorsComboItems = comboBoxItemModel.GetEntities(x => x.IsDeleted == false && x.ComboBox.Description == "PaperTypeColors", new List<string> { "ComboBox" }).Select(x => new { Key = x.Id, Value = App.Resources.GetByKey(x.NameResourceKey) }).ToDictionary(x => x.Key, x => x.Value);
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
                        // Offers only non-deleted top-level paper types (no FatherPaperTypeId)
                        // other than the current entity, so a paper type cannot be picked as its
                        // own parent; labels read as Code - Description.
                        _paperTypesComboItems = paperTypeModel.GetEntities(x => x.IsDeleted == false && x.FatherPaperTypeId == null && x.Id != Model.Entity.Id)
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
                        // Unlike the parent list, this offers every non-deleted paper type,
                        // top-level or not.
                        _warehousePaperTypesComboItems = paperTypeModel.GetEntities(x => x.IsDeleted == false).Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Description }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _warehousePaperTypesComboItems;
            }
        }

        #endregion Properties

        public PaperTypeAddViewModel(IEditableListViewModel<PaperTypeModel, PaperType> editableListViewModel, PaperTypeModel entityModel) : base(editableListViewModel, entityModel)
        {

        }

        #region Methods
        public override bool CanSave()
        {
            // The model is always validated; in the loop, && short-circuits, so the ranges after
            // the first invalid one are not validated.
            var validated = Model.Validate();

            var innerListValidated = true;
            foreach (PaperTypeProductRangeModel paperTypeProductRangeModel in PaperTypeProductRangesInnerEditableListViewModel.ModelsList)
            {
                innerListValidated = innerListValidated && paperTypeProductRangeModel.Validate();
            }

            return validated && innerListValidated;

        }
        public override async  Task<bool> SaveAsync()
        {
            int i = 0;

            // Renumbers the ranges from zero in collection order, e.g. three ranges get RowNumber
            // 0, 1 and 2, so the stored order matches the list order.
            foreach (var v in Model.Entity.PaperTypeProductRanges)
            {
                v.RowNumber = i;
                i++;


            }

            // A null result is treated as a failed save.
            var result = Model.Save(DbContext);

            if (result != null)
            {
                if (SourceEditableListViewModel != null)
                {
                    SourceEditableListViewModel.Filter();
                }

                // The message is posted through the window's dispatcher so the snackbar queue is
                // used on the UI thread.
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


        #endregion Methods

        #region Dispose
        private bool disposedValue = false;

        protected override void Dispose(bool disposing)
        {
            // The base class is disposed first; disposedValue guards only this class's own
            // cleanup, so repeated calls do nothing more here.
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
