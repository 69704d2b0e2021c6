/*
 * Lists root transport cost adjustments, those with no FatherTransportCostAdjustmentId, through a
 * paginator built on a query builder and sorted by Id. The constructor builds the list once and
 * reloads any entity whose condition, relation or value type combo item is missing. Add prepares a
 * new adjustment with this list's TableId and TableRecordId and an optional parent. Delete goes on
 * only for adjustments with no children and shows a confirmation dialog. Filtering, paging,
 * sorting and editing are empty overrides.
 */
using System.Collections.Generic;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Core.UserControls.Dialogs;
using ERP.Domain.Interfaces.Queries;
namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Represents a model for viewing and editing TransportCostAdjustment entities.
    /// </summary>
    public class TransportCostAdjustmentsEditableListViewModel : BaseEditableListViewModel<TransportCostAdjustmentModel, TransportCostAdjustment>
    {
        private DelegateCommand _addCommand;
        /// <summary>
        /// The parameter is cast with as, so anything that is not a TransportCostAdjustmentModel,
        /// including null, makes Add prepare a root adjustment; the command can always execute.
        /// </summary>
        public DelegateCommand AddCommand => _addCommand ?? (_addCommand = new DelegateCommand(param => Add(param as TransportCostAdjustmentModel), param => true));

        public TransportCostAdjustment _treeViewSelectedItem;
        public TransportCostAdjustment TreeViewSelectedItem
        {
            get { return _treeViewSelectedItem; }
            set
            {
                _treeViewSelectedItem = value;
                NotifyPropertyChanged("TreeViewSelectedItem");
            }
        }

        private List<TransportCostAdjustment> _addedAdjustments;
        public List<TransportCostAdjustment> AddedAdjustments
        {
            get
            {
                // Created on demand, so after the constructor sets it to null the first read
                // returns a fresh empty list.
                if (_addedAdjustments == null)
                    _addedAdjustments = new List<TransportCostAdjustment>();
                return _addedAdjustments;
            }
            set
            {
                _addedAdjustments = value;
                NotifyPropertyChanged("AddedAdjustments");
            }
        }

        /// <summary>
        /// Copied onto each new entity prepared by Add; both default to 0 when the constructor is
        /// given no values.
        /// </summary>
        private int TableId { get; set; }
        private int TableRecordId { get; set; }

        public TransportCostAdjustmentsEditableListViewModel(bool shouldPaginate = true, int tableId = 0, int tableRecordId = 0) : base(shouldPaginate)
        {
            AddedAdjustments = null;
            TableId = tableId;
            TableRecordId = tableRecordId;

            IQueryBuilder<TransportCostAdjustment> queryBuilder = new QueryBuilder<TransportCostAdjustment>(DbSet);
            // Children are left out of the paged query, so only adjustments without a parent
            // become rows.
            queryBuilder.DefaultWhereExpressions.Add(entity => entity.FatherTransportCostAdjustmentId == null);
            var sorter = new Sorter<TransportCostAdjustment>(new List<SortableField<TransportCostAdjustment>> { new SortableField<TransportCostAdjustment>(entity => entity.Id, 1, 0) });
            Paginator = new Paginator<TransportCostAdjustment>(queryBuilder, 15, 7, sorter);
            this.BuildList(ModelBuilder);
            foreach (var adjustment in ModelsList)
            {
                // An entity missing any of the three combo items is reloaded from the database
                // through App.DatabaseContext, and Reload replaces its property values with the
                // stored ones.
                if (adjustment.Entity.AdjustmentConditionIdComboBoxItem == null || adjustment.Entity.AdjustmentRelationIdComboBoxItem == null || adjustment.Entity.AdjustmentValueTypeIdComboBoxItem == null)
                {
                    App.DatabaseContext.Entry(adjustment.Entity).Reload();
                }
            }
        }

        public override void Filter() { }

        public override void ChangePage(Page page) { }

        public override TransportCostAdjustmentModel ModelBuilder(TransportCostAdjustment entity = null)
        {
            return new TransportCostAdjustmentModel(entity);
        }

        public override void Edit(TransportCostAdjustmentModel model) { }

        public void Add(TransportCostAdjustmentModel model)
        {
            var newModel = new TransportCostAdjustmentModel();
            newModel.Entity.TableId = TableId;
            newModel.Entity.TableRecordId = TableRecordId;
            // A non-null model becomes the parent through the navigation property; otherwise the
            // adjustment is marked as a root by clearing FatherTransportCostAdjustmentId.
            if (model != null)
            {
                newModel.Entity.FatherTransportCostAdjustment = model.Entity;
            }
            else
            {
                newModel.Entity.FatherTransportCostAdjustmentId = null;
            }

            ClearFilterCommand.RaiseCanExecuteChanged();
        }

        public override bool CanDelete(TransportCostAdjustmentModel model)
        {
            // Only leaf adjustments can be deleted: with a child Count of 0 the answer is true,
            // and with any child it is false.
            return model.ChildrenTransportCostAdjustments.Count == 0;
        }

        public override void Delete(TransportCostAdjustmentModel model)
        {
            // Repeats the CanDelete rule, so a direct call for a parent that has children does
            // nothing; this method removes nothing itself and only opens the confirmation dialog,
            // whose DataContext holds this list and the model.
            if (model.ChildrenTransportCostAdjustments.Count == 0)
            {
                NotifyPropertyChanged("ModelsList");
                ShowDialog(ContentPresenterTemplate.BuildContentPresenterTemplate(new ConfirmDeletionDialog() { DataContext = new TransportCostAdjustmentDeleteViewModel(this, model) }), string.Empty);
            }
        }

        public override void Sort(SortableField<TransportCostAdjustment> sortableField) { }

        /// <summary>
        /// Does nothing; new adjustments are prepared by Add(TransportCostAdjustmentModel) through
        /// AddCommand.
        /// </summary>
        public override void Add(object param) { }
    }
}
