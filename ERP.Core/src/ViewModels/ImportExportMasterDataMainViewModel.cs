/*
 * Drives import and export of master data between the file at PathFileName and the database, for
 * the entity kind chosen in EntityImportExportSelected. Each ExecuteImport or ExecuteExport call
 * opens the file, builds a fresh ArticleIntegrationManager or EmployeeIntegrationManager over the
 * shared unit of work and its factory, and awaits it. Any other selection leaves
 * EntityDataIntegration null and does nothing more. Results pile up in Log across calls, since
 * nothing clears it: import adds one entry per validation error and message, and export adds one
 * success entry.
 */
using ERP.Core.Exceptions;
using ERP.Core.IntegrationIO;
using ERP.DAL;
using ERP.DAL.Core;
using ERP.DAL.Repositories;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Fennetix.Common.MVVM;

namespace ERP.Core.ViewModels
{
    public class ImportExportMasterDataMainViewModel : ViewModelBase
    {
        /// <summary>
        /// Handed to every integration manager together with CreateUoW; DC is read from it once, in
        /// the constructor.
        /// </summary>
        private readonly UnitOfWorkEF UoW;
        private readonly Func<UnitOfWorkEF> CreateUoW;
        private readonly ERPContext DC;

        private string _pathFileName;
        public List<ImportExportDataLog> Log { get; set; }
        public string PathFileName
        {
            get
            { return _pathFileName; }

            set
            {
                _pathFileName = value;
                // The name passed must match the property exactly, or bound views will not
                // refresh.
                OnPropertyChanged("PathFileName");
            }
        }

        public bool ItIsForImport = false;//Indica que se va importara
        /// <summary>
        /// ExecuteExport passes this to Export as its template flag; import ignores it.
        /// </summary>
        public bool ItIsForTemplate = false;//Indica que se va exportara plantilla
        public EntityImportExport EntityImportExportSelected;//Seleccion de la opción de importar o exportar
        public EntityDataIntegration EntityDataIntegration;//manager de importar o exportar correspondiente

        public event EventHandler<string> MessageReport;

        public ImportExportMasterDataMainViewModel(UnitOfWorkEF UoW, Func<UnitOfWorkEF> createUoW)
        {
            this.UoW = UoW;
            this.CreateUoW = createUoW;
            DC = UoW.DC;

            Log = new List<ImportExportDataLog>();
        }

        /// <summary>
        /// Adds one Log entry per exception and copies only its Message, so State stays at its
        /// default.
        /// </summary>
        public void WriteLogExceptionExcel(List<ValidationException> errors)
        {
            foreach (ValidationException ex in errors)
            {
                ImportExportDataLog _Log = new ImportExportDataLog();
                _Log.Message = ex.Message;
                Log.Add(_Log);
            }
        }
        public void WriteLog(string message, string state)
        {
            ImportExportDataLog _Log = new ImportExportDataLog();
            _Log.Message = message;
            _Log.State = state;
            Log.Add(_Log);
        }

        private void MessageReportEventHandler(object sender, string e)
        {

        }

        private Stream OpenFileAsStream()
        {
            // FileMode.Open throws if the file does not exist, and that happens before any manager
            // is built.
            Stream excelFileOpen = new FileStream(PathFileName, FileMode.Open);
            return excelFileOpen;
        }

        private Stream CreateFileAsStream()
        {
            // FileMode.Create creates the file or truncates an existing one, so export empties it
            // even when no manager matches the selection.
            Stream excelFileCreate = new FileStream(PathFileName, FileMode.Create);
            return excelFileCreate;
        }

        /// <summary>
        /// Ejecución de importar
        /// </summary>
        public async Task ExecuteImport()
        {
            // The stream stays open until Import's task completes and is disposed right after, so
            // the manager must finish reading within that await.
            using (Stream excelFileOpen = OpenFileAsStream())
            {
                //seleccion del manager correspondiente
                switch (EntityImportExportSelected)
                {
                    case EntityImportExport.Article:
                        EntityDataIntegration = new ArticleIntegrationManager(UoW, CreateUoW);
                        break;
                    case EntityImportExport.Employee:
                        EntityDataIntegration = new EmployeeIntegrationManager(UoW, CreateUoW);
                        break;
                    default:
                        EntityDataIntegration = null;
                        break;
                }

                // With no matching case no manager is set and nothing is imported.
                if (EntityDataIntegration != null)
                {
                    // Each call builds a new manager, so the handler is attached once per manager
                    // instance.
                    EntityDataIntegration.MessageReport += MessageReportEventHandler;
                    StatusMessage = "Importando datos...";

                    //ejecución y salvado de la información del proceso
                    await EntityDataIntegration.Import(excelFileOpen);
                    // Validation errors are logged before informational messages, and entries from
                    // earlier runs stay in Log.
                    WriteLogExceptionExcel(EntityDataIntegration.ErrorValidations);
                    WriteLogExceptionExcel(EntityDataIntegration.MessageValidations);
                }
            }
        }

        /// <summary>
        /// Ejecución de exportar
        /// </summary>
        public async Task ExecuteExport()
        {
            using (Stream excelFileCreate = CreateFileAsStream())
            {
                //seleccion del manager correspondiente
                switch (EntityImportExportSelected)
                {
                    case EntityImportExport.Article:
                        EntityDataIntegration = new ArticleIntegrationManager(UoW, CreateUoW);
                        break;
                    case EntityImportExport.Employee:
                        EntityDataIntegration = new EmployeeIntegrationManager(UoW, CreateUoW);
                        break;
                    default:
                        EntityDataIntegration = null;
                        break;
                }

                if (EntityDataIntegration != null)
                {
                    EntityDataIntegration.MessageReport += MessageReportEventHandler;
                    StatusMessage = "Exportando a excel...";

                    //ejecución y salvado de la información del proceso
                    await EntityDataIntegration.Export(excelFileCreate, ItIsForTemplate);
                    // Logged only after Export completes; if Export throws, this entry is skipped
                    // and the using block still closes the file.
                    WriteLog("Exportacion completada correctamente", "");
                }
            }
        }
    }
}
