using System;
using System.Collections.ObjectModel;
using System.Linq;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels.BomScoreTypes
{
    /// <summary>
    /// The coloured ribbons laid on the sheet of a BOM (scores of the ribbon orientation), in
    /// sequence: each ribbon's value is its distance from the one before, as the score picture
    /// draws them.
    /// </summary>
    public class RibbonBomScoreTypesInnerEditableListViewModel : BaseInnerEditableListViewModel<BomScoreTypeModel, BomScoreType>
    {
        private readonly Action _onCallBack;
        private ObservableCollection<BomScoreTypeModel> _ribbonScores;
        private bool _hasRibbonScores;

        public RibbonBomScoreTypesInnerEditableListViewModel(ObservableCollection<BomScoreType> fatherCollection, ErpDatabaseContainer dbContext, Action callback,
            Func<BomRoutingEditViewModel> getBomRoutingEditViewModel = null)
            : base(fatherCollection, dbContext, x => x.OrientationId == BomScoreTypeModel.RibbonOrientationId && x.IsDeleted == false)
        {
            _onCallBack = callback;
            GetBomRoutingEditViewModel = getBomRoutingEditViewModel;
        }

        public BomModel BomModel { get; set; }

        /// <summary>
        /// The BOM's step the ribbons are laid on, handed in by the scores view model.
        /// </summary>
        public Func<BomRoutingEditViewModel> GetBomRoutingEditViewModel { get; set; }

        /// <summary>
        /// Whether any coloured score type exists to lay a ribbon with.
        /// </summary>
        public bool HasRibbonScores
        {
            get => _hasRibbonScores;
            set
            {
                _hasRibbonScores = value;
                NotifyPropertyChanged(nameof(HasRibbonScores));
            }
        }

        public ObservableCollection<BomScoreTypeModel> RibbonScores
        {
            get
            {
                if (_ribbonScores == null)
                {
                    _ribbonScores = new ObservableCollection<BomScoreTypeModel>(ModelsList.OrderBy(x => x.Entity.Sequence));
                }
                return _ribbonScores;
            }
            set
            {
                _ribbonScores = value;
                NotifyPropertyChanged(nameof(RibbonScores));
            }
        }

        /// <summary>
        /// Adds a ribbon of the default ribbon score type after the last one; a numeric argument
        /// is its value, a model argument is added as it is.
        /// </summary>
        public override void Add(object param)
        {
            if (param == null || !int.TryParse(param.ToString(), out int value))
                value = 0;

            var entity = param is BomScoreTypeModel model
                ? model.Entity
                : new BomScoreType { OrientationId = BomScoreTypeModel.RibbonOrientationId, ScoreTypeId = BomScoreTypeModel.DefaultRibbonScoreTypeId, Value = value };

            entity.Sequence = RibbonScores.Select(x => x.Entity.Sequence).DefaultIfEmpty(0).Max() + 1;
            FatherCollection.Add(entity);
            RibbonScores.Add(ModelBuilder(entity));
            CalculateScoresVisualValue();
        }

        public override void Delete(BomScoreTypeModel model)
        {
            FatherCollection.Remove(model.Entity);
            RibbonScores.Remove(model);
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

        /// <summary>
        /// Ribbons are drawn at their own values; the score picture is refreshed.
        /// </summary>
        public void CalculateScoresVisualValue()
        {
            foreach (var ribbonScore in RibbonScores)
            {
                ribbonScore.VisualValue = ribbonScore.Value;
            }
            _onCallBack?.Invoke();
        }

        public override void Edit(BomScoreTypeModel model)
        {
            throw new NotSupportedException();
        }
    }
}
