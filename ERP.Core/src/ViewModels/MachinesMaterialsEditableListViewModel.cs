/*
 * Pages through MachinesMaterials from the shared context, holding the machine being edited and
 * whether input or output materials are shown. Each entity is wrapped in a MachineMaterialModel.
 * Add builds a new entity tied to the machine and the IsInput flag, Delete only opens a
 * confirmation dialog backed by MachineMaterialDeleteViewModel, and Edit, Filter, ChangePage and
 * Sort are empty overrides.
 */
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Queries;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.ViewModels
{
    public class MachinesMaterialsEditableListViewModel : BaseEditableListViewModel<MachineMaterialModel, MachineMaterial>
    {
        /// <summary>
        /// Set in the constructor; Add reads its Entity for the new row's Machine.
        /// </summary>
        private MachineModel _machineModel;
        /// <summary>
        /// Copied into IsInputMaterial of each entity built by Add.
        /// </summary>
        private bool _isInput;

        public MachineModel MachineModel
        {
            get
            {
                return _machineModel;
            }
            set
            {
                _machineModel = value;
                // Notifies bindings on every assignment, even when the same value is set again.
                NotifyPropertyChanged("MachineModel");
            }
        }
        public bool IsInput
        {
            get
            {
                return _isInput;
            }
            set
            {
                _isInput = value;
                NotifyPropertyChanged("IsInput");
            }
        }
        /// <summary>
        /// The base constructor runs first, so DbContext is already available when the query
        /// builder is created below.
        /// </summary>
        public MachinesMaterialsEditableListViewModel(MachineModel machineModel, bool isInput, bool shouldPaginate = true) : base(shouldPaginate: shouldPaginate)
        {
            MachineModel = machineModel;
            IsInput = isInput;

            #region BaseProperties

            // Sorting is by material description, then by the movement treatment's sort index,
            // both ascending, with 15 rows per page.
            IQueryBuilder<MachineMaterial> queryBuilder = new QueryBuilder<MachineMaterial>(DbContext.MachinesMaterials);

            // List order sets sort priority: the movement treatment's SortIndex only orders rows
            // with equal material descriptions.
            List<SortableField<MachineMaterial>> SortableFields = new List<SortableField<MachineMaterial>>
            {
                new SortableField<MachineMaterial>(entity => entity.Material.Description, 1),
                new SortableField<MachineMaterial>(entity => entity.MovementTreatmentIdComboBoxItem.SortIndex, 1)
            };
            var sorter = new Sorter<MachineMaterial>(SortableFields);
            // Paginator is assigned last, after MachineModel and IsInput are set.
            Paginator = new Paginator<MachineMaterial>(queryBuilder, pageSize: 15, pagesDisplayLimit: 7, sorter: sorter);

            #endregion  
        }

        public override MachineMaterialModel ModelBuilder(MachineMaterial entity)
        {
            return new MachineMaterialModel(entity);
        }

        /// <summary>
        /// The new entity is linked to the current machine and to a blank Material, and takes its
        /// input/output flag from IsInput.
        /// </summary>
        public override void Add(dynamic param)
        {
            // MachineModel must not be null here, or reading its Entity throws a
            // NullReferenceException.
            Material emptyMaterial = new Material();
            MachineMaterial entity = new MachineMaterial()
            {
                Material = emptyMaterial,
                Machine = MachineModel.Entity,
                IsInputMaterial = IsInput,
            };
            MachineMaterialModel model = ModelBuilder(entity);

            // Makes the clear-filter command re-check whether it can run after an add.
            ClearFilterCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Empty in this class, so editing from this list does nothing.
        /// </summary>
        public override void Edit(MachineMaterialModel model)
        {
        }

        public override void Delete(MachineMaterialModel model)
        {
            // Deletion only opens the confirmation dialog. Removing the row is left to the delete
            // view model.
            var contentPresenter = UserControls.ApplicationFunctionalities.ContentPresenterTemplate.BuildContentPresenterTemplate
                (new ERP.Core.UserControls.Dialogs.ConfirmDeletionDialog()
                {
                    DataContext = new ERP.Core.ViewModels.MachineMaterialDeleteViewModel(this, model)
                });
            // The dialog is shown with an empty title.
            ShowDialog(contentPresenter, string.Empty);
        }

        /// <summary>
        /// Filtering, page changes and sorting requests are not handled by this class; the three
        /// overrides below do nothing.
        /// </summary>
        public override void Filter()
        {
        }

        public override void ChangePage(ERP.Domain.Components.Paginator.Page page)
        {
        }

        public override void Sort(SortableField<MachineMaterial> sortableField)
        {
        }
    }
}
