/*
 * Shows a customer's receivable balances and their totals. LoadData fills saldoscartera from the
 * third-party repository, passing the current document when the view model was built from a
 * DocumentBuilderBase; the totals are recomputed from the collection on each read.
 * RecalcularSaldos then adjusts the loaded balances by the builder's accounting lines, and
 * LaunchNewReceiptPaymentLineVM opens the payment line page for the app's current receipt.
 */
using Fennetix.Common.MVVM;
using ERP.DAL.Mobile.Repositories;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ERP.Core.Mobile;
using ERP.Core.Mobile.Exceptions;
using ERP.Entities.Mobile;

namespace ERP.Sales.Mobile.ViewModels
{
    public class PortfolioViewModel : ViewModelBase<ApplicationPages>
    {
        public UnitOfWorkSL UOW;
        string terceroID;
        DocumentBuilderBase BuilderBase { get; set; }

        /// <summary>
        /// Takes the unit of work from the builder, and the cast throws unless it is a
        /// UnitOfWorkSL. This constructor also sets the document context that LoadData and
        /// RecalcularSaldos use.
        /// </summary>
        public PortfolioViewModel(DocumentBuilderBase BuilderBase, string TerID = null)
        {
            this.BuilderBase = BuilderBase;
            this.UOW = (UnitOfWorkSL)BuilderBase.UOW;
            this.terceroID = TerID;
        }

        /// <summary>
        /// Without a builder, LoadData passes no document and RecalcularSaldos does nothing.
        /// </summary>
        public PortfolioViewModel(UnitOfWorkSL uow, string TerID = null)
        {
            this.UOW = uow;
            this.terceroID = TerID;
        }

        ObservableCollection<SaldosCXCPTer_Result> _saldocartera = new ObservableCollection<SaldosCXCPTer_Result>();
        SaldosCXCPTer_Result _SaldoCarteraSeleccionada;


        /// <summary>
        /// Sums every loaded balance and is recomputed on each read.
        /// </summary>
        public decimal saldo { get { return saldoscartera.Select(s => s).Sum(s => s.saldo); } }
        /// <summary>
        /// The "#,0.##" format follows the current culture; under one that groups with commas,
        /// 1234.5 renders as 1,234.5 and 1234 as 1,234.
        /// </summary>
        public string saldoFormatted { get { return saldo.ToString("#,0.##"); } }
        /// <summary>
        /// Overdue total: the sum of balances whose mora is above zero, with a null mora counted as
        /// zero.
        /// </summary>
        public decimal vencido { get { return saldoscartera.Where(s => s.mora.GetValueOrDefault() > 0).Sum(s => s.saldo); } }
        public string SaldoVencidoFormatted { get { return vencido.ToString("#,0.##"); } }
        public string nomtercero { get { return string.Empty; } }
        public ObservableCollection<SaldosCXCPTer_Result> saldoscartera
        {
            get
            {
                return _saldocartera;
            }
        }

        public void LoadData()
        {

            string selDocTipo = null;
            string selDocNumero = null;
            int selDocAreaFuente = 0;

            // With a builder, the current document's tipo, numero and areadatosID are passed to
            // the query; otherwise null, null and 0 are passed.
            if (this.BuilderBase != null)
            {
                selDocTipo = BuilderBase.Documento.tipo;
                selDocNumero = BuilderBase.Documento.numero;
                selDocAreaFuente = BuilderBase.Documento.areadatosID;
            }
            List<SaldosCXCPTer_Result> result = null;
            try
            {
                IsLoading = true;
                result = UOW.terceroRep.GetCarteraCliente(
                    this.terceroID,
                    selDocTipo,
                    selDocNumero,
                    selDocAreaFuente,
                    null, false).ToList();

                if (result != null && result.Any())
                {
                    // Rows whose tipo contains DV in any letter case are left out. The rest are
                    // appended to whatever the collection already holds.
                    foreach (SaldosCXCPTer_Result c in result.Where(c => !c.tipo.ToUpper().Contains("DV")))
                    {
                        saldoscartera.Add(c);
                    }
                }
            }
            catch (Exception e)
            {
                Messaging.ShowMsgException(e, "Error obteniendo cartera");
            }
            finally
            {
                IsLoading = false;
            }
        }

        public void LaunchNewReceiptPaymentLineVM()
        {
            try
            {
                // Works on the app-wide DocAsReciptVM rather than on this instance's data. A
                // ValidationException is shown as a plain message, while any other error goes
                // through ShowMsgException.
                var rvm = SalesApplication.Current.DocAsReciptVM.CreateNewReceiptPaymentLineVM();
                rvm.InitializePay();
                Navigation.Navigate(ApplicationPages.ReceiptPaymentLine);
            }
            catch (ValidationException vex)
            {
                Messaging.ShowMsgBox(vex.Message, "Crear pago");
            }
            catch (Exception e)
            {
                Messaging.ShowMsgException(e, null);
            }
        }

        /// <summary>
        /// Applies each builder line to the loaded balance with the same docrelaID and cuota,
        /// adding debito minus credito; for example, a balance of 100 and a line with credito 30
        /// gives 70. Balances must be loaded first, and SingleOrDefault throws if two balances
        /// match. The afectado flag lets a balance change only once, so a second line for the same
        /// balance is skipped.
        /// </summary>
        public void RecalcularSaldos()
        {
            if (BuilderBase != null)
            {
                foreach (itcontab itcAfecta in BuilderBase.Itcontabs)
                {
                    var s = saldoscartera.SingleOrDefault(
                        y => y.docrelaID == itcAfecta.docrelaID && string.Equals(y.cuota, itcAfecta.cuotadocr));
                    if (s != null)
                    {
                        if (!s.afectado) //Este saldo del cliente no ha sido afectado por otro comprobante
                        {
                            s.saldo += (itcAfecta.debito - itcAfecta.credito);
                            s.afectado = true;
                        }
                    }
                }
            }
        }

        public SaldosCXCPTer_Result SaldoCarteraSeleccionada
        {
            get
            {
                return _SaldoCarteraSeleccionada;
            }
            set
            {
                _SaldoCarteraSeleccionada = value;
            }
        }
    }
}
