/*
 * Lists the sections of one machine and exposes add, edit and delete commands that take a
 * MachineSection as their parameter. The constructor builds a query on the shared MachineSection
 * DbSet filtered by the machine's id, optionally top-level only, sorted by name, and builds
 * ModelsList. MachineSections is a snapshot of the ModelsList entities: each command handler sets
 * it to null so the next read rebuilds it. Deleting goes through a confirmation dialog backed by
 * MachineSectionDeleteViewModel. The base list operations are overridden with empty bodies.
 */
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Dialogs;
using ERP.Core.UserControls.Employees;
using ERP.Database;
using ERP.Database.Authentication;
using ERP.Domain.Components;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Queries;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ERP.Core.ViewModels
{
    public class MachineSectionsEditableListViewModel : BaseEditableListViewModel<MachineSectionModel, MachineSection>
    {
        #region Comandos

        private DelegateCommand _addCommand;
        public DelegateCommand AddCommand
        {
            get
            {
                if (_addCommand == null)
                {
                    // Any parameter that is not a MachineSection becomes null, which Add treats as
                    // a request for a top-level section.
                    _addCommand = new DelegateCommand(param =>
                    {
                        Add(param as MachineSection);
                    }, param => CanAdd(param as MachineSection));
                }

                return _addCommand;
            }
        }

        private DelegateCommand _editCommand;
        public DelegateCommand EditCommand
        {
            get
            {
                if (_editCommand == null)
                {
                    _editCommand = new DelegateCommand(param =>
                    {
                        Edit(param as MachineSection);
                    }, param => CanEdit(param as MachineSection));
                }

                return _editCommand;
            }
        }

        private DelegateCommand _deleteCommand;
        public DelegateCommand DeleteCommand
        {
            get
            {
                if (_deleteCommand == null)
                {
                    // A null or non-MachineSection parameter makes CanDelete return false.
                    _deleteCommand = new DelegateCommand(param =>
                    {
                        Delete(param as MachineSection);
                    }, param => CanDelete(param as MachineSection));
                }

                return _deleteCommand;
            }
        }

        private ObservableCollection<MachineSection> _machineSections;
        /// <summary>
        /// Built on first read from the entities in ModelsList; setting null discards the snapshot
        /// and raises a change, so the next read rebuilds it from the current list.
        /// </summary>
        public ObservableCollection<MachineSection> MachineSections
        {
            get
            {
                if (_machineSections == null)
                {
                    _machineSections = new ObservableCollection<MachineSection>();
                    foreach (var machineSection in ModelsList)
                    {
                        _machineSections.Add(machineSection.Entity);
                    }
                }
                return _machineSections;
            }
            set
            {
                _machineSections = value;
                NotifyPropertyChanged("MachineSections");
            }
        }

        private Machine _machine;
        public Machine Machine
        {
            get
            {
                return _machine;
            }
            set
            {
                _machine = value;
                NotifyPropertyChanged("Machine");
            }
        }

        #endregion

        public MachineSectionsEditableListViewModel(Machine machine, bool selectOnlyMainLevel = true, bool shouldPaginate = true) : base(shouldPaginate)
        {
            // Machine is set before the query is built because both where expressions read
            // this.Machine.Id, so machine must not be null.
            this.Machine = machine;

            // The query starts from the shared MachineSection DbSet exposed by BaseModel, not from
            // a context owned by this list.
            IQueryBuilder<MachineSection> defaultQuery = new QueryBuilder<MachineSection>(
               dbSet: Domain.BaseModel<MachineSection, Database.IGenericTable<Database.ITableField>>.DbSet
                    );
            // With selectOnlyMainLevel, only sections without a parent are listed; otherwise every
            // section of the machine is listed.
            if (selectOnlyMainLevel)
            {
                defaultQuery.DefaultWhereExpressions.Add(entity => entity.FatherMachineSectionId == null && entity.MachineId == this.Machine.Id);
            }
            else
            {
                defaultQuery.DefaultWhereExpressions.Add(entity => entity.MachineId == this.Machine.Id);
            }

            // Name is the only field given a direction, so sections start sorted by name
            // ascending.
            List<SortableField<MachineSection>> fields = new List<SortableField<MachineSection>>()
            {
                new SortableField<MachineSection>(entity => entity.Id, SortDirection.Unsorted  , 0),
                new SortableField<MachineSection>(entity => entity.Name, SortDirection.Ascending  , 1),
            };

            Sorter<MachineSection> sorter = new Sorter<MachineSection>(fields);

            this.Paginator = new Domain.Components.Paginator.Paginator<MachineSection>
                    (defaultQuery, pageSize: 15, pagesDisplayLimit: 7, sorter: sorter);

            this.BuildList(ModelBuilder);
        }

        public override MachineSectionModel ModelBuilder(MachineSection entity)
        {
            return new MachineSectionModel(entity);
        }

        public bool CanAdd(MachineSection machineSection)
        {
            return true;
        }

        public void Add(MachineSection machineSection)
        {
            this.MachineSections = null;

            // Every new section gets this machine's id; when a parent is given, it is set both as
            // the navigation property and as the foreign key.
            MachineSectionModel model = new MachineSectionModel(new MachineSection()) {Entity = {MachineId = Machine.Id}};

            if (machineSection != null)
            {
                model.Entity.FatherMachineSection = machineSection;
                model.Entity.FatherMachineSectionId = machineSection.Id;
            }
            else
            {
                model.Entity.FatherMachineSection = null;
            }

            // Raising this lets the clear-filter command re-check whether it can run.
            ClearFilterCommand.RaiseCanExecuteChanged();
        }

        public bool CanEdit(MachineSection machineSection)
        {
            return true;
        }

        public void Edit(MachineSection machineSection)
        {
            this.MachineSections = null;
            MachineSectionModel model = new MachineSectionModel(machineSection);
        }

        /// <summary>
        /// Only sections with no children can be deleted; a null argument cannot be deleted.
        /// </summary>
        public bool CanDelete(MachineSection machineSection)
        {
            return machineSection != null && machineSection.ChildrenMachineSections.Count == 0;
        }

        public void Delete(MachineSection machineSection)
        {
            this.MachineSections = null;
            MachineSectionModel model = new MachineSectionModel(machineSection);

            // Removal itself is left to MachineSectionDeleteViewModel, shown inside a confirmation
            // dialog.
            this.ShowDialog(ContentPresenterTemplate.BuildContentPresenterTemplate(new ConfirmDeletionDialog() { DataContext = new MachineSectionDeleteViewModel(this, model) }));
        }

        /// <summary>
        /// These base list operations have empty bodies, so add, edit, delete, filter, paging and
        /// sorting requests routed to them leave ModelsList as built in the constructor.
        /// </summary>
        public override void Add(object param)
        {

        }

        public override void Edit(MachineSectionModel model)
        {
            
        }

        public override void Delete(MachineSectionModel model)
        {
            
        }

        public override void Filter()
        {
            
        }

        public override void ChangePage(Domain.Components.Paginator.Page page)
        {
            
        }

        public override void Sort(SortableField<MachineSection> sortableField)
        {
            
        }
    }
}
