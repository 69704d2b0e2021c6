/*
 * Manages the rows of one quote as an editable list: the rows are wrapped in item view models
 * ordered by RowNumber, can be added or edited in dialogs, can open a linked estimate, and can be
 * auto-sorted or moved up and down. Every reorder writes RowNumber on the entities, saves through
 * the shared DbContext, and then sets the cached item list to null so the next read rebuilds it
 * from the father collection. ReloadCommands follows each change so the sort and move buttons
 * recompute whether they are enabled. Selecting an item also sets the base SelectedModel, and Add
 * and Edit call the optional customer-risk callback once their dialog returns.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.DynaEstimates;
using ERP.Core.UserControls.QuoteRows;
using ERP.Database;
using ERP.Domain.Utilities;
using ERP.Domain.Utilities.MathExtensions;
using Microsoft.Win32;
using Newtonsoft.Json;
using PdfSharp.Drawing;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;


namespace ERP.Core.ViewModels
{
    public class QuoteRowsInnerEditableListViewModel : BaseInnerEditableListViewModel<QuoteRowModel, QuoteRow>
    {


        #region Fields
        private DelegateCommand _openEstimateCommand;
        private DelegateCommand _sortRowsCommand;
        private DelegateCommand _moveUpCommand;
        private DelegateCommand _moveDownCommand;
        /// <summary>
        /// Optional callback passed in by the constructor; a null value is allowed and is checked
        /// before each call.
        /// </summary>
        private Action _refreshCustomerRisk;
        /// <summary>
        /// Set after the first disposing pass so that repeated Dispose calls skip the item cleanup.
        /// </summary>
        private bool disposedValue;
        #endregion

        #region Commands
        public DelegateCommand OpenEstimateCommand
        {
            get
            {
                if (_openEstimateCommand == null)
                {
                    // A parameter that is not a boxed int becomes null through the as cast, and
                    // then CanOpenEstimate treats it like a missing id.
                    _openEstimateCommand = new DelegateCommand((param) => OpenEstimate(param as Nullable<int>), (param) => CanOpenEstimate(param as Nullable<int>));
                }

                return _openEstimateCommand;
            }
        }
        public DelegateCommand SortRowsCommand
        {
            get
            {
                if (_sortRowsCommand == null)
                {
                    _sortRowsCommand = new DelegateCommand((param) => SortRows(), (param) => this.CanSortRows());
                }

                return _sortRowsCommand;
            }
        }
        public DelegateCommand MoveUpCommand
        {
            get
            {
                if (_moveUpCommand == null)
                {
                    _moveUpCommand = new DelegateCommand((param) => MoveUp(), (param) => this.CanMoveUp());
                }

                return _moveUpCommand;
            }
        }
        public DelegateCommand MoveDownCommand
        {
            get
            {
                if (_moveDownCommand == null)
                {
                    _moveDownCommand = new DelegateCommand((param) => MoveDown(), (param) => this.CanMoveDown());
                }

                return _moveDownCommand;
            }
        }
        #endregion


        #region Properties
        private bool _isEditMode;
        /// <summary>
        /// Setting this only raises the notification; items that already exist keep their old mode,
        /// and only a rebuild of the cached list copies the new value onto them.
        /// </summary>
        public bool IsEditMode
        {
            get
            {
                return _isEditMode;
            }

            set
            {
                this._isEditMode = value;
                NotifyPropertyChanged(nameof(IsEditMode));
            }
        }
        #endregion

        #region Father Properties
        public Quote FatherEntity { get; set; }

        /// <summary>
        /// Each read builds a new collection of new models: it filters the father collection with
        /// the base Predicate, orders by Id, and wraps every entity through ModelBuilder.
        /// </summary>
        public ObservableCollection<QuoteRowModel> ModelsList
        {
            get
            {
                return new ObservableCollection<QuoteRowModel>(FatherCollection.Where(Predicate).OrderBy(x => x.Id).Select(child => this.ModelBuilder(child)));
            }
        }

        private QuoteRowCollectionItemViewModel _selectedQuoteRowCollectionItemViewModel;
        public QuoteRowCollectionItemViewModel SelectedQuoteRowCollectionItemViewModel
        {
            get { return _selectedQuoteRowCollectionItemViewModel; }
            set
            {
                _selectedQuoteRowCollectionItemViewModel = value;
                NotifyPropertyChanged(nameof(SelectedQuoteRowCollectionItemViewModel));

                // Clearing the selection leaves SelectedModel at its previous value, but the
                // commands are still reloaded so the move buttons turn off.
                if (_selectedQuoteRowCollectionItemViewModel != null)
                {
                    this.SelectedModel = _selectedQuoteRowCollectionItemViewModel.Model;
                }
                ReloadCommands();
            }
        }

        private List<QuoteRowCollectionItemViewModel> _quoteRowCollectionItemsViewModel;
        public List<QuoteRowCollectionItemViewModel> QuoteRowCollectionItemsViewModel
        {
            get
            {
                if (_quoteRowCollectionItemsViewModel == null)
                {
                    // Items are ordered by RowNumber, and rows with the same number keep their Id
                    // order because OrderBy is stable; for example, Id 5 with RowNumber 2 and Id 7
                    // with RowNumber 1 give the order 7, 5.
                    _quoteRowCollectionItemsViewModel = ModelsList.Select(x => new QuoteRowCollectionItemViewModel(x, Window, DbContext)).OrderBy(x => x.Model.Entity.RowNumber).ToList();
                    _quoteRowCollectionItemsViewModel.ForEach(x => x.IsEditMode = this.IsEditMode);
                }

                return _quoteRowCollectionItemsViewModel;
            }
            // Assigning null drops the cache, and the notification makes bindings read the getter
            // again, which rebuilds the list from current RowNumbers.
            set
            {
                _quoteRowCollectionItemsViewModel = value;
                NotifyPropertyChanged(nameof(QuoteRowCollectionItemsViewModel));
            }
        }

        #endregion


        #region Constructors
        public QuoteRowsInnerEditableListViewModel(ObservableCollection<QuoteRow> fatherCollection, Quote fatherEntity, ERP.Database.ErpDatabaseContainer dbContext, Action refreshCustomerRisk) : base(fatherCollection, dbContext)
        {
            this.FatherEntity = fatherEntity;
            this._refreshCustomerRisk = refreshCustomerRisk;
        }
        #endregion


        #region Methods
        /// <summary>
        /// The estimate id comes in as a command parameter and is not tracked, so its enabled state
        /// is re-evaluated on every validation tick.
        /// </summary>
        public override Task OnValidationTickElapsed()
        {
            this.OpenEstimateCommand.RaiseCanExecuteChanged();

            return base.OnValidationTickElapsed();
        }
        /// <summary>
        /// Contains the Add logic. It must be implemented by the user.
        /// </summary>
        /// <param name="param"></param>
        public override void Add(object param)
        {
            // Starts from the QuoteRow passed in when there is one and from a new QuoteRow
            // otherwise; the model is disposed when the dialog returns.
            using (QuoteRowModel model = new QuoteRowModel(param != null ? param as QuoteRow : new QuoteRow()))
            {
                // The row is attached to the owning quote before the dialog opens.
                model.Entity.Quote = FatherEntity;
                // Raised once the quote is assigned so that bound controls read this property
                // again.
                model.NotifyPropertyChanged(nameof(model.ParsedPriceDecimalsNumber));
                WindowsManager.OpenWindowDialog(new AddWindow(new QuoteRowAdd(this, model), false), Window, "QuoteRows.QuoteRowAdd.Title.Label");
                // The row count may have changed, so the sort button is re-evaluated.
                SortRowsCommand.RaiseCanExecuteChanged();

                if (_refreshCustomerRisk != null)
                {
                    _refreshCustomerRisk.Invoke();
                }
            }
        }

        /// <summary>
        /// Contains the Edit logic. It must be implemented by the user.
        /// </summary>
        /// <param name="model"></param>
        public override void Edit(QuoteRowModel model)
        {
            WindowsManager.OpenWindowDialog(new EditWindow(new QuoteRowEdit(this, model), false), Window, "QuoteRows.QuoteRowEdit.Title.Label");
            SortRowsCommand.RaiseCanExecuteChanged();

            if (_refreshCustomerRisk != null)
            {
                _refreshCustomerRisk.Invoke();
            }
        }

        /// <summary>
        /// Enables the command only for an id that has a value and is not zero; this guard is what
        /// allows OpenEstimate to read .Value.
        /// </summary>
        private bool CanOpenEstimate(Nullable<int> estimateId)
        {
            return !estimateId.IsNullOrZero();
        }

        private void OpenEstimate(Nullable<int> estimateId)
        {
            ViewWindow window = new ViewWindow(new EstimateView(estimateId.Value, null), false);
            window.ShowMaxRestoreButton = false;
            WindowsManager.OpenWindowDialog(window, Window, Properties.Resources.Estimates_EstimateView_Title_Label);
        }
        /// <summary>
        /// Builds the same target order that SortRows applies and returns true if any item would
        /// change position. The target puts non-deleted top-level rows first, sorted by ProductCode
        /// and then Quantity, and places each row's non-deleted linked rows right after it, sorted
        /// the same way. For example, parent P1 with code "B", parent P2 with code "A", and child C
        /// linked to P1 give the order P2, P1, C.
        /// </summary>
        private bool CanSortRows()
        {

            // With zero or one row there is nothing to reorder.
            if (QuoteRowCollectionItemsViewModel.Count <= 1)
            {
                return false;
            }

            bool canSortRows = false;


            List<QuoteRowCollectionItemViewModel> items = QuoteRowCollectionItemsViewModel.Where(x => x.Model.Entity.LinkedQuoteRowId.HasValue == false && x.Model.Entity.IsDeleted == false).OrderBy(x => x.Model.ProductCode).ThenBy(x => x.Model.Entity.Quantity).ToList();

            List<int> itemsWithLinks = QuoteRowCollectionItemsViewModel.Where(x => x.Model.Entity.LinkedQuoteRowId.HasValue && x.Model.Entity.IsDeleted == false).Select(x => x.Model.Entity.LinkedQuoteRowId.Value).ToList();
            if (itemsWithLinks.Any())
            {
                // ToList takes a snapshot because items gets new entries inserted inside the loop.
                foreach (QuoteRowCollectionItemViewModel item in items.Where(x => itemsWithLinks.Contains(x.Model.Entity.Id)).ToList())
                {
                    List<QuoteRowCollectionItemViewModel> linkedItems = QuoteRowCollectionItemsViewModel.Where(x => x.Model.Entity.LinkedQuoteRowId == item.Model.Entity.Id && x.Model.Entity.IsDeleted == false).OrderBy(x => x.Model.ProductCode).ThenBy(x => x.Model.Entity.Quantity).ToList();

                    int index = items.IndexOf(item);
                    foreach (QuoteRowCollectionItemViewModel linkedItem in linkedItems)
                    {
                        // The index moves forward for each child so the children stay in their
                        // sorted order: with the parent at 2, they land at 3, 4 and so on.
                        index = index + 1;
                        items.Insert(index, linkedItem);
                    }
                }
            }


            int i = 0;
            foreach (QuoteRowCollectionItemViewModel current in items)
            {

                // Compares each target slot with the item's current slot in the cached list; a
                // single mismatch is enough to enable sorting.
                if (i != QuoteRowCollectionItemsViewModel.IndexOf(current))
                {
                    canSortRows = true;
                }

                i = i + 1;
            }

            return canSortRows;
        }

        /// <summary>
        /// Computes the same target order as CanSortRows, then renumbers rows from 1 in that order
        /// and moves each item into its slot.
        /// </summary>
        private void SortRows()
        {
            List<QuoteRowCollectionItemViewModel> items = QuoteRowCollectionItemsViewModel.Where(x => x.Model.Entity.LinkedQuoteRowId.HasValue == false && x.Model.Entity.IsDeleted == false).OrderBy(x => x.Model.ProductCode).ThenBy(x => x.Model.Entity.Quantity).ToList();

            List<int> itemsWithLinks = QuoteRowCollectionItemsViewModel.Where(x => x.Model.Entity.LinkedQuoteRowId.HasValue && x.Model.Entity.IsDeleted == false).Select(x => x.Model.Entity.LinkedQuoteRowId.Value).ToList();
            if (itemsWithLinks.Any())
            {
                foreach (QuoteRowCollectionItemViewModel item in items.Where(x => itemsWithLinks.Contains(x.Model.Entity.Id)).ToList())
                {
                    List<QuoteRowCollectionItemViewModel> linkedItems = QuoteRowCollectionItemsViewModel.Where(x => x.Model.Entity.LinkedQuoteRowId == item.Model.Entity.Id && x.Model.Entity.IsDeleted == false).OrderBy(x => x.Model.ProductCode).ThenBy(x => x.Model.Entity.Quantity).ToList();

                    int index = items.IndexOf(item);
                    foreach (QuoteRowCollectionItemViewModel linkedItem in linkedItems)
                    {
                        index = index + 1;
                        items.Insert(index, linkedItem);
                    }
                }
            }


            int i = 0;
            foreach (QuoteRowCollectionItemViewModel current in items)
            {
                int index = QuoteRowCollectionItemsViewModel.IndexOf(current);
                // RowNumber follows the target position (1-based), and this is the order the
                // rebuilt list will later use.
                current.Model.Entity.RowNumber = i + 1;
                // Slots before i already hold their final items, so swapping moves the displaced
                // item further back. For example, current [X,Y,Z] with target [Z,X,Y]: i=0 swaps 0
                // and 2 to give [Z,Y,X], i=1 swaps 1 and 2 to give [Z,X,Y], and i=2 needs no swap.
                if (i != index)
                {
                    var temp = QuoteRowCollectionItemsViewModel[i];
                    QuoteRowCollectionItemsViewModel[i] = QuoteRowCollectionItemsViewModel[index];
                    QuoteRowCollectionItemsViewModel[index] = temp;
                }
                i = i + 1;
            }

            // The new row numbers are saved first, and then the cache is dropped so the list is
            // rebuilt in RowNumber order before the commands re-check their state.
            DbContext.SaveChanges();
            QuoteRowCollectionItemsViewModel = null;
            ReloadCommands();
        }


        private bool CanMoveUp()
        {
            if (this.SelectedQuoteRowCollectionItemViewModel == null)
            {
                return false;
            }

            // A selection that is not in the current list gives an index of -1, which disables the
            // command just like the first row does.
            return QuoteRowCollectionItemsViewModel.IndexOf(this.SelectedQuoteRowCollectionItemViewModel) > 0;
        }
        private void MoveUp()
        {
            // Renumbers every row 1..n in the current list order first, so the swap below always
            // exchanges neighbouring numbers even if the stored numbers had gaps or repeats; for
            // example, 1, 1, 4 become 1, 2, 3.
            int rowNumber = 1;
            foreach (var item in QuoteRowCollectionItemsViewModel)
            {
                item.Model.Entity.RowNumber = rowNumber;
                rowNumber++;
            }

            // CanMoveUp ensures this index is above 0, so index - 1 is in range.
            int index = QuoteRowCollectionItemsViewModel.IndexOf(this.SelectedQuoteRowCollectionItemViewModel);

            // Swapping the two RowNumbers is what persists the move, because the list is rebuilt
            // from RowNumber after the save.
            int temporaryRowNumber = QuoteRowCollectionItemsViewModel[index].Model.Entity.RowNumber;
            QuoteRowCollectionItemsViewModel[index].Model.Entity.RowNumber = QuoteRowCollectionItemsViewModel[index - 1].Model.Entity.RowNumber;
            QuoteRowCollectionItemsViewModel[index - 1].Model.Entity.RowNumber = temporaryRowNumber;

            var temp = QuoteRowCollectionItemsViewModel[index - 1];
            QuoteRowCollectionItemsViewModel[index - 1] = QuoteRowCollectionItemsViewModel[index];
            QuoteRowCollectionItemsViewModel[index] = temp;

            DbContext.SaveChanges();
            QuoteRowCollectionItemsViewModel = null;
            ReloadCommands();
        }

        /// <summary>
        /// Enabled while the selection is not the last item.
        /// </summary>
        private bool CanMoveDown()
        {
            if (this.SelectedQuoteRowCollectionItemViewModel == null)
            {
                return false;
            }

            return QuoteRowCollectionItemsViewModel.IndexOf(this.SelectedQuoteRowCollectionItemViewModel) < QuoteRowCollectionItemsViewModel.Count - 1;
        }
        private void MoveDown()
        {
            int rowNumber = 1;
            foreach (var item in QuoteRowCollectionItemsViewModel)
            {
                item.Model.Entity.RowNumber = rowNumber;
                rowNumber++;
            }

            // Uses the same renumber-then-swap steps as MoveUp, but with the following row.
            int index = QuoteRowCollectionItemsViewModel.IndexOf(this.SelectedQuoteRowCollectionItemViewModel);

            int temporaryRowNumber = QuoteRowCollectionItemsViewModel[index].Model.Entity.RowNumber;
            QuoteRowCollectionItemsViewModel[index].Model.Entity.RowNumber = QuoteRowCollectionItemsViewModel[index + 1].Model.Entity.RowNumber;
            QuoteRowCollectionItemsViewModel[index + 1].Model.Entity.RowNumber = temporaryRowNumber;

            var temp = QuoteRowCollectionItemsViewModel[index + 1];
            QuoteRowCollectionItemsViewModel[index + 1] = QuoteRowCollectionItemsViewModel[index];
            QuoteRowCollectionItemsViewModel[index] = temp;

            DbContext.SaveChanges();
            QuoteRowCollectionItemsViewModel = null;
            NotifyPropertyChanged(nameof(QuoteRowCollectionItemsViewModel));

            ReloadCommands();
        }

        /// <summary>
        /// Called after selection changes and reorders. Reading the commands creates them if
        /// needed, and their can-execute checks read the cached list, which rebuilds it if it was
        /// cleared.
        /// </summary>
        public void ReloadCommands()
        {
            SortRowsCommand.RaiseCanExecuteChanged();
            MoveUpCommand.RaiseCanExecuteChanged();
            MoveDownCommand.RaiseCanExecuteChanged();
        }

        public override void Delete(QuoteRowModel model)
        {
        }

        /// <summary>
        /// Used by ModelsList to wrap each entity in a new model.
        /// </summary>
        public override QuoteRowModel ModelBuilder(QuoteRow entity)
        {
            return new QuoteRowModel(entity);
        }

        #endregion

        #region IDisposable Support
        /// <summary>
        /// The base is disposed first. When disposing, reading the property builds the item list if
        /// the cache is empty, then each item is disposed and the cache is cleared.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (!disposedValue)
            {

                if (disposing)
                {
                    foreach (QuoteRowCollectionItemViewModel item in QuoteRowCollectionItemsViewModel)
                    {
                        item.Dispose();
                    }
                    _quoteRowCollectionItemsViewModel = null;
                }

                disposedValue = true;
            }
        }
        #endregion
    }
}
