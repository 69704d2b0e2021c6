/*
 * Shows pallets whose product group needs quality control as an inline editable list, lets the
 * user assign one quality-control id to the selected rows, and saves through the shared DbContext.
 * The constructor installs a dedicated query builder, sorter and paginator. CustomModelsList runs
 * that query with the filter's where expressions on first read, and Filter drops the cache so the
 * next read reruns it. CQControlId and row selection decide whether SetCQControlCommand can run;
 * its state and the save command's are refreshed on every validation tick.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.PalletsQualityControls;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.Filters;
using ERP.Core.ViewModels.Pallets;
using ERP.Database;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Sorter;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Services;
using ERP.Domain.Utilities.MathExtensions;
using ERP.Domain.Interfaces.Queries;

namespace ERP.Core.ViewModels
{
    public class PalletsQualityControlsInlineEditableListViewModel : BaseInlineEditableListViewModel<PalletModel, Pallet>
    {
        #region Commands

        private DelegateCommand _setCQControlCommand;
        public DelegateCommand SetCQControlCommand
        {
            get
            {
                if (_setCQControlCommand == null)
                {
                    // Runs SetCqControl; its enabled state comes from CanSetCQControl,
                    // re-evaluated when CQControlId changes and on each validation tick.
                    _setCQControlCommand = new DelegateCommand(param => SetCqControl(), param => CanSetCQControl());
                }
                return _setCQControlCommand;
            }
        }

        #endregion

        #region ComboBoxItems

        private Dictionary<int, string> _palletQualityStatusComboItems;
        public Dictionary<int, string> PalletQualityStatusComboItems
        {
            get
            {
                if (_palletQualityStatusComboItems == null)
                {
                    using (var modelClass = new ComboBoxItemModel())
                    {
                        var entities = modelClass.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "PalletQualityStatus", new List<string> { nameof(ComboBox) });
                        // Same query as the advanced filter's list: non-deleted items of the
                        // "PalletQualityStatus" combo, keyed by Id, with text from resources and
                        // Name passed along.
                        _palletQualityStatusComboItems = entities.ToDictionary(x => x.Id, x => App.Resources.GetByKey(x.NameResourceKey, x.Name));
                    }
                }
                return _palletQualityStatusComboItems;
            }
        }
        #endregion


        #region InsertBoxProperties

        private int? _cQControlId;
        public int? CQControlId
        {
            get { return _cQControlId; }
            set
            {
                _cQControlId = value;
                // Refreshes the command right away, since whether it can run depends on this id.
                SetCQControlCommand.RaiseCanExecuteChanged();
                NotifyPropertyChanged(nameof(CQControlId));
            }
        }

        /// <summary>
        /// Needs a non-null, non-zero CQControlId and at least one target row: any selected row
        /// while IsSelectable is true, otherwise any row at all. Example: id 5 with three rows,
        /// none selected, gives false; selecting one gives true. Reading CustomModelsList here runs
        /// the pallet query if the list has not been built.
        /// </summary>
        public bool CanSetCQControl()
        {
            if (!CQControlId.IsNullOrZero())
            {
                if(!IsSelectable) return CustomModelsList.Any();
                return CustomModelsList.Any(x => x.IsSelected);
            }
            return false;
        }

        public void SetCqControl()
        {
            // With IsSelectable true only selected rows are changed; otherwise every loaded row
            // is. Each row is notified so its CQControlId cell refreshes before the batch is
            // saved.
            foreach (var palletModel in CustomModelsList.Where(x=>IsSelectable?x.IsSelected:true))
            {
                palletModel.Entity.CQControlId = CQControlId;
                palletModel.NotifyPropertyChanged(nameof(PalletModel.CQControlId));
            }
            // Save's result is ignored here; on failure it shows the snackbar and the assigned ids
            // stay on the entities.
            Save(null);
        }
        #endregion

        private bool _isSelected;
        /// <summary>
        /// Hides the base IsSelected and pushes the value to every row currently loaded; rows
        /// rebuilt by Filter are new models and do not receive it.
        /// </summary>
        public new bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                if (_isSelected)
                {
                    foreach (var model in CustomModelsList)
                    {
                        model.IsSelected = true;
                    }
                }
                else
                {
                    foreach (var model in CustomModelsList)
                    {
                        model.IsSelected = false;
                    }
                }
                NotifyPropertyChanged(nameof(IsSelected));
            }
        }

        private ObservableCollection<PalletModel> _customModelsList;
        public ObservableCollection<PalletModel> CustomModelsList
        {
            get
            {
                if (_customModelsList == null)
                {
                    // The filter's where expressions replace the builder's current ones and the
                    // cache is refreshed before Query is read, so the list reflects the filter at
                    // the moment of the read.
                    var whereExpressions = FilterViewModel.GetWhereExpressions();
                    Paginator.QueryBuilder.WhereExpressions = whereExpressions;
                    Paginator.QueryBuilder.UpdateCache();
                    var query = Paginator.QueryBuilder.Query;
                    // Each row gets a callback that saves the whole DbContext, so any other
                    // pending changes are written along with that row's CQControlId change.
                    _customModelsList = new ObservableCollection<PalletModel>(query.ToList().Select(x => new PalletModel(x){OnCQControlIdChange = () => DbContext.SaveChanges()}).ToList());
                }
                return _customModelsList; 
            }
        }

        public PalletsQualityControlsInlineEditableListViewModel(bool shouldPaginate = false) : base(shouldPaginate)
        {
            // The filter view model calls Filter, so applying a filter clears and reloads
            // CustomModelsList.
            FilterViewModel = new PalletsQualityControlsFilterViewModel(() => Filter());
            IQueryBuilder<Pallet> customQueryBuilder = new QueryBuilder<Pallet>(DbContext.Pallets, null, null, null, PalletModel.DefaultIncludes);
            // Keeps only pallets whose product belongs to a group flagged IsCQNeeded; the filter's
            // own where expressions are set separately on WhereExpressions.
            customQueryBuilder.DefaultWhereExpressions.Add(entity => entity.Product.ProductGroup.IsCQNeeded);

            // Build Custom
            List<SortableField<Pallet>> CustomSortableFields = new List<SortableField<Pallet>>()
            {
                /*00*/    new SortableField<Pallet>(entity => entity.Sscc,                                    1, 0),
                /*01*/    new SortableField<Pallet>(entity => entity.ExternalReference,                       0, 0),
                /*02*/    new SortableField<Pallet>(entity => entity.Quantity.ToString(),                     0, 0),
                /*03*/    new SortableField<Pallet>(entity => null,                                           0, 0),
                /*04*/    new SortableField<Pallet>(entity => entity.Product.Description1,                    0, 0),
                /*05*/    new SortableField<Pallet>(entity => entity.DepositLocation.Description,             0, 0),
                /*06*/    new SortableField<Pallet>(entity => null,                                           0, 0),
                /*07*/    new SortableField<Pallet>(entity => null,                                           0, 0),
                /*08*/    new SortableField<Pallet>(entity => null,                                           0, 0),
                /*09*/    new SortableField<Pallet>(entity => null,                                           0, 0),
                /*10*/    new SortableField<Pallet>(entity => null,                                           0, 0),
                /*11*/    new SortableField<Pallet>(entity => null,                                           0, 0),
                /*12*/    new SortableField<Pallet>(entity => null,                                           0, 0),
                /*13*/    new SortableField<Pallet>(entity => entity.FatherPallet.Sscc,                       0, 0),
                /*14*/    new SortableField<Pallet>(entity => entity.HasBeenDownloaded.ToString(),            0, 0),
                /*15*/    new SortableField<Pallet>(entity => entity.HasBeenPrinted.ToString(),               0, 0)
            };

            // Build SorterCustom
            ISorter<Pallet> SorterCustom = new Sorter<Pallet>(CustomSortableFields);

            // Created after the custom builder and sorter because it takes both, so sorting and
            // the IsCQNeeded condition apply to this list.
            Paginator = new Paginator<Pallet>(customQueryBuilder, 15, 7, SorterCustom);

            ApplicationFunctionalityString = "Custom";
            // Selection mode is on, so CanSetCQControl and SetCqControl work on selected rows
            // only.
            IsSelectable = true;
        }

        #region Methods

        /// <summary>
        /// Dropping the cache and notifying makes bindings re-read CustomModelsList, whose getter
        /// reruns the query.
        /// </summary>
        public override void Filter()
        {
            _customModelsList = null;
            NotifyPropertyChanged(nameof(CustomModelsList));
        }

        public override PalletModel ModelBuilder(Pallet entity)
        {
            // Unlike CustomModelsList rows, models built here get no OnCQControlIdChange callback.
            return new PalletModel(entity);
        }

        public override void Add(object param)
        {

        }

        public override void Edit(PalletModel model)
        {

        }

        public override void Delete(PalletModel model)
        {

        }

        #endregion

        #region WindowManagerOverrides

        public override void UndockEditableList(object param)
        {
            base.UndockEditableList(param);
            // After the base undock runs, opens the list in its own maximized child window with
            // manual sizing.
            UserControls.ApplicationFunctionalities.WindowsManager.OpenWindow(new Child(ContentPresenterTemplate.BuildContentPresenterTemplate(new PalletsQualityControlsEditableList())) { WindowState = WindowState.Maximized, SizeToContent = SizeToContent.Manual }, "Views.MainWindow.Menu.Items.ProductsStandardPrices.Text");
        }

        #endregion

        /// <summary>
        /// Whether the commands can run depends on the change tracker and on row selection, which
        /// raise no can-execute refresh in this class, so both are re-queried on each tick.
        /// </summary>
        public override System.Threading.Tasks.Task OnValidationTickElapsed()
        {
            SaveCommand.RaiseCanExecuteChanged();
            SetCQControlCommand.RaiseCanExecuteChanged();
            return base.OnValidationTickElapsed();
        }

        #region SavePattern

        public override bool CanSave(object param)
        {
            // True while the context tracks any pending insert, update or delete.
            return DbContext.ChangeTracker.HasChanges();
        }

        public override bool Save(object param)
        {
            try
            {
                // One SaveChanges writes every pending change in the context, not only the rows
                // shown.
                DbContext.SaveChanges();
                return true;
            }
            catch (Exception)
            {
                // Any exception is caught; the message is queued through the window's dispatcher
                // so the snackbar is updated on the window's thread, and false is returned.
                Window.Dispatcher.Invoke(() =>
                {
                    Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar"));
                });
                return false;
            }
        }

        #endregion
    }
}
