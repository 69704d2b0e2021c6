/*
 * Keeps the BOM score rows whose OrientationId is 156 as a Sequence-ordered list, turns each row's
 * value into a running total and compares the final total with the BOM's tool and sheet widths.
 * Add and Delete change both FatherCollection and VerticalScores, recompute the totals and
 * announce the new scores string. UpdateSheetWidthCommand copies a misaligned total into the BOM.
 * Each model built here carries an action that copies the first row's score type to the other
 * rows. Score-type and product-category lookup dictionaries are each loaded once per instance.
 */
namespace ERP.Core.ViewModels.BomScoreTypes
{
    using ERP.Core.Interfaces;
    using ERP.Core.Models;
    using ERP.Database;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;

    /// <summary>
    /// VerticalBomScoreTypesInnerEditableListViewModel
    /// </summary>
    public class VerticalBomScoreTypesInnerEditableListViewModel : BaseInnerEditableListViewModel<BomScoreTypeModel, BomScoreType>
    {
        #region Commands

        /// <summary>
        /// _updateSheetWidthCommand
        /// </summary>
        private DelegateCommand _updateSheetWidthCommand;

        /// <summary>
        /// UpdateSheetWidthCommand
        /// </summary>
        public DelegateCommand UpdateSheetWidthCommand
        {
            get
            {
                if (_updateSheetWidthCommand is null)
                {
                    // The command is created once and then reused, so OnValidationTickElapsed
                    // raises can-execute changes on the instance that callers hold.
                    _updateSheetWidthCommand = new DelegateCommand((param) => UpdateSheetWidth(), (param) => CanUpdateSheetWidth());
                }
                return _updateSheetWidthCommand;
            }
        }
        #endregion

        #region Properties
        private int _verticalScoreSum;

        /// <summary>
        /// VerticalScoreSum
        /// </summary>
        public int VerticalScoreSum
        {
            get { return _verticalScoreSum; }
            set
            {
                _verticalScoreSum = value;
                NotifyPropertyChanged(nameof(VerticalScoreSum));
            }
        }

        private Dictionary<int, string> _scoreTypeComboItems;

        /// <summary>
        /// ScoreTypeComboItems
        /// </summary>
        public Dictionary<int, string> ScoreTypeComboItems
        {
            get
            {
                if (_scoreTypeComboItems is null)
                {
                    using var model = new ScoreTypeModel();
                    // Only non-deleted score types with no ProductId and a Color that is null,
                    // empty or ScoreTypeModel.NoColor are offered; they are keyed by Id and shown
                    // by Code.
                    _scoreTypeComboItems = model.GetEntities(x => !x.IsDeleted && x.ProductId == null && (x.Color == string.Empty || x.Color == ScoreTypeModel.NoColor || x.Color == null))
                        .Select(x => new { x.Id, x.Code }).ToDictionary(x => x.Id, x => x.Code);
                }
                return _scoreTypeComboItems;
            }
        }

        /// <summary>
        /// CurrentString
        /// </summary>
        public string CurrentString
        {
            get
            {
                // The string is recomputed from BomModel on every read; Add and Delete raise its
                // change so bindings refresh.
                return BomModel.GetScoresString(BomModel, true);
            }
        }

        /// <summary>
        /// IsVerticalScoreSumAligned
        /// </summary>
        public bool IsVerticalScoreSumAligned
        {
            get
            {
                // True when the total equals either width: a total of 800 is aligned with a tool
                // width of 800 and a sheet width of 820.
                return
                   VerticalScoreSum == BomModel.Entity.BomDetail.ToolWidth ||
                   VerticalScoreSum == BomModel.Entity.BomDetail.SheetWidth;
            }
        }

        private Dictionary<int, string> _productCategoryComboItems;

        /// <summary>
        /// ProductCategoryComboItems
        /// </summary>
        public Dictionary<int, string> ProductCategoryComboItems
        {
            get
            {
                if (_productCategoryComboItems is null)
                {
                    using var model = new ProductCategoryModel();
                    // Each entry's text is the Code and the Description joined by " - ", so code A
                    // with description Box shows as "A - Box".
                    _productCategoryComboItems = model.GetEntities(x => !x.IsDeleted)
                        .Select(x => new { x.Id, x.Code, x.Description }).ToDictionary(x => x.Id, x => $"{x.Code} - {x.Description}");
                }
                return _productCategoryComboItems;
            }
        }

        private ObservableCollection<BomScoreTypeModel> _verticalScores;

        /// <summary>
        /// VerticalScores
        /// </summary>
        public ObservableCollection<BomScoreTypeModel> VerticalScores
        {
            get
            {
                if (_verticalScores is null)
                {
                    // The rows are sorted by Sequence only here, and the setter runs
                    // CalculateScoresVisualValue(true), which skips the BomModel recalculation
                    // hook.
                    VerticalScores = new ObservableCollection<BomScoreTypeModel>(ModelsList.OrderBy(x => x.Entity.Sequence));
                }

                return _verticalScores;
            }
            set
            {
                _verticalScores = value;
                CalculateScoresVisualValue(true);
                NotifyPropertyChanged(nameof(VerticalScores));
            }
        }

        /// <summary>
        /// BomModel
        /// </summary>
        public BomModel BomModel { get; set; }

        private int _defaultScoreTypeId;

        /// <summary>
        /// DefaultScoreTypeId
        /// </summary>
        public int DefaultScoreTypeId
        {
            get { return _defaultScoreTypeId; }
            set
            {
                _defaultScoreTypeId = value;
                NotifyPropertyChanged(nameof(DefaultScoreTypeId));
            }
        }

        #endregion

        #region Fields

        /// <summary>
        /// _orientationId
        /// </summary>
        readonly int _orientationId = 156; //Orientamento Trasversale

        /// <summary>
        /// OnCallBack
        /// </summary>
        private Action _onCallBack;

        #endregion

        /// <summary>
        /// VerticalBomScoreTypesInnerEditableListViewModel
        /// </summary>
        /// <param name="fatherCollection"></param>
        /// <param name="dbContext"></param>
        public VerticalBomScoreTypesInnerEditableListViewModel(ObservableCollection<Database.BomScoreType> fatherCollection, ErpDatabaseContainer dbContext, Action callback)
            : base(fatherCollection, dbContext, (predicate) => predicate.OrientationId == 156 && !predicate.IsDeleted)
        {
            // The callback runs at the end of every recalculation with no null check, so it must
            // not be null.
            _onCallBack = callback;
            // This is read once at construction and is 0 when there is no default score type; new
            // rows take this id.
            DefaultScoreTypeId = ScoreTypeModel.GetDefaultScoreTypeId().GetValueOrDefault();
        }

        /// <summary>
        /// OnValidationTickElapsed
        /// </summary>
        /// <returns></returns>
        public override System.Threading.Tasks.Task OnValidationTickElapsed()
        {
            // Width alignment depends on BOM values that can change outside this list, so
            // can-execute is queried again on each validation tick.
            UpdateSheetWidthCommand.RaiseCanExecuteChanged();

            return base.OnValidationTickElapsed();
        }

        /// <summary>
        /// AddLogic
        /// </summary>
        /// <param name="param"></param>
        public void AddLogic(object param)
        {
            // A numeric param becomes the new row's Value, so "75" gives 75; a null or non-numeric
            // param gives 0.
            if (!int.TryParse(param?.ToString(), out int pieceSize))
            {
                pieceSize = 0;
            }
            else if (VerticalScores is null)
            {
                VerticalScores = new ObservableCollection<BomScoreTypeModel>();
            }

            BomScoreType tempEntity = new BomScoreType()
            {
                OrientationId = _orientationId,
                ScoreTypeId = DefaultScoreTypeId,
                Value = pieceSize
            };

            if (param is BomScoreTypeModel)
            {
                if (param is BomScoreTypeModel model)
                {
                    tempEntity = model.Entity;
                }
            }

            // Sequence is set after any replacement, so a passed-in model's entity is also
            // renumbered to the end: the highest Sequence plus one, or 1 when the list is empty.
            tempEntity.Sequence = VerticalScores.Select(x => x.Entity.Sequence).DefaultIfEmpty(0).Max() + 1;

            FatherCollection.Add(tempEntity);
            VerticalScores.Add(ModelBuilder(tempEntity));
        }

        /// <summary>
        /// Add
        /// </summary>
        /// <param name="param"></param>
        public override void Add(object param)
        {
            // AddLogic alone neither recalculates nor notifies, so callers that use it directly
            // must call CalculateScoresVisualValue afterwards.
            AddLogic(param);
            CalculateScoresVisualValue();
            NotifyPropertyChanged(nameof(CurrentString));

            // The change is also raised on BomModel's VerticalScoresString, so bindings to the BOM
            // refresh as well.
            BomModel.NotifyPropertyChanged(nameof(BomModel.VerticalScoresString));
        }

        /// <summary>
        /// DeleteLogic.
        /// </summary>
        /// <param name="model"></param>
        public void DeleteLogic(BomScoreTypeModel model)
        {
            // The entity and the model are removed from their own lists; DeleteLogic does not
            // recalculate, while Delete does.
            FatherCollection.Remove(model.Entity);
            VerticalScores.Remove(model);
            // Entities not attached to the context are only dropped from the collections; the
            // context remove detaches entities added since the last save and deletes saved ones.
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
            NotifyPropertyChanged(nameof(CurrentString));
        }

        /// <summary>
        /// Crea il Model a partire dall'entity
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        public override BomScoreTypeModel ModelBuilder(BomScoreType entity)
        {
            var model = new BomScoreTypeModel(entity);
            // The action acts only when the sequence it receives is at or below the smallest
            // Sequence in the list, which means the first row. It then copies this entity's
            // ScoreTypeId onto every other row and notifies each of them. With sequences 1, 2 and
            // 3, passing 1 sets rows 2 and 3 to the first row's type, and passing 2 changes
            // nothing.
            model.ScoreTypeAction = delegate (int sequence)
            {
                if (VerticalScores.Any())
                {
                    if (sequence <= VerticalScores.Min(x => x.Entity.Sequence))
                    {
                        foreach (var veticalScore in VerticalScores.Where(x => x.Entity != entity))
                        {
                            veticalScore.Entity.ScoreTypeId = entity.ScoreTypeId;
                            veticalScore.NotifyPropertyChanged(nameof(veticalScore.ScoreTypeId));
                        }
                    }
                }
            };
            return model;
        }

        #region Public methods

        /// <summary>
        /// CalculateScoresVisualValue
        /// </summary>
        public void CalculateScoresVisualValue(bool isInit = false)
        {
            // This is a running total in list order that uses the previous row's VisualValue,
            // which is already updated: values 400, 300 and 100 give 400, 700 and 800.
            foreach (var verticalScore in VerticalScores)
            {
                int index = VerticalScores.IndexOf(verticalScore);
                int value = verticalScore.Value;

                if (index > 0)
                {
                    value += VerticalScores[index - 1].VisualValue;
                }

                if (!isInit)
                {
                    // This runs before VisualValue changes, so it receives the old and the new
                    // totals; it is skipped during initialization, so BomModel is not touched at
                    // that point.
                    BomModel.SetIsFefcoBoxForcingRecalc(verticalScore.VisualValue, value);
                }

                verticalScore.VisualValue = value;
            }

            // The last running total is the sum; an empty list gives 0.
            VerticalScoreSum = VerticalScores.Any() ? VerticalScores.Last().VisualValue : 0;
            NotifyPropertyChanged(nameof(IsVerticalScoreSumAligned));
            _onCallBack.Invoke();
        }

        /// <summary>
        /// CanUpdateSheetWidth
        /// </summary>
        public bool CanUpdateSheetWidth()
        {
            // The command is enabled only for a misaligned total, and only when the BOM allows
            // editing sheet dimensions.
            if (!IsVerticalScoreSumAligned)
            {
                return BomModel.CanEditSheetDimensions.Value;
            }

            return false;
        }

        /// <summary>
        /// UpdateSheetWidth
        /// </summary>
        public void UpdateSheetWidth()
        {
            // The difference is captured before the widths are reassigned, so the sheet keeps its
            // offset from the tool: a difference of 20 and a total of 800 give a tool width of 800
            // and a sheet width of 820.
            int difference = BomModel.SheetToolWidthDifference;
            BomModel.ToolWidth = VerticalScoreSum;
            BomModel.SheetWidth = VerticalScoreSum + difference;

            //Allinea Larg. Piega in caso di Piega BTO
            if (BomModel.BomNumberOutDynamic == 1)
            {
                BomModel.PieceWidth = VerticalScoreSum;
            }

            // The alignment property is computed, so its change is raised here after the widths
            // move.
            NotifyPropertyChanged(nameof(IsVerticalScoreSumAligned));
        }

        #endregion
    }
}
