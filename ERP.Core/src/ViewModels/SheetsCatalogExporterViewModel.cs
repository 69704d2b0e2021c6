/*
 * Exports the selected sheets catalogs to PDF through the template whose type item is named
 * "SheetsCatalogs", showing a progress dialog while it runs. With DividePerCustomer set, one file
 * is written per customer, its path is recorded in GeneratedFilePaths, and ShowExportedLists is
 * turned on. Otherwise one file covering all customers is written and started at once.
 * OpenAttachment and OpenAllAttachment only act on the recorded paths. Any exception closes the
 * dialog and shows its message.
 */
namespace ERP.Core.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using ERP.Core.Interfaces;
    using ERP.Core.Models;
    using ERP.Core.ViewModels.Base;
    using ERP.Database;
    using ERP.Domain.Components.Exporter;
    using ERP.Domain.Components.Exporter.FormatExporter;
    using ERP.Domain.Interfaces;
    using ERP.Domain.Utilities;
    using MahApps.Metro.Controls;
    using MahApps.Metro.Controls.Dialogs;

    public class SheetsCatalogExporterViewModel : BaseViewModel
    {
        private DelegateCommand _exportCommand;

        private DelegateCommand _openAttachmentCommand;

        private DelegateCommand _openAllAttachmentCommand;

        private List<SheetsCatalogModel> _models;

        private string _footerText;

        private bool _isInternal;

        private bool _dividePerCustomer;

        private bool _showExportedLists;

        /// <summary>
        /// Maps each generated file name to its full path. Add throws if the same file name is
        /// already present, and Export's catch then reports it.
        /// </summary>
        private Dictionary<string, string> _generatedFilePaths;

        public DelegateCommand ExportCommand => _exportCommand ?? (_exportCommand = new DelegateCommand(param =>
        {
            Export();
        }));

        public DelegateCommand OpenAttachmentCommand => _openAttachmentCommand ?? (_openAttachmentCommand = new DelegateCommand(param =>
        {
            OpenAttachment(param as string);
        }));

        public DelegateCommand OpenAllAttachmentCommand => _openAllAttachmentCommand ?? (_openAllAttachmentCommand = new DelegateCommand(param =>
        {
            OpenAllAttachment();
        }));

        public List<SheetsCatalogModel> Models
        {
            get => _models ?? (_models = new List<SheetsCatalogModel>());
            set
            {
                _models = value;
                NotifyPropertyChanged("Models");
            }
        }

        public string FooterText
        {
            get => _footerText;
            set => _footerText = value;
        }

        public bool IsInternal
        {
            get => _isInternal;
            set
            {
                _isInternal = value;
                NotifyPropertyChanged("IsInternal");
            }
        }

        public bool DividePerCustomer
        {
            get => _dividePerCustomer;
            set
            {
                _dividePerCustomer = value;
                NotifyPropertyChanged("DividePerCustomer");
            }
        }

        public bool ShowExportedLists
        {
            get => _showExportedLists;
            set
            {
                _showExportedLists = value;
                NotifyPropertyChanged("ShowExportedLists");
            }
        }

        /// <summary>
        /// The dictionary is created once and never cleared, so entries from earlier exports stay.
        /// </summary>
        public Dictionary<string, string> GeneratedFilePaths => _generatedFilePaths ?? (_generatedFilePaths = new Dictionary<string, string>());

        public SheetsCatalogExporterViewModel(List<SheetsCatalogModel> models, ErpDatabaseContainer dbContext)
            : base(true)
        {
            Models = models;
            DbContext = dbContext;
        }

        public async void Export()
        {
            ProgressDialogController loader = null;
            try
            {
                var model = new SheetsCatalogExportModel(Models, FooterText, DbContext, IsInternal);
                loader = await DialogManager.ShowProgressAsync((MetroWindow)Window, string.Empty, string.Empty, false, null);
                loader.SetIndeterminate();

                var template = DbContext.PdfTemplates.FirstOrDefault(x => x.TypeIdComboBoxItem.Name == "SheetsCatalogs");
                PdfTemplateModel pdfTemplateModel = new PdfTemplateModel(template);

                if (DividePerCustomer)
                {
                    // Customers come in order of first appearance in Models, not by name. Each
                    // iteration's export model holds only that customer's items, so it has a
                    // single group.
                    foreach (var customerId in Models.GroupBy(x => x.Entity.CustomerId).Select(x => x.Key))
                    {
                        var modelSettings = new SheetsCatalogExportModel(new List<SheetsCatalogModel>(Models.Where(x => x.Entity.CustomerId == customerId)), FooterText, DbContext, IsInternal);
                        PdfExporter<SheetsCatalog> pdfExporter = new PdfExporter<SheetsCatalog>
                        {
                            DataSource = modelSettings
                        };

                        // The file name is the first group's customer Name1 followed by " - " and
                        // the current time. If the group or its customer is null, the name part is
                        // empty.
                        var filePath = await Exporter.ExportTask(pdfExporter, pdfTemplateModel, null, string.Format("{0} - {1}", modelSettings.Models.FirstOrDefault()?.Customer?.Name1, DateTime.Now), new Progress<int>(), false, true);
                        // Keyed by file name only, so it is the file name that must stay unique.
                        GeneratedFilePaths.Add(Path.GetFileName(filePath), filePath);
                    }

                    // Set only after every per-customer file has been written. A failure jumps to
                    // the catch and leaves the list hidden.
                    ShowExportedLists = true;
                }
                else
                {
                    // All customers go into one model here. The file name therefore uses the first
                    // group, which is the customer first by name.
                    var modelSettings = new SheetsCatalogExportModel(Models, FooterText, DbContext, IsInternal);
                    PdfExporter<SheetsCatalog> pdfExporter = new PdfExporter<SheetsCatalog>
                    {
                        DataSource = modelSettings
                    };

                    // The path returned by the export is passed straight to Process.Start and is
                    // not recorded in GeneratedFilePaths.
                    Process.Start(await Exporter.ExportTask(pdfExporter, pdfTemplateModel, null, string.Format("{0} - {1}", modelSettings.Models.FirstOrDefault()?.Customer?.Name1, DateTime.Now), new Progress<int>(), false, true));
                }

                // Reached only on success; if anything above throws, the catch closes the progress
                // dialog and reports the error.
                await loader.CloseAsync();
            }
            catch (Exception ex)
            {
                // loader stays null if the failure happens before ShowProgressAsync returns. The
                // IsOpen check prevents closing an already closed dialog.
                if (loader != null && loader.IsOpen)
                {
                    await loader.CloseAsync();
                }

                await DialogManager.ShowMessageAsync((MetroWindow)Window, string.Empty, ex.Message);
            }
        }

        public void OpenAttachment(string attachmentPath)
        {
            // Any string that is not a recorded full path is ignored, so only files from this
            // exporter can be opened.
            if (GeneratedFilePaths.Any(x => x.Value == attachmentPath))
            {
                Process.Start(GeneratedFilePaths.First(x => x.Value == attachmentPath).Value);
            }
        }

        public void OpenAllAttachment()
        {
            // The list holds the full path of every file recorded so far, including those from
            // earlier exports.
            GeneratedFilePaths.Select(x => x.Value).ToList().StartAll();
        }
    }
}
