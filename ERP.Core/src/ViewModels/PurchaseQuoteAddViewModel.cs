/*
 * Drives the window for adding a purchase quote. The constructor sets the date and current user on
 * the new quote. Bound lookups and child lists are built the first time they are read and then
 * reused. SaveAsync saves the quote, then calls Export, which renders it to PDF through a separate
 * database context and opens a mail window with that PDF attached. After the export, the source
 * list is refreshed and a message is queued on the window.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels.Deadlines;
using ERP.Core.ViewModels.SuppliersView;
using ERP.Database;
using ERP.Database.Authentication;
using ERP.Domain.Components;
using ERP.Domain.Components.Exporter;
using ERP.Domain.Components.Exporter.FormatExporter;
using MahApps.Metro.Controls.Dialogs;
using SpreadsheetLight;
using ERP.Domain;

namespace ERP.Core.ViewModels
{
    public class PurchaseQuoteAddViewModel : BaseAddViewModel<PurchaseQuoteModel, PurchaseQuote>
    {
        #region P R I V A T E   V A R I A B L E S
        /// <summary>
        /// Each of these fields stays null until its binding is first read, and is never rebuilt
        /// after that.
        /// </summary>
        private SuppliersDynaSearchListViewModel _suppliersSearchListViewModel;
        private DeadlinesDynaSearchListViewModel _deadlinesDynaSearchListViewModel;
        private Dictionary<int, string> _carriageTypeComboItems;
        private Dictionary<int, string> _transportTypeComboItems;
        private Dictionary<int, string> _paymentMethodComboItems;
        private Dictionary<int, string> _userComboItems;
        private PurchaseQuoteRowsInnerEditableListViewModel _purchaseQuoteRowsInnerEditableListViewModel;
        
        #endregion

        #region B I N D I N G S
        /// <summary>
        /// Built from the supplier id present on first read; later changes to SupplierId do not
        /// recreate it.
        /// </summary>
        public SuppliersDynaSearchListViewModel SuppliersSearchListViewModel =>
            _suppliersSearchListViewModel ??=
                new SuppliersDynaSearchListViewModel(Model.Entity.SupplierId, Window);
        /// <summary>
        /// A quote with no deadline passes 0 as the selected id.
        /// </summary>
        public DeadlinesDynaSearchListViewModel DeadlinesDynaSearchListViewModel => 
            _deadlinesDynaSearchListViewModel ??= new DeadlinesDynaSearchListViewModel(Model.Entity.DeadlineId ?? 0, Window);
        public Dictionary<int, string> CarriageTypeComboItems
        {
            get
            {
                if (_carriageTypeComboItems == null)
                {
                    using (CarriageTypeModel carriageTypeModel = new CarriageTypeModel())
                    {
                        // Results are collected into the dictionary inside the using block, so the
                        // query has finished before the model is disposed. Each entry maps Id to
                        // "Code - Description": code "C1" with description "Road" becomes "C1 -
                        // Road".
                        _carriageTypeComboItems = carriageTypeModel
                            .GetEntities(x => !x.IsDeleted)
                            .Select(x => new{ Key = x.Id , Value = x.Code + " - " + x.Description})
                            .ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _carriageTypeComboItems;
            }
        }
        public Dictionary<int, string> TransportTypeComboItems
        {
            get
            {
                if (_transportTypeComboItems == null)
                {
                    using (TransportTypeModel transportTypeModel = new TransportTypeModel())
                    {
                        _transportTypeComboItems = transportTypeModel
                            .GetEntities(x => !x.IsDeleted)
                            .Select(x => new{ Key = x.Id , Value = x.Code + " - " + x.Description})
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
                    using (PaymentMethodModel paymentMethodModel = new PaymentMethodModel())
                    {
                        _paymentMethodComboItems = paymentMethodModel
                            .GetEntities(x => !x.IsDeleted)
                            .Select(x => new{ Key = x.Id , Value = x.Code + " - " + x.Description})
                            .ToDictionary(x => x.Key, x => x.Value);                        
                    }
                }
                return _paymentMethodComboItems;
            }
        }
        public Dictionary<int, string> UserComboItems
        {
            get
            {
                if (_userComboItems == null)
                {
                    using (UserModel userModel = new UserModel())
                    {
                        // The Role navigation is included in the query. A null Username is shown
                        // as an empty string so that no entry holds null.
                        _userComboItems = userModel
                            .GetEntities(x => !x.isDeleted, new List<string>{"Role"})
                            .Select(x => new{ Key = x.Id , Value = x.Username ?? ""})
                            .ToDictionary(x => x.Key, x => x.Value);                      
                    }
                }
                return _userComboItems;
            }
        }
        /// <summary>
        /// Shares the entity's row collection, the entity itself and this view model's DbContext,
        /// so rows edited here are tracked by the same context as the quote they belong to.
        /// </summary>
        public PurchaseQuoteRowsInnerEditableListViewModel PurchaseQuoteRowsInnerEditableListViewModel =>
            _purchaseQuoteRowsInnerEditableListViewModel ??=
                new PurchaseQuoteRowsInnerEditableListViewModel(Model.Entity.PurchaseQuoteRows,Model.Entity,DbContext);
        
        #endregion
        
        public PurchaseQuoteAddViewModel(IEditableListViewModel<PurchaseQuoteModel, PurchaseQuote> editableListViewModel,
            PurchaseQuoteModel entityModel) : base(editableListViewModel,entityModel)
        {
            Model.Date = DateTime.Now;
            // Falls back to user id 0 when there is no current session.
            Model.Entity.UserId = SessionHandler.CurrentSession?.UserId ?? 0;
        }

        public override async Task<bool> SaveAsync()
        {
            // A null result from Save is treated as a failed save. In that case there is no
            // export, no list refresh and no email.
            var entityModel = Model.Save(DbContext);
            if (entityModel != null)
            {
                // The export and the email step run before the source list is filtered again.
                await Export();

                if (SourceEditableListViewModel != null)
                    SourceEditableListViewModel.Filter();
                
                // The message is queued through the window's dispatcher so it runs on the window's
                // UI thread.
                Window.Dispatcher.Invoke(() =>
                {
                    Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label"));
                });
            
                return true;
            
            }
            Window.Dispatcher.Invoke(() =>
            {
                Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar",""));
            });
            return false;
        }

        public override async Task Export()
        {
            // The validator timer is paused while the PDF is generated and restarted in the
            // finally block, even when generation throws.
            ValidatorTimer.Stop();
            List<string> files = new List<string>();
            
            PdfTemplate pdfTemplate;
            using (PdfTemplateModel pdfTemplateModel = new PdfTemplateModel())
            {
                // Uses the first PDF template whose type item is named "PurchaseQuote";
                // FirstOrDefault yields null when none exists.
                pdfTemplate = pdfTemplateModel.GetEntities(x => x.TypeIdComboBoxItem.Name == "PurchaseQuote", new List<string>{"TypeIdComboBoxItem"}).FirstOrDefault();                
            }
            MahApps.Metro.Controls.Dialogs.ProgressDialogController loader = 
                await DialogManager.ShowProgressAsync(Window, string.Empty, string.Empty);
            loader.SetIndeterminate();
            
            try
            {
                //PDF
                PdfTemplateModel pdfTemplateModel2 = new PdfTemplateModel(pdfTemplate);
                files.AddRange(await _export(pdfTemplateModel2));
            }
            finally
            {
                // The progress dialog is closed whether or not the export succeeded.
                await loader.CloseAsync();
                ValidatorTimer.Start();
            }
            
            // Reached only when the export did not throw. The first generated file is the
            // attachment.
            _sendEmail(files.First());
        }
        private async Task<List<string>> _export(PdfTemplateModel pdfTemplateModel)
        {
            List<string> files = new List<string>();
            
            // A separate context with lazy loading on, so the exporter can follow the quote's
            // navigation properties while this context is still open.
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                dbContext.Configuration.LazyLoadingEnabled = true;
                // Reloads the quote by the id it has after saving; First throws if no row has that
                // id.
                PurchaseQuote purchaseQuote = dbContext.PurchaseQuotes.Where(x => x.Id == Model.Entity.Id).First();
                PurchaseQuoteModel purchaseQuoteModel = new PurchaseQuoteModel(purchaseQuote);
                
                PdfExporter<PurchaseQuote> _pdfExporter = new PdfExporter<PurchaseQuote>
                {
                    DataSource = purchaseQuoteModel
                };
                
                // The path returned by the exporter is the one the email later attaches.
                string filePath = await _pdfExporter.ExportTask(pdfTemplateModel, null, null, null);
                files.Add(filePath);
            }
            return files;
        }
        private void _sendEmail(string attachmentPath)
        {
            // Reload overwrites the tracked entity's values with the current database values
            // before the email is built from the model.
            DbContext.Entry(Model.Entity).Reload();

            EmailModel emailModel = Model.BuildEmail(attachmentPath);
            
            // Opens the mail window as a dialog owned by this window, with the email model built
            // from the quote and the attachment.
            WindowsManager.OpenWindowDialog(new MailWindow(emailModel), Window, Properties.Resources.Emails_EmailSend_Title_Label );
        }
    }
}
