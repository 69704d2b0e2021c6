/*
 * Crosses a selected credit note's balance against a selected receivable entry. The constructor
 * only stores the document builder, the receivable entry and the credit note; Initialize must then
 * be called, which creates the crossing accounting entry, loads the single company record and
 * assigns the full note balance as the payment. Every payment assignment runs one cascade: the
 * used note amount is capped at SaldoActualFV, the summary texts are recalculated, the real
 * payment is derived and negated, and the document's debit/credit is updated for the crossing
 * entry.
 */
using System;
using System.Linq;
using Fennetix.Common.MVVM;
using ERP.Entities.Mobile;
using ERP.DAL.Mobile.Repositories;
using E = ERP.Entities.Mobile;


namespace ERP.Sales.Mobile.ViewModels
{
    public class ReceiptDocumentCrossingLineViewModel : ViewModelBase
    {
        empresa oEmpresa;
        ReceiptDocument ReceiptDoc;
        itcontab _itc;
        decimal _saldoNCUsado;
        decimal _saldoInicialDV;
        public UnitOfWorkSL UOW;

        /// <summary>
        /// Nothing is computed here; ItcontabCruce stays null until Initialize or CreateItContab
        /// runs.
        /// </summary>
        public ReceiptDocumentCrossingLineViewModel(Core.Mobile.DocumentBuilderBase docB, E.itcontab saldcartera, E.SaldosCXCPTer_Result selectedCreditNote)
        {
            this.UOW = (UnitOfWorkSL)docB.UOW;
            ReceiptDoc = (ReceiptDocument)docB;
            _carteraSeleccionada = saldcartera;
            _notaCreditoSeleccionada = selectedCreditNote;
        }

        public decimal SaldoActualFV { get; set; }
        public decimal SaldoActualDV { get; set; }

        public void Initialize()
        {
            SaldoActualDV = notaCreditoSeleccionada.saldo;
            // Must run before VrPagoneto is assigned, because that setter's SetDebito passes
            // ItcontabCruce to the document.
            CreateItContab();
            // Single throws unless exactly one company row exists.
            oEmpresa = UOW.empresaRep.GetQuery().Single();

            _saldoNCUsado = 0;
            // The absolute value is used because the note balance may be stored negative; this
            // figure is the cap enforced by CheckLimitAmount.
            _saldoInicialDV = Math.Abs(_notaCreditoSeleccionada.saldo);
            // Triggers the full cascade, which reads SaldoActualFV as it stands at this moment.
            VrPagoneto = _saldoInicialDV;
            VrSaldoDisponibleFormatted = _saldoInicialDV.ToString("#,0.##");

            ItcontabCruce.itcrelaordenfvid = carteraSeleccionada.orden;
        }

        public void CreateItContab()
        {
            // Builds the entry from the credit note's own area, account, third party, related
            // document, type, number, installment, seller and current balance.
            var result = ReceiptDoc.CrearItcontab(notaCreditoSeleccionada.areadatosID, notaCreditoSeleccionada.cuentaID, notaCreditoSeleccionada.terceroID,
            notaCreditoSeleccionada.docrelaID, notaCreditoSeleccionada.tipo, notaCreditoSeleccionada.numero,
            notaCreditoSeleccionada.cuota, 0, SaldoActualDV,0, false, notaCreditoSeleccionada.vendedorID);

            _itc = result;
        }

        public itcontab ItcontabCruce
        {
            get
            {
                return _itc;
            }
        }

        itcontab _carteraSeleccionada;
        public itcontab carteraSeleccionada
        {
            get
            {
                return _carteraSeleccionada;
            }
        }

        E.SaldosCXCPTer_Result _notaCreditoSeleccionada;
        public E.SaldosCXCPTer_Result notaCreditoSeleccionada
        {
            get
            {
                return _notaCreditoSeleccionada;
            }
        }

        decimal _VrAbonoReal;
        public decimal VrAbonoReal
        {
            get
            {
                return _VrAbonoReal;
            }
            set
            {
                // Always stored as zero or negative: both 300 and -300 become -300.
                _VrAbonoReal = Math.Abs(value) * -1;
                OnPropertyChanged();
            }
        }

        decimal _VrPagoNeto;
        public decimal VrPagoneto
        {
            get { return _VrPagoNeto; }
            set
            {
                decimal ValorSeleccionado = 0;
                // The used note amount is the smaller of invoice balance and payment, e.g.
                // SaldoActualFV 300 and value 500 give 300.
                if (SaldoActualFV >= value)
                {
                    ValorSeleccionado = value;
                }
                else
                {
                    ValorSeleccionado = SaldoActualFV;
                }
                _saldoNCUsado = ValorSeleccionado;

                // The raw value is kept even when it exceeds the invoice balance; only the derived
                // amounts are capped.
                _VrPagoNeto = value;
                CalculateSummary();
                CalcAbonoREAL();
                SetDebito();
                OnPropertyChanged();
                OnPropertyChanged("VrPagonetoFormatted");
            }
        }

        public void SetDebito()
        {
            ReceiptDoc.SetDebitoCreditoSaldoCartera(VrAbonoReal, notaCreditoSeleccionada, ItcontabCruce);
        }
        
        public string VrPagonetoFormatted
        {
            get { return VrPagoneto.ToString("#,0.##"); }
            set
            {
                VrPagoneto = Convert.ToDecimal(value);
            }
        }

        decimal _vrFacturaFormatted;
        public string VrFacturaFormatted
        {
            get { return SaldoActualFV.ToString("#,0.##"); }
            set
            {
                _vrFacturaFormatted = Convert.ToDecimal(value);
            }
        }

        public string VrSaldoDisponibleFormatted
        {
            get;
            set;
        }

        public string VrTotalRestaFormatted
        {
            get;
            set;
        }

        public string VrNuevoSaldoNCFormatted
        {
            get;
            set;
        }

        /// <summary>
        /// Decimal.Parse throws on non-numeric text; a value above the initial note balance is cut
        /// back, e.g. "700" against 500 returns 500 with a message. The result is returned, not
        /// assigned to VrPagoneto.
        /// </summary>
        public decimal CheckLimitAmount(string currentValue)
        {
            decimal AmountIngressed = Decimal.Parse(currentValue);
            if (AmountIngressed > _saldoInicialDV)
            {
                AmountIngressed = _saldoInicialDV;
                Messaging.ShowMsg("El valor ingresado no debe superar el límite de la Nota Crédito: " + VrSaldoDisponibleFormatted, 4000);
            }
            return AmountIngressed;
        }

        void CalcAbonoREAL()
        {
            // Real payment is the lesser of payment and invoice balance, then negated by
            // VrAbonoReal's setter.
            if ((SaldoActualFV) >= VrPagoneto)
            {
                VrAbonoReal = VrPagoneto;
                return;
            }

            VrAbonoReal = SaldoActualFV;
        }

        public void ResetValue()
        {
            // Reassigning re-runs the whole cascade with the full note balance.
            VrPagoneto = _saldoInicialDV;
        }

        void CalculateSummary()
        {
            decimal result = 0;
            // Example: note 500, invoice 300, used 300 gives a remaining note balance of 200 and
            // an invoice remainder of 0; the remaining note balance is floored at 0.
            decimal resultNC = _saldoInicialDV - _saldoNCUsado;

            if (resultNC < 0)
            {
                resultNC = 0;
            }

            if (SaldoActualFV == _saldoNCUsado)
            {
                result = 0;
            }
            else
            {
                result = SaldoActualFV - _saldoNCUsado;
            }

            VrNuevoSaldoNCFormatted = resultNC.ToString("#,0.##");
            VrTotalRestaFormatted = result.ToString("#,0.##");

            OnPropertyChanged("VrNuevoSaldoNCFormatted");
            OnPropertyChanged("VrTotalRestaFormatted");
        }
    }
}
