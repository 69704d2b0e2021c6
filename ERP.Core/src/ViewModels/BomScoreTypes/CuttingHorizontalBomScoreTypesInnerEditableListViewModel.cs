/*
 * Keeps a BOM's horizontal cutting scores as an ordered, editable list that mirrors a shared
 * parent collection of BomScoreType entities. Add and Delete change the parent collection, the
 * displayed list and, for tracked entities, the database context, then recompute each score's
 * VisualValue against the sheet length. BomModel must be set before a recalculation meets scores
 * that have values.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain.Utilities.MathExtensions;


namespace ERP.Core.ViewModels.BomScoreTypes
{
    public class CuttingHorizontalBomScoreTypesInnerEditableListViewModel : BaseInnerEditableListViewModel<BomScoreTypeModel, BomScoreType>
    {
        private int _cuttingHorizontalScoreMax = 0;
        public int CuttingHorizontalScoreMax
        {
            get { return _cuttingHorizontalScoreMax; }
            set
            {
                _cuttingHorizontalScoreMax = value;
                NotifyPropertyChanged(nameof(CuttingHorizontalScoreMax));
            }
        }
        
        private ObservableCollection<BomScoreTypeModel> _cuttingHorizontalScores;
        public ObservableCollection<BomScoreTypeModel> CuttingHorizontalScores
        {
            get
            {
                // Built once on first read from the base models, sorted by Sequence; the field is
                // assigned directly, so the first load skips the recalculation that the setter
                // performs.
                if (_cuttingHorizontalScores == null)
                {
                    _cuttingHorizontalScores = new ObservableCollection<BomScoreTypeModel>(ModelsList.OrderBy(x => x.Entity.Sequence));
                }
                return _cuttingHorizontalScores;
            }
            set
            {
                _cuttingHorizontalScores = value;
                CalculateScoresVisualValue();
                NotifyPropertyChanged(nameof(CuttingHorizontalScores));
            }
        }

        private int _orientationId = BomScoreTypeModel.DefaultHorizontalCuttingScoreTypeId;

        public BomModel BomModel { get; set; }
        
        /// <summary>
        /// The base filter admits only entities with the horizontal orientation id that are not
        /// flagged IsDeleted; callback runs whenever a recalculation leaves every VisualValue at 0.
        /// </summary>
        public CuttingHorizontalBomScoreTypesInnerEditableListViewModel(ObservableCollection<BomScoreType> fatherCollection, ErpDatabaseContainer dbContext, Action callback) : 
            base(fatherCollection, dbContext, x => x.OrientationId == BomScoreTypeModel.DefaultHorizontalCuttingScoreTypeId && x.IsDeleted == false)
        {
            _onCallBack = callback;
        }

        public override void Add(object param)
        {
            var entity = new BomScoreType { OrientationId = _orientationId };
            // A BomScoreTypeModel argument replaces the fresh entity with its own, so an existing
            // score can be re-added; any other argument yields a new horizontal entity.
            if (param is BomScoreTypeModel)
            {
                var model = (param as BomScoreTypeModel);
                if (model != null)
                {
                    entity = model.Entity;
                }
            }

            // New entries go after the current last one: sequences 1 and 3 give 4, and an empty
            // list gives 1.
            entity.Sequence = CuttingHorizontalScores.Select(x => x.Entity.Sequence).DefaultIfEmpty(0).Max() + 1;
            FatherCollection.Add(entity);
            CuttingHorizontalScores.Add(ModelBuilder(entity));
            CalculateScoresVisualValue();
        }

        public override void Delete(BomScoreTypeModel model)
        {
            FatherCollection.Remove(model.Entity);
            CuttingHorizontalScores.Remove(model);
            // Detached entities only need to leave the collections; tracked ones are also removed
            // from the set so that saving deletes the row.
            if (DbContext.Entry(model.Entity).State != System.Data.Entity.EntityState.Detached)
            {
                DbContext.BomsScoreTypes.Remove(model.Entity);
            }
            CalculateScoresVisualValue();
        }

        public override BomScoreTypeModel ModelBuilder(BomScoreType entity)
        {
            return new BomScoreTypeModel(entity);
        }

        public void CalculateScoresVisualValue()
        {
            // Runs only when no score's Value passes IsNullOrZero; an empty list passes, skips the
            // loop, fires the callback and sets the maximum to 0.
            if (CuttingHorizontalScores.All(x => !MathExtensions.IsNullOrZero(x.Entity.Value)))
            {
                foreach (var cuttingHorizontalScore in CuttingHorizontalScores)
                {
                    // Only scores longer than the sheet get a visual value: with SheetLength 1000,
                    // values 1200 and 800 give VisualValue 1200 and 0.
                    if (cuttingHorizontalScore.Value > BomModel.SheetLength)
                    {
                        cuttingHorizontalScore.VisualValue = cuttingHorizontalScore.Value;
                    }
                    else
                    {
                        cuttingHorizontalScore.VisualValue = 0;
                    }
                }
                if (CuttingHorizontalScores.All(x => x.VisualValue == 0))
                {
                    _onCallBack.Invoke();
                }
                CuttingHorizontalScoreMax = CuttingHorizontalScores.Any() ? CuttingHorizontalScores.Max(x => x.Value) : 0;
            }
        }


        private Action _onCallBack;

        public override void Edit(BomScoreTypeModel model)
        {
            // Callers must not route edits here, because the method always throws.
            throw new NotSupportedException();
        }
    }
}
