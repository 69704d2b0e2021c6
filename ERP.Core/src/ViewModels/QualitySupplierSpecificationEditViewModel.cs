/*
 * Edits an existing supplier specification that lives in a parent's inner editable list, and can
 * export the stored record as a PDF. Saving only refreshes the parent's ModelsList, because the
 * entity is already in its collection. Delete removes the entity from the shared DbContext and
 * from FatherCollection. Export reads the row again through a separate database context, fills a
 * PDF template with it and opens the generated file, with a progress dialog shown meanwhile.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Components.Exporter.FormatExporter;
using ERP.Domain.Extensions;
using ERP.Domain.Interfaces;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;

namespace ERP.Core.ViewModels
{
    public class QualitySupplierSpecificationEditViewModel : BaseEditViewModel<QualitySupplierSpecificationModel, QualitySupplierSpecification>
    {
        private Dictionary<int, string> _userComboItems;

        public Dictionary<int, string> UserComboItems
        {
            get
            {
                if (_userComboItems == null)
                {
                    using (var model = new UserModel())
                    {
                        // This is the same lookup as on the add form: non-deleted users keyed by
                        // Id, with a null Username shown as an empty string.
                        var items = model.GetEntities(x=>!x.isDeleted,includes: new List<string>() { nameof(Database.Authentication.User.Role) });
                        _userComboItems = items.Select(x => new { x.Id, Username = x.Username ?? ""}).ToDictionary(x => x.Id, x => x.Username);
                    }
                }
                return _userComboItems;
            }
        }

        #region Constructors
        public QualitySupplierSpecificationEditViewModel(IEditableListViewModel<QualitySupplierSpecificationModel, QualitySupplierSpecification> editableListViewModel, QualitySupplierSpecificationModel model) :
            base(editableListViewModel, model)
        { }

        public QualitySupplierSpecificationEditViewModel(BaseInnerEditableListViewModel<QualitySupplierSpecificationModel, QualitySupplierSpecification> innerEditableListViewModel, QualitySupplierSpecificationModel model) :
            base(innerEditableListViewModel, model)
        {
            InitializeViewModel();
        }
        #endregion

        #region Methods
        public override async Task<bool> SaveAsync()
        {
            SourceInnerEditableListViewModel.NotifyPropertyChanged(nameof(SourceInnerEditableListViewModel.ModelsList));
            return true;
        }
        public override async Task CancelAsync() { }
        public override void Delete()
        {
            // Remove detaches a row still in the Added state, so an unsaved row is not inserted
            // on save; a stored row is marked for deletion.
            if (SourceInnerEditableListViewModel.DbContext.Entry(Model.Entity).State != EntityState.Detached)
            {
                SourceInnerEditableListViewModel.DbContext.QualitySupplierSpecifications.Remove(Model.Entity);
            }
            // This runs whatever the entry state, so the row always leaves the bound list and
            // ModelsList is refreshed.
            SourceInnerEditableListViewModel.FatherCollection.Remove(Model.Entity);
            SourceInnerEditableListViewModel.NotifyPropertyChanged(nameof(SourceInnerEditableListViewModel.ModelsList));
        }
        public override bool CanExport()
        {
            // A new specification has no stored row for Export to read back, so export is offered
            // only after the row is saved.
            return !Model.Entity.IsNew;
        }
        public override async Task Export()
        {
            // An indeterminate progress dialog with no cancel button is shown on the application's
            // main window while the export runs.
            var loader = await DialogManager.ShowProgressAsync(System.Windows.Application.Current.MainWindow as MetroWindow, string.Empty, string.Empty, false);
            loader.SetIndeterminate();
            try
            {
            // A fresh context on the selected connection string reads what is stored, not unsaved
            // edits held in the editing context. Lazy loading lets the exporter reach related rows
            // while this context stays open.
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                dbContext.Configuration.LazyLoadingEnabled = true;
                var entity = dbContext.QualitySupplierSpecifications.Where(x => x.Id == Model.Entity.Id).FirstOrDefault();
                // When the row is not found nothing is exported.
                if (entity != null)
                {
                    using (QualitySupplierSpecificationModel qualitySupplierSpecificationModel = new QualitySupplierSpecificationModel(entity))
                    {
                        IGenericFormatExporter<QualitySupplierSpecification> fileExporter = new PdfExporter<QualitySupplierSpecification>() { DataSource = qualitySupplierSpecificationModel };
                        // The template is picked by its type combo item name
                        // QualitySupplierSpecification, and the first match is taken.
                        var inspectionDocumentTemplate = dbContext.PdfTemplates.FirstOrDefault(x => x.TypeIdComboBoxItem.Name == "QualitySupplierSpecification");
                        var pdfTemplateModel = new PdfTemplateModel(inspectionDocumentTemplate);
                        // ExportTask returns the path of the file it generated; that path is then
                        // passed to Process.Start.
                        string generatedFilePath = await global::ERP.Domain.Components.Exporter.Exporter.ExportTask(fileExporter, pdfTemplateModel, null, null, new Progress<int>(), false, true);
                        // The dialog is closed before Process.Start opens the generated file.
                        await loader.CloseAsync();
                        var process = Process.Start(generatedFilePath);

                    }
                }
            }
            }
            finally
            {
                // The finally block closes the dialog after an exception or when no row was found.
                // The IsOpen check skips a second close when the normal path has already closed
                // it.
                if (loader.IsOpen)
                {
                    await loader.CloseAsync();
                }
            }
        }

        #region IDisposable
        #region IDisposable Support
        private bool disposedValue;
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (!disposedValue)
            {
                if (disposing)
                {
                    if (_userComboItems != null)
                    {
                        _userComboItems = null;
                    }
                }
                disposedValue = true;
            }
        }
        #endregion
        #endregion
        #endregion
    }
}
