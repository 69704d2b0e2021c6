/*
 * Lets the user filter quote rows by customer, closing code, open or closed status and quote date
 * range, then write one closing code and closed flag to every row they tick. LoadQuoteRows builds
 * the filtered query on a background task behind a progress dialog, narrows it further by the
 * signed-in user's role, replaces Models and clears the selection. Save attaches each selected
 * row's entity to a fresh context, applies the edit values, saves, reports any error and then
 * reloads. SaveCommand is enabled only while some row is selected, and OnValidationTickElapsed
 * re-evaluates both commands on each tick.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;

using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.Components;
using static ERP.Domain.DatabaseContextManager;
using MahApps.Metro.Controls.Dialogs;

namespace ERP.Core.ViewModels.QuotesView
{
    //-------------------------------------------------------------------------------------------------------------------
    public class QuoteRowsBulkEditViewModel : BaseViewModel
    {
        /// <summary>
        /// The member names double as string keys: Status holds one of them, and StatusComboItems
        /// and LoadQuoteRows compare against nameof values.
        /// </summary>
        public enum IsClosedStates
        {
            ClosedAndOpen,
            OnlyClosed,
            OnlyOpen
        }

        /// <summary>
        /// Both lookups are built on first read and then kept for the life of the view model.
        /// </summary>
        private Dictionary<int, string> _closingCodeComboItems;
        private Dictionary<string, string> _statusComboItems;
        private DelegateCommand _loadQuoteRowsCommand;
        private DelegateCommand _saveCommand;
        private bool _selectAll;

        /// <summary>
        /// CustomerId, StartDate, EndDate, Status and ClosingCodeId are read only by LoadQuoteRows;
        /// a null value leaves that filter out.
        /// </summary>
        public int? CustomerId { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public string Status { get; set; }
        /// <summary>
        /// EditIsClosed and EditClosingCodeId are the values Save writes to the selected rows.
        /// </summary>
        public bool EditIsClosed { get; set; }
        public int? ClosingCodeId { get; set; }
        public int? EditClosingCodeId { get; set; }

        public Dictionary<int, string> ClosingCodeComboItems
        {
            get
            {
                if (this._closingCodeComboItems == null)
                {
                    using (ClosingCodeModel closingCodeModel = new ClosingCodeModel())
                    {
                        // Only closing codes not flagged IsDeleted are offered, keyed by Id with
                        // Description as the shown text.
                        this._closingCodeComboItems = closingCodeModel
                            .GetEntities(x => !x.IsDeleted)
                            .Select(x => new { Key = x.Id, Value = x.Description })
                            .ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return this._closingCodeComboItems;
            }
        }

        public Dictionary<string, string> StatusComboItems
        {
            get
            {
                if (this._statusComboItems == null)
                {
                    // Keys are the enum member names, so the selected key can be compared directly
                    // with nameof values; the shown text comes from the resource lookup.
                    this._statusComboItems = Enum.GetNames(typeof(IsClosedStates))
                        .Select(x => new { Key = x, Value = App.Resources.GetByKey($"ComboBoxes.PurchaseOrderRowsEditableListFilters.Items.{x}") })
                        .ToDictionary(x => x.Key, x => x.Value);
                }

                return this._statusComboItems;
            }
        }

        public DelegateCommand LoadQuoteRowsCommand
        {
            get
            {
                if (this._loadQuoteRowsCommand == null)
                {
                    this._loadQuoteRowsCommand = new DelegateCommand(param => this.LoadQuoteRows());
                }

                return this._loadQuoteRowsCommand;
            }
        }

        public DelegateCommand SaveCommand
        {
            get
            {
                if (this._saveCommand == null)
                {
                    // The second delegate is the can-execute check, re-queried whenever
                    // RaiseCanExecuteChanged runs on the validation tick.
                    this._saveCommand = new DelegateCommand(param => this.Save(), param => this.CanSave());
                }

                return this._saveCommand;
            }
        }

        public ObservableCollection<QuoteRowModel> Models { get; set; } = new ObservableCollection<QuoteRowModel>();

        public CustomersSearchListViewModel CustomersSearchListViewModel { get; set; } = new CustomersSearchListViewModel();

        public QuoteRowsBulkEditViewModel()
            : base(true)
        {
            // Loading starts with no open or closed filter; because Save always writes
            // EditIsClosed, a save with this default of false marks every selected row as open.
            this.Status = nameof(IsClosedStates.ClosedAndOpen);
            this.EditIsClosed = false;
        }

        public async void LoadQuoteRows()
        {
            // The final false makes the progress dialog non-cancellable, so the user waits until
            // the background query finishes.
            ProgressDialogController loader = await DialogManager.ShowProgressAsync(this.Window, string.Empty, string.Empty, false);
            loader.SetIndeterminate();

            await Task.Run(() =>
            {
                try
                {
                    using (ERP.Database.ErpDatabaseContainer db = new ERP.Database.ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Each filter below is appended to this IQueryable, so all of them combine
                        // with AND and nothing reaches the database until Load runs.
                        IQueryable<QuoteRow> data = db.QuoteRows.Where(x => !x.IsDeleted);

                        if (this.CustomerId.HasValue)
                        {
                            data = data.Where(x => x.Quote.CustomerId == this.CustomerId.Value);
                        }
                        
                        if (this.ClosingCodeId.HasValue)
                        {
                            data = data.Where(x => x.ClosingCodeId == this.ClosingCodeId.Value);
                        }

                        // Any Status other than OnlyOpen or OnlyClosed, including ClosedAndOpen,
                        // adds no filter on IsClosed.
                        if (this.Status == nameof(IsClosedStates.OnlyOpen))
                        {
                            data = data.Where(x => !x.IsClosed);
                        }

                        if (this.Status == nameof(IsClosedStates.OnlyClosed))
                        {
                            data = data.Where(x => x.IsClosed);
                        }
                        
                        // Both bounds are inclusive and are compared directly with Quote.Date.
                        if (this.StartDate.HasValue)
                        {
                            data = data.Where(x => x.Quote.Date >= this.StartDate.Value);
                        }

                        if (this.EndDate.HasValue)
                        {
                            data = data.Where(x => x.Quote.Date <= this.EndDate.Value);
                        }

                        // A sales agent sees rows whose quote customer lists them as first or
                        // second agent, a commercial sees rows where they are any of the three
                        // commercials, and a customer sees only their own quotes; a null user type
                        // adds no restriction.
                        BaseEntity userType = SessionHandler.GetUserType();

                        if (userType != null)
                        {
                            if (userType is SalesAgent agent)
                            {
                                data = data.Where(x =>
                                    x.Quote.Customer.SalesAgentId == agent.Id ||
                                    x.Quote.Customer.SalesAgent2Id == agent.Id);
                            }

                            if (userType is Commercial commercial)
                            {
                                data = data.Where(x =>
                                    x.Quote.Customer.CommercialId == commercial.Id ||
                                    x.Quote.Customer.Commercial2Id == commercial.Id ||
                                    x.Quote.Customer.Commercial3Id == commercial.Id);
                            }

                            if (userType is Customer customer)
                            {
                                data = data.Where(x =>
                                    x.Quote.CustomerId == customer.Id);
                            }
                        }

                        // Executes the filtered query and loads the matching rows into this
                        // context.
                        data.Load();

                        // ToList runs the query again with Quote, its Customer, Product and
                        // ClosingCode included, so each QuoteRowModel is built while the related
                        // data is loaded and before the context is disposed.
                        data = data.Include(nameof(QuoteRow.Quote))
                            .Include($"{nameof(QuoteRow.Quote)}.{nameof(Quote.Customer)}")
                            .Include(nameof(QuoteRow.Product))
                            .Include(nameof(QuoteRow.ClosingCode));

                        // Models is replaced by a new collection rather than refilled, so the
                        // explicit change notification is what makes bindings pick up the new
                        // instance.
                        this.Models = new ObservableCollection<QuoteRowModel>(data
                            .ToList()
                            .Select(x => new QuoteRowModel(x))
                            .ToList());

                        this.NotifyPropertyChanged(nameof(this.Models));
                    }
                }
                catch (Exception)
                {

                }
            });

            await loader.CloseAsync();
            // Clears IsSelected on every row of the newly loaded collection, which also leaves
            // SaveCommand disabled until the user ticks a row.
            this.SelectAll = false;
        }

        public bool CanSave()
        {
            // Enables saving as soon as a single row in the current list is ticked.
            return this.Models.Any(x => x.IsSelected);
        }
        
        public async void Save()
        {
            // Captured inside the background task and shown only after the progress dialog has
            // closed.
            Exception error = null;
            ProgressDialogController loader = await DialogManager.ShowProgressAsync(this.Window, string.Empty, string.Empty, false);
            loader.SetIndeterminate();

            await Task.Run(() =>
            {
                try
                {
                    using (ERP.Database.ErpDatabaseContainer db = new ERP.Database.ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Entities come from the disposed loading context; attaching them here
                        // makes this context track the property changes set next so SaveChanges
                        // writes them.
                        foreach (QuoteRowModel row in this.Models.Where(x => x.IsSelected))
                        {
                            db.QuoteRows.Attach(row.Entity);

                            // With no EditClosingCodeId each row keeps its existing closing code,
                            // while IsClosed is overwritten on every selected row regardless.
                            if (this.EditClosingCodeId.HasValue)
                            {
                                row.Entity.ClosingCodeId = this.EditClosingCodeId.Value;
                            }

                            row.Entity.IsClosed = this.EditIsClosed;
                        }

                        // Every selected row is written by this single SaveChanges call.
                        db.SaveChanges();
                    }
                }
                catch (Exception ex)
                {
                    error = ex;

                }
            });

            await loader.CloseAsync();

            if (error != null)
            {
                // Shows only the exception message, with an empty title.
                await DialogManager.ShowMessageAsync(this.Window, string.Empty, error.Message);
            }

            // Reloads so the grid shows what is now stored; a failed save is reported above.
            this.LoadQuoteRows();
        }

        /// <summary>
        /// Setting the value pushes it to every row currently in Models, so ticking it selects all
        /// loaded rows and clearing it deselects them.
        /// </summary>
        public bool SelectAll
        {
            get => this._selectAll;
            set
            {
                this._selectAll = value;
                this.SetIsSelectedToAll();
                this.NotifyPropertyChanged(nameof(this.SelectAll));
            }
        }

        private void SetIsSelectedToAll()
        {
            foreach (QuoteRowModel row in this.Models)
            {
                row.IsSelected = this.SelectAll;
            }
        }
        
        #region BaseViewModel
        /// <summary>
        /// Runs on each validation tick of the base view model and re-queries both commands, so the
        /// save button follows changes in row selection.
        /// </summary>
        public override Task OnValidationTickElapsed()
        {
            this.LoadQuoteRowsCommand.RaiseCanExecuteChanged();
            this.SaveCommand.RaiseCanExecuteChanged();

            return base.OnValidationTickElapsed();
        }
        
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args) { }
        #endregion
    }
    //-------------------------------------------------------------------------------------------------------------------
}
