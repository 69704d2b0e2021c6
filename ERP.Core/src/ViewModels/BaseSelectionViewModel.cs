/*
 * Builds a selectable list of bom statuses for a selection control. The view model reads the
 * non-deleted BomStatus rows from DbContext, narrowed further by a filter expression the caller
 * can supply, and wraps each row in a BomStatusSelectionItem. Each item holds the view model's
 * UpdateAction and calls it every time its IsSelected changes. When pre-population is switched on,
 * an item starts selected exactly when its status allows creating a production order.
 */
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.ComboBoxItems;
using ERP.Database;
using ERP.Database.Authentication;
using System;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using static System.Data.Entity.DbFunctions;

namespace ERP.Core.ViewModels
{
    public class BomStatusSelectionViewModel : BaseSelectionViewModel<BomStatusSelectionItem>
    {
        #region Parameters
        private Expression<Func<BomStatus, bool>> _defaultWhereExpression;
        private bool _canPrePopulate;
        #endregion
        #region Properties
        public Expression<Func<BomStatus, bool>> DefaultWhereExpression
        {
            get => _defaultWhereExpression;
            set
            {
                _defaultWhereExpression = value;
                NotifyPropertyChanged("DefaultWhereExpression");
            }
        }
        #endregion
        #region constructor(s)
        public BomStatusSelectionViewModel(string title, bool canPrePopulate = false) : base(title)
        {
            // The default filter accepts every row, so only the IsDeleted check narrows the
            // results.
            DefaultWhereExpression = (x) => true;
            _canPrePopulate = canPrePopulate;

            BuildItemsWrapper();
        }

        public BomStatusSelectionViewModel(string title, Expression<Func<BomStatus, bool>> defaultWhereExpression, bool canPrePopulate = false) : base(title)
        {
            DefaultWhereExpression = defaultWhereExpression;
            _canPrePopulate = canPrePopulate;

            BuildItemsWrapper();
        }
        #endregion
        #region Methods
        public override async Task BuildItems()
        {
            // Both Where calls take expressions, so EF translates the caller's filter together
            // with the IsDeleted check into one query; ToList materializes the rows.
            var bomStatus = DbContext.BomStatus.Where(x => !x.IsDeleted).Where(DefaultWhereExpression).ToList();

            // Setting IsSelected in the initializer runs the setter, so UpdateAction is called
            // once per item while the list is built, even when the value is false.
            foreach (var item in bomStatus)
                Items.Add(new BomStatusSelectionItem(item, UpdateAction)
                {
                    IsSelected = _canPrePopulate ? item.CanCreateProductionOrder : false
                });
        }
        #endregion
    }

    public class BomStatusSelectionItem : BaseSelectionItem
    {
        #region Parameters
        private bool _isSelected;
        #endregion
        #region Properties
        public override bool IsSelected
        {
            get => _isSelected;
            set
            {
                // The value is stored before UpdateAction runs, so the callback already sees the
                // new selection state.
                _isSelected = value;
                UpdateAction();
                NotifyPropertyChanged("IsSelected");
            }
        }

        public BomStatus BomStatus { get; set; }
        public Action UpdateAction { get; set; }
        /// <summary>
        /// Joins code and description, e.g. Code "A1" and Description "Open" give "A1 - Open".
        /// </summary>
        public override string DisplayMemberPath { get => (BomStatus.Code + " - " + BomStatus.Description); }
        #endregion

        #region Constructor(s)

        public BomStatusSelectionItem(BomStatus bomStatus, Action updateAction)
        {
            Id = bomStatus.Id;
            BomStatus = bomStatus;
            UpdateAction = updateAction;
        }
        #endregion
    }
}
