/*
 * Lists the rebate rows of a parent collection as RebateRowModel items for an editable grid and
 * opens modal add and edit forms that receive this view model. The constructor works out which
 * threshold kind the existing rows use. CurrentThresholdType exposes that kind with change
 * notification, next to a lazily built map from each kind to its localized label. ModelsList
 * builds a new filtered and sorted snapshot on every read, so nothing it returns stays in step
 * with later changes.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels.RebateRows
{
    public class RebateRowsInnerEditableListViewModel : BaseInnerEditableListViewModel<RebateRowModel, RebateRow>
    {
        /// <summary>
        /// Cache for ThresholdTypesComboItems; it stays null until that property is first read.
        /// </summary>
        Dictionary<ThresholdType, string> _thresholdTypesComboItems;
        public ThresholdType _currentThresholdType;

        public Dictionary<ThresholdType, string> ThresholdTypesComboItems
        {
            get
            {
                // The first read builds the three-entry map and stores it, so later reads return
                // the same instance and the labels are looked up once.
                return _thresholdTypesComboItems ?? (_thresholdTypesComboItems = new Dictionary<ThresholdType, string>
                {
                    { ThresholdType.Quantity, App.Resources.GetByKey("Entities.ThresholdType.Values.Quantity.Label") },
                    { ThresholdType.M2Quantity, App.Resources.GetByKey("Entities.ThresholdType.Values.SurfaceArea.Label") },
                    { ThresholdType.Amount, App.Resources.GetByKey("Entities.ThresholdType.Values.Monetary.Label") },
                });
            }
        }

        public ThresholdType CurrentThresholdType
        {
            get { return _currentThresholdType; }
            set
            {
                _currentThresholdType = value;
                NotifyPropertyChanged("CurrentThresholdType");
            }
        }

        public ObservableCollection<RebateRowModel> ModelsList
        {
            get
            {
                // Each read filters FatherCollection with the base Predicate, sorts by Quantity,
                // then M2Quantity, then Amount, and wraps each row through ModelBuilder. Rows
                // whose key value is null sort ahead of rows that have a value.
                return new ObservableCollection<RebateRowModel>(FatherCollection.Where(Predicate)
                    .OrderBy(x => x.Quantity)
                    .ThenBy(x => x.M2Quantity)
                    .ThenBy(x => x.Amount).Select(child =>
                    ModelBuilder(child)));
            }
        }

        public RebateRowsInnerEditableListViewModel(ObservableCollection<RebateRow> fatherCollection, ErpDatabaseContainer dbContext) : base(fatherCollection, dbContext)
        {
            // Only non-deleted rows count. If every row is deleted, the else branch below applies.
            if (fatherCollection.Where(x => !x.IsDeleted).Any())
            {
                var innerObj = fatherCollection.Where(x => !x.IsDeleted).First();
                // These checks run in order, so when a row fills several thresholds the last one
                // wins. For example, Quantity = 10 and Amount = 500 gives Amount. If all three are
                // null, the type keeps the enum's default value.
                if (innerObj.Quantity != null) CurrentThresholdType = ThresholdType.Quantity;
                if (innerObj.M2Quantity != null) CurrentThresholdType = ThresholdType.M2Quantity;
                if (innerObj.Amount != null) CurrentThresholdType = ThresholdType.Amount;
            }
            else
            {
                // With no live rows, the type is set to Amount.
                CurrentThresholdType = ThresholdType.Amount;
            }
        }

        /// <summary>
        /// Used by ModelsList to wrap each entity.
        /// </summary>
        public override RebateRowModel ModelBuilder(RebateRow entity)
        {
            return new RebateRowModel(entity);
        }

        public override void Add(object param)
        {
            // The add form gets this view model and a model around a new, empty RebateRow. The
            // base Window is passed to OpenWindowDialog along with the title resource key.
            var window = new UserControls.ApplicationFunctionalities.Templates.Windows.AddWindow(new UserControls.RebateRows.RebateRowAdd(this,
                new RebateRowModel(new RebateRow())));
            UserControls.ApplicationFunctionalities.WindowsManager.OpenWindowDialog(window, Window,
             "RebateRows.RebateRowAdd.Title.Label");
        }

        public override void Delete(RebateRowModel model)
        {
        }

        public override void Edit(RebateRowModel model)
        {
            // The edit form receives the same model instance the list passed in, not a copy.
            var window = new UserControls.ApplicationFunctionalities.Templates.Windows.EditWindow(new UserControls.RebateRows.RebateRowEdit(this,
            model));
            UserControls.ApplicationFunctionalities.WindowsManager.OpenWindowDialog(window, Window,
             "RebateRows.RebateRowEdit.Title.Label");
        }

        #region Disposable Support

        private bool disposedValue;

        /// <summary>
        /// The base dispose runs first on every call. disposedValue only records that a dispose has
        /// happened and gates nothing else here.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (!disposedValue)
            {
                disposedValue = true;
            }
        }

        #endregion
    }
}
