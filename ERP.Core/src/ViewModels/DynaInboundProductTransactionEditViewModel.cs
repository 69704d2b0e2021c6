using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels.DynaProductTransactions.DynaInboundProductTransactions;
using ERP.Domain.Components.NotificationAlert;
using ERP.Domain.Utilities;
using ERP.Domain.Utilities.MathExtensions;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using Notification.Wpf;
using ERP.Database;
using ERP.Domain.Components;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// The inbound document's edit screen, and the steps its add screen shares: the allowed issue
    /// dates and the suspension of the document.
    /// </summary>
    public partial class DynaInboundProductTransactionEditViewModel : BaseEditViewModel<DynaInboundProductTransactionModel, ProductTransaction>
    {
        /// <summary>
        /// Loads the document by id in the screen's own context, as the outbound screen does, and
        /// its allowed issue dates (the user's product groups are for a rows list this screen does
        /// not hold).
        /// </summary>
        public DynaInboundProductTransactionEditViewModel(IEditableListViewModel<DynaInboundProductTransactionModel, ProductTransaction> editableListViewModel, int inboundProductTransactionId, List<int> userProductGroups = null)
            : base(editableListViewModel, inboundProductTransactionId)
        {
            Model = new(inboundProductTransactionId, DbContext);

            InitializeViewModel();
            _ = LoadPickerDates(Model, DbContext, null);
        }

        /// <summary>
        /// Loads the range the issue date may take, as the database gives it for the document
        /// (as the outbound screen loads its document dates). The date can be changed only when
        /// the database gives at least one bound; a missing lower bound becomes DateTime.MinValue
        /// and a missing upper bound today. notify, when given, runs once the range is set.
        /// </summary>
        public static async Task LoadPickerDates(DynaInboundProductTransactionModel model, ErpDatabaseContainer dbContext, Action<DynaInboundProductTransactionModel> notify)
        {
            var dateRange = await dbContext.GetProductTransactionAvailableDateRangeAsync(model.Entity.Id, DynaTransactionTypeModel.InboundTreatmentId);
            model.CanChangeIssueDate = dateRange != null && (dateRange.MinDate.HasValue || dateRange.MaxDate.HasValue);
            if (model.CanChangeIssueDate)
            {
                model.SetIssueDateRange(dateRange.MinDate ?? default(DateTime), dateRange.MaxDate ?? DateTime.Today);
            }

            notify?.Invoke(model);
        }

        private DynaInboundProductTransactionRowsInnerEditableListViewModel _inboundProductTransactionRowsInnerEditableListViewModel;
        /// <summary>
        /// The document's rows other than pallet movements, as the add screen lists them.
        /// </summary>
        public DynaInboundProductTransactionRowsInnerEditableListViewModel InboundProductTransactionRowsInnerEditableListViewModel
        {
            get
            {
                if (_inboundProductTransactionRowsInnerEditableListViewModel == null)
                {
                    _inboundProductTransactionRowsInnerEditableListViewModel = new DynaInboundProductTransactionRowsInnerEditableListViewModel(Model.Entity.ProductTransactionRows, DbContext, Model, null)
                    {
                        Predicate = x => !x.IsPalletMovement && !x.IsDeleted,
                    };
                }
                return _inboundProductTransactionRowsInnerEditableListViewModel;
            }
        }

        /// <summary>
        /// Prints a saved document again: its recap, its labels and its transaction type's
        /// template, as the add screen does on the first save, and opens the files. The dialogs
        /// it asks belong to window.
        /// </summary>
        public static async Task Export(MetroWindow window, DynaInboundProductTransactionModel model, ErpDatabaseContainer sourceDbContext)
        {
            var files = new List<string>();
            var addViewModel = new DynaInboundProductTransactionAddViewModel(null, model) { Window = window as DynaWindow };
            try
            {
                files.AddRange(await addViewModel.ExportRecap(false));
                files.AddRange(await addViewModel.Export());
                if (!model.TransactionTypeModel.Entity.PdfTemplateId.IsNullOrZero())
                {
                    files.AddRange(await addViewModel.ExportTransactionTypeTemplate());
                }
            }
            finally
            {
                // The document stays the caller's: it is taken back before the screen is disposed.
                addViewModel.Model = null;
                addViewModel.Dispose();
            }

            files.StartAll();
        }

        /// <summary>
        /// Export with up to three retries, as the outbound document's print: each failure is
        /// reported and nothing is thrown. With shouldShowLoader a progress dialog covers it.
        /// </summary>
        public static async Task TryExport(DynaInboundProductTransactionModel model, ErpDatabaseContainer sourceDbContext, MetroWindow window, DynaInboundProductTransactionAddViewModel addViewModel, DynaInboundProductTransactionEditViewModel editViewModel, bool shouldShowLoader)
        {
            ProgressDialogController loader = null;
            if (shouldShowLoader)
            {
                loader = await DialogManager.ShowProgressAsync(window, string.Empty, string.Empty);
                loader.SetIndeterminate();
            }

            for (int attempts = 0; attempts <= 3; attempts++)
            {
                try
                {
                    await Export(window, model, sourceDbContext);
                    break;
                }
                catch (Exception)
                {
                    NotificationAlertManager.Send(App.Resources.GetByKey("Entities.Default.Properties.Error.Label"), App.Resources.GetByKey("Default.Messages.ExportCancelled.Snackbar"), NotificationType.Error, "");
                }
            }

            if (loader != null)
            {
                await loader.CloseAsync();
            }
        }

        /// <summary>
        /// Prints each of the documents in turn, as TryExport does for one.
        /// </summary>
        public static async Task TryMultipleExport(List<DynaInboundProductTransactionModel> models, ErpDatabaseContainer sourceDbContext, MetroWindow window, DynaInboundProductTransactionAddViewModel addViewModel, DynaInboundProductTransactionEditViewModel editViewModel)
        {
            foreach (var model in models)
            {
                await TryExport(model, sourceDbContext, window, addViewModel, editViewModel, false);
            }
        }

        /// <summary>
        /// Suspends the document: its live rows are set suspended (they are then not sent on) and
        /// saved.
        /// </summary>
        public static async Task Suspend(DynaInboundProductTransactionModel model, ErpDatabaseContainer dbContext, Window window)
        {
            foreach (var row in model.Entity.ProductTransactionRows.Where(x => !x.IsDeleted))
            {
                row.IsSuspended = true;
            }

            await dbContext.SaveChangesAsync();
            model.NotifyPropertyChanged(nameof(model.IsSuspended));
        }
    }
}
