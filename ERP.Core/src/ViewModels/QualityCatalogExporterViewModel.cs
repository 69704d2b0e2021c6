/*
 * Export shows an indeterminate progress dialog and looks up the PDF template. It wraps the
 * catalogues, footer text and internal flag in an export model that feeds a PDF exporter, then
 * passes what the exporter returns to Process.Start so the file opens. Models, FooterText and
 * IsInternal are read only when Export runs, so they must be set before the command fires. Any
 * exception is logged and not shown, and the progress dialog is closed on both success and
 * failure.
 */
namespace ERP.Core.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using ERP.Core.Interfaces;
    using ERP.Core.Models;
    using ERP.Core.ViewModels.Base;
    using ERP.Database;
    using ERP.Domain.Components.Exporter;
    using ERP.Domain.Components.Exporter.FormatExporter;
    using MahApps.Metro.Controls;
    using MahApps.Metro.Controls.Dialogs;

    /// <summary>
    /// View model behind the quality catalogue export: the catalogues handed in are printed to one
    /// PDF (grouped by customer or supplier by the export model) and the file is opened.
    /// </summary>
    public class QualityCatalogExporterViewModel : BaseViewModel
    {
        private DelegateCommand _exportCommand;

        private List<QualityCatalogModel> _models;

        private bool _isInternal;

        /// <summary>
        /// The parameter is ignored and no can-execute test is given, so the command is always
        /// enabled.
        /// </summary>
        public DelegateCommand ExportCommand => _exportCommand ?? (_exportCommand = new DelegateCommand(param =>
        {
            Export();
        }));

        public List<QualityCatalogModel> Models
        {
            // The getter never returns null: a null list, even one set through the constructor, is
            // replaced by an empty one, so Export can call FirstOrDefault on it safely.
            get => _models ?? (_models = new List<QualityCatalogModel>());
            set
            {
                _models = value;
                NotifyPropertyChanged("Models");
            }
        }

        public string FooterText { get; set; }

        public bool IsInternal
        {
            get => _isInternal;
            set
            {
                _isInternal = value;
                NotifyPropertyChanged("IsInternal");
            }
        }

        public QualityCatalogExporterViewModel(List<QualityCatalogModel> models, ErpDatabaseContainer dbContext)
            : base(true)
        {
            Models = models;
            DbContext = dbContext;
        }

        /// <summary>
        /// The template is the one of type "QualityCatalogs", as the purchase catalogue export takes
        /// "PurchaseCatalogs".
        /// </summary>
        public async void Export()
        {
            // Kept null until the dialog is shown, so the finally block only closes a dialog that
            // actually opened.
            ProgressDialogController loader = null;
            try
            {
                // The cast requires the hosting window to be a MetroWindow; otherwise it throws,
                // the exception is logged, and no export happens.
                loader = await DialogManager.ShowProgressAsync((MetroWindow)Window, string.Empty, string.Empty, false, null);
                loader.SetIndeterminate();

                // The first template whose type item is named "QualityCatalogs"; when there is
                // none, null is passed on to PdfTemplateModel.
                var template = DbContext.PdfTemplates.FirstOrDefault(x => x.TypeIdComboBoxItem.Name == "QualityCatalogs");
                PdfTemplateModel pdfTemplateModel = new PdfTemplateModel(template);
                PdfExporter<QualityCatalog> pdfExporter = new PdfExporter<QualityCatalog>
                {
                    DataSource = new QualityCatalogExportModel(Models, FooterText, DbContext, IsInternal)
                };
                // The file name is the first catalogue's entity code, " - ", and the current date
                // and time; with no catalogues the code part is empty.
                Process.Start(await Exporter.ExportTask(pdfExporter, pdfTemplateModel, null, string.Format("{0} - {1}", Models.FirstOrDefault()?.Entity.Code, DateTime.Now), new Progress<int>(), false, true));
            }
            catch (Exception e)
            {
                App.LogException(e);
            }
            finally
            {
                if (loader != null)
                    await loader.CloseAsync();
            }
        }
    }
}
