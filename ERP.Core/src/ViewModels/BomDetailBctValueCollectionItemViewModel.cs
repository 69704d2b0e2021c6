/*
 * Backs one editable row of a detail's calculation values with two combo sources, one for
 * parameters and one for parameter values, each built on first read. Both leave out choices
 * already taken by the other rows of the sibling list reached through
 * SourceInnerEditableListViewModel. The value list depends on the selected parameter, so changing
 * BctCalculationParamId drops its cache and resets the row's chosen value.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels.Boms;
using ERP.Database;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ERP.Core.ViewModels
{
    public class BomDetailBctValueCollectionItemViewModel : BaseCollectionItemViewModel<BomDetailBctValueModel, BomDetailBctValue>
    {
        #region Fields

        /// <summary>
        /// Null means the combo source has not been built yet; each getter fills its field on first
        /// read and keeps it until the field is cleared.
        /// </summary>
        private Dictionary<int, string> _bctCalculationParamComboItems = null;
        private Dictionary<int, string> _bctCalculationParamValueComboItems = null;

        #endregion Fields

        #region Properties

        public Dictionary<int, string> BctCalculationParamComboItems
        {
            get
            {
                if (this._bctCalculationParamComboItems == null)
                {
                    using (var bctCalculationParam = new BctCalculationParamModel())
                    {
                        // Collects the parameter ids used by other non-deleted rows, skipping
                        // every row that shares this row's id so the current choice stays
                        // selectable. For example, rows on 1, 2 and 3 with this row on 2 give [1,
                        // 3], and the combo still offers 2.
                        var ids = this.SourceInnerEditableListViewModel.FatherCollection.Where(x => !x.IsDeleted).Where(x => x.BctCalculationParamId != this.Model.Entity.BctCalculationParamId).Select(x => x.BctCalculationParamId).ToList();

                        this._bctCalculationParamComboItems = bctCalculationParam.GetEntities(x => !x.IsDeleted && !ids.Contains(x.Id))
                                                  .ToDictionary(x => x.Id, x => x.Description);
                    }
                }

                return this._bctCalculationParamComboItems;
            }
        }

        public Dictionary<int, string> BctCalculationParamValueComboItems
        {
            get
            {
                if (this._bctCalculationParamValueComboItems == null)
                {
                    using (var bctCalculationParamValue = new BctCalculationParamValueModel())
                    {
                        // Every other row's chosen value id is excluded whatever that row's
                        // IsDeleted flag, while this row's own value stays in the list.
                        var idsToExclude = this.SourceInnerEditableListViewModel.FatherCollection.Where(x => x.BctCalculationParamValueId != this.Model.Entity.BctCalculationParamValueId).Select(x => x.BctCalculationParamValueId).ToList();

                        // With a parameter chosen, only that parameter's values are offered; with
                        // the default 0, every non-deleted value is offered, minus the excluded
                        // ones. Each entry shows the value with its multiplier to two decimals,
                        // e.g. a multiplier of 1.5 is shown as 1.50.
                        if (this.BctCalculationParamId != default)
                        {
                            this._bctCalculationParamValueComboItems =
                                           bctCalculationParamValue.GetEntities(x => !x.IsDeleted && x.BctCalculationParamId == this.BctCalculationParamId && !idsToExclude.Contains(x.Id))
                                                                   .ToDictionary(x => x.Id, x => $"{x.Value} ({x.Multiplier.ToString("N2")})");
                        }
                        else
                        {
                            this._bctCalculationParamValueComboItems =
                                           bctCalculationParamValue.GetEntities(x => !x.IsDeleted && !idsToExclude.Contains(x.Id))
                                                                   .ToDictionary(x => x.Id, x => $"{x.Value} ({x.Multiplier.ToString("N2")})");
                        }
                    }
                }

                return this._bctCalculationParamValueComboItems;
            }
        }

        public int BctCalculationParamId
        {
            get { return this.Model.Entity.BctCalculationParamId; }
            // A new parameter makes the current value invalid, so the value id goes back to 0 and
            // the cached value list is dropped. Raising BctCalculationParamValueComboItems makes
            // the view call the getter again, which rebuilds the list for the new parameter.
            set
            {
                Model.Entity.BctCalculationParamId = value;
                NotifyPropertyChanged(nameof(BctCalculationParamId));

                this._bctCalculationParamValueComboItems = null;
                this.Model.Entity.BctCalculationParamValueId = 0;
                NotifyPropertyChanged(nameof(BctCalculationParamValueComboItems));
            }
        }

        #endregion Properties

        #region Constructors

        public BomDetailBctValueCollectionItemViewModel(BomDetailBctValueModel model, DynaWindow window, ErpDatabaseContainer dbContext, BomDetailBctValueInnerEditableListViewModel bomDetailBctValueInnerEditableListViewModel)
            : base(model, window, dbContext, bomDetailBctValueInnerEditableListViewModel)
        {
        }

        #endregion Constructors
    }
}
