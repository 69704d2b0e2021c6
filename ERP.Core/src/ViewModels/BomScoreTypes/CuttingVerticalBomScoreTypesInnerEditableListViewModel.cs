/*
 * Keeps a BOM's vertical cutting scores as an ordered, editable list that mirrors a shared parent
 * collection of BomScoreType entities, and checks a computed total against the tool or sheet
 * width. Add and Delete update the parent collection, the displayed list and, for tracked
 * entities, the database context, then recompute VisualValue against the sheet width. The first
 * read of CuttingVerticalScores goes through the setter and already recalculates, so BomModel must
 * be assigned beforehand when the scores have values.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Core.ViewModels.BomScoreTypes
{
    public class CuttingVerticalBomScoreTypesInnerEditableListViewModel : BaseInnerEditableListViewModel<BomScoreTypeModel,BomScoreType>
    {
        private int _cuttingVerticalScoreSum = 0;
        public int CuttingVerticalScoreSum
        {
            get { return _cuttingVerticalScoreSum; }
            set
            {
                _cuttingVerticalScoreSum = value;
                NotifyPropertyChanged(nameof(CuttingVerticalScoreSum));
            }
        }

        /// <summary>
        /// True when CuttingVerticalScoreSum equals either the detail's ToolWidth or its
        /// SheetWidth; it reads BomModel.Entity.BomDetail, so both must be present. No change
        /// notification is raised for it.
        /// </summary>
        public bool IsCuttingVerticalScoreSumAligned => CuttingVerticalScoreSum == BomModel.Entity.BomDetail.ToolWidth ||
                                                    CuttingVerticalScoreSum == BomModel.Entity.BomDetail.SheetWidth;

        private ObservableCollection<BomScoreTypeModel> _cuttingVerticalScores;
        public ObservableCollection<BomScoreTypeModel> CuttingVerticalScores
        {
            get
            {
                if (_cuttingVerticalScores == null)
                {
                    // The lazy load goes through the property setter, so VisualValue is computed
                    // on first access.
                    CuttingVerticalScores = new ObservableCollection<BomScoreTypeModel>(ModelsList.OrderBy(x=>x.Entity.Sequence));
                }
                return _cuttingVerticalScores;
            }
            set
            {
                // The field is stored before recalculating, so the getter used inside
                // CalculateScoresVisualValue sees the new list instead of loading again.
                _cuttingVerticalScores = value;
                CalculateScoresVisualValue();
                NotifyPropertyChanged(nameof(CuttingVerticalScores));
            }
        }
        public BomModel BomModel { get; set; }
        
        private int _orientationId = BomScoreTypeModel.DefaultVerticalCuttingScoreTypeId;

        /// <summary>
        /// The base filter admits only entities with the vertical orientation id that are not
        /// flagged IsDeleted; callback runs whenever a recalculation leaves every VisualValue at 0.
        /// </summary>
        public CuttingVerticalBomScoreTypesInnerEditableListViewModel(ObservableCollection<BomScoreType> fatherCollection, ErpDatabaseContainer dbContext, Action callback) : 
            base(fatherCollection, dbContext,x => x.OrientationId == BomScoreTypeModel.DefaultVerticalCuttingScoreTypeId && x.IsDeleted == false)
        {
            _onCallBack = callback;
        }

        public override void Add(object param)
        {
            int sum;
            // param may carry an integer, e.g. the text "250" makes a score with Value 250; null
            // or non-numeric input gives 0.
            if (param == null || !int.TryParse(param.ToString(), out sum))
            {
                sum = 0;
            }
            else if(CuttingVerticalScores == null)
            {
                CuttingVerticalScores = new ObservableCollection<BomScoreTypeModel>();
            }

            var entity = new BomScoreType { OrientationId = _orientationId,Value = sum};
            // A BomScoreTypeModel argument supplies its own entity, so the parsed value is
            // dropped.
            if (param is BomScoreTypeModel)
            {
                var model = (param as BomScoreTypeModel);
                if (model != null)
                {
                    entity = model.Entity;
                }
            }

            // New entries go after the current last one: sequences 2 and 5 give 6, and an empty
            // list gives 1.
            entity.Sequence = CuttingVerticalScores.Select(x => x.Entity.Sequence).DefaultIfEmpty(0).Max() + 1;
            FatherCollection.Add(entity);
            CuttingVerticalScores.Add(ModelBuilder(entity));
            CalculateScoresVisualValue();
        }

        public override void Delete(BomScoreTypeModel model)
        {
            FatherCollection.Remove(model.Entity);
            CuttingVerticalScores.Remove(model);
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
            // loop, fires the callback and sets the total to 0.
            if (CuttingVerticalScores.All(x => !MathExtensions.IsNullOrZero(x.Entity.Value)))
            {
                foreach (var cuttingVerticalScore in CuttingVerticalScores)
                {
                    // With SheetWidth 500, values 600 and 300 give VisualValue 600 and 0.
                    if (cuttingVerticalScore.Value > BomModel.SheetWidth)
                    {
                        cuttingVerticalScore.VisualValue = cuttingVerticalScore.Value;
                    }
                    else
                    {
                        cuttingVerticalScore.VisualValue = 0;
                    }
                }

                if (CuttingVerticalScores.All(x => x.VisualValue == 0))
                {
                    _onCallBack.Invoke();
                }

                CuttingVerticalScoreSum = CuttingVerticalScores.Any() ? CuttingVerticalScores.Max(x => x.Value) : 0;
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
