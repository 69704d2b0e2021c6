/*
 * Drives the window for creating a quote. It exposes lookup dictionaries for the combo boxes and
 * builds child view models for customer search, deadline search, and the quote's estimates and
 * rows, then relays changes between them. Lookup lists and child view models are built lazily on
 * first read and cached. Building the estimates manager also builds the rows list, because the
 * manager is handed the rows list's add command and a callback into it. After the window loads, a
 * notice appears if the chosen customer is blocked. Saving writes the model, exports a PDF from
 * the quote template, refreshes the source list and opens a mail window with the PDF attached.
 */
using ERP.Core.Components;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Quotes;
using ERP.Core.ViewModels.Deadlines;
using ERP.Core.ViewModels.Quotes;
using ERP.Database;
using ERP.Database.Authentication;
using ERP.Domain.Components;
using ERP.Domain.Components.Exporter;
using ERP.Domain.Components.Exporter.FormatExporter;
using ERP.Domain.Components.NotificationAlert;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using static ERP.Domain.DatabaseContextManager;
using ERP.Domain.Extensions;
using ERP.Domain.Interfaces;
using ERP.Domain.Utilities.MathExtensions;
using MahApps.Metro.Controls.Dialogs;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Model, DbContext, Window, ValidatorTimer and SourceEditableListViewModel are not declared
    /// here, and this class reads and writes them as state shared with its surroundings.
    /// </summary>
    public class QuoteAddViewModel : BaseAddViewModel<QuoteModel, Quote>
    {
        #region Properties

        private CustomersSearchListViewModel _customersSearchListViewModel;
        private DeadlinesDynaSearchListViewModel _deadlinesDynaSearchListViewModel;
        /// <summary>
        /// Each combo dictionary stays null until its property is first read, then keeps the same
        /// id-to-label map for the rest of this view model's life, because only the getter assigns
        /// it and only when it is null.
        /// </summary>
        private Dictionary<int, string> _seriesComboItems;
        private Dictionary<int, string> _carriageTypeComboItems;
        private Dictionary<int, string> _userComboItems;
        private Dictionary<int, string> _transportTypeComboItems;
        private Dictionary<int, string> _paymentMethodComboItems;
        private Dictionary<int, string> _currencyComboItems;
        private Dictionary<int, string> _vatComboItems;
        private Dictionary<int, string> _quoteStatusComboItems;
        private QuoteEstimatesManagerViewModel _quoteEstimatesManagerViewModel;
        private QuoteRowsInnerEditableListViewModel _quoteRowsInnerEditableListViewModel;
        /// <summary>
        /// Set once Dispose has run, so the child view models are released a single time.
        /// </summary>
        private bool disposedValue;

        public CustomersSearchListViewModel CustomersSearchListViewModel
        {
            get
            {
                if (_customersSearchListViewModel == null)
                {
                    // Built on first read with the quote's customer id at that moment, or 0 when
                    // none is set.
                    _customersSearchListViewModel = new CustomersSearchListViewModel(Model.Entity.CustomerId.GetValueOrDefault(), Window);
                    _customersSearchListViewModel.CanAddProspect = true;
                    _customersSearchListViewModel.isAddEnabled = true;

                    _customersSearchListViewModel.BuildOrdersCustomPopup();
                }

                return _customersSearchListViewModel;
            }
            // The setter lets Dispose clear the cached instance.
            set { _customersSearchListViewModel = value; }
        }

        public DeadlinesDynaSearchListViewModel DeadlinesDynaSearchListViewModel
        {
            get
            {
                if (_deadlinesDynaSearchListViewModel == null)
                {
                    _deadlinesDynaSearchListViewModel = new DeadlinesDynaSearchListViewModel(Model.Entity.DeadlineId, Window);
                }

                return _deadlinesDynaSearchListViewModel;
            }
        }

        public Dictionary<int, string> SeriesComboItems
        {
            get
            {
                if (_seriesComboItems == null)
                {
                    using (var seriesModel = new SeriesModel())
                    {
                        // Labels join Code and Description, e.g. a row with Id 3, Code "S1" and
                        // Description "Main" becomes 3 → "S1 - Main". Deleted rows are skipped,
                        // ToDictionary throws if two rows share an Id, and the query is
                        // materialized before the model is disposed.
                        _seriesComboItems = seriesModel.GetEntities(x => !x.IsDeleted)
                                                             .Select(x => new KeyValuePair<int, string>(x.Id, x.Code + " - " + x.Description))
                                                             .ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _seriesComboItems;
            }
        }

        public bool IsSeriesComboItemsVisible
        {
            get
            {
                // Visibility comes from a global helper and does not depend on whether
                // SeriesComboItems has entries.
                return Domain.Helpers.SeriesHelpers.HasSeries;
            }
        }

        public Dictionary<int, string> CarriageTypeComboItems
        {
            get
            {
                if (_carriageTypeComboItems == null)
                {
                    using (var carriageTypeModel = new CarriageTypeModel())
                    {
                        _carriageTypeComboItems = carriageTypeModel.GetEntities(x => !x.IsDeleted)
                                                             .Select(
                            x => new KeyValuePair<int, string>(
                                x.Id,
                                x.Code + " - " + x.Description
                            )
                        )
                                                             .ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _carriageTypeComboItems;
            }
        }

        public Dictionary<int, string> UserComboItems
        {
            get
            {
                if (_userComboItems == null)
                {
                    using (var carriageTypeModel = new UserModel())
                    {
                        // A null Username becomes an empty label, so every non-deleted user still
                        // gets an entry.
                        _userComboItems = carriageTypeModel.GetEntities(x => !x.isDeleted, new List<string>() { nameof(User.Role) })
                                                             .Select(x => new KeyValuePair<int, string>(x.Id, x.Username ?? ""))
                                                             .ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _userComboItems;
            }
        }

        public Dictionary<int, string> TransportTypeComboItems
        {
            get
            {
                if (_transportTypeComboItems == null)
                {
                    using (var transportTypeModel = new TransportTypeModel())
                    {
                        _transportTypeComboItems = transportTypeModel.GetEntities(x => !x.IsDeleted)
                                                             .Select(
                            x => new KeyValuePair<int, string>(
                                x.Id,
                                x.Code + " - " + x.Description
                            )
                        )
                                                             .ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _transportTypeComboItems;
            }
        }

        public Dictionary<int, string> PaymentMethodComboItems
        {
            get
            {
                if (_paymentMethodComboItems == null)
                {
                    using (var paymentMethodModel = new PaymentMethodModel())
                    {
                        _paymentMethodComboItems = paymentMethodModel.GetEntities(x => !x.IsDeleted)
                                                             .Select(
                            x => new KeyValuePair<int, string>(
                                x.Id,
                                x.Code + " - " + x.Description
                            )
                        )
                                                             .ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _paymentMethodComboItems;
            }
        }

        public Dictionary<int, string> CurrencyComboItems
        {
            get
            {
                if (_currencyComboItems == null)
                {
                    using (var goalModel = new CurrencyModel())
                    {
                        _currencyComboItems = goalModel.GetEntities(x => !x.IsDeleted)
                                                             .Select(
                            x => new KeyValuePair<int, string>(
                                x.Id,
                                x.Code + " - " + x.Description
                            )
                        )
                                                             .ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _currencyComboItems;
            }
        }

        public Dictionary<int, string> VatComboItems
        {
            get
            {
                if (_vatComboItems == null)
                {
                    using (var goalModel = new VatModel())
                    {
                        _vatComboItems = goalModel.GetEntities(x => !x.IsDeleted)
                                                             .Select(
                            x => new KeyValuePair<int, string>(
                                x.Id,
                                x.Code + " - " + x.Description
                            )
                        )
                                                             .ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _vatComboItems;
            }
        }

        public Dictionary<int, string> QuoteStatusComboItems
        {
            get
            {
                if (_quoteStatusComboItems == null)
                {
                    using (var goalModel = new QuoteStatusModel())
                    {
                        // Unlike the other lookups, statuses are sorted by Sequence before the
                        // dictionary is built.
                        _quoteStatusComboItems = goalModel.GetEntities(predicate: x => !x.IsDeleted)
                                                             .OrderBy(x => x.Sequence)
                                                             .Select(
                                                                x => new KeyValuePair<int, string>(
                                                                    x.Id,
                                                                    x.Code + " - " + x.Description
                                                                )
                                                             ).ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _quoteStatusComboItems;
            }
        }

        public QuoteEstimatesManagerViewModel QuoteEstimatesManagerViewModel
        {
            get
            {
                if (_quoteEstimatesManagerViewModel == null)
                {
                    // Whenever the estimates manager invokes this callback, the rows list is told
                    // to re-read ModelsList and its cached collection-items view model is dropped.
                    // Reading QuoteRowsInnerEditableListViewModel here also creates that list
                    // first if needed, so both children share this Model and DbContext.
                    _quoteEstimatesManagerViewModel = new QuoteEstimatesManagerViewModel(Model, DbContext, () =>
                    {
                        QuoteRowsInnerEditableListViewModel.NotifyPropertyChanged(nameof(QuoteRowsInnerEditableListViewModel.ModelsList));
                        QuoteRowsInnerEditableListViewModel.QuoteRowCollectionItemsViewModel = null;
                    }, QuoteRowsInnerEditableListViewModel.AddCommand);
                }

                return _quoteEstimatesManagerViewModel;
            }
        }

        public QuoteRowsInnerEditableListViewModel QuoteRowsInnerEditableListViewModel
        {
            get
            {
                if (_quoteRowsInnerEditableListViewModel == null)
                {
                    // Built over the entity's own QuoteRows collection and the entity itself,
                    // using the same DbContext as this view model.
                    _quoteRowsInnerEditableListViewModel = new QuoteRowsInnerEditableListViewModel(Model.Entity.QuoteRows, Model.Entity, DbContext, null);
                }

                return _quoteRowsInnerEditableListViewModel;
            }
        }

        public int CurrencyId
        {
            get => Model.CurrencyId;
            set
            {
                Model.CurrencyId = value;
                // Clearing the cached collection-items view model and raising its change makes
                // bindings fetch it again after the currency changes. CurrencyId is raised last.
                QuoteRowsInnerEditableListViewModel.QuoteRowCollectionItemsViewModel = null;
                QuoteRowsInnerEditableListViewModel.NotifyPropertyChanged(nameof(QuoteRowsInnerEditableListViewModel.QuoteRowCollectionItemsViewModel));
                NotifyPropertyChanged(nameof(CurrencyId));
            }
        }

        public int? CustomerId
        {
            get => Model.CustomerId;
            set
            {
                // A cleared selection (null) is stored as 0.
                Model.CustomerId = value.GetValueOrDefault();

                NotifyPropertyChanged(nameof(CustomerId));
                // The estimates list is reloaded for the new customer, and CurrencyId is raised so
                // the currency combo re-reads Model.CurrencyId after the customer change.
                QuoteEstimatesManagerViewModel.ReloadList();

                NotifyPropertyChanged(nameof(CurrencyId));

                // The ids of notes returned by GetInheritedNotes(false) are sent as alerts to the
                // window area under the Customer name.
                NotificationAlertManager.SendMany(Model.GetInheritedNotes(false).Select(x => x.Id).ToList(), Model.EntityName, nameof(Customer), "WindowArea");
            }
        }

        public int QuoteStatusId
        {
            get => Model.Entity.QuoteStatusId;
            set
            {
                Model.Entity.QuoteStatusId = value;
                NotifyPropertyChanged(nameof(QuoteStatusId));
                // QuoteStatusColor depends on the status id, so both are raised together.
                NotifyPropertyChanged(nameof(QuoteStatusColor));
            }
        }

        public string QuoteStatusColor
        {
            get
            {
                // Queries DbContext on every read instead of caching. An unset or unknown status,
                // or a status without a color, yields an empty string.
                return DbContext.QuoteStatuses.FirstOrDefault(x => x.Id == QuoteStatusId)?.Color ?? string.Empty;
            }
        }

        #endregion Properties

        #region Constructors

        public QuoteAddViewModel(IEditableListViewModel<QuoteModel, Quote> editableListViewModel, QuoteModel entityModel) : base(editableListViewModel, entityModel)
        {
            // New quotes start dated today and assigned to the signed-in user, or to user id 0
            // when there is no session.
            Model.Date = DateTime.Today;
            Model.Entity.UserId = SessionHandler.CurrentSession?.UserId ?? 0;

            if (CustomizedCode.IsRalvoro())
            {
                Model.PopulateDefaultNotes(DbContext, true);
            }
        }

        #endregion Constructors

        #region Methods

        public override Task OnValidationTickElapsed()
        {
            // Reading QuoteEstimatesManagerViewModel creates it when it is absent, so only a null
            // Model skips the refresh of the bulk-builder command's can-execute state.
            if (Model != null && QuoteEstimatesManagerViewModel != null)
            {
                QuoteEstimatesManagerViewModel.OpenQuoteRowBulkBuilderCommand.RaiseCanExecuteChanged();
            }

            return base.OnValidationTickElapsed();
        }

        public async override void OnAfterWindowLoaded()
        {
            // The children receive the window before the base load logic runs. The 200 ms delay
            // comes before the customer check, and base.OnAfterWindowLoaded runs only after any
            // blocked-customer dialog has been closed.
            CustomersSearchListViewModel.Window = Window;

            QuoteEstimatesManagerViewModel.Window = Window;
            await Task.Delay(200);

            if (!Model.Entity.CustomerId.IsNullOrZero())
            {
                //Customers that are object of certain blogkeds require messages
                using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                using (var customerModel = new CustomerModel(Model.Entity.CustomerId.Value, dbContext))
                {
                    // Only BlockedId and OrdersBlockId trigger the message. Any other BlockId lets
                    // the window finish loading without a dialog.
                    if (customerModel != null && (customerModel.Entity.BlockId == CustomerModel.BlockedId || customerModel.Entity.BlockId == CustomerModel.OrdersBlockId))
                    {
                        var message = App.Resources.GetByKey("Entities.Default.Properties.BlockedCustomer.Label");
                        var messageInfos = customerModel.GetBlockedCustomerInfos();

                        // The dialog offers a single Yes button, and cancelling also resolves to
                        // Affirmative, so the user can only acknowledge the blocked-customer
                        // details.
                        var dialogResult = await DialogManager.ShowMessageAsync(Window, message, messageInfos, MessageDialogStyle.Affirmative, new MetroDialogSettings()
                        {
                            AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Yes.Button.Text"),
                            DialogResultOnCancel = MessageDialogResult.Affirmative
                        });
                    }
                }
            }

            base.OnAfterWindowLoaded();
        }

        public async override Task<bool> SaveAsync()
        {
            // Model.Save returns the saved model or null. Only a non-null result leads to export,
            // list refresh and the success message.
            var savedModel = Model.Save(DbContext);

            if (savedModel != null)
            {
                await Export();

                SourceEditableListViewModel?.Filter();

                // Both messages are enqueued through the window's dispatcher, so they run on its
                // UI thread whatever thread resumes after the awaits.
                Window.Dispatcher.Invoke(() =>
                {
                    Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label"));
                });

                return true;
            }

            Window.Dispatcher.Invoke(() =>
            {
                Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", ""));
            });

            return false;
        }

        public async override Task Export()
        {
            // The validation timer is paused while the progress dialog is up and restarted after
            // the export completes.
            ValidatorTimer.Stop();

            var files = new List<string>();

            PdfTemplate pdfTemplate;

            using (var pdfTemplateModel = new PdfTemplateModel())
            {
                // Takes the first PDF template whose type item is named Quote, including that
                // navigation so the filter can read it. If none matches, null is passed on to
                // PdfTemplateModel below.
                pdfTemplate = pdfTemplateModel.GetEntities(x => x.TypeIdComboBoxItem.Name == nameof(Quote), new List<string> { $"{nameof(PdfTemplate.TypeIdComboBoxItem)}" }).FirstOrDefault();
            }

            var loader = await DialogManager.ShowProgressAsync(Window, string.Empty, string.Empty, false, null);
            loader.SetIndeterminate();

            var pdfTemplateModel1 = new PdfTemplateModel(pdfTemplate);

            files.AddRange(await _export(pdfTemplateModel1));

            await loader.CloseAsync();

            ValidatorTimer.Start();

            // _export adds exactly one path, so files holds that single PDF, which becomes the
            // e-mail attachment.
            _sendEmail(files.First());
        }

        private async Task<List<string>> _export(PdfTemplateModel pdfTemplateModel)
        {
            var files = new List<string>();

            using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                // A separate lazy-loading context re-reads the quote by its Id, so the exporter
                // works from the stored row and can follow navigations on demand. First throws if
                // the row is not found.
                dbContext.Configuration.LazyLoadingEnabled = true;

                var entity = dbContext.Quotes.Where(x => x.Id == Model.Entity.Id).First();
                var model = new QuoteModel(entity);
                // The print-quality choice comes from the on-screen model, because the new model
                // is built from the database entity.
                model.ShouldPrintQuality = Model.ShouldPrintQuality;

                IGenericFormatExporter<Quote> exporter = new PdfExporter<Quote>() { DataSource = model };
                var file = await Exporter.ExportTask<Quote>(exporter, pdfTemplateModel);
                files.Add(file);
            }

            return files;
        }

        /// <summary>
        /// Builds the e-mail from the reloaded quote with the PDF attached and opens it as a dialog
        /// owned by this window.
        /// </summary>
        private void _sendEmail(string attachmentPath)
        {
            DbContext.Entry(Model.Entity).Reload(); //Con el fin de que el numero de pedido se cargue correctamente

            var emailModel = Model.BuildEmail(attachmentPath);

            var window = new MailWindow(emailModel);

            WindowsManager.OpenWindowDialog(window, Window, Properties.Resources.Emails_EmailSend_Title_Label);
        }

        #region IDisposable Support

        protected override void Dispose(bool disposing)
        {
            // Base disposal runs first. The children are disposed and their references cleared
            // only when disposing is true and this has not already run.
            base.Dispose(disposing);

            if (!disposedValue)
            {
                if (disposing)
                {
                    CustomersSearchListViewModel.Dispose();
                    CustomersSearchListViewModel = null;

                    QuoteRowsInnerEditableListViewModel.Dispose();
                    _quoteRowsInnerEditableListViewModel = null;

                    QuoteEstimatesManagerViewModel.Dispose();
                    _quoteEstimatesManagerViewModel = null;
                }

                disposedValue = true;
            }
        }

        #endregion IDisposable Support

        #endregion Methods
    }
}
