/*
 * Exports payroll payments for a bank to an Excel workbook at PathFileName.
 * InitializeObjectIntegration must run first: it records the selected layout and, only for BBVA,
 * creates the PayRollFlatFileIntegrationManager over the context given to the constructor.
 * ExecuteExport then asks that manager for the payment rows of the period and filters. It derives
 * one beneficiary row from each payment row and writes a Beneficiarios sheet followed by a Pagos
 * sheet. Results pile up in Log, which is never cleared.
 */
using ERP.DAL.Core;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ERP.Core.Exceptions;
using Fennetix.Common.Core;
using Fennetix.Common.DataIO.Excel;

namespace ERP.Core.ViewModels
{
    public class ImportExportPayRollMainViewModel : BindableUI
    {
        private string _pathFileName;

        private string _FontName;

        private string _FontSise;

        private ERPContext OCAsERPEntities;

        public List<ImportExportDataLog> Log { get; set; }
        public string PathFileName
        {
            get
            { return _pathFileName; }

            set
            {
                _pathFileName = value;
                OnPropertyChanged("PathFileName");
            }
        }

        public string FontName
        {
            get { return _FontName; }
            set
            {
                _FontName = value;
                OnPropertyChanged("FontName");
            }
        }

        public string FontSise
        {
            get { return _FontSise; }
            set
            {
                // The name string must match the property, or bindings to FontSise will not
                // update.
                _FontSise = value; OnPropertyChanged("FontSise");
            }
        }

        public bool ItIsForImport = false;
        public bool ItIsForTemplate = false;


        public PlanoNominaExport EntityImportExportSelected;
        public PayRollFlatFileIntegrationManager PayRollFlatFileIntegration;

        public event EventHandler<string> MessageReport;

        public ImportExportPayRollMainViewModel(ERPContext OCAsERPEntities)
        {
            this.OCAsERPEntities = OCAsERPEntities;
            Log = new List<ImportExportDataLog>();
        }

        /// <summary>
        /// Calling again with BBVA replaces the manager. Any other value still overwrites
        /// EntityImportExportSelected, so ExecuteExport will then skip the export.
        /// </summary>
        public void InitializeObjectIntegration(PlanoNominaExport entityImportExportSelected)
        {
            EntityImportExportSelected = entityImportExportSelected;
            if (entityImportExportSelected == PlanoNominaExport.BBVA)
            {
                PayRollFlatFileIntegration = new PayRollFlatFileIntegrationManager(OCAsERPEntities);
                PayRollFlatFileIntegration.MessageReport += MessageReportEventHandler;
            }
        }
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
            Stream excelFileOpen = new FileStream(PathFileName, FileMode.Open);
            return excelFileOpen;
        }
        private Stream CreateFileAsStream()
        {
            Stream excelFileCreate = new FileStream(PathFileName, FileMode.Create);
            return excelFileCreate;
        }

        /// <summary>
        /// Ejecución de exportar
        /// </summary>
        public async Task ExecuteExport(DateTime Perini, DateTime Perfin, string pConcepto, string pConcepto2, string pConcepto3, string pConcepto4, string bancoID, int FormaPago, string CentrosTrabajo, List<int?> documentos = null)
        {
            // The file is created or truncated before the layout check, so a selection other than
            // BBVA leaves an empty file.
            using (Stream excelFileStream = CreateFileAsStream())
            {
                if (EntityImportExportSelected == PlanoNominaExport.BBVA)
                {
                    StatusMessage = "Exportando a excel...";
                    ExcelFileManager excelFileIntegrationBBVA = new ExcelFileManager(excelFileStream, null, 1);

                    //La fecha en la hoja pagos es la fecha la ultima si la fecha es distinta toma la ultima que es en la que efectua el pago
                    string Perfinano = Perfin.Year.ToString();
                    // Month and day are zero-padded to two digits, so month 3 gives "03" and day 9
                    // gives "09"; the year is not padded.
                    string Perfinmes = Perfin.Month.ToString().PadLeft(2, '0');
                    string Perfindia = Perfin.Day.ToString().PadLeft(2, '0');

                    // Perfin is passed both whole and split into the three strings above.
                    List<FlatFileOrderPaymentBBVAExcel> PaymentOrderBBVAExcel = await PayRollFlatFileIntegration.GetOrderPayment(Perini, Perfin, Perfinano, Perfinmes, Perfindia, pConcepto, pConcepto2, pConcepto3, pConcepto4, bancoID, CentrosTrabajo, documentos);
                    // Each payment row becomes one beneficiary row with the same bank and
                    // third-party fields, the FormaPago argument, and Seleccion fixed at "OK"; the
                    // query stays lazy until it is materialized below.
                    var BeneficiariosAExcel = PaymentOrderBBVAExcel.Select(r => new FlatFileBBVAExcel
                    {
                        CodigoBanco = r.CodigoBanco,
                        TipoCuentaBancaria = r.TipoCuentaBancaria,
                        NumeroCuenta = r.NumeroCuenta,
                        TerceroID = r.TerceroID,
                        Claseid = r.Claseid,
                        Digver = r.Digver,
                        Nomter = r.Nomter,
                        email = r.email,
                        FormaPago = FormaPago,
                        Seleccion = "OK"
                    });

                    // For a template, beneficiaries are cut to the first two rows and payments to
                    // the first three. The beneficiary query was built over the full list, so it
                    // takes its two rows from that list and not from the trimmed one.
                    if (ItIsForTemplate)
                    {
                        BeneficiariosAExcel = BeneficiariosAExcel.Select(q => q).Take(2);
                        PaymentOrderBBVAExcel = PaymentOrderBBVAExcel.Select(q => q).Take(3).ToList();

                    }

                    // Both lists are materialized here, on the calling thread, before the write
                    // runs in the background.
                    List<FlatFileBBVAExcel> BeneficiariosAExcelLista = BeneficiariosAExcel.Select(q => q).ToList();
                    List<FlatFileOrderPaymentBBVAExcel> PaymentOrderAExcel = PaymentOrderBBVAExcel.Select(q => q).ToList();

                    // The workbook is written on a thread-pool thread: BeginWrite first, then the
                    // Beneficiarios sheet, and EndWrite with the Pagos sheet last. The stream is
                    // still open because the using block awaits this task.
                    await Task.Run(() =>
                    {
                        excelFileIntegrationBBVA.BeginWrite();
                        excelFileIntegrationBBVA.Write(BeneficiariosAExcelLista, "Beneficiarios");
                        excelFileIntegrationBBVA.EndWrite(PaymentOrderAExcel, "Pagos");
                    });
                    // Added only when the write finishes without throwing.
                    WriteLog("Exportar se completó correctamente", "");

                }
            }
        }

    }
}
