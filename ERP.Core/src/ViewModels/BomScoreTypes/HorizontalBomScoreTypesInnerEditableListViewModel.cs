/*
 * Keeps the BOM score rows whose OrientationId is 157 as a Sequence-ordered list, turns each row's
 * value into a running total and compares the final total with the BOM's tool and sheet lengths.
 * HorizontalScores is built lazily from ModelsList, and Add and Delete change both
 * FatherCollection (entities) and HorizontalScores (models) before recomputing the totals. Each
 * recomputation refreshes HorizontalScoreSum, re-announces the alignment flag and invokes the
 * constructor callback. When the total matches neither length, UpdateSheetLengthCommand copies it
 * into the BOM. BomModel must be assigned before Add, Delete or the command run, since those paths
 * read it.
 */
namespace ERP.Core.ViewModels.BomScoreTypes
{
    using ERP.Core.Interfaces;
    using ERP.Core.Models;
    using ERP.Database;
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;

    /// <summary>
    /// HorizontalBomScoreTypesInnerEditableListViewModel
    /// </summary>
    public class HorizontalBomScoreTypesInnerEditableListViewModel : BaseInnerEditableListViewModel<BomScoreTypeModel, BomScoreType>
    {
        #region Commands

        /// <summary>
        /// _updateSheetLengthCommand
        /// </summary>
        private DelegateCommand _updateSheetLengthCommand;

        /// <summary>
        /// UpdateSheetLengthCommand
        /// </summary>
        public DelegateCommand UpdateSheetLengthCommand
        {
            get
            {
                // The command is created once and then reused, so RaiseCanExecuteChanged in
                // OnValidationTickElapsed acts on the same instance that callers received.
                if (_updateSheetLengthCommand is null)
                {
                    _updateSheetLengthCommand = new DelegateCommand((param) => UpdateSheetLength(), (param) => CanUpdateSheetLength());
                }
                return _updateSheetLengthCommand;
            }
        }
        #endregion

        #region Properties
        private int _horizontalScoreSum;

        /// <summary>
        /// HorizontalScoreSum
        /// </summary>
        public int HorizontalScoreSum
        {
            get { return _horizontalScoreSum; }
            set
            {
                _horizontalScoreSum = value;
                NotifyPropertyChanged(nameof(HorizontalScoreSum));
            }
        }

        /// <summary>
        /// IsHorizontalScoreSumAligned
        /// </summary>
        public bool IsHorizontalScoreSumAligned
        {
            get
            {
                // True when the running total equals either dimension: with a tool length of 1200
                // and a sheet length of 1250, a total of 1200 or 1250 is aligned and a total of
                // 1190 is not.
                return
                   HorizontalScoreSum == BomModel.Entity.BomDetail.ToolLength ||
                   HorizontalScoreSum == BomModel.Entity.BomDetail.SheetLength;
            }
        }

        private ObservableCollection<BomScoreTypeModel> _horizontalScores;

        /// <summary>
        /// HorizontalScores
        /// </summary>
        public ObservableCollection<BomScoreTypeModel> HorizontalScores
        {
            get
            {
                if (_horizontalScores is null)
                {
                    // The rows are sorted by Sequence only here, and assigning through the setter
                    // runs CalculateScoresVisualValue(true), so the totals are already filled in
                    // on the first read without calling into BomModel.
                    HorizontalScores = new ObservableCollection<BomScoreTypeModel>(ModelsList.OrderBy(x => x.Entity.Sequence));
                }

                return _horizontalScores;
            }
            set
            {
                _horizontalScores = value;
                CalculateScoresVisualValue(true);
                NotifyPropertyChanged(nameof(HorizontalScores));
            }
        }

        /// <summary>
        /// BomModel
        /// </summary>
        public BomModel BomModel { get; set; }

        #endregion

        #region Fields

        /// <summary>
        /// _orientationId
        /// </summary>
        readonly int _orientationId = 157; //Orientamento longitudinale

        /// <summary>
        /// OnCallBack
        /// </summary>
        private Action _onCallBack;

        #endregion

        /// <summary>
        /// HorizontalBomScoreTypesInnerEditableListViewModel
        /// </summary>
        /// <param name="fatherCollection"></param>
        /// <param name="dbContext"></param>
        public HorizontalBomScoreTypesInnerEditableListViewModel(ObservableCollection<Database.BomScoreType> fatherCollection, ErpDatabaseContainer dbContext, Action callback)
            : base(fatherCollection, dbContext, (predicate) => predicate.OrientationId == 157 && !predicate.IsDeleted)
        {
            // The callback is invoked at the end of every recalculation without a null check, so a
            // null callback makes any later recalculation throw.
            _onCallBack = callback;
        }

        /// <summary>
        /// OnValidationTickElapsed
        /// </summary>
        /// <returns></returns>
        public override System.Threading.Tasks.Task OnValidationTickElapsed()
        {
            // Alignment depends on BOM dimensions that can change outside this list, so the
            // command's can-execute state is queried again on every validation tick.
            UpdateSheetLengthCommand.RaiseCanExecuteChanged();

            return base.OnValidationTickElapsed();
        }

        /// <summary>
        /// AddLogic
        /// </summary>
        /// <param name="param"></param>
        public void AddLogic(object param)
        {
            // A new entity takes _orientationId, which matches the 157 in the constructor's
            // filter, together with the default score type; a model passed as param replaces it.
            BomScoreType tempEntity = new BomScoreType()
            {
                OrientationId = _orientationId,
                ScoreTypeId = ScoreTypeModel.GetDefaultScoreTypeId(),
            };
            if (param is BomScoreTypeModel)
            {
                var model = param as BomScoreTypeModel;
                if (param is not null)
                {
                    tempEntity = model.Entity;
                }
            }

            // The new or passed-in entity goes last: the highest existing Sequence plus one, or 1
            // when the list is empty (1, 2, 4 gives 5). A passed-in entity's own Sequence is
            // overwritten.
            tempEntity.Sequence = HorizontalScores.Select(x => x.Entity.Sequence).DefaultIfEmpty(0).Max() + 1;

            FatherCollection.Add(tempEntity);
            HorizontalScores.Add(ModelBuilder(tempEntity));
        }

        /// <summary>
        /// Add
        /// </summary>
        /// <param name="param"></param>
        public override void Add(object param)
        {
            AddLogic(param);
            // AddLogic does not recalculate, so callers that use it directly must call
            // CalculateScoresVisualValue afterwards.
            CalculateScoresVisualValue();
        }

        /// <summary>
        /// DeleteLogic.
        /// </summary>
        /// <param name="model"></param>
        public void DeleteLogic(BomScoreTypeModel model)
        {
            // FatherCollection holds the entity and HorizontalScores holds the model, so each is
            // removed from its own list.
            FatherCollection.Remove(model.Entity);
            HorizontalScores.Remove(model);
            // An entity not attached to the context only needs removing from the parent collection;
            // the context remove detaches entities added since the last save and deletes saved rows.
            if (DbContext.Entry(model.Entity).State != System.Data.Entity.EntityState.Detached)
            {
                DbContext.BomsScoreTypes.Remove(model.Entity);
            }
        }

        /// <summary>
        /// Rows are edited inline in the list; no edit form is opened.
        /// </summary>
        public override void Edit(BomScoreTypeModel model)
        {
        }

        /// <summary>
        /// Delete
        /// </summary>
        /// <param name="model"></param>
        public override void Delete(BomScoreTypeModel model)
        {
            DeleteLogic(model);
            CalculateScoresVisualValue();
        }

        /// <summary>
        /// Crea il Model a partire dall'entity
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        public override BomScoreTypeModel ModelBuilder(BomScoreType entity)
        {
            var model = new BomScoreTypeModel(entity);

            return model;
        }

        #region Public methods

        /// <summary>
        /// CalculateScoresVisualValue
        /// </summary>
        public void CalculateScoresVisualValue(bool isInit = false)
        {
            foreach (var horizontalScore in HorizontalScores)
            {
                // Rows are walked in list order, so the previous row's VisualValue has already
                // been updated when it is added in: values 100, 250 and 50 give 100, 350 and 400.
                int index = HorizontalScores.IndexOf(horizontalScore);
                int value = horizontalScore.Value;

                if (index > 0)
                {
                    value += HorizontalScores[index - 1].VisualValue;
                }

                if (!isInit)
                {
                    // This runs before VisualValue is overwritten, so it receives the old total
                    // and the new one; it is skipped during initialization.
                    BomModel.SetIsFefcoBoxForcingRecalc(horizontalScore.VisualValue, value);
                }

                horizontalScore.VisualValue = value;
            }

            // The last running total is the whole sum; an empty list gives 0.
            HorizontalScoreSum = HorizontalScores.Any() ? HorizontalScores.Last().VisualValue : 0;
            NotifyPropertyChanged(nameof(IsHorizontalScoreSumAligned));
            _onCallBack.Invoke();
        }

        /// <summary>
        /// CanUpdateSheetLength
        /// </summary>
        public bool CanUpdateSheetLength()
        {
            // The command is enabled only when the total is misaligned and the BOM allows editing
            // sheet dimensions; an aligned total always disables it.
            if (!IsHorizontalScoreSumAligned)
            {
                return BomModel.CanEditSheetDimensions.Value;
            }

            return false;
        }

        /// <summary>
        /// UpdateSheetLength
        /// </summary>
        public void UpdateSheetLength()
        {
            // The difference is captured before the lengths are reassigned, so the sheet keeps its
            // offset from the tool: with a difference of 50 and a total of 1200, the tool length
            // becomes 1200 and the sheet length 1250.
            int difference = BomModel.SheetToolLengthDifference;
            BomModel.ToolLength = HorizontalScoreSum;
            BomModel.SheetLength = HorizontalScoreSum + difference;

            //Allinea la piega in caso di Piega BTO
            if (BomModel.BomNumberOutDynamic == 1)
            {
                BomModel.PieceLength = HorizontalScoreSum;
            }

            // IsHorizontalScoreSumAligned is computed, so its change is raised here after the BOM
            // lengths move.
            NotifyPropertyChanged(nameof(IsHorizontalScoreSumAligned));
        }

        #endregion
    }
}
