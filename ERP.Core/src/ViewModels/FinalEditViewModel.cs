/*
 * Edits a stored Final and turns the estimate structure behind it into a flat, indented list for
 * display. The constructor loads the Final with its customer and details, takes the structure id
 * from its first non-deleted detail, and builds the detail models from its production order row.
 * PlainEstimateStructureDetailModels is built on first read by a depth-first walk that tags each
 * row with its depth and position. Structure rows of a dynamic type get in-memory children made
 * from the machines or material types recorded in the Final's details. CollapseChildrenCommand
 * toggles a row's children within that flat list.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain.Utilities.MathExtensions;
using System.Collections.Generic;
using System.Linq;

namespace ERP.Core.ViewModels
{
    public class FinalEditViewModel : BaseEditViewModel<FinalModel, Final>
    {
        #region Fields

        #endregion

        #region Commands

        private DelegateCommand _collapseChildrenCommand;
        public DelegateCommand CollapseChildrenCommand
        {
            get
            {
                // The parameter must be a DynaEstimateStructureDetailModel. The as cast gives null
                // for anything else, and both delegates then throw a NullReferenceException on
                // member access.
                if (_collapseChildrenCommand is null)
                    _collapseChildrenCommand = new DelegateCommand((param) => CollapseChildren(param as DynaEstimateStructureDetailModel), (param) => CanCollapseChildren(param as DynaEstimateStructureDetailModel));
                return _collapseChildrenCommand;
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Read from application settings on every get; it is not cached.
        /// </summary>
        public bool IsPricePerKgVisible
        {
            get => Domain.Components.AppSettings.GetValue<bool>("Estimates.IsPricePerKgVisible");
        }

        public List<FinalDetailModel> FinalDetailModels { get; set; }

        public int EstimateStructureId { get; set; }

        private List<DynaEstimateStructureDetailModel> _plainEstimateStructureDetailModels;
        public List<DynaEstimateStructureDetailModel> PlainEstimateStructureDetailModels
        {
            get
            {
                if (_plainEstimateStructureDetailModels is null)
                {
                    // Level starts at 0, and the walk raises it to 1 for top-level rows.
                    int level = 0;
                    _plainEstimateStructureDetailModels = _getPlainEstimateStructureDetail(ref level);
                }
                return _plainEstimateStructureDetailModels;
            }
            set
            {
                _plainEstimateStructureDetailModels = value;
                NotifyPropertyChanged(nameof(PlainEstimateStructureDetailModels));
            }
        }

        #endregion

        #region Constructors

        public FinalEditViewModel(int finalId) : base(finalId)
        {
            // A zero id loads nothing here and skips InitializeViewModel.
            if (!finalId.IsNullOrZero())
            {
                Model = new FinalModel(finalId, DbContext, new List<string>
                {
                    "Customer",
                    "FinalDetails",
                    "FinalDetails.EstimateStructureDetail.FatherEstimateStructureDetail"
                });
                // The structure of the first non-deleted detail is used for the whole Final, and
                // First throws if there is no such detail.
                EstimateStructureId = Model.Entity.FinalDetails.Where(x => !x.IsDeleted).First().EstimateStructureDetail.EstimateStructureId;
                // ProductionOrderRowId must be set, because .Value throws otherwise.
                FinalDetailModels = Model.GetFinalDetailModels(Model.Entity.ProductionOrderRowId.Value);
                InitializeViewModel();
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns the rows under fatherEstimateStructureDetailId, or the roots when it is null, in
        /// Sequence order, each followed at once by all of its descendants. The level counter is
        /// shared by reference: it goes up on entry and down on exit, so roots get 1, their
        /// children 2, and so on.
        /// </summary>
        private List<DynaEstimateStructureDetailModel> _getPlainEstimateStructureDetail(ref int level, int? fatherEstimateStructureDetailId = null)
        {
            List<DynaEstimateStructureDetailModel> plainStructure = new List<DynaEstimateStructureDetailModel>();
            level++;
            // This model instance only runs the query and is disposed afterwards; each row found
            // is wrapped in a new model.
            using (DynaEstimateStructureDetailModel estimateStructureDetailModel = new DynaEstimateStructureDetailModel())
            {
                List<DynaEstimateStructureDetailModel> plainSubstructure = estimateStructureDetailModel.GetEntities(x => x.EstimateStructureId == EstimateStructureId && !x.IsDeleted && x.FatherEstimateStructureDetailId == fatherEstimateStructureDetailId, EstimateStructureDetailModel.DefaultIncludes).OrderBy(x => x.Sequence).ToList().Select(x => new DynaEstimateStructureDetailModel(x)).ToList();
                foreach (var substructure in plainSubstructure)
                {
                    substructure.Level = level;
                    plainStructure.Add(substructure);
                    if (substructure.IsDynamicTypeFather)
                    {
                        var dynamicSubstructure = _getDynamicEstimateStructureDetail(substructure, ref level);
                        // HasChildren comes from the children appended, whether real or in-memory,
                        // and is set before InitializeModel is called.
                        substructure.HasChildren = dynamicSubstructure.Any();
                        substructure.InitializeModel();
                        plainStructure.AddRange(dynamicSubstructure);
                    }
                    else
                    {
                        var subPlainStructure = _getPlainEstimateStructureDetail(ref level, substructure.Entity.Id);
                        substructure.HasChildren = subPlainStructure.Any();
                        substructure.InitializeModel();
                        plainStructure.AddRange(subPlainStructure);
                    }
                }
            }

            // Only the outermost call numbers rows, so Index is each row's position in the full
            // flat list. Roots A (with children A1 and A2) and B get indexes 0, 1, 2 and 3, and
            // levels 1, 2, 2 and 1.
            if (fatherEstimateStructureDetailId is null)
                plainStructure.ForEach(x => x.Index = plainStructure.IndexOf(x));
            level--;
            return plainStructure;
        }

        /// <summary>
        /// Builds in-memory rows one level below the parent. Each has a new Cost whose code is the
        /// parent's cost code plus List, and the parent's id as its father. Nothing is added to the
        /// context here.
        /// </summary>
        private List<DynaEstimateStructureDetailModel> _getDynamicEstimateStructureDetail(DynaEstimateStructureDetailModel estimateStructureDetailModel, ref int level)
        {
            List<DynaEstimateStructureDetailModel> plainStructure = new List<DynaEstimateStructureDetailModel>();
            level++;
            // Machine type: one row per Final detail of this structure row that has a record id,
            // described by that machine and using the parent's colours. First throws if the
            // machine id is not found.
            if (estimateStructureDetailModel.Entity.DynamicTypeId == Domain.Components.AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.EstimateStructureDetailDynamicTypes:Machine"))
                foreach (int machineId in Model.Entity.FinalDetails.Where(x => x.EstimateStructureDetailId == estimateStructureDetailModel.Entity.Id && x.DynamicTableRecordId.HasValue).Select(x => x.DynamicTableRecordId.Value))
                {
                    Machine machine = DbContext.Machines.Where(x => x.Id == machineId).First();

                    Cost cost = new Cost
                    {
                        Description = machine.Description,
                        Code = $"{estimateStructureDetailModel.Entity.Cost.Code}List"
                    };
                    EstimateStructureDetail estimateDetail = new EstimateStructureDetail
                    {
                        Cost = cost,
                        FatherEstimateStructureDetailId = estimateStructureDetailModel.Entity.Id,
                        Background = estimateStructureDetailModel.Entity.Background,
                        Foreground = estimateStructureDetailModel.Entity.Foreground
                    };

                    plainStructure.Add(new DynaEstimateStructureDetailModel(estimateDetail) { Level = level });
                }

            // Materials type: the record id is a combo box item whose name resource key is
            // resolved to text, and these rows do not copy the parent's colours.
            if (estimateStructureDetailModel.Entity.DynamicTypeId == Domain.Components.AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.EstimateStructureDetailDynamicTypes:Materials"))
                foreach (int typeId in Model.Entity.FinalDetails.Where(x => x.EstimateStructureDetailId == estimateStructureDetailModel.Entity.Id && x.DynamicTableRecordId.HasValue).Select(x => x.DynamicTableRecordId.Value))
                {
                    var comboBoxItemName = App.Resources.GetByKey(DbContext.ComboBoxItems.Where(x => x.Id == typeId).Select(x => x.NameResourceKey).FirstOrDefault());

                    Cost cost = new Cost
                    {
                        Description = comboBoxItemName,
                        Code = $"{estimateStructureDetailModel.Entity.Cost.Code}List"
                    };
                    EstimateStructureDetail estimateDetail = new EstimateStructureDetail
                    {
                        Cost = cost,
                        FatherEstimateStructureDetailId = estimateStructureDetailModel.Entity.Id
                    };

                    plainStructure.Add(new DynaEstimateStructureDetailModel(estimateDetail) { Level = level });
                }
            level--;
            return plainStructure;
        }

        #endregion

        #region Commands

        private bool CanCollapseChildren(DynaEstimateStructureDetailModel dynaEstimateStructureDetailModel)
        {
            // Collapsing is enabled only for rows that have children.
            return dynaEstimateStructureDetailModel.HasChildren;
        }

        private void CollapseChildren(DynaEstimateStructureDetailModel dynaEstimateStructureDetailModel)
        {
            // Passes the whole flat list along with the negation of AreChildrenCollapsed, so each
            // execution flips the row's current state.
            dynaEstimateStructureDetailModel.ManageChildren(PlainEstimateStructureDetailModels, !dynaEstimateStructureDetailModel.AreChildrenCollapsed);
        }

        #endregion
    }
}
