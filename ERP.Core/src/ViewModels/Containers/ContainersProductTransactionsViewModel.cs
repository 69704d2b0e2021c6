/*
 * Backs the window that lists and edits the containers attached to one product transaction. The
 * constructor starts LoadContainers, which fills ProductTransactionContainers from DbContext. Add,
 * Edit and Delete then change that collection and the same DbContext together, through the
 * container dialog's OnSave callbacks. None of these calls saves anything. Pending additions and
 * removals are written only when OnWindowClosing runs SaveChangesAsync after the user agrees, so
 * the closing handler must be attached to the window for edits to be kept.
 */
using ERP.Core.Interfaces;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Containers;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.Components.NotificationAlert;
using MahApps.Metro.Controls.Dialogs;
using Notification.Wpf;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data.Entity;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;
using Container = ERP.Database.Container;

namespace ERP.Core.ViewModels.Containers
{
    public class ContainersProductTransactionsViewModel : BaseViewModel
    {
        #region UtilityProperties

        public CancellationTokenSource CancellationTokenSource
        {
            // A source is created lazily. LoadContainers disposes it and sets the field to null,
            // so the next access creates a fresh source.
            get { if (_cancellationTokenSource == null) { _cancellationTokenSource = new CancellationTokenSource(); } return _cancellationTokenSource; }
            set { _cancellationTokenSource = value; }
        }

        public DelegateCommand AddCommand
        {
            get
            {
                if (_addCommand == null)
                {
                    _addCommand = new DelegateCommand(
                        (param) => { Add(); },
                        (param) => CanAdd()
                    );
                }
                return _addCommand;
            }
        }

        public DelegateCommand DeleteCommand
        {
            get
            {
                if (_deleteCommand == null)
                {
                    _deleteCommand = new DelegateCommand(
                        (param) => { Delete((ProductTransactionContainer)param); },
                        (param) => CanDelete((ProductTransactionContainer)param)
                    );
                }
                return _deleteCommand;
            }
        }

        public DelegateCommand EditCommand
        {
            get
            {
                if (_editCommand == null)
                {
                    _editCommand = new DelegateCommand(
                        (param) => { Edit((ProductTransactionContainer)param); },
                        (param) => CanEdit((ProductTransactionContainer)param)
                    );
                }
                return _editCommand;
            }
        }

        public bool IsLoading
        {
            get => _isLoading;
            set { Dispatcher.CurrentDispatcher.Invoke(() => { _isLoading = value; NotifyPropertyChanged(nameof(IsLoading)); }); }
        }

        public ObservableCollection<ProductTransactionContainer> ProductTransactionContainers
        {
            get
            {
                if (_productTransactionContainers == null) { _productTransactionContainers = new ObservableCollection<ProductTransactionContainer>(); }
                return _productTransactionContainers;
            }
        }

        public int ProductTransactionId { get; set; }

        #endregion

        #region Private

        private CancellationTokenSource _cancellationTokenSource;       
        private DelegateCommand _addCommand;
        private DelegateCommand _deleteCommand;
        private DelegateCommand _editCommand;
        private bool _isLoading;
        private ObservableCollection<ProductTransactionContainer> _productTransactionContainers;

        /// <summary>
        /// Holds None when no load is in flight. Any other value means a load started and has not
        /// finished successfully yet.
        /// </summary>
        private CancellationToken _currentCancellationToken = CancellationToken.None;

        #endregion

        #region Methods

        /// <summary>
        /// LoadContainers is started without being awaited, so the constructor returns while the
        /// query is still running.
        /// </summary>
        public ContainersProductTransactionsViewModel(int productTransactionId) : base(true)
        {
            ProductTransactionId = productTransactionId;
            LoadContainers();
        }

        public async Task LoadContainers()
        {
            #region Check CancellationToken

            // A token other than None means an earlier load is still running. It is cancelled so
            // its results are not added to the list this call is about to rebuild.
            if (_currentCancellationToken != CancellationToken.None)
            {
                // Cancella l'esecuzione in corso
                CancellationTokenSource.Cancel();
                CancellationTokenSource.Dispose();
                _cancellationTokenSource = null;
            }

            #endregion

            ProductTransactionContainers.Clear();

            IsLoading = true;

            // The delay comes before the new token is assigned, so calls that arrive in quick
            // succession each cancel the one before, and only the last one goes on to query.
            await Task.Delay(200);

            // Assegno un nuovo token di cancellazione
            _currentCancellationToken = CancellationTokenSource.Token;

            try
            {
                #region Load

                // Carico i productTransactionsContainers
                foreach (ProductTransactionContainer productTransactionContainer in await _loadProductTransactionContainers(_currentCancellationToken))
                {
                    ProductTransactionContainers.Add(productTransactionContainer);
                }

                #endregion

                // Il caricamento dei dati è terminato senza cancellazioni
                _currentCancellationToken = CancellationToken.None;
                IsLoading = false;

                // Notifico tutte le proprietà
                Dispatcher.CurrentDispatcher.Invoke(() => { NotifyPropertyChanged(nameof(ProductTransactionContainers)); });
            }
            catch (Exception)
            {
                // A cancelled load ends here too, because ToListAsync throws when its token is
                // cancelled. Any failure only clears IsLoading and leaves the list as it was
                // filled so far.
                IsLoading = false;
            }
        }

        private async Task<System.Collections.Generic.List<ProductTransactionContainer>> _loadProductTransactionContainers(CancellationToken _currentCancellationToken)
        {
            // Include loads each row's Container together with it, because the duplicate checks in
            // OnContainerSave and OnContainerEdit read Container.SerialNumber on every row.
            var result = await DbContext.ProductTransactionsContainers
                .Where(x => !x.IsDeleted)
                .Where(x => x.ProductTransactionId == ProductTransactionId)
                .Include(x => x.Container)
                .ToListAsync(_currentCancellationToken);
            return result;
        }

        #region Add

        private bool CanAdd()
        {
            return true;
        }

        private void Add()
        {
            // Opens the container dialog on a new, empty Container. Its result comes back through
            // OnContainerSave, which is set as the dialog view model's OnSave.
            DynaWindow dlg = new AddWindow(new ContainerAdd(new Models.ContainerModel(new Container())), false);
            ContainerAddViewModel viewModel = dlg.DataContext as ContainerAddViewModel;
            viewModel.OnSave = OnContainerSave;
            WindowsManager.OpenWindow(dlg, "Containers.ContainerAdd.Title.Label");
        }

        /// <summary>
        /// Runs when the dialog saves. A container counts as a duplicate when a listed row has the
        /// same SerialNumber and the same InboundSealIdentifier; a duplicate is reported and
        /// nothing is added.
        /// </summary>
        private async Task OnContainerSave(Models.ContainerModel containerModel, DynaWindow window)
        {
            if (ProductTransactionContainers.Any(x => x.Container.SerialNumber == containerModel.Entity.SerialNumber && x.Container.InboundSealIdentifier == containerModel.Entity.InboundSealIdentifier))
            {
                NotificationAlertManager.Send(containerModel.Entity.SerialNumber + " - " + containerModel.Entity.InboundSealIdentifier, "Già presente", NotificationType.Error);
                return;
            }

            // Chiedo se deve continuare a salvare
            MetroDialogSettings yesNoDialogSettings = new MetroDialogSettings
            {
                AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Yes.Button.Text"),
                NegativeButtonText = App.Resources.GetByKey("Default.Actions.No.Button.Text")
            };

            // Yes saves a clone and leaves the dialog open on the same model, so the next entry
            // can start from the values just typed. No saves the model's own entity and closes the
            // dialog. Any other result saves nothing.
            switch (await window.ShowMessageAsync("Vuoi inserirne un altro?", string.Empty, MessageDialogStyle.AffirmativeAndNegative, yesNoDialogSettings))
            {
                case MessageDialogResult.Affirmative:
                    Container container = containerModel.Clone();
                    await _saveProductTransactionContainer(container);
                    break;

                case MessageDialogResult.Negative:
                    await _saveProductTransactionContainer(containerModel.Entity);
                    window.Close();
                    break;
            }

            #region Local methods

            // Adds the new row both to the DbContext set, so the closing save persists it, and to
            // the bound collection, so it shows at once. Nothing is written to the database here.
            async Task _saveProductTransactionContainer(Container container)
            {
                ProductTransactionContainer productTransactionContainer = new ProductTransactionContainer
                {
                    ProductTransactionId = ProductTransactionId,
                    Container = container
                };
                DbContext.ProductTransactionsContainers.Add(productTransactionContainer);
                ProductTransactionContainers.Add(productTransactionContainer);

                NotificationAlertManager.Send(container.SerialNumber, Properties.Resources.Default_Messages_Save_Label, NotificationType.Success);
            }

            #endregion
        }

        #endregion

        #region Delete

        private bool CanDelete(ProductTransactionContainer param)
        {
            return true;
        }

        /// <summary>
        /// A new row is simply dropped from the context and the list. A stored row is removed only
        /// when the database holds no other link row for the same ContainerId; otherwise the call
        /// does nothing and the row stays listed.
        /// </summary>
        private void Delete(ProductTransactionContainer param)
        {
            if (param.IsNew)
            {
                DbContext.ProductTransactionsContainers.Remove(param);
                ProductTransactionContainers.Remove(param);
            }
            else if (!DbContext.ProductTransactionsContainers.Where(x => x.Id != param.Id && x.ContainerId == param.ContainerId).Any())
            {
                DbContext.ProductTransactionsContainers.Remove(param);
                ProductTransactionContainers.Remove(param);
            }
        }

        #endregion

        #region Edit

        private bool CanEdit(ProductTransactionContainer param)
        {
            return true;
        }

        private void Edit(ProductTransactionContainer param)
        {
            if (param == null)
            {
                return;
            }
            // The dialog opens on the row's existing Container entity, and OnContainerEdit
            // receives the result.
            DynaWindow dlg = new AddWindow(new ContainerAdd(new Models.ContainerModel(param.Container)), false);
            ContainerAddViewModel viewModel = dlg.DataContext as ContainerAddViewModel;
            viewModel.OnSave = OnContainerEdit;
            WindowsManager.OpenWindow(dlg, "Containers.ContainerAdd.Title.Label");
        }

        /// <summary>
        /// OnContainerEdit saves nothing itself. It only checks for duplicates and closes the
        /// dialog; pending changes reach the database through the closing save.
        /// </summary>
        private async Task OnContainerEdit(Models.ContainerModel containerModel, DynaWindow window)
        {
            // The row whose Container is the same object as the edited entity is excluded by
            // reference, so an unchanged serial and seal pair does not count as a duplicate of
            // itself.
            if (ProductTransactionContainers.Where(x => x.Container != containerModel.Entity).Any(x => x.Container.SerialNumber == containerModel.Entity.SerialNumber && x.Container.InboundSealIdentifier == containerModel.Entity.InboundSealIdentifier))
            {
                NotificationAlertManager.Send(containerModel.Entity.SerialNumber + " - " + containerModel.Entity.InboundSealIdentifier, "Già presente", NotificationType.Error);
                return;
            }

            window.Close();
        }

        #endregion

        #region Window

        /// <summary>
        /// The handler is async void, so control returns to the window at the first await. e.Cancel
        /// must therefore be set first, or the window would close before the user answers.
        /// </summary>
        public static async void OnWindowClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            e.Cancel = true;

            // Valori che mi occorrono
            Child window = sender as Child;
            ContainersProductTransactionsViewModel containersProductTransactionsViewModel = window.DataContext as ContainersProductTransactionsViewModel;

            // Chiedo se deve continuare a salvare
            MetroDialogSettings yesNoDialogSettings = new MetroDialogSettings
            {
                AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Yes.Button.Text"),
                NegativeButtonText = App.Resources.GetByKey("Default.Actions.No.Button.Text")
            };

            // Both "No" and any other dialog result fall through to closing the window without
            // saving.
            switch (await window.ShowMessageAsync("Salvare le modifiche?", string.Empty, MessageDialogStyle.AffirmativeAndNegative, yesNoDialogSettings))
            {
                case MessageDialogResult.Affirmative:
                    // A failed save is reported and the window stays open.
                    try
                    {
                        await containersProductTransactionsViewModel.DbContext.SaveChangesAsync();
                    }
                    catch (Exception ex)
                    {
                        NotificationAlertManager.Send(ex.Message, "Errore", NotificationType.Error);
                        return;
                    }
                    break;
                case MessageDialogResult.Negative:
                    // Non fa nulla
                    break;
            }

            // The handler detaches itself before calling Close, so the second Close neither raises
            // this prompt again nor gets cancelled.
            window.Closing -= OnWindowClosing;
            window.Close();
        }

        #endregion

        #endregion
    }
}
