/*
 * Backs the tree of detail lines that belong to one estimate structure. The constructor queries
 * only the structure's top-level lines, ordered by Sequence, and commands handle reordering,
 * adding and deleting. Reordering swaps Sequence values between a line and its nearest sibling
 * under the same parent. Top-level lines are siblings of each other, and nested lines are siblings
 * within their father's children. Add and edit open dialogs that receive this list view model, and
 * delete is offered only for lines without children.
 */
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.EstimateStructureDetails;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Sorter;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using static ERP.Core.UserControls.ApplicationFunctionalities.ContentPresenterTemplate;
using ERP.Core.UserControls.Dialogs;
using ERP.Domain.Commands;

namespace ERP.Core.ViewModels
{
    public class EstimateStructureDetailsEditableListViewModel : BaseEditableListViewModel<EstimateStructureDetailModel, EstimateStructureDetail>
    {
        public EstimateStructureDetailsEditableListViewModel(EstimateStructure estimateStructure, bool shouldPaginate = true) : base(shouldPaginate)
        {
            // The where expression reads the EstimateStructure property, so that property must be
            // set before the query runs. It keeps lines of this structure that have no father, so
            // nested lines are reached through their parents.
            EstimateStructure = estimateStructure;
            var queryBuilder = new QueryBuilder<EstimateStructureDetail>(dbSet: DbSet);

            queryBuilder.DefaultWhereExpressions.Add(entity => (entity.FatherEstimateStructureDetailId == null && entity.EstimateStructureId == EstimateStructure.Id));
            queryBuilder.DefaultOrderAscExpressions.Add(x => x.Sequence);

            List<SortableField<EstimateStructureDetail>> sortableFields = new List<SortableField<EstimateStructureDetail>>
            {
                new SortableField<EstimateStructureDetail>(entity => entity.Sequence, 1, 0),
            };
            var sorter = new Sorter<EstimateStructureDetail>(sortableFields);

            Paginator = new Paginator<EstimateStructureDetail>(queryBuilder, 15, 7, sorter);
            BuildList(ModelBuilder);
        }

        private DelegateCommand _addCommand;
        private ICommand _moveUpCommand;
        private ICommand _moveDownCommand;

        public EstimateStructureDetailModel _treeViewSelectedItem;
        private EstimateStructure _estimateStructure;

        #region Commands

        /// <summary>
        /// The command is created on first read and then cached. A parameter that is not an
        /// EstimateStructureDetailModel becomes null through the as cast, and Add treats null as a
        /// request for a new top-level line.
        /// </summary>
        public DelegateCommand AddCommand
        {
            get
            {
                if (_addCommand == null)
                {
                    _addCommand = new DelegateCommand(
                        param => Add(model: param as EstimateStructureDetailModel),
                        param => CanAdd(model: param as EstimateStructureDetailModel)
                    );
                }

                return _addCommand;
            }
        }

        /// <summary>
        /// Both move commands are created lazily. A null or non-model parameter makes the
        /// can-execute check return false.
        /// </summary>
        public ICommand MoveUpCommand
        {
            get
            {
                if (_moveUpCommand == null)
                {
                    _moveUpCommand = new RelayCommand(
                        param => MoveUp(param as EstimateStructureDetailModel),
                        param => CanMoveUp(param as EstimateStructureDetailModel)
                    );
                }

                return _moveUpCommand;
            }
        }

        public ICommand MoveDownCommand
        {
            get
            {
                if (_moveDownCommand == null)
                {
                    _moveDownCommand = new RelayCommand(
                        param => MoveDown(param as EstimateStructureDetailModel),
                        param => CanMoveDown(param as EstimateStructureDetailModel)
                    );
                }

                return _moveDownCommand;
            }
        }

        /// <summary>
        /// Reports whether a line has a sibling with a lower Sequence. A line counts as top-level
        /// only when both the father navigation property and the father id are null; otherwise its
        /// siblings are read from the father's children collection.
        /// </summary>
        private bool CanMoveUp(EstimateStructureDetailModel model)
        {
            if (model == null) return false;

            // Sequence is compared by value, so gaps such as 1, 3, 5 still give a correct order.
            int currentIndex = model.Entity.Sequence;
            if (model.Entity.FatherEstimateStructureDetail == null && model.Entity.FatherEstimateStructureDetailId == null)
            {
                // Siblings at top level are the template's detail lines without a father; a line
                // that could move up has at least one sibling with a lower Sequence.
                var items = EstimateStructure.EstimateStructureDetails.Where(x => x.FatherEstimateStructureDetail == null && x.FatherEstimateStructureDetailId == null && x.Sequence < currentIndex).OrderBy(x => x.Sequence).ToList();

                return items.Count > 0;
            }
            else
            {
                var items = model.Entity.FatherEstimateStructureDetail.ChildrenEstimateStructureDetails.Where(x => x.Sequence < currentIndex).OrderBy(x => x.Sequence).ToList();

                return items.Count > 0;
            }
        }

        /// <summary>
        /// Swaps Sequence with the nearest lower sibling, which is the last one in ascending order.
        /// Example: top-level Sequences 1, 3, 5; moving the line at 5 picks 3, so the line becomes
        /// 3 and the other becomes 5. Expects CanMoveUp to have returned true, because Last throws
        /// on an empty list. Only the entities change, and nothing is saved here.
        /// </summary>
        private void MoveUp(EstimateStructureDetailModel model)
        {
            int currentIndex = model.Entity.Sequence;

            if (model.Entity.FatherEstimateStructureDetail == null && model.Entity.FatherEstimateStructureDetailId == null)
            {
                EstimateStructureDetail lastItem = EstimateStructure.EstimateStructureDetails
                    .Where(x => x.FatherEstimateStructureDetail == null && x.FatherEstimateStructureDetailId == null && x.Sequence < currentIndex)
                    .OrderBy(x => x.Sequence)
                    .ToList().Last();

                int newIndex = lastItem.Sequence;
                model.Entity.Sequence = newIndex;
                lastItem.Sequence = currentIndex;
            }
            else
            {
                EstimateStructureDetail lastItem = model.Entity.FatherEstimateStructureDetail.ChildrenEstimateStructureDetails
                    .Where(x => x.Sequence < currentIndex)
                    .OrderBy(x => x.Sequence)
                    .ToList().Last();

                int newIndex = lastItem.Sequence;
                model.Entity.Sequence = newIndex;
                lastItem.Sequence = currentIndex;
            }
        }

        /// <summary>
        /// Mirrors CanMoveUp, looking for the first sibling with a higher Sequence under the same
        /// parent.
        /// </summary>
        private bool CanMoveDown(EstimateStructureDetailModel model)
        {
            if (model == null) return false;

            int currentIndex = model.Entity.Sequence;
            if (model.Entity.FatherEstimateStructureDetail == null && model.Entity.FatherEstimateStructureDetailId == null)
            {
                var nextItem = EstimateStructure.EstimateStructureDetails.Where(x => x.FatherEstimateStructureDetail == null && x.FatherEstimateStructureDetailId == null && x.Sequence > currentIndex).OrderBy(x => x.Sequence).FirstOrDefault();

                return nextItem != null;
            }
            else
            {
                var nextItem = model.Entity.FatherEstimateStructureDetail.ChildrenEstimateStructureDetails.Where(x => x.Sequence > currentIndex).OrderBy(x => x.Sequence).FirstOrDefault();

                return nextItem != null;
            }
        }

        /// <summary>
        /// Swaps Sequence with the nearest higher sibling. Example: Sequences 2, 4, 7; moving the
        /// line at 4 picks 7, so the line becomes 7 and the other becomes 4. First throws when no
        /// higher sibling exists, so CanMoveDown must have allowed the move.
        /// </summary>
        private void MoveDown(EstimateStructureDetailModel model)
        {
            int currentIndex = model.Entity.Sequence;

            if (model.Entity.FatherEstimateStructureDetail == null && model.Entity.FatherEstimateStructureDetailId == null)
            {
                EstimateStructureDetail nextItem = EstimateStructure.EstimateStructureDetails
                    .Where(x => x.FatherEstimateStructureDetail == null && x.FatherEstimateStructureDetailId == null && x.Sequence > currentIndex)
                    .OrderBy(x => x.Sequence)
                    .First();

                int newIndex = nextItem.Sequence;
                model.Entity.Sequence = newIndex;
                nextItem.Sequence = currentIndex;
            }
            else
            {
                EstimateStructureDetail nextItem = model.Entity.FatherEstimateStructureDetail.ChildrenEstimateStructureDetails
                    .Where(x => x.Sequence > currentIndex)
                    .OrderBy(x => x.Sequence)
                    .First();

                int newIndex = nextItem.Sequence;
                model.Entity.Sequence = newIndex;
                nextItem.Sequence = currentIndex;
            }
        }

        public EstimateStructureDetailModel TreeViewSelectedItem { get => _treeViewSelectedItem; set { _treeViewSelectedItem = value; NotifyPropertyChanged(nameof(TreeViewSelectedItem)); } }
        public EstimateStructure EstimateStructure { get => _estimateStructure; set { _estimateStructure = value; NotifyPropertyChanged(nameof(EstimateStructure)); } }
        #endregion Commands

        public override void Filter()
        {
        }

        public override void ChangePage(Page page)
        {
        }

        public override EstimateStructureDetailModel ModelBuilder(EstimateStructureDetail entity = null)
        {
            return new EstimateStructureDetailModel(entity);
        }

        /// <summary>
        /// Hands this list view model to the edit control along with the chosen line.
        /// </summary>
        public override void Edit(EstimateStructureDetailModel model)
        {
            ShowDialog(BuildContentPresenterTemplate(new EstimateStructureDetailEdit(this, model)), string.Empty);
        }

        #region Add

        /// <summary>
        /// Adding is always allowed, both at top level and under a line.
        /// </summary>
        public bool CanAdd(EstimateStructureDetailModel model)
        {
            return true;
        }

        /// <summary>
        /// Builds a new line and opens it in the add dialog. With a parent, its Sequence follows
        /// the parent's highest child Sequence, and the father is set through the navigation
        /// property. Without a parent, the father id is cleared and the line is top-level. The new
        /// entity is not added to any collection here.
        /// </summary>
        public void Add(EstimateStructureDetailModel model)
        {
            EstimateStructureDetailModel addModel = new EstimateStructureDetailModel();

            addModel.Entity.EstimateStructureId = EstimateStructure.Id;
            if(model != null)
            {
                // Example: children with Sequences 1, 2, 4 give 5; a parent with no children gives
                // 1.
                int newSequence = 1;
                if (model.Entity.ChildrenEstimateStructureDetails.Count > 0)
                {
                    newSequence = model.Entity.ChildrenEstimateStructureDetails.ToList().OrderBy(x => x.Sequence).ToList().Last().Sequence + 1;
                }

                addModel.Entity.Sequence = newSequence;
                addModel.Entity.FatherEstimateStructureDetail = model.Entity;
            }
            else
            {
                // The highest Sequence is taken over all details of the structure, nested ones
                // included. Example: top-level 1 and 2 plus a child with 3 give 4.
                int newSequence = 1;
                if (EstimateStructure.EstimateStructureDetails.Count > 0)
                {
                    newSequence = EstimateStructure.EstimateStructureDetails.ToList().OrderBy(x => x.Sequence).ToList().Last().Sequence + 1;
                }

                addModel.Entity.Sequence = newSequence;
                addModel.Entity.FatherEstimateStructureDetailId = null;
            }

            // Makes the clear-filter command re-evaluate whether it can run.
            ClearFilterCommand.RaiseCanExecuteChanged();
            ShowDialog(BuildContentPresenterTemplate(new EstimateStructureDetailAdd(this, addModel)), string.Empty);
        }

        #endregion Add

        #region Delete
        /// <summary>
        /// Opens the delete confirmation only for a line with no children; for a line with children
        /// nothing happens, so nested lines must be removed first.
        /// </summary>
        public override void Delete(EstimateStructureDetailModel model)
        {
            if (model.Entity.ChildrenEstimateStructureDetails.Count() == 0)
            {
                var content = BuildContentPresenterTemplate(new ConfirmDeletionDialog { DataContext = new EstimateStructureDetailDeleteViewModel(this, model) });
                ShowDialog(content, string.Empty);
            }
        }

        #endregion

        public override void Sort(SortableField<EstimateStructureDetail> sortableField)
        {
        }

        public override void Add(object param)
        {
        }
    }
}
