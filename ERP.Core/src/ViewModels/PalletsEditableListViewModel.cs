/*
 * Drives the paged, sortable and filterable list of pallets. The constructor builds a query over
 * the pallets table, restricted to the user's product groups when the user has any. It then builds
 * a sorter and a paginator, which the export view model also receives, and runs a first Filter.
 * FilterModel wires property-change handlers on first read, so edits to the filter re-run Filter,
 * and ClearFilter discards both filter models so that fresh ones are built. Pallets cannot be
 * added or deleted here. Editing opens a pallet detail window, and other commands open an undocked
 * copy of the list or a ghost label finder dialog.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Pallets;
using ERP.Database;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using ERP.Domain.Components.Queries;
using ERP.Domain.Interfaces.Models;
using System.ComponentModel;
using ERP.Domain.Components.Sorter;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.Helpers;
using ERP.Core.Interfaces;
using ERP.Core.ViewModels.Pallets;
using ERP.Domain.Components.Paginator;
using System.Collections.ObjectModel;
using System.Dynamic;
using ERP.Core.ViewModels.Filters;
using Page = ERP.Domain.Components.Paginator.Page;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// ViewModel to handle the list of pallets. Implements the base list view model interface.
    /// </summary>
    public class PalletsEditableListViewModel : BaseEditableListViewModel<PalletModel, Pallet>
    {
        #region Fields

        private UserControl _editableListActions;
        public bool _isFiltering;
        private PalletFilterModel _baseFilterModel;
        private IFilterModel<Pallet, IGenericTable<ITableField>> _filterModel;
        
        private List<ProductionOrderRowModel> _productionOrderRowModels;

        private DelegateCommand _closeDialogCommand;
        private DelegateCommand _openGhostLabelCommand;

        private ObservableCollection<ProductGroupModel> _productGroupsFilter;
        #endregion

        #region Properties

        /// <summary>
        /// A PalletsEditableListActions control is created on first read when none has been set.
        /// </summary>
        public override UserControl EditableListActions
        {
            get
            {
                if (_editableListActions is null)
                {
                    _editableListActions = new PalletsEditableListActions();
                }

                return _editableListActions;
            }
            set
            {
                _editableListActions = value;
                NotifyPropertyChanged(nameof(EditableListActions));
            }
        }

        public bool IsFiltering { get => _isFiltering; set { _isFiltering = value; NotifyPropertyChanged(nameof(IsFiltering)); } }
        /// <summary>
        /// Created on first read with a null argument, so after ClearFilter the next read yields a
        /// new filter model.
        /// </summary>
        public PalletFilterModel BaseFilterModel
        {
            get
            {
                if(_baseFilterModel is null)
                {
                    _baseFilterModel = new PalletFilterModel(null);
                }

                return _baseFilterModel;
            }

            set { _baseFilterModel = value; NotifyPropertyChanged(nameof(BaseFilterModel)); }
        }
        /// <summary>
        /// First read subscribes to property changes on BaseFilterModel and on the filter entity.
        /// Each change runs OnFilterCallback, which calls Filter, so every edit to a filter field
        /// reloads the list.
        /// </summary>
        public override IFilterModel<Pallet, IGenericTable<ITableField>> FilterModel
        {
            get
            {
                if (_filterModel is null)
                {
                    BaseFilterModel.PropertyChanged += OnPropertyChanged;
                    _filterModel = BaseFilterModel.FilterModel;
                    _filterModel.Entity.PropertyChanged += OnPropertyChanged;

                    _filterModel.OnFilterCallback = () => { Filter(); };
                }

                return _filterModel;
            }

            set { _filterModel = value; NotifyPropertyChanged(nameof(FilterModel)); }
        }

        /// <summary>
        /// Uses the field rather than the property, so it calls the filter model built most
        /// recently.
        /// </summary>
        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
            => _filterModel.OnFilterCallback();
        

        /// <summary>
        /// Never returns null; a missing list is replaced by an empty one when read.
        /// </summary>
        public List<ProductionOrderRowModel> ProductionOrderRowModels { get => _productionOrderRowModels ?? (_productionOrderRowModels = new List<ProductionOrderRowModel>()); set { _productionOrderRowModels = value; NotifyPropertyChanged(nameof(ProductionOrderRowModels)); } }
        public DelegateCommand CloseDialogCommand
        {
            get
            {
                if (_closeDialogCommand is null)
                {
                    _closeDialogCommand = new DelegateCommand(param => CloseDialog());
                }

                return _closeDialogCommand;
            }
        }

        public DelegateCommand OpenGhostLabelCommand
        {
            get
            {
                if (_openGhostLabelCommand is null)
                {
                    _openGhostLabelCommand = new DelegateCommand(param => OpenGhostLabel());
                }

                return _openGhostLabelCommand;
            }
        }

        /// <summary>
        /// Unlike the other collections it has no default value and stays null until it is set.
        /// </summary>
        public ObservableCollection<ProductGroupModel> ProductGroupsFilter { get => _productGroupsFilter; set { _productGroupsFilter = value; NotifyPropertyChanged(nameof(ProductGroupsFilter)); } }


        #endregion

        #region Constructors
        public PalletsEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            // The filter view model calls back into Filter whenever it requests a reload.
            FilterViewModel = new PalletsFilterViewModel(() => Filter());

            var queryBuilder = new QueryBuilder<Pallet>(DbContext.Pallets, includes: PalletModel.DefaultIncludes);

            queryBuilder.DefaultWhereExpressions.Add(entity => true);

            // When the user has no product groups, no restriction is added and every pallet is
            // listed. Otherwise only pallets whose product belongs to one of the user's groups are
            // listed.
            var userProductGroups = AuthenticationHelper.GetUserProductGroups();
            
            if (userProductGroups.Any())
            {
                queryBuilder.DefaultWhereExpressions.Add(entity => userProductGroups.Contains(entity.Product.ProductGroupId));
            }

            // Entries whose key returns null supply no ordering value. Sscc is the only field
            // created with a direction.
            var sorter = new Sorter<Pallet>(new List<SortableField<Pallet>>()
            {
                new SortableField<Pallet>(key: entity => entity.Sscc, direction: 1),
                new SortableField<Pallet>(key: entity => entity.ExternalReference),
                new SortableField<Pallet>(key: entity => entity.Quantity),
                new SortableField<Pallet>(key: entity => null),
                new SortableField<Pallet>(key: entity => entity.Product.Description1),
                new SortableField<Pallet>(key: entity => entity.DepositLocation.Description),
                new SortableField<Pallet>(key: entity => null),
                new SortableField<Pallet>(key: entity => null),
                new SortableField<Pallet>(key: entity => null),
                new SortableField<Pallet>(key: entity => null),
                new SortableField<Pallet>(key: entity => null),
                new SortableField<Pallet>(key: entity => null),
                new SortableField<Pallet>(key: entity => null),
                new SortableField<Pallet>(key: entity => null),
                new SortableField<Pallet>(key: entity => entity.FatherPallet.Sscc),
                new SortableField<Pallet>(key: entity => entity.HasBeenDownloaded.ToString()),
                new SortableField<Pallet>(key: entity => entity.HasBeenPrinted.ToString()),
                new SortableField<Pallet>(key: entity => entity.InboundProductTransactionRow.ExpirationDate.Value)
            });

            // Pages hold 15 pallets, with a display limit of 7 pages.
            Paginator = new Paginator<Pallet>(
                queryBuilder: queryBuilder,
                pageSize: 15,
                pagesDisplayLimit: 7,
                sorter: sorter
                );

            // The export view model receives this same paginator, with its query builder and
            // sorter.
            DynaExportViewModel = new PalletsExportViewModel((Paginator as Paginator<Pallet>));
            // Called last, after Paginator and the export view model exist.
            Filter();
        }
        #endregion

        #region Methods

        public override PalletModel ModelBuilder(Pallet entity)
            => new PalletModel(entity);

        /// <summary>
        /// Adding is disabled: CanAdd returns false, and Add and Delete do nothing.
        /// </summary>
        public override bool CanAdd(object param) => false;
        public override void Add(object param) { }

        /// <summary>
        /// Opens the pallet detail view, given this list view model and the model, in a maximized
        /// window that does not size to its content.
        /// </summary>
        public override void Edit(PalletModel model)
        {
            var palletView = new PalletView(this, model);
            var window = new ViewWindow(palletView) { WindowState = System.Windows.WindowState.Maximized, SizeToContent = System.Windows.SizeToContent.Manual };
            WindowsManager.OpenWindow(window, "Pallets.PalletView.Title.Label");
        }

        public override void Delete(PalletModel model) { }

        /// <summary>
        /// After the base behaviour, opens a new PalletsViewList in its own maximized window.
        /// </summary>
        public override void UndockEditableList(object param)
        {
            base.UndockEditableList(param);

            var window = new Child(ContentPresenterTemplate.BuildContentPresenterTemplate(new PalletsViewList())) { WindowState = System.Windows.WindowState.Maximized, SizeToContent = System.Windows.SizeToContent.Manual };
            WindowsManager.OpenWindow(window, "Views.MainWindow.Menu.Items.Pallets.Text");
        }

        /// <summary>
        /// Opens the ghost label finder as a 700 by 700 dialog owned by Window, with a literal
        /// title rather than a resource key.
        /// </summary>
        public void OpenGhostLabel()
        {
            var window = new Child(new PalletsGhostFinder() { DataContext = new PalletsGhostFinderViewModel() });
            window.SetStaticDimensions(700, 700);
            WindowsManager.OpenWindowDialog(window, Window, "Etichetta Fantasma");
        }

        public override void ChangePage(Page page)
            => BuildListAsync(ModelBuilder, page);

        /// <summary>
        /// Sets the chosen field's direction, resets the directions of the others, then rebuilds
        /// the list.
        /// </summary>
        public override void Sort(SortableField<Pallet> sortableField)
        {
            Paginator.Sorter.SetSortableFieldsDirection(sortableField, resetSortingDirections: true);
            BuildListAsync(ModelBuilder);
        }

        public override void ClearFilter(object param)
        {
            // Nulling both models makes the next read of each property build a new
            // PalletFilterModel and take its FilterModel, so earlier filter values are discarded.
            BaseFilterModel = null;
            FilterModel = null;
            IsFiltering = false;

            NotifyPropertyChanged(nameof(FilterModel));
            NotifyPropertyChanged(nameof(BaseFilterModel));

            _filterModel.OnFilterCallback();

            // The new BaseFilterModel is subscribed so that its changes trigger filtering again.
            BaseFilterModel.PropertyChanged += OnPropertyChanged;
        }
        #endregion
    }
}
