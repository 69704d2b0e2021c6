/*
 * Lists the root adjustments of one machine, meaning those with no parent, as the top level of a
 * tree. It loads them through a QueryBuilder and Paginator and wraps each in a
 * MachineAdjustmentModel. Any entity whose three combo-box references came back null is reloaded.
 * Filtering, paging, sorting, editing and the object Add overload do nothing. Deletion is allowed
 * only for nodes without children and goes through a confirmation dialog backed by
 * MachineAdjustmentDeleteViewModel. Machine and IsProductionAdjustment are not used in the query
 * beyond the machine id, but they are written onto adjustments built by Add.
 */
using System.Collections.Generic;
using System.Windows;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.Dialogs;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;

namespace ERP.Core.ViewModels
{
    public class MachineAdjustmentsEditableListViewModel : BaseEditableListViewModel<MachineAdjustmentModel, MachineAdjustment>
    {
        #region Attributes

        private DelegateCommand _addCommand;
        /// <summary>
        /// Public backing field: writing to it directly skips the change notification that
        /// TreeViewSelectedItem raises.
        /// </summary>
        public MachineAdjustment _treeViewSelectedItem;

        private Machine _machine;
        private bool _isProductionAdjustment;

        #endregion

        #region Properties

        public DelegateCommand AddCommand
        {
            get
            {
                if (_addCommand == null)
                    _addCommand = new DelegateCommand(param => this.Add(param as MachineAdjustmentModel), param => true);

                return _addCommand;
            }
        }

        public MachineAdjustment TreeViewSelectedItem { 
            get => _treeViewSelectedItem;
            set
            {
                _treeViewSelectedItem = value;
                NotifyPropertyChanged(nameof(TreeViewSelectedItem));
            }
        }

        public Machine Machine
        {
            get => _machine;
            set
            {
                _machine = value;
                NotifyPropertyChanged(nameof(Machine));
            }
        }

        public bool IsProductionAdjustment
        {
            get => _isProductionAdjustment;
            set
            {
                _isProductionAdjustment = value;
                NotifyPropertyChanged(nameof(IsProductionAdjustment));
            }
        }

        #endregion

        #region Constructor
        /// <summary>
        /// The where lambda captures this and reads Machine.Id when the query runs. Machine must
        /// therefore be set, and not null, before BuildList.
        /// </summary>
        public MachineAdjustmentsEditableListViewModel(Machine machine, bool isProductionAdjustment, bool shouldPaginate = false) : base(shouldPaginate: shouldPaginate)
        {
            this.Machine = machine;
            this.IsProductionAdjustment = isProductionAdjustment;

            var queryBuilder = new QueryBuilder<MachineAdjustment>(DbSet, null, null, null);
            queryBuilder.DefaultWhereExpressions.Add(entity => entity.FatherMachineAdjustmentId == null 
            && entity.MachineId == this.Machine.Id);
            
            // Sorted by Id for a stable page order; 15 items per page. The tree has no pager, so
            // by default every root is listed and the paginator's page is not applied.
            Paginator = new Paginator<MachineAdjustment>(queryBuilder, pageSize: 15,
                pagesDisplayLimit: 7, sorter: new Sorter<MachineAdjustment>(new List<SortableField<MachineAdjustment>>() 
                    { new SortableField<MachineAdjustment>(entity => entity.Id) }));

            // The reload loop below relies on ModelsList having been filled here from the
            // paginator's query.
            this.BuildList(ModelBuilder);


            foreach (var modelInList in ModelsList)
            {
                if (modelInList.Entity.AdjustmentConditionIdComboBoxItem == null
                || modelInList.Entity.AdjustmentRelationIdComboBoxItem == null
                || modelInList.Entity.AdjustmentValueTypeIdComboBoxItem == null)
                {
                    // Reload overwrites the entity's values with the database values and discards
                    // any unsaved changes to it. It only runs when at least one of the three
                    // combo-box navigations is null.
                    this.DbContext.Entry(modelInList.Entity).Reload();
                }
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Filtering and paging do nothing, so the list stays exactly as the constructor built it.
        /// </summary>
        public override void Filter() { }

        public override void ChangePage(Page page) { }

        public override MachineAdjustmentModel ModelBuilder(MachineAdjustment entity = null)
        {
            return new MachineAdjustmentModel(entity);
        }

        public override void Edit(MachineAdjustmentModel model)
        {
        }

        public void Add(MachineAdjustmentModel model)
        {
            // The new model is stamped with this list's machine and production flag. It stays
            // local to this method; only the clear-filter command's CanExecute is refreshed.
            var mad = new MachineAdjustmentModel();
            mad.Entity.IsProductionAdjustment = IsProductionAdjustment;
            mad.Entity.MachineId = this.Machine.Id;
            if (model != null)
            {
                mad.Entity.FatherMachineAdjustment = model.Entity;
            }
            else
            {
                mad.Entity.FatherMachineAdjustmentId = null;
            }

            ClearFilterCommand.RaiseCanExecuteChanged();
        }

        public override bool CanDelete(MachineAdjustmentModel model)
        {
            // Only nodes without children can be deleted, so a subtree has to be removed from the
            // bottom up.
            return model.ChildrenMachineAdjustments.Count == 0 && base.CanDelete(model);
        }

        public override void Delete(MachineAdjustmentModel model)
        {
            // Checks the no-children rule again in case Delete is called without CanDelete. The
            // dialog's view model performs the removal and the list refresh.
            if (model.ChildrenMachineAdjustments.Count == 0)
            {
                this.NotifyPropertyChanged(nameof(ModelsList));
                var machineAdjustmentDeleteViewModel = new MachineAdjustmentDeleteViewModel(this, model);
                var content = ContentPresenterTemplate.BuildContentPresenterTemplate(new ConfirmDeletionDialog() { DataContext = machineAdjustmentDeleteViewModel });
                this.ShowDialog(content, string.Empty);
            }
        }

        /// <summary>
        /// Sort order stays fixed to the Id sorter given to the paginator.
        /// </summary>
        public override void Sort(SortableField<MachineAdjustment> sortableField) { }

        /// <summary>
        /// This overload does nothing; AddCommand calls the typed Add instead.
        /// </summary>
        public override void Add(object param) { return; }
        #endregion
    }
}
