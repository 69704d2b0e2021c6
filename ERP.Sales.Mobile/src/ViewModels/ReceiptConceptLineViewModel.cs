/*
 * Manages one free-concept line of a receipt: the user picks a concept and an amount, and each
 * change is written at once into a lazily created accounting entry held by the parent receipt
 * document. The concept list is loaded once from the repository, filtered to two concept types,
 * and starts with a placeholder entry. Changing either Concepto or VrConcepto re-runs
 * ProcesarConcepto, which signs the amount by concept type and fills the entry's account and third
 * party. Confirm validates, then hands the line to the parent receipt view model and navigates
 * back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Fennetix.Common.MVVM;
using ERP.Entities.Mobile;
using ERP.Constants;
using ERP.DAL.Mobile.Repositories;

namespace ERP.Sales.Mobile.ViewModels
{
    public class ReceiptConceptLineViewModel: ViewModelBase<ApplicationPages>
    {
        /// <summary>
        /// Placeholder that stands for "no concept chosen"; it is checked by reference, so the
        /// instance at index 0 of Conceptos and the Concepto getter's fallback must stay this same
        /// object.
        /// </summary>
        readonly concepto ConceptoNull = new concepto
        {
            codigo = null,
            detalle = "(SELECCIONAR)"
        }; 

        readonly ReceiptViewModel ReceiptVM;
        readonly ReceiptDocument receiptDoc;
        private UnitOfWorkSL UOW;

        itcontab _itc;
        List<concepto> _Conceptos;
        concepto _concepto;
        decimal _VrConcepto;
        List<string> _ConceptosKeyValue;

        public ReceiptConceptLineViewModel(ReceiptViewModel receiptVM)
        {
            ReceiptVM = receiptVM;
            UOW = (UnitOfWorkSL)receiptVM.DocBuilderBase.UOW;
            receiptDoc = (ReceiptDocument)receiptVM.DocBuilderBase;
        }

        #region Public Properties
        /// <summary>
        /// Created on first access and reused afterwards, so every later ProcesarConcepto call
        /// updates the same entry rather than a new one.
        /// </summary>
        public itcontab ItcontabConcepto
        {
            get
            {
                if (_itc == null)
                {
                    _itc = new itcontab();
                }
                return _itc;
            }
        }

        public string Detalle
        {
            get { return ItcontabConcepto.detalle; }
            set
            {
                if (ItcontabConcepto.detalle != value)
                {
                    ItcontabConcepto.detalle = value;
                    OnPropertyChanged();
                }
            }
        }
        public String Referencia1
        {
            get { return ItcontabConcepto.ref1; }
            set
            {
                if (ItcontabConcepto.ref1 != value)
                {
                    ItcontabConcepto.ref1 = value;
                    OnPropertyChanged();
                }
            }
        }

        public List<concepto> Conceptos
        {
            get
            {
                if (_Conceptos == null)
                {
                    // Keeps concepts whose tipo matches either the Ingresos or the
                    // DescuentoAIngresos code; the result is cached, and the placeholder is
                    // inserted at index 0 so the picker starts on it.
                    _Conceptos = UOW.conceptoRep.GetQuery(t => t.tipo.Equals(TiposConcepto.Ingresos.Codigo) | t.tipo.Equals(TiposConcepto.DescuentoAIngresos.Codigo))
                        .ToList();
                    _Conceptos.Insert(0, ConceptoNull);
                }
                return _Conceptos;
            }
        }

        public concepto Concepto
        {
            // Returning the placeholder instead of null lets ProcesarConcepto and Validate compare
            // against ConceptoNull without null checks.
            get
            {
                if (_concepto == null)
                    return ConceptoNull;

                return _concepto;
            }
            set
            {
                _concepto = value;
                ProcesarConcepto();
                OnPropertyChanged();
            }
        }

        public decimal VrConcepto
        {
            get { return _VrConcepto; }
            set
            {
                // Negative input is clamped, e.g. -50 becomes 0; the value is then reprocessed, so
                // an amount typed before a concept is chosen posts 0 through the placeholder
                // branch.
                if (value < 0)
                    value = 0;
                _VrConcepto = value;
                ProcesarConcepto();
                OnPropertyChanged();
            }
        }
        public string VrConceptoFormatted
        {
            // Thousands separator with up to two decimals, e.g. 1234.5 shows as "1,234.5".
            get { return VrConcepto.ToString("#,0.##"); }
            set
            {
                VrConcepto = Convert.ToDecimal(value);
            }
        }
        public List<string> ConceptosKeyValue
        {
            get
            {
                if (_ConceptosKeyValue == null)
                {
                    // Built from Conceptos in the same order, so an index here maps to the same
                    // index there; the placeholder becomes "(SELECCIONAR)-" because a null codigo
                    // concatenates as empty text.
                    _ConceptosKeyValue = Conceptos.Select(r => r.detalle + "-" + r.codigo).ToList();
                }
                return _ConceptosKeyValue;
            }
        }
      

        #endregion

        #region Private Methods

        void ProcesarConcepto()
        {
            // With no concept, the entry is zeroed and its detail, account and third party are
            // cleared.
            if (this.Concepto == ConceptoNull)
            {
                receiptDoc.SetDebitoCredito(0, ItcontabConcepto);
                ItcontabConcepto.detalle = null;
                ItcontabConcepto.cuentaID = null;
                ItcontabConcepto.terceroID = null;
                return;
            }

            decimal res=0;
            // Credit types post a negative value: VrConcepto 100 with an Ingresos concept gives
            // -100, while a DescuentoAIngresos concept, not listed in EsCredito, gives +100.
            res = EsCredito(this.Concepto) ? -this.VrConcepto : this.VrConcepto;

            receiptDoc.SetDebitoCredito(res, ItcontabConcepto);
            Detalle = this.Concepto.detalle;
            ItcontabConcepto.cuentaID = this.Concepto.cuentaID;
            // The entry's third party is the client's parent when one is set, otherwise the client
            // itself.
            var idTercero = receiptDoc.Cliente.idpadre != null ? receiptDoc.Cliente.idpadre : receiptDoc.Cliente.id;
            ItcontabConcepto.terceroID = idTercero;

        }

        bool EsCredito(concepto concep)
        {
            // Returns true for Ingresos, DescuentoAEgresosGastos and AjusteNotaIvenAuto codes; any
            // other type is treated as debit.
            if (concep.tipo == TiposConcepto.Ingresos.Codigo | concep.tipo == TiposConcepto.DescuentoAEgresosGastos.Codigo 
                | concep.tipo == TiposConcepto.AjusteNotaIvenAuto.Codigo)
                return true;
            else
                return false;
        }

        #endregion



        public bool Validate()
        {
            // The amount is checked before the concept, so when both are missing only the amount
            // message is shown.
            if (this.VrConcepto == 0)
            {
                Messaging.ShowMsgBox("El valor debe ser mayor a cero", "Advertencia");
                return false;
            }

            if (this.Concepto == ConceptoNull)
            {
                Messaging.ShowMsgBox("Debe elegir un concepto", "Advertencia");
                return false;
            }

            return true;
        }
        public void Confirm()
        {
            if (!Validate())
            {
                return;
            }

            // Runs only after validation passes; the parent then receives this view model with its
            // entry already filled.
            ReceiptVM.AddReceiptConceptLineViewModel(this);
            Navigation.GoBack();
        }
    }
}
