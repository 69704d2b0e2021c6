/*
 * Keeps a product sheet detail's score rows as a list, turns each row's value into a running total
 * and passes control to a callback supplied by the caller. VerticalScores is built lazily from
 * ModelsList in its existing order, with no sort by Sequence. Add and Delete change both
 * FatherCollection and VerticalScores and then recalculate. Every recalculation ends by invoking
 * OnScoresChanged, including the one the VerticalScores setter runs during lazy creation.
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
    /// ProductSheetDetailScoreTypesInnerEditableListViewModel
    /// </summary>
    public class ProductSheetDetailScoreTypesInnerEditableListViewModel : BaseInnerEditableListViewModel<ProductSheetDetailScoreTypeModel, ProductSheetDetailScoreType>
    {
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
                    // The list is loaded once per instance from the non-deleted score types, keyed
                    // by Id, with a null Description mapped to an empty string; the model is
                    // disposed when the block ends. ToDictionary throws if two rows share an Id.
                    using var model = new ScoreTypeModel();
                    _scoreTypeComboItems = model.GetEntities(x => !x.IsDeleted)
                        .Select(x => new { x.Id, x.Description }).ToDictionary(x => x.Id, x => x.Description ?? string.Empty);
                }
                return _scoreTypeComboItems;
            }
        }

        private ObservableCollection<ProductSheetDetailScoreTypeModel> _verticalScores;

        /// <summary>
        /// VerticalScores
        /// </summary>
        public ObservableCollection<ProductSheetDetailScoreTypeModel> VerticalScores
        {
            get
            {
                if (_verticalScores is null)
                {
                    // Assigning through the setter runs CalculateScoresVisualValue, so the first
                    // read of VerticalScores already invokes OnScoresChanged.
                    VerticalScores = new ObservableCollection<ProductSheetDetailScoreTypeModel>(ModelsList);
                }

                return _verticalScores;
            }
            set
            {
                _verticalScores = value;
                CalculateScoresVisualValue();
                NotifyPropertyChanged(nameof(VerticalScores));
            }
        }

        /// <summary>
        /// OnScoresChanged
        /// </summary>
        public Action OnScoresChanged { get; set; }

        #endregion

        /// <summary>
        /// ProductSheetDetailScoreTypesInnerEditableListViewModel
        /// </summary>
        /// <param name="fatherCollection"></param>
        /// <param name="dbContext"></param>
        public ProductSheetDetailScoreTypesInnerEditableListViewModel(ObservableCollection<Database.ProductSheetDetailScoreType> fatherCollection, ErpDatabaseContainer dbContext, Action onScoresChanged)
            : base(fatherCollection, dbContext)
        {
            OnScoresChanged = onScoresChanged;
        }

        /// <summary>
        /// Add
        /// </summary>
        /// <param name="param"></param>
        public override void Add(object param)
        {
            // A numeric param becomes the new row's Value, so "120" gives 120; a null or
            // non-numeric param gives 0.
            if (!int.TryParse(param?.ToString(), out int pieceSize))
            {
                pieceSize = 0;
            }
            else if (VerticalScores is null)
            {
                VerticalScores = new ObservableCollection<ProductSheetDetailScoreTypeModel>();
            }

            ProductSheetDetailScoreType tempEntity = new ProductSheetDetailScoreType()
            {
                ScoreTypeId = ScoreTypeModel.GetDefaultScoreTypeId().GetValueOrDefault(),
                Value = pieceSize
            };

            // Sequence is the highest existing value plus one, or 1 when the list is empty, and it
            // is set on the new entity only. A passed-in model's entity replaces that entity below
            // and keeps its own Sequence.
            tempEntity.Sequence = VerticalScores.Select(x => x.Entity.Sequence).DefaultIfEmpty(0).Max() + 1;

            if (param is ProductSheetDetailScoreTypeModel)
            {
                if (param is ProductSheetDetailScoreTypeModel model)
                {
                    tempEntity = model.Entity;
                }
            }

            // The entity and the model that wraps it are added as a pair, so Delete can later
            // remove both.
            FatherCollection.Add(tempEntity);
            VerticalScores.Add(ModelBuilder(tempEntity));

            CalculateScoresVisualValue();
        }

        /// <summary>
        /// Rows are edited inline in the list; no edit form is opened.
        /// </summary>
        public override void Edit(ProductSheetDetailScoreTypeModel model)
        {
        }

        /// <summary>
        /// Delete
        /// </summary>
        /// <param name="model"></param>
        public override void Delete(ProductSheetDetailScoreTypeModel model)
        {
            FatherCollection.Remove(model.Entity);
            VerticalScores.Remove(model);
            // Entities not attached to the context are only dropped from the collections; the
            // context remove detaches entities added since the last save and deletes saved ones.
            if (DbContext.Entry(model.Entity).State != System.Data.Entity.EntityState.Detached)
            {
                DbContext.ProductSheetDetailsScoreTypes.Remove(model.Entity);
            }
            // Totals are recomputed after the removal so the later rows shift down: deleting the
            // first of the values 300 and 200 leaves one row with a total of 200.
            CalculateScoresVisualValue();
        }

        /// <summary>
        /// Crea il Model a partire dall'entity
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        public override ProductSheetDetailScoreTypeModel ModelBuilder(ProductSheetDetailScoreType entity)
        {
            return new ProductSheetDetailScoreTypeModel(entity);
        }

        #region Public methods

        /// <summary>
        /// CalculateScoresVisualValue
        /// </summary>
        public void CalculateScoresVisualValue()
        {
            // This is a running total in list order: values 300 and 200 give visual values of 300
            // and 500, so VerticalScoreSum becomes 500.
            foreach (var verticalScore in VerticalScores)
            {
                int index = VerticalScores.IndexOf(verticalScore);
                verticalScore.VisualValue = verticalScore.Value;

                if (index > 0)
                {
                    verticalScore.VisualValue += VerticalScores[index - 1].VisualValue;
                }
            }

            VerticalScoreSum = VerticalScores.Any() ? VerticalScores.Last().VisualValue : 0;
            // OnScoresChanged is invoked without a null check, so it must be set before any add,
            // any delete or the first read of VerticalScores.
            OnScoresChanged.Invoke();
        }

        #endregion
    }
}
