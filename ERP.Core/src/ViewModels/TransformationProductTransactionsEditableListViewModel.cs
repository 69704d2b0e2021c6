/*
 * Lists transformation product transactions for the transaction type that matches the selected sub
 * menu, with paging, sorting and filtering. It also opens the add, edit and delete dialogs. The
 * constructor resolves the transaction type and wires a filter view model whose callback runs
 * Filter. It then builds a query limited to that type and hands it, with a sorter, to a paginator
 * before loading the list. Filter, ChangePage and Sort each rebuild the list through
 * BuildListAsync with ModelBuilder. Add and Edit commit App.DatabaseContext when their windows
 * report back.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Dialogs;
using ERP.Core.UserControls.ProductTransactions.TransformationProductTransactions;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Models;
using ERP.Domain.Interfaces.Queries;
using ERP.Domain.Utilities.MathExtensions;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Entity;
using System.Linq;

namespace ERP.Core.ViewModels
{
    public class TransformationProductTransactionsEditableListViewModel : BaseEditableListViewModel<ProductTransactionModel, ProductTransaction>
    {
        /// <summary>
        /// Backing field for IsFiltering; assigning it directly skips the change notification.
        /// </summary>
        public bool _isFiltering;

        private ProductTransactionFilterModel _baseFilterModel;
        private IFilterModel<ProductTransaction, IGenericTable<ITableField>> _filterModel;
        private TransactionTypeModel _transactionTypeModel;

        public bool IsFiltering
        {
            get { return _isFiltering; }
            set
            {
                _isFiltering = value;
                NotifyPropertyChanged(nameof(IsFiltering));
            }
        }

        public ProductTransactionFilterModel BaseFilterModel
        {
            get
            {
                if (_baseFilterModel == null)
                {
                    // Created on demand, so after ClearFilter sets it to null the next read yields
                    // a fresh filter model.
                    _baseFilterModel = new ProductTransactionFilterModel(null );
                    
                }
                return _baseFilterModel;
            }
            set
            {
                _baseFilterModel = value;
                NotifyPropertyChanged(nameof(BaseFilterModel));
            }
        }

        public override IFilterModel<ProductTransaction, IGenericTable<ITableField>> FilterModel
        {
            get
            {
                if (_filterModel == null)
                {
                    // Each read made while no filter model is assigned attaches OnPropertyChanged
                    // to BaseFilterModel, so changes to the base filter reach the filter model's
                    // callback. The getter never creates the filter model itself, and it returns
                    // null until the setter is used.
                    BaseFilterModel.PropertyChanged += OnPropertyChanged;
                }
                
                return _filterModel;
            }
            set
            {
                _filterModel = value;
                NotifyPropertyChanged(nameof(FilterModel));
            }
        }

        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            _filterModel.OnFilterCallback();
        }

        public TransactionTypeModel TransactionTypeModel
        {
            get
            {
                if (_transactionTypeModel == null)
                {
                    // Takes the name of the sub menu item selected in the main window's menu. The
                    // window's DataContext must be a MainWindowViewModel with a selected item at
                    // both menu levels.
                    string subMenuName = ((CurrentWindow.DataContext as MainWindowViewModel).MenusViewModel.SelectedMenuItem.SelectedMenuItem.MenuItemModel.Entity.Name);

                    // Picks the transaction type whose Description equals that name, read without
                    // change tracking. First throws if none matches, and the result is cached for
                    // the lifetime of this view model.
                    _transactionTypeModel = new TransactionTypeModel(App.DatabaseContext.TransactionTypes
                                                .AsNoTracking()
                                                .First(x => x.Description.Equals(subMenuName)));
                }

                return _transactionTypeModel;
            }
        }

        public TransformationProductTransactionsEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            IsUndockable = false;

            // Reading TransactionTypeModel here resolves the transaction type during construction.
            // Filter does nothing while Paginator is still null, so a callback before the
            // paginator is assigned below has no effect.
            FilterViewModel = new TransformationProductTransactionsFilterViewModel(() =>
            {
                Filter();
            }, TransactionTypeModel);

            // These are the navigation property names handed to the query builder; they cover the
            // related entities that the sort keys below read.
            var classesToInclude = new List<string> { nameof(ProductTransaction.TransactionType), nameof(ProductTransaction.Customer), nameof(ProductTransaction.Deposit), nameof(ProductTransaction.Supplier), nameof(ProductTransaction.Machine), nameof(ProductTransaction.PaymentMethod), nameof(ProductTransaction.CarriageType), nameof(ProductTransaction.TransportType), nameof(ProductTransaction.StateIdComboBoxItem), nameof(ProductTransaction.Currency), nameof(ProductTransaction.HolderDeposit), nameof(ProductTransaction.Carrier), nameof(ProductTransaction.InvoiceCustomer), nameof(ProductTransaction.SubCarrier), nameof(ProductTransaction.Deadline), nameof(ProductTransaction.Destination), nameof(ProductTransaction.Currency) };
            IQueryBuilder<ProductTransaction> queryBuilder = new QueryBuilder<ProductTransaction>(App.DatabaseContext.ProductTransactions,null,null,null, classesToInclude);

            // The default condition limits queries to the resolved transaction type. For example,
            // with type Id 5 only rows whose TransactionTypeId is 5 are listed.
            queryBuilder.DefaultWhereExpressions.Add(entity => entity.TransactionTypeId == TransactionTypeModel.Entity.Id);

            // Each list column gets one sort key, built from navigation property texts, dates and
            // numbers converted to text.
            List<SortableField<ProductTransaction>> sortableField = new List<SortableField<ProductTransaction>>()
            {
                new SortableField<ProductTransaction>(entity => entity.TransactionType.Description, 0),
                new SortableField<ProductTransaction>(entity => entity.DocumentNumber, 2, 1),
                new SortableField<ProductTransaction>(entity => entity.DocumentDate, 2),
                new SortableField<ProductTransaction>(entity => entity.Deposit.Description, 0),
                new SortableField<ProductTransaction>(entity => entity.Supplier.Name1, 0),
                new SortableField<ProductTransaction>(entity => entity.PaymentMethod.Description, 0),
                new SortableField<ProductTransaction>(entity => entity.CarriageType.Description, 0),
                new SortableField<ProductTransaction>(entity => entity.TransportType.Description, 0),
                new SortableField<ProductTransaction>(entity => entity.Discount1.ToString(), 0),
                new SortableField<ProductTransaction>(entity => entity.Discount2.ToString(), 0),
                new SortableField<ProductTransaction>(entity => entity.StateIdComboBoxItem.SortIndex.ToString(), 0),
                new SortableField<ProductTransaction>(entity => entity.Currency.Code, 0),
                new SortableField<ProductTransaction>(entity => entity.ExchangeRateValue.ToString(), 0),
                new SortableField<ProductTransaction>(entity => entity.Customer.Name1, 0),
                new SortableField<ProductTransaction>(entity => entity.Destination.Name1, 0),
                new SortableField<ProductTransaction>(entity => entity.InvoiceCustomer.Name1, 0),
                new SortableField<ProductTransaction>(entity => entity.Carrier.Description, 0),
                new SortableField<ProductTransaction>(entity => entity.SubCarrier.Description, 0),
                new SortableField<ProductTransaction>(entity => entity.Deadline.Description, 0),
                new SortableField<ProductTransaction>(entity => entity.Machine.Description, 0),
                new SortableField<ProductTransaction>(entity => entity.IssueDate, 0)
            };

            var sorter = new Sorter<ProductTransaction>(sortableField);

            Paginator = new Paginator<ProductTransaction>(queryBuilder, 15, 7, sorter);

            // Loads the list once at construction with ModelBuilder, passing no filter
            // expressions.
            BuildListAsync(ModelBuilder);
        }

        #region EditableListViewModel

        /// <summary>
        /// Wraps each loaded entity in a ProductTransactionModel; BuildListAsync receives this
        /// method to build the list items.
        /// </summary>
        public override ProductTransactionModel ModelBuilder(ProductTransaction entity) => new ProductTransactionModel(entity);

        public override void Add(object param)
        {
            TransformationProductTransactionAdd control = new TransformationProductTransactionAdd(this, new ProductTransactionModel(new ProductTransaction()));
            var window = new AddWindow(control, false);
            window.SetStaticDimensions(1300, 800);

            // OnSaveCallback is registered together with onClosing, which decides whether the add
            // window may close.
            WindowsManager.OpenWindow(window, "TransformationProductTransactions.TransformationProductTransactionAdd.Title.Label", OnSaveCallback, onClosing);

            // Starts the add view model's CancelAsync without awaiting it, then saves all pending
            // changes in App.DatabaseContext.
            void OnSaveCallback()
            {
                (control.DataContext as TransformationProductTransactionAddViewModel).CancelAsync();
                App.DatabaseContext.SaveChanges();
            }
        }

        async private void onClosing(object sender, CancelEventArgs e)
        {
            AddWindow window = sender as AddWindow;
            TransformationProductTransactionAddViewModel viewModel = window.DataContext as TransformationProductTransactionAddViewModel;
            // The window closes at once when the entity never got an Id (null or 0) or the view
            // model reports a save. For example, Id 0 closes directly, while Id 42 with HasSaved
            // false leads to the confirmation prompt.
            if (((int?)viewModel.Model.Entity.Id).IsNullOrZero() || viewModel.HasSaved)
            {
                viewModel.CancelAsync();
                return;
            }
            // Cancel must be set before the await, because the closing event goes on as soon as
            // this async handler reaches its first await.
            e.Cancel = true;

            MetroDialogSettings settings = new MetroDialogSettings
            {
                AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Yes.Button.Text"),
                NegativeButtonText = App.Resources.GetByKey("Default.Actions.No.Button.Text")
            };
            var result = await window.ShowMessageAsync("Annullare l'inserimento?", "", MessageDialogStyle.AffirmativeAndNegative, settings);
            if (result == MessageDialogResult.Affirmative)
            {
                viewModel.CancelAsync();
                // On confirmation the record is deleted through the model. The handler is then
                // detached before Close so closing does not run this check again. A negative
                // answer leaves the window open.
                viewModel.Model.Delete(App.DatabaseContext);
                window.Closing -= onClosing;
                window.Close();
            }
        }

        public override void Edit(ProductTransactionModel model)
        {
            TransformationProductTransactionEdit control = new TransformationProductTransactionEdit(this, model);
            var window = new EditWindow(control, false);
            window.SetStaticDimensions(1300, 800);

            // OnSaveCallback is passed as the onClosed handler, so it runs after the edit window
            // has closed. It starts the edit view model's CancelAsync without awaiting it and then
            // commits App.DatabaseContext.
            WindowsManager.OpenWindow(window, "TransformationProductTransactions.TransformationProductTransactionEdit.Title.Label",
                            onClosed: OnSaveCallback);

            void OnSaveCallback()
            {
                (control.DataContext as TransformationProductTransactionEditViewModel).CancelAsync();
                App.DatabaseContext.SaveChanges();
            }
        }

        public override void Delete(ProductTransactionModel model)
        {
            // Wraps a confirmation dialog bound to a delete view model for this model and shows it
            // with an empty title.
            var responseTemplate = ContentPresenterTemplate.BuildContentPresenterTemplate(new ConfirmDeletionDialog
            {
                DataContext = new ProductTransactionDeleteViewModel(this, model)
            });
            ShowDialog(responseTemplate, string.Empty);
        }

        public override void Filter()
        {
            if (Paginator != null)
            {
                // Query builder defaults are reset before the filter view model's current where
                // expressions are collected and applied with a null page.
                Paginator.QueryBuilder.ResetDefaults();
                var filters = FilterViewModel.GetWhereExpressions();
                Page page = null;
                IsFiltering = false;
                BuildListAsync(ModelBuilder, page, filters);
            }
        }

        /// <summary>
        /// Rebuilds for the requested page; only the page is passed here, with no filter
        /// expressions.
        /// </summary>
        public override void ChangePage(Page page) => BuildListAsync(ModelBuilder, page);

        public override void Sort(SortableField<ProductTransaction> sortableField)
        {
            // Sets the chosen field's sort direction on the paginator's sorter, then rebuilds the
            // list.
            Paginator.Sorter.SetSortableFieldsDirection(sortableField, true);
            BuildListAsync(ModelBuilder);
        }

        /// <summary>
        /// Clears both filter models and notifies the bindings, then runs the filter and
        /// subscribes again to the BaseFilterModel that the getter recreates.
        /// </summary>
        public override void ClearFilter(object param)
        {
            FilterModel = null;
            BaseFilterModel = null;
            IsFiltering = false;
            NotifyPropertyChanged("FilterModel");
            NotifyPropertyChanged("BaseFilterModel");
            Filter();
            BaseFilterModel.PropertyChanged += OnPropertyChanged;
        }

        #endregion EditableListViewModel
    }
}
