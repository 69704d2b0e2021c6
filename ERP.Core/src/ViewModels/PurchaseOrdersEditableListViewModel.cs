/*
 * Lists purchase orders with paging, sorting and filtering. A constructor flag chooses between
 * subcontractor-work orders and all other orders. It also opens the add, view or edit, delete and
 * undocked windows. Filtering uses two objects: a lazily created BaseFilterModel, whose property
 * changes are forwarded to FilterModel's OnFilterCallback, and FilterModel itself. ClearFilter
 * drops both, refreshes through the old filter model and subscribes to a fresh base model. When
 * the add window closes on an order that has an id but is not marked saved, the user must confirm,
 * and confirming deletes the order.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.PurchaseOrders;
using ERP.Core.ViewModels.PurchaseOrders;
using ERP.Database;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Models;
using ERP.Domain.Interfaces.Queries;
using ERP.Domain.Interfaces.Sorter;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Windows;

namespace ERP.Core.ViewModels
{
    public class PurchaseOrdersEditableListViewModel :
        BaseEditableListViewModel<PurchaseOrderModel, PurchaseOrder>
    {
        /// <summary>
        /// Backing field for IsFiltering. ClearFilter resets it to false.
        /// </summary>
        public bool _isFiltering;
        private PurchaseOrderFilterModel _baseFilterModel;
        private IFilterModel<PurchaseOrder, IGenericTable<ITableField>> _filterModel;

        public bool IsFiltering
        {
            get { return _isFiltering; }
            set
            {
                _isFiltering = value;
                NotifyPropertyChanged(nameof(IsFiltering));
            }
        }

        /// <summary>
        /// Created on first read. After ClearFilter sets it to null, the next read yields a new,
        /// empty PurchaseOrderFilterModel.
        /// </summary>
        public PurchaseOrderFilterModel BaseFilterModel
        {
            get
            {
                if (_baseFilterModel == null)
                {
                    _baseFilterModel = new PurchaseOrderFilterModel();
                }

                return _baseFilterModel;
            }
            set
            {
                _baseFilterModel = value;
                NotifyPropertyChanged(nameof(BaseFilterModel));
            }
        }

        /// <summary>
        /// Sobrecarga de FilterModel para suscribirnos al evento de cambio de filtro
        /// </summary>
        public override IFilterModel<PurchaseOrder, IGenericTable<ITableField>> FilterModel
        {
            // Each read made while the backing field is null attaches OnPropertyChanged to
            // BaseFilterModel. The getter returns that null and never creates a filter model, so a
            // value only arrives through the setter.
            get
            {
                if (_filterModel == null)
                {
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

        /// <summary>
        /// Manejador del evento de cambio de filtro
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // _filterModel is dereferenced without a check, so it must already be set whenever the
            // base filter model raises a change.
            _filterModel.OnFilterCallback();
        }

        public override void ClearFilter(object param)
        {
            // The old filter model is kept in a local because the FilterModel setter below nulls
            // the field, while its callback still has to run afterwards.
            var previousFilterModel = _filterModel;
            FilterModel = null;
            BaseFilterModel = null;
            IsFiltering = false;
            NotifyPropertyChanged(nameof(FilterModel));
            NotifyPropertyChanged(nameof(BaseFilterModel));

            //To refresh the filter if was already open
            previousFilterModel?.OnFilterCallback();

            //Una vez se ha reiniciado lo volvemos a coger, por si se le vuelve a mostrar filtros.
            BaseFilterModel.PropertyChanged += OnPropertyChanged;
        }

        /// <summary>
        /// Records which kind of order this list shows. The query's where expression captured the
        /// constructor argument, not this property, so changing the property later does not change
        /// which rows are returned.
        /// </summary>
        public bool IsSubContractorWork
        {
            get => _isSubContractorWork;
            set
            {
                _isSubContractorWork = value;
                NotifyPropertyChanged(nameof(IsSubContractorWork));
            }
        }
        private bool _isSubContractorWork;

        #region Constructors

        public PurchaseOrdersEditableListViewModel(bool shouldPaginate = true, bool isSubContractorWork = false) : base(shouldPaginate)
        {
            IsSubContractorWork = isSubContractorWork;

            FilterViewModel = new PurchaseOrders.PurchaseOrdersFilterViewModel(() => Filter());

            // Navigation names handed to the query builder as includes. Most of them are the
            // related entities that the sort fields below read through, such as Supplier.Name1 and
            // Deposit.Description.
            List<string> includes = new List<string>()
            {
                    "Supplier",
                    "PaymentMethod",
                    "TransportType",
                    "CarriageType",
                    "Currency",
                    "Deposit",
                    "Destination",
                    "StateIdComboBoxItem"
            };

            IQueryBuilder<PurchaseOrder> queryBuilder = new QueryBuilder<PurchaseOrder>(
                dbSet: DbContext.PurchaseOrders,
                whereExpressions: null,
                orderAscExpressions: null,
                orderDescExpressions: null,
                includes: includes
            );

            queryBuilder.DefaultWhereExpressions.Add(entity => true);
            // Keeps only orders whose reason's IsSubcontractorWork equals the constructor
            // argument. For example, true lists only subcontractor-work orders and false lists all
            // the rest.
            queryBuilder.DefaultWhereExpressions.Add(entity => entity.PurchaseOrderReason.IsSubcontractorWork == isSubContractorWork);

            // DocumentNumber and DocumentDate start descending, so the highest document number
            // comes first. The extra 1 on DocumentNumber is passed to SortableField as is.
            List<SortableField<PurchaseOrder>> defaultSortListing = new List<SortableField<PurchaseOrder>>()
            {
                new SortableField<PurchaseOrder>(purchaseOrder => purchaseOrder.DocumentNumber, SortDirection.DESC, 1),
                new SortableField<PurchaseOrder>(purchaseOrder => purchaseOrder.DocumentDate, SortDirection.DESC),
                new SortableField<PurchaseOrder>(purchaseOrder => purchaseOrder.Supplier.Name1),
                new SortableField<PurchaseOrder>(purchaseOrder => purchaseOrder.PaymentMethod.Description),
                new SortableField<PurchaseOrder>(purchaseOrder => purchaseOrder.TransportType.Description),
                new SortableField<PurchaseOrder>(purchaseOrder => purchaseOrder.CarriageType.Description),
                new SortableField<PurchaseOrder>(purchaseOrder => purchaseOrder.Currency.Description),
                new SortableField<PurchaseOrder>(purchaseOrder => purchaseOrder.ExchangeRateValue),
                new SortableField<PurchaseOrder>(purchaseOrder => purchaseOrder.Discount1),
                new SortableField<PurchaseOrder>(purchaseOrder => purchaseOrder.PurchaseRequestReference),
                new SortableField<PurchaseOrder>(purchaseOrder => purchaseOrder.Deposit.Description)
            };

            ISorter<PurchaseOrder> defaultSorterListing = new Sorter<PurchaseOrder>(sortableFields: defaultSortListing);

            Paginator = new Domain.Components.Paginator.Paginator<PurchaseOrder>
            (
                queryBuilder: queryBuilder,
                pageSize: 15,
                pagesDisplayLimit: 7,
                sorter: defaultSorterListing
            );

            // The first load goes through Filter rather than calling BuildListAsync directly, as
            // the bank list does.
            Filter();
        }
        #endregion

        public override PurchaseOrderModel ModelBuilder(PurchaseOrder entity)
        {
            return new PurchaseOrderModel(entity);
        }

        public override void Add(object param)
        {
            // The add window starts from a new, empty PurchaseOrder and is shown maximized.
            // onClosing is handed to OpenWindow so that closing the window can be intercepted.
            DynaWindow purchaseOrderAddWindow = new AddWindow(new PurchaseOrderAdd(this, new PurchaseOrderModel(new PurchaseOrder())))
            {
                WindowState = WindowState.Maximized,
                SizeToContent = SizeToContent.Manual
            };

            WindowsManager.OpenWindow(purchaseOrderAddWindow, "PurchaseOrders.PurchaseOrderAdd.Title.Label", onClosing);
        }

        /// <summary>
        /// The handler is async void to match the Closing event signature. e.Cancel must be set
        /// before the first await, because the window reads it as soon as the handler yields at
        /// that await.
        /// </summary>
        private async void onClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            AddWindow window = sender as AddWindow;
            PurchaseOrderAddViewModel purchaseOrderAddViewModel = window.DataContext as PurchaseOrderAddViewModel;

            // The window closes without a prompt when the order has no id (null or 0) or the add
            // view model reports it saved. Only an order that has an id but is not marked saved
            // reaches the prompt.
            if (purchaseOrderAddViewModel.Model.Entity.Id.IsNullOrZero() || purchaseOrderAddViewModel.IsSaved)
            {
                return;
            }

            e.Cancel = true;

            var settings = new MahApps.Metro.Controls.Dialogs.MetroDialogSettings()
            {
                AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Yes.Button.Text"),
                NegativeButtonText = App.Resources.GetByKey("Default.Actions.No.Button.Text")
            };

            // Yes/No dialog owned by the closing window, with localized button texts, a localized
            // title and an empty message body.
            MahApps.Metro.Controls.Dialogs.MessageDialogResult result = await MahApps.Metro.Controls.Dialogs.DialogManager.ShowMessageAsync
            (
                owner: window,
                title: App.Resources.GetByKey("Default.Messages.CancelAdd.Label"),
                message: "",
                style: MahApps.Metro.Controls.Dialogs.MessageDialogStyle.AffirmativeAndNegative,
                settings: settings
            );

            // On any answer other than Affirmative the window stays open, because the close was
            // already cancelled.
            if (result == MahApps.Metro.Controls.Dialogs.MessageDialogResult.Affirmative)
            {
                purchaseOrderAddViewModel.CancelAsync();

                // The stored order is removed through this list's DbContext after the add view
                // model's cancel has been started.
                purchaseOrderAddViewModel.Model.Delete(DbContext);

                // The handler is detached before Close, so the second close does not re-enter it
                // and get cancelled again.
                window.Closing -= onClosing;
                window.Close();
            }
        }

        public override void Edit(PurchaseOrderModel model)
        {
            // Delegates to the static overload, passing this list as the source.
            Edit(model.Entity.Id, model.Entity.StateId, this);
        }

        /// <summary>
        /// Static so that an order can be opened by id and state with any list instance as its
        /// source.
        /// </summary>
        public static void Edit(int purchaseOrderId, int stateId, PurchaseOrdersEditableListViewModel sourceViewList)
        {
            // When IsQualeTro() is true, only the state
            // DynaOutboundProductTransactionModel.EditingStateId opens an EditWindow. Every other
            // state opens a ViewWindow whose view model allows switching mode. When it is false,
            // every order opens in an EditWindow.
            if (ERP.Core.Components.CustomizedCode.IsQualeTro())
            {
                PurchaseOrderEdit viewControl = new PurchaseOrderEdit(sourceViewList, purchaseOrderId);
                DynaWindow purchaseOrderEditWindow;
                string headerKey;

                if (stateId != DynaOutboundProductTransactionModel.EditingStateId)
                {
                    (viewControl.DataContext as PurchaseOrderEditViewModel).CanViewSwitchMode = true;

                    purchaseOrderEditWindow = new ViewWindow(viewControl)
                    {
                        WindowState = WindowState.Maximized,
                        SizeToContent = SizeToContent.Manual
                    };

                    headerKey = App.Resources.GetByKey("PurchaseOrders.PurchaseOrderView.Title.Label");
                }
                else
                {
                    purchaseOrderEditWindow = new EditWindow(viewControl)
                    {
                        WindowState = WindowState.Maximized,
                        SizeToContent = SizeToContent.Manual
                    };

                    headerKey = App.Resources.GetByKey("PurchaseOrders.PurchaseOrderEdit.Title.Label");
                }

                WindowsManager.OpenWindow(purchaseOrderEditWindow, headerKey);
            }
            else
            {
                DynaWindow purchaseOrderEditWindow = new EditWindow(new PurchaseOrderEdit(sourceViewList, purchaseOrderId))
                {
                    WindowState = WindowState.Maximized,
                    SizeToContent = SizeToContent.Manual
                };

                WindowsManager.OpenWindow(purchaseOrderEditWindow, "PurchaseOrders.PurchaseOrderEdit.Title.Label");
            }
        }

        public override void Delete(PurchaseOrderModel model)
        {
            // The shared deletion dialog is bound to a PurchaseOrderDeleteViewModel for this order
            // and this list.
            ShowDialog(contentPresenterTemplate: ContentPresenterTemplate.BuildContentPresenterTemplate(new Core.UserControls.Dialogs.ConfirmDeletionDialog()
            {
                DataContext = new PurchaseOrderDeleteViewModel(this, model)
            }));
        }

        public override void UndockEditableList(object param)
        {
            base.UndockEditableList(param);
            // After the base behaviour runs, a fresh PurchaseOrdersEditableList control is shown
            // maximized in a child window with manual sizing.
            DynaWindow purchaseOrdersEditableListWindow = new Child(ContentPresenterTemplate.BuildContentPresenterTemplate(new PurchaseOrdersEditableList()))
            {
                WindowState = WindowState.Maximized,
                SizeToContent = SizeToContent.Manual,
            };

            WindowsManager.OpenWindow(purchaseOrdersEditableListWindow, "Views.MainWindow.Menu.Items.PurchaseOrders.Text");
        }
    }
}
