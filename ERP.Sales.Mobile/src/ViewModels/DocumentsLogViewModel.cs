/*
 * Shows the device's document log and exports or restores logged documents. The constructor loads
 * every log entry summary into LogItems. ExportDocumentLog filters entries by the selected date
 * range, decompresses each stored payload and writes them all to a text file as one JSON array of
 * strings. SelectMenuItem offers copying one payload to the clipboard or deserializing it and
 * saving it back as a document in the local database.
 */
using Fennetix.Common.MVVM;
using Fennetix.Common.MVVM.Messaging;
using Fennetix.Common.Serialization;
using ERP.Core.Mobile;
using ERP.DAL.Mobile.LogDatabase;
using ERP.DAL.Mobile.Repositories;
using ERP.Entities.Mobile;
using ERP.Entities.Mobile.LogDatabase.DTO;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.Sales.Mobile.ViewModels
{
    public class DocumentsLogViewModel : ViewModelBase<ApplicationPages>
    {
        UnitOfWorkSLGenerator uowGen;
        LogRepository logRep;

        /// <summary>
        /// Both range bounds start at midnight of the day the view model is created.
        /// </summary>
        DateTime _SelectedInitialDate = DateTime.Now.Date;
        public DateTime SelectedInitialDate
        {
            get { return _SelectedInitialDate; }
            set
            {
                // The change event is raised only when the value actually differs; the end-date
                // setter does the same.
                if (_SelectedInitialDate != value)
                {
                    _SelectedInitialDate = value;
                    OnPropertyChanged(nameof(SelectedInitialDate));
                }
            }
        }

        DateTime _SelectedEndDate = DateTime.Now.Date;
        public DateTime SelectedEndDate
        {
            get { return _SelectedEndDate; }
            set
            {
                if (_SelectedEndDate != value)
                {
                    _SelectedEndDate = value;
                    OnPropertyChanged(nameof(SelectedEndDate));
                }
            }
        }


        public DocumentsLogViewModel(UnitOfWorkSLGenerator uowGen, LogRepository logRep)
        {
            this.uowGen = uowGen;
            this.logRep = logRep;
            

            Load();
        }

        ObservableCollection<logdocDTO> _LogItems;
        public ObservableCollection<logdocDTO> LogItems
        {
            get
            {
                if (_LogItems == null)
                {
                    _LogItems = new ObservableCollection<logdocDTO>();
                }
                return _LogItems;
            }
        }

        /// <summary>
        /// Appends without clearing LogItems, so each call adds every entry again.
        /// </summary>
        public void Load()
        {
            foreach (var ldto in logRep.GetAllDTOs())
            {
                LogItems.Add(ldto);
            }
        }

        public async Task ExportDocumentLog(string documentsPath)
        {
            Messaging.ShowLoading("Exportando...");
            try
            {
                List<string> tipoNumDoc = new List<string>();
                List<string> arrDocLogs = new List<string>();
                // The range is inclusive from the start date at 00:00:00 to the end date at
                // 23:59:59; for example, the 1st to the 3rd covers the 1st at 00:00:00 through the
                // 3rd at 23:59:59, and an end date before the start date matches nothing.
                TimeSpan tsInitial = new TimeSpan(0, 0, 0);
                TimeSpan tsFinal = new TimeSpan(23, 59, 59);

                foreach (var logd in logRep.GetAllDTOs().Where( d => d.fecha >= (SelectedInitialDate + tsInitial) && d.fecha <= (SelectedEndDate + tsFinal)))
                {
                    // The list holds summaries only; the compressed payload is fetched separately
                    // by id.
                    var logdoc = logRep.Getlocdoc(logd.id);

                    var logdocStr = GZipCompression.DecompressAsString(logdoc.data);

                    arrDocLogs.Add(logdocStr);
                    tipoNumDoc.Add($"\n {logd.tipo} - {logd.numero}");
                }

                // Each decompressed payload becomes one JSON string element, so its text is
                // escaped inside the array.
                var logdocsString = JsonConvert.SerializeObject(arrDocLogs);

                string filename = "DOCUMENTSLOGVENTAPP.txt";
                string path = Path.Combine(documentsPath, filename);

                // The file name is fixed, and File.CreateText overwrites any earlier export at the
                // same path.
                using (var writer = File.CreateText(path))
                {
                    await writer.WriteLineAsync(logdocsString);
                }
                var msg = new System.Text.StringBuilder();
                msg.Append($"Se ha exportado el Log de Documentos con éxito en: \n\n{path}\n\nSe exportaron {arrDocLogs.Count} documentos:\n");
                foreach (var tipomDoc in tipoNumDoc)
                {
                    msg.Append(tipomDoc);
                }
                Messaging.ShowMsgBox(msg.ToString(), "Completado");
            }
            finally
            {
                Messaging.HideLoading();
            }
        }

        public void SelectMenuItem(logdocDTO it, Action<string> copyAction)
        {
            Messaging.ShowDialogList(new Tuple<string, Action>("Ver datos y copiar a portapapeles.", () => {
                var logdoc = logRep.Getlocdoc(it.id);

                var logdocStr = GZipCompression.DecompressAsString(logdoc.data);

                copyAction(logdocStr);

                Messaging.ShowMsgBox(logdocStr, "Documento serializado.");
            }), new Tuple<string, Action>("Restaurar.", async () => {

                try
                {
                    Messaging.ShowLoading("Restaurando...");

                    // A new unit of work is used for the restore and disposed after saving; the
                    // log itself is still read through logRep.
                    using (var uow = uowGen.Create())
                    {
                        var logdoc = logRep.Getlocdoc(it.id);

                        var doc = DocumentSerialization.DeSerializeDocument(GZipCompression.DecompressAsString(logdoc.data));

                        // The deserialized document is added as a new record and saved with
                        // SaveAsync.
                        uow.documentoRep.AddDocumento(doc);

                        await uow.SaveAsync();
                    }

                    Messaging.ShowMsg("Documento restaurado.");

                }
                catch (Exception ex)
                {
                    Messaging.ShowMsgException(ex, "Problemas restaurando documento.");
                }
                finally
                {
                    Messaging.HideLoading();
                }

            }));
        }
    }

    public class LogdocItemViewModel
    {
        public LogdocItemViewModel() { }


    }
}
