/*
 * Models one payment line of a cash receipt: how much of a single receivable balance (saldodoc) is
 * paid, and how withholdings, a financial discount and up to three returns split that amount. The
 * constructor keeps the receipt document and its unit of work, and InitializePay must run next: it
 * creates the payment entry, loads the company row and seeds the net amount and the withholding
 * bases from the balance. Each setter recalculates dependent values and raises change events for
 * bound views. Gross (VrPagoReal) and net (VrPagoneto) are tied by gross = net + withholdings +
 * discount. Every net change is pushed to the document's balance entry, and ContabilizarRetesDtos
 * later posts the withholdings and discount as separate document entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Fennetix.Common.Core.Extensions;
using Fennetix.Common.MVVM;
using ERP.Core.Mobile.Exceptions;
using ERP.Constants;
using ERP.Core.Mobile;
using ERP.DAL.Mobile.Repositories;
using ERP.Entities.Mobile;


namespace ERP.Sales.Mobile.ViewModels
{
    /// <summary>
    /// Almost all arithmetic is delegated to ReceiptDocument, and this class mainly sequences those
    /// calls through property setters. Setting one value can cascade into several others, so the
    /// order of assignments inside each setter matters.
    /// </summary>
    public class ReceiptPaymentLineViewModel : ViewModelBase
    {
        /// <summary>
        /// The unit of work comes from the document builder. It is used for the company row and for
        /// the withholding and VAT rate lookups.
        /// </summary>
        public UnitOfWorkSL UOW;
        private empresa oEmpresa;
        private ReceiptDocument ReceiptDoc;
        /// <summary>
        /// The payment entry for this balance. It stays null until InitializePay creates it, and
        /// nomtercero and the VrPagoneto setter both read it.
        /// </summary>
        private itcontab _itc;
        private SaldosCXCPTer_Result _saldodoc;
        private decimal _VrPagoReal;
        private decimal _VrSaldoNuevo;
        private decimal _VrPagoNeto;
        /// <summary>
        /// These two flags stop PDtoFin and VrDtoFin from recalculating each other in an endless
        /// loop. Each setter clears the other's flag while it works, so the reverse recalculation
        /// is skipped for that one round.
        /// </summary>
        private bool CalcVrDtoFin { get; set; } = true;
        private bool CalcPdtoFin { get; set; } = true;

        private decimal _VrRteFte;
        private decimal _VrBaseRetefuente;
        private decimal _VrRteIva;
        private decimal _VrBaseReteIva;
        private decimal _VrBaseGrabadaReteIva;
        private decimal _VrRteICA;
        private decimal _VrBaseReteIca;
        private decimal _VrRteCREE;
        private decimal _VrBaseReteCREE;
        private decimal _PDtoFin;
        private decimal _PDtoFinMas;
        private decimal _VrDtoFin;
        private decimal _BaseDescuento;
        /// <summary>
        /// Lazily filled caches for the discount and rate lists. Once loaded they are never
        /// refreshed, so changes made later to the source data are not seen by this instance.
        /// </summary>
        private List<Tuple<string, decimal>> _PdtoFinancierosAplicables;
        private List<string> _PdtoFinancierosAplicablesKeyValue;
        private List<tarete> _refuentes;
        private tarete _retefuente;
        private List<string> _RetefuentesKeyValue;
        private List<tarete> _Reteivas;
        private tarete _reteiva;
        private List<string> _ReteIvasKeyValue;
        private List<tarica> _Reteicas;
        private tarica _reteica;
        private List<string> _ReteIcasKeyValue;
        private List<tarete> _Retecrees;
        private tarete _retecree;
        private List<string> _ReteCreesKeyValue;
        /// <summary>
        /// Placeholder entries placed at index 0 of each rate list so a picker can show
        /// "(SELECCIONAR)". The getters return them instead of null, and the setters map them back
        /// to null.
        /// </summary>
        private tarete retefuenteNull = new tarete() { codigo = null, nombre = "(SELECCIONAR)" };
        private tarete reteivasNull = new tarete() { codigo = null, nombre = "(SELECCIONAR)" };
        private tarica reteIcasNull = new tarica() { codigo = null, detalle = "(SELECCIONAR)" };
        private tarete reteCreeNull = new tarete() { codigo = null, nombre = "(SELECCIONAR)" };
        /// <summary>
        /// Holds the entries created by the last ContabilizarRetesDtos call, so callers can see
        /// what was posted for this line.
        /// </summary>
        private List<itcontab> _ItcontabsRetesDtos = new List<itcontab>();



        /// <summary>
        /// The builder must really be a ReceiptDocument and its UOW a UnitOfWorkSL, or the casts
        /// throw InvalidCastException. No calculation happens here; InitializePay does that.
        /// </summary>
        public ReceiptPaymentLineViewModel(DocumentBuilderBase docB, SaldosCXCPTer_Result saldcartera)
        {
            UOW = (UnitOfWorkSL)docB.UOW;
            ReceiptDoc = (ReceiptDocument)docB;

            _saldodoc = saldcartera;
        }


        public SaldosCXCPTer_Result saldodoc
        {
            get { return _saldodoc; }
        }

        public itcontab ItcontabPago
        {
            get { return _itc; }
        }


        public string nomtercero
        {
            get { return _itc.tercero?.nombrecompleto; }
        }


        public string tipo
        {
            get { return _saldodoc.tipo; }
        }

        public string numero
        {
            get { return saldodoc.numero; }
        }

        public string tiponumero
        {
            get { return tipo + " " + numero; }
        }   


        /// <summary>
        /// Call this once, before any amount is edited. It creates the payment entry with the
        /// balance's account, third party, related document, type, number, installment and seller,
        /// loads the company, then assigns amounts whose setters depend on both.
        /// </summary>
        public void InitializePay()
        {
            _itc = ReceiptDoc.CrearItcontab(
                                saldodoc.areadatosID,
                                saldodoc.cuentaID,
                                saldodoc.terceroID,
                                saldodoc.docrelaID,
                                saldodoc.tipo,
                                saldodoc.numero,
                                saldodoc.cuota,
                                0m,
                                saldodoc.saldo, 0m,
                                false,
                                saldodoc.vendedorID);
         

            // Single throws unless the company table holds exactly one row. oEmpresa is needed
            // later by CalculeBaseDescuento and by the discount posting.
            oEmpresa = UOW.empresaRep.GetQuery().Single();
            
            // Paying the full balance is the starting point. This setter also computes VrPagoReal
            // and pushes it to the document, which is why _itc must already exist here.
            VrPagoneto = saldodoc.saldo;
            // Every base setter re-applies its current rate selection. With nothing selected yet,
            // that only zeroes the withholding and recomputes the net.
            VrBaseReteFuente = saldodoc.vrsubtotal;
            VrBaseReteIva = saldodoc.vriva;
            VrBaseGrabadaReteIva = saldodoc.vrsubtotal;
            VrBaseReteIca = saldodoc.vrsubtotal;
            VrBaseReteCREE = saldodoc.vrsubtotal;
        }


        /// <summary>
        /// The gross amount is checked against the balance. A net of 900 on a balance of 1000
        /// fails when withholdings and discount push the gross to 1050.
        /// </summary>
        public void Validar()
        {
            if (VrPagoReal > saldodoc.saldo)
                throw new ValidationException("El valor afectado es mayor que el saldo del comprobante");

            // A null setting makes .Value throw InvalidOperationException, so the cash settings
            // must define a maximum.
            decimal maxME = ReceiptDoc.CashSett.MaximoDescuentoManualPermitidoReciboCaja.Value;

            // The comparison is in percentage points. For example, a maximum of 5 rejects 5.5 and
            // accepts 5.
            if (PDtoFin > maxME)
                throw new ValidationException($"El porcentaje de descuento financiero no puede ser mayor al {maxME}%");
        }


        /// <summary>
        /// The gross amount applied against the balance. It only raises change events when the
        /// value really changes, and it also refreshes the derived new-balance text.
        /// </summary>
        public decimal VrPagoReal
        {
            get { return _VrPagoReal; }
            set
            {
                if (_VrPagoReal != value)
                {
                    _VrPagoReal = value;
                    OnPropertyChanged("VrPagoReal");
                    OnPropertyChanged("VrPagoRealFormatted");
                    OnPropertyChanged("VrSaldoNuevoFormatted");
                 
                }
            }
        }

        public string VrPagoRealFormatted
        {
            // The format uses thousands grouping and up to two decimals, so 1234.5 shows as
            // "1,234.5" in an invariant-like culture. The actual separators come from the current
            // culture.
            get { return VrPagoReal.ToString($"#,0.##"); }
            set
            {
                // Convert.ToDecimal parses with the current culture. Text it cannot parse throws
                // FormatException, and a null string yields 0.
                VrPagoReal = Convert.ToDecimal(value);
               
            }
        }


        public decimal VrSaldoNuevo
        {
            // The balance left after this line. For example, a balance of 1000 with a gross
            // payment of 600 leaves 400, and a gross above the balance gives a negative value
            // until Validar rejects it.
            get { return saldodoc.saldo - VrPagoReal; }
        }


        public string VrSaldoNuevoFormatted
        {
            get { return VrSaldoNuevo.ToString("#,0.##"); }            
        }


        public string VrsubtotalFormatted
        {
            get { return saldodoc.vrsubtotal.ToString("#,0.##"); }
        }

        public string VrivaFormatted
        {
            get { return saldodoc.vriva.ToString("#,0.##"); }
        }

        public string VrtotalFormatted
        {
            get { return saldodoc.vrtotal.ToString("#,0.##"); }
        }

        /// <summary>
        /// The flag lives on the document rather than on this line, so any other view model sharing
        /// the same document sees the same value.
        /// </summary>
        public bool ValidarBaseMinimaImpuestos
        {
            get { return ReceiptDoc.ValidaBaseMinimaImpuestos; }
            set
            {
                if (ReceiptDoc.ValidaBaseMinimaImpuestos != value)
                {
                    ReceiptDoc.ValidaBaseMinimaImpuestos = value;
                    OnPropertyChanged("ValidarBaseMinimaImpuestos");
                }
            }
        }


        /// <summary>
        /// Example: net 900 + retefuente 25 + reteiva 0 + reteICA 10 + discount 15 + CREE 0 gives a
        /// gross of 950.
        /// </summary>
        private void CalcPagoREAL()
        {
            VrPagoReal = VrPagoneto + VrRteFte + VrRteIva + VrRteICA + VrDtoFin + VrRteCREE;
        }

        /// <summary>
        /// This is the inverse of CalcPagoREAL, and it holds the gross fixed. With a gross of 1000,
        /// raising retefuente from 0 to 25 makes the net 975. The VrPagoneto setter then recomputes
        /// the gross as the same 1000, so the gross does not change.
        /// </summary>
        private void CalcPagoNETO()
        {
            VrPagoneto = VrPagoReal - VrRteFte - VrRteIva - VrRteICA - VrDtoFin - VrRteCREE;
        }



        /// <summary>
        /// The setter has no equality check. Every assignment recomputes the gross as net plus
        /// deductions and resends it to the document, so typing a net keeps the deductions and
        /// moves the gross.
        /// </summary>
        public decimal VrPagoneto
        {
            get { return _VrPagoNeto; }
            set
            {
                _VrPagoNeto = value;
                CalcPagoREAL();
                // This keeps the document's balance entry in step with the gross amount. It runs
                // on every net change, including those caused by changing a rate or a discount.
                ReceiptDoc.SetDebitoCreditoSaldoCartera(VrPagoReal, this.saldodoc, ItcontabPago);
                OnPropertyChanged("VrPagoneto");
                OnPropertyChanged("VrSaldoNuevo");
                OnPropertyChanged("VrPagonetoFormatted");
                
            }
        }

        public string VrPagonetoFormatted
        {
            get { return VrPagoneto.ToString($"#,0.##"); }
            set
            {
                VrPagoneto = Convert.ToDecimal(value);
            }
        }


        // Retefuente

        public decimal VrRteFte
        {
            // This only stores the value and notifies the view. The net is recalculated by the
            // Retefuente setter that normally assigns this value, not by this property.
            get { return _VrRteFte; }
            set
            {
                if (_VrRteFte != value)
                {
                    _VrRteFte = value;
                    OnPropertyChanged("VrRteFte");
                    OnPropertyChanged("VrRteFteFormatted");
                }
            }
        }
        

        public string VrRteFteFormatted
        {
            get { return VrRteFte.ToString($"#,0.##"); }
            set
            {
                // A typed amount replaces the calculated one, but nothing here recomputes the net.
                // The gross and net are only rebalanced on the next rate, base or discount change.
                VrRteFte = Convert.ToDecimal(value);
                OnPropertyChanged("VrRteFteFormatted");
            }
        }

        /// <summary>
        /// The base on which retefuente is computed. It starts as the document subtotal and can be
        /// edited.
        /// </summary>
        public decimal VrBaseReteFuente
        {
            get { return _VrBaseRetefuente; }
            set
            {
                if (_VrBaseRetefuente != value)
                {
                    _VrBaseRetefuente = value;
                    OnPropertyChanged("VrBaseReteFuente");
                    OnPropertyChanged("VrReteFuenteBaseFormatted");
                    // Assigning the current selection to itself reruns the Retefuente setter. That
                    // recalculates VrRteFte on the new base and then the net; with the placeholder
                    // selected it just keeps the withholding at zero.
                    Retefuente = Retefuente;
                }
            }
        }


        public string VrReteFuenteBaseFormatted
        {
            get { return VrBaseReteFuente.ToString($"#,0.##"); }
            set
            {
                VrBaseReteFuente = Convert.ToDecimal(value);
                OnPropertyChanged("VrReteFuenteBaseFormatted");
            }
        }

        // Reteiva

        public decimal VrRteIva
        {
            get { return _VrRteIva; }
            set
            {
                if (_VrRteIva != value)
                {
                    _VrRteIva = value;
                    OnPropertyChanged("VrRteIva");
                    OnPropertyChanged("VrRteIvaFormatted");
                }
            }
        }

        public string VrRteIvaFormatted
        {
            get { return VrRteIva.ToString($"#,0.##"); }
            set
            {
                VrRteIva = Convert.ToDecimal(value);
                OnPropertyChanged("VrRteIvaFormatted");
            }
        }


        /// <summary>
        /// The VAT amount used as the first reteiva base. It starts from saldodoc.vriva in
        /// InitializePay.
        /// </summary>
        public decimal VrBaseReteIva
        {
            get { return _VrBaseReteIva; }
            set
            {
                if (_VrBaseReteIva != value)
                {
                    _VrBaseReteIva = value;
                    OnPropertyChanged("VrBaseReteIva");
                    OnPropertyChanged("VrReteIvaBaseFormatted");
                    // This reruns the reteiva calculation with the new base, in the same way as
                    // for retefuente.
                    Reteiva = Reteiva;
                }
            }
        }


        public string VrReteIvaBaseFormatted
        {
            get { return VrBaseReteIva.ToString($"#,0.##"); }
            set
            {
                VrBaseReteIva = Convert.ToDecimal(value);
                OnPropertyChanged("VrReteIvaBaseFormatted");
            }
        }

        /// <summary>
        /// The taxable (subtotal) base passed as the second argument to GetCalculoReteIva. Changing
        /// it also reruns the reteiva selection.
        /// </summary>
        public decimal VrBaseGrabadaReteIva
        {
            get { return _VrBaseGrabadaReteIva; }
            set
            {
                if (_VrBaseGrabadaReteIva != value)
                {
                    _VrBaseGrabadaReteIva = value;
                    OnPropertyChanged("VrBaseGrabadaReteIva");
                    Reteiva = Reteiva;
                }
            }
        }




        // ReteICA

        public decimal VrRteICA
        {
            get { return _VrRteICA; }
            set
            {
                if (_VrRteICA != value)
                {
                    _VrRteICA = value;
                    OnPropertyChanged("VrRteICA");
                    OnPropertyChanged("VrRteICAFormatted");
                }
            }
        }

        public string VrRteICAFormatted
        {
            get { return VrRteICA.ToString($"#,0.##"); }
            set
            {
                VrRteICA = Convert.ToDecimal(value);
                OnPropertyChanged("VrRteICAFormatted");
            }
        }


        /// <summary>
        /// The ICA base starts from the subtotal. A change reruns the Reteica setter so the
        /// withholding and the net follow it.
        /// </summary>
        public decimal VrBaseReteIca
        {
            get { return _VrBaseReteIca; }
            set
            {
                if (_VrBaseReteIca != value)
                {
                    _VrBaseReteIca = value;
                    OnPropertyChanged("VrBaseReteIca");
                    OnPropertyChanged("VrReteIcaBaseFormatted");
                    Reteica = Reteica;
                }
            }
        }


        public string VrReteIcaBaseFormatted
        {
            get { return VrBaseReteIca.ToString($"#,0.##"); }
            set
            {
                VrBaseReteIca = Convert.ToDecimal(value);
                OnPropertyChanged("VrReteIcaBaseFormatted");
            }
        }




        // ReteCREE

        public decimal VrRteCREE
        {
            get { return _VrRteCREE; }
            set
            {
                if (_VrRteCREE != value)
                {
                    _VrRteCREE = value;
                    OnPropertyChanged("VrRteCREE");
                    OnPropertyChanged("VrRteCREEFormatted");
                }
            }
        }

        public string VrRteCREEFormatted
        {
            get { return VrRteCREE.ToString($"#,0.##"); }
            set
            {
                VrRteCREE = Convert.ToDecimal(value);
                OnPropertyChanged("VrRteCREEFormatted");
            }
        }


        /// <summary>
        /// The CREE base starts from the subtotal. A change reruns the Retecree setter.
        /// </summary>
        public decimal VrBaseReteCREE
        {
            get { return _VrBaseReteCREE; }
            set
            {
                if (_VrBaseReteCREE != value)
                {
                    _VrBaseReteCREE = value;
                    OnPropertyChanged("VrBaseReteCREE");
                    Retecree = Retecree;
                }
            }
        }


        public string VrReteCREEBaseFormatted
        {
            get { return VrBaseReteCREE.ToString($"#,0.##"); }
            set
            {
                VrBaseReteCREE = Convert.ToDecimal(value);
                OnPropertyChanged("VrReteCREEBaseFormatted");
            }
        }


        /// <summary>
        /// A nonzero BaseDescuento replaces both discount bases. For example, with no returns (base
        /// 0) the document total 1190 and subtotal 1000 are passed; with a base of 800, both
        /// arguments become 800.
        /// </summary>
        private decimal VrBaseDtoVrTotal
        {
            get { return BaseDescuento != 0 ? BaseDescuento : saldodoc.vrtotal; }
        }


        private decimal VrBaseDtoVrsubtotal
        {
            get { return BaseDescuento != 0 ? BaseDescuento : saldodoc.vrsubtotal; }
        }
       

        /// <summary>
        /// The financial discount percentage. A change computes the discount amount from the
        /// current bases and then rebalances the net, keeping the gross fixed.
        /// </summary>
        public decimal PDtoFin
        {
            get { return _PDtoFin; }
            set
            {
                if (_PDtoFin != value)
                {
                    _PDtoFin = value;
                    OnPropertyChanged("PDtoFin");
                    // Clearing CalcPdtoFin makes the VrDtoFin setter skip converting the new
                    // amount back into a percentage, which would otherwise re-enter this setter.
                    CalcPdtoFin = false;
                    if (CalcVrDtoFin)
                    {
                        // This is skipped when VrDtoFin itself triggered the change, because that
                        // setter already holds the amount and calls CalcPagoNETO itself.
                        VrDtoFin = ReceiptDoc.GetVrDtoFinanciero(VrBaseDtoVrTotal, VrBaseDtoVrsubtotal, value);
                        CalcPagoNETO();
                    }
                    CalcPdtoFin = true;
                    OnPropertyChanged("PDtoFinFormatted");
                    OnPropertyChanged("VrDtoFinFormatted");
                   
                }

               
            }
        }


        public string PDtoFinFormatted
        {
            get { return PDtoFin.ToString($"#,0.##"); }
            set
            {
                PDtoFin = Convert.ToDecimal(value);
            }
        }


        /// <summary>
        /// Compounds an extra percentage on top of the current discount instead of adding it.
        /// Taking percentages as fractions, as the final ×100 implies, a discount of 10 plus 5
        /// gives 0.10 + 0.90 × 0.05 = 0.145, stored as 14.5.
        /// </summary>
        public decimal PDtoFinMas
        {
            get { return _PDtoFinMas; }
            set
            {
                _PDtoFinMas = value;
                var piva = PDtoFin.ToPercent();
                PDtoFin = (piva + ((1 - piva) * value.ToPercent())) * 100;
            }
        }




        /// <summary>
        /// The discount amount. When typed, it derives PDtoFin from the same bases and then
        /// recalculates the net. The formatted change events are raised by the PDtoFin setter, not
        /// here.
        /// </summary>
        public decimal VrDtoFin
        {
            get { return _VrDtoFin; }
            set
            {
                if (_VrDtoFin != value)
                {
                    _VrDtoFin = value;
                    OnPropertyChanged("VrDtoFin");
                    // Clearing CalcVrDtoFin stops the PDtoFin setter from recomputing this amount
                    // from the rounded percentage it just received.
                    CalcVrDtoFin = false;
                    if (CalcPdtoFin)
                    {
                        PDtoFin = ReceiptDoc.GetPdtoFinanciero(VrBaseDtoVrTotal, VrBaseDtoVrsubtotal, value);
                        CalcPagoNETO();
                    }
                    CalcVrDtoFin = true;
                }

              
            }
        }


        public string VrDtoFinFormatted
        {
            get { return VrDtoFin.ToString($"#,0.##"); }
            set
            {
                VrDtoFin = Convert.ToDecimal(value);
            }
        }



        /// <summary>
        /// The discount base after returns, set by CalculeBaseDescuento. Zero means no override, so
        /// the VrBaseDto properties fall back to the document totals.
        /// </summary>
        public decimal BaseDescuento
        {
            get { return _BaseDescuento; }
            set
            {
                if (_BaseDescuento != value)
                {
                    _BaseDescuento = value;                   
                    OnPropertyChanged("BaseDescuento");
                    // The new base is passed as both the total and the subtotal. Because
                    // CalcPdtoFin is true here, the VrDtoFin setter also derives a fresh
                    // percentage from this base.
                    VrDtoFin = ReceiptDoc.GetVrDtoFinanciero(value, value, PDtoFin);
                    CalcPagoNETO();
                    // PDtoFin recalculado es enviado en VrDtoFin.
                    OnPropertyChanged("VrDtoFinFormatted");
                    OnPropertyChanged("BaseDescuentoFormatted");
                }
            }
        }


        public string BaseDescuentoFormatted
        {
            get { return BaseDescuento.ToString($"#,0.##"); }
            set
            {
                BaseDescuento = Convert.ToDecimal(value);
            }
        }


        public string SaldoFormatted
        {
            get
            {
                return saldodoc.saldo.ToString($"#,0.##");
            }
        }

        

        /// <summary>
        /// Manual discount entry needs the cash setting to allow it, and it is disabled as soon as
        /// any scheduled discount besides "(No tomar descuento)" applies. For example, a list
        /// holding only that entry returns the setting unchanged.
        /// </summary>
        public bool PermitidoDescuentoFinancieroManual
        {
            get
            {
                var b = ReceiptDoc.CashSett.PermitirDescuentoManualReciboCaja.Value;

                if (PdtosFinancierosAplicables
                    .Where(t => t.Item1 != "(No tomar descuento)")
                    .Count() > 0)
                    b = false;

                return b;
            }
        }

        /// <summary>
        /// The applicable discounts depend on the document date of the balance. They are fetched
        /// once and reused for the life of this instance.
        /// </summary>
        public List<Tuple<string, decimal>> PdtosFinancierosAplicables
        {
            get
            {
                if (_PdtoFinancierosAplicables == null)
                {
                    _PdtoFinancierosAplicables = ReceiptDoc.GetDescuentosFinancieroAplicables(saldodoc.fechadoc);
                }
                return _PdtoFinancierosAplicables;
            }
        }

        /// <summary>
        /// The labels are kept in the same order as PdtosFinancierosAplicables, so a picker index
        /// maps directly back to the tuple.
        /// </summary>
        public List<string> PdtoFinancierosAplicablesKeyValue
        {
            get
            {
                if (_PdtoFinancierosAplicablesKeyValue == null)
                {
                    _PdtoFinancierosAplicablesKeyValue = PdtosFinancierosAplicables
                        .Select(r => r.Item1)
                        .ToList();
                }
                return _PdtoFinancierosAplicablesKeyValue;
            }
        }



        /// <summary>
        /// Loads the deductible retefuente rates once. The placeholder is then put first, so index
        /// 0 in any picker means no withholding.
        /// </summary>
        public List<tarete> ReteFuentes
        {
            get
            {
                if (_refuentes == null)
                {
                    _refuentes = UOW.tareteRep.GetQuery(t => t.claseimpuesto.Equals( ClaseImpuestoEnum.ReteFuente) 
                                                                & t.tiporetencion.Equals( TipoImpuesto.Descontable) ).ToList();
                    // The placeholder must be this exact instance, because the setter compares
                    // against it to detect no selection.
                    _refuentes.Insert(0, retefuenteNull);
                }
                return _refuentes;
            }
        }


        /// <summary>
        /// Selecting a rate computes the withholding on VrBaseReteFuente, while the placeholder
        /// zeroes it. In both cases the net is rebalanced against an unchanged gross.
        /// </summary>
        public tarete Retefuente
        {
            get
            {
                return _retefuente == null ? retefuenteNull : _retefuente;
            }
            set
            {
                // The placeholder is stored as null, so ContabilizarRetesDtos reads a real rate's
                // cuentaID only when one is selected.
                _retefuente = value == retefuenteNull ? null : value;
                
                if (value == retefuenteNull)
                {
                    VrRteFte = 0;
                }
                else
                {
                    VrRteFte = ReceiptDoc.GetCalculoReteFte(value, VrBaseReteFuente);
                }
                
                OnPropertyChanged("Retefuente");
                // This runs after VrRteFte is updated, so the new withholding is subtracted from
                // the current gross.
                CalcPagoNETO();
            }
        }


        /// <summary>
        /// The labels are built as "percentage% - name-code" in ReteFuentes order, so their indexes
        /// match those of the rate list, including the placeholder at 0.
        /// </summary>
        public List<string> RetefuentesKeyValue
        {
            get
            {
                if (_RetefuentesKeyValue == null)
                {
                    _RetefuentesKeyValue = ReteFuentes.Select(r => r.porcentaje.ToString() + "% - " + r.nombre + "-" + r.codigo).ToList();
                }
                return _RetefuentesKeyValue;
            }
        }



        public List<tarete> ReteIvas
        {
            get
            {
                if (_Reteivas == null)
                {
                    _Reteivas = UOW.tareteRep.GetQuery(t => t.claseimpuesto.Equals(ClaseImpuestoEnum.ReteIva)
                                                                 & t.tiporetencion.Equals(TipoImpuesto.Descontable)).ToList();
                    _Reteivas.Insert(0, reteivasNull);
                }
                return _Reteivas;
            }
        }


        /// <summary>
        /// Works like Retefuente, but GetCalculoReteIva receives both the VAT base and the taxable
        /// base.
        /// </summary>
        public tarete Reteiva
        {
            get
            {
                return _reteiva == null ? reteivasNull : _reteiva;
            }
            set
            {
                _reteiva = value == reteivasNull ? null : value;

                if (value == reteivasNull)
                {
                    VrRteIva = 0;
                }
                else
                {
                    VrRteIva = ReceiptDoc.GetCalculoReteIva(value, VrBaseReteIva, VrBaseGrabadaReteIva);
                }
               
                OnPropertyChanged("Reteiva");
                CalcPagoNETO();
            }
        }

        public List<string> ReteIvasKeyValue
        {
            get
            {
                if (_ReteIvasKeyValue == null)
                {
                    _ReteIvasKeyValue = ReteIvas.Select(r => r.porcentaje.ToString() + "% - " + r.nombre + "-" + r.codigo).ToList();
                }
                return _ReteIvasKeyValue;
            }
        }



        /// <summary>
        /// Unlike the other rate lists, ICA rates are filtered only by deductible type, with no
        /// tax-class condition.
        /// </summary>
        public List<tarica> ReteIcas
        {
            get
            {
                if (_Reteicas == null)
                {
                    _Reteicas = UOW.taricaRep.GetQuery(t => t.tiporetencion.Equals(TipoImpuesto.Descontable)).ToList();
                    _Reteicas.Insert(0, reteIcasNull);
                }
                return _Reteicas;
            }
        }

        /// <summary>
        /// Selecting an ICA rate computes VrRteICA on VrBaseReteIca, while the placeholder zeroes
        /// it. The net is then rebalanced.
        /// </summary>
        public tarica Reteica
        {
            get
            {
                return _reteica == null ? reteIcasNull : _reteica;
            }
            set
            {
                _reteica = value == reteIcasNull ? null : value;

                if (value == reteIcasNull)
                {
                    VrRteICA = 0;
                }
                else
                {
                    VrRteICA = ReceiptDoc.GetCalculoReteIca(value, VrBaseReteIca);
                }
              
                OnPropertyChanged("Reteica");
                CalcPagoNETO();
            }
        }

        public List<string> ReteIcasKeyValue
        {

            get
            {
                if (_ReteIcasKeyValue == null)
                {
                    // ICA labels use the rate's pica percentage and its detalle text, in the same
                    // order as ReteIcas.
                    _ReteIcasKeyValue = ReteIcas.Select(r => r.pica.ToString() + "% - " + r.detalle + "-" + r.codigo).ToList();
                }
                return _ReteIcasKeyValue;
            }
        }




        /// <summary>
        /// Deductible CREE rates, with the placeholder inserted first in the same way as the other
        /// lists.
        /// </summary>
        public List<tarete> ReteCrees
        {
            get
            {
                if (_Retecrees == null)
                {
                    _Retecrees = UOW.tareteRep.GetQuery(t => t.claseimpuesto.Equals(ClaseImpuestoEnum.ReteCREE)
                                                               & t.tiporetencion.Equals(TipoImpuesto.Descontable)).ToList();
                    _Retecrees.Insert(0, reteCreeNull);
                }
                return _Retecrees;
            }
        }


        /// <summary>
        /// Selecting a CREE rate computes VrRteCREE on VrBaseReteCREE, while the placeholder zeroes
        /// it. The net is then rebalanced.
        /// </summary>
        public tarete Retecree
        {
            get
            {
                return _retecree == null ? reteCreeNull : _retecree;
            }
            set
            {
                _retecree = value == reteCreeNull ? null : value;

                if (value == reteCreeNull)
                {
                    VrRteCREE = 0;
                }
                else
                {
                    VrRteCREE = ReceiptDoc.GetCalculoReteCREE(value, VrBaseReteCREE);
                }

                OnPropertyChanged("Retecree");
                CalcPagoNETO();
            }
        }

        public List<string> ReteCreesKeyValue
        {
            get
            {
                if (_ReteCreesKeyValue == null)
                {
                    _ReteCreesKeyValue = ReteCrees.Select(r => r.porcentaje.ToString() + "% - " + r.nombre + "-" + r.codigo).ToList();
                }
                return _ReteCreesKeyValue;
            }
        }


     
        /// <summary>
        /// This reads the receipt document's accumulated retefuente, reteiva and reteICA totals,
        /// not this line's own fields.
        /// </summary>
        public decimal TotalRetenciones
        {
            get
            {
                return ReceiptDoc.Documento.vrretef + ReceiptDoc.Documento.vrretei + ReceiptDoc.Documento.vrreteic;
            }
        }


        /// <summary>
        /// Posts one document entry for each nonzero withholding and for a nonzero discount. Each
        /// entry uses the balance's area, third party, related document, type, number and
        /// installment, with the amount in the first value slot and the base in the third.
        /// </summary>
        public void ContabilizarRetesDtos()
        {
            // Only this tracking list is reset. Entries already passed to AddItcontab by an
            // earlier call are not removed from the document here.
            _ItcontabsRetesDtos.Clear();
            itcontab it;
            if (VrRteFte != 0)
            {
                // The account comes from the currently selected retefuente rate, and the
                // withholding base travels with the entry.
                it = ReceiptDoc.CrearItcontab(saldodoc.areadatosID,
                                        _retefuente.cuentaID,
                                        saldodoc.terceroID,
                                        saldodoc.docrelaID,
                                        saldodoc.tipo,
                                        saldodoc.numero,
                                        saldodoc.cuota,
                                        VrRteFte, 0m, VrBaseReteFuente, false);

                it.detalle = $"Rete/Fte DOC# {saldodoc.tipo}-{saldodoc.numero}    CUOTA# {saldodoc.cuota} {saldodoc.numexterno}";
                ReceiptDoc.AddItcontab(it, true);
                _ItcontabsRetesDtos.Add(it);
            }
            if (VrRteIva != 0)
            {
                it = ReceiptDoc.CrearItcontab(saldodoc.areadatosID,
                                        _reteiva.cuentaID,
                                        saldodoc.terceroID,
                                        saldodoc.docrelaID,
                                        saldodoc.tipo,
                                        saldodoc.numero,
                                        saldodoc.cuota,
                                        VrRteIva, 0m, VrBaseReteIva, false);

                it.detalle = $"Rete/Iva DOC# {saldodoc.tipo}-{saldodoc.numero}    CUOTA# {saldodoc.cuota} {saldodoc.numexterno}";
                ReceiptDoc.AddItcontab(it, true);
                _ItcontabsRetesDtos.Add(it);
            }
            if (VrRteICA != 0)
            {
                // For ICA, the account field is ctareticaID instead of the cuentaID used by the
                // other withholdings.
                it = ReceiptDoc.CrearItcontab(saldodoc.areadatosID,
                                        _reteica.ctareticaID,
                                        saldodoc.terceroID,
                                        saldodoc.docrelaID,
                                        saldodoc.tipo,
                                        saldodoc.numero,
                                        saldodoc.cuota,
                                        VrRteICA, 0m, VrBaseReteIca, false);

                it.detalle = $"Rete/Ica DOC# {saldodoc.tipo}-{saldodoc.numero}    CUOTA# {saldodoc.cuota} {saldodoc.numexterno}";
                ReceiptDoc.AddItcontab(it, true);
                _ItcontabsRetesDtos.Add(it);
            }
            if (VrRteCREE != 0)
            {
                it = ReceiptDoc.CrearItcontab(saldodoc.areadatosID,
                                        _retecree.cuentaID,
                                        saldodoc.terceroID,
                                        saldodoc.docrelaID,
                                        saldodoc.tipo,
                                        saldodoc.numero,
                                        saldodoc.cuota,
                                        VrRteCREE, 0m, VrBaseReteCREE, false);

                it.detalle = $"ReteCREE DOC# {saldodoc.tipo}-{saldodoc.numero}    CUOTA# {saldodoc.cuota} {saldodoc.numexterno}";
                ReceiptDoc.AddItcontab(it, true);
                _ItcontabsRetesDtos.Add(it);
            }
            // The discount entry carries no base, and it is only posted when the company defines a
            // financial discount account.
            if (VrDtoFin != 0)
            {
                string ctadto = this.oEmpresa.ctadtofinancliID;
                // With no account configured, a nonzero discount produces no entry at all.
                if (!String.IsNullOrEmpty(ctadto))
                {
                    it = ReceiptDoc.CrearItcontab(saldodoc.areadatosID,
                                        ctadto,
                                        saldodoc.terceroID,
                                        saldodoc.docrelaID,
                                        saldodoc.tipo,
                                        saldodoc.numero,
                                        saldodoc.cuota,
                                        VrDtoFin, 0m, 0m, false);

                    it.detalle = $"DESCTO DOC# {saldodoc.tipo}-{saldodoc.numero}    CUOTA# {saldodoc.cuota} {saldodoc.numexterno}";
                    ReceiptDoc.AddItcontab(it, true);
                    _ItcontabsRetesDtos.Add(it);
                }
            }
        }

        /// <summary>
        /// This is the same list instance that ContabilizarRetesDtos clears and refills.
        /// </summary>
        public List<itcontab> ItcontabsRetesDtos
        {
            get { return _ItcontabsRetesDtos; }
        }


        


        /// <summary>
        /// State for up to three returns. Each return holds a VAT rate, an amount that includes
        /// VAT, and the VAT extracted from that amount; together they feed the discount base.
        /// </summary>
        private List<tariva> _Tarivas;
        private List<string> _TarivasKeyValue;
        private tariva _tariva1;
        private tariva _tariva2;
        private tariva _tariva3;
        /// <summary>
        /// This placeholder works like the withholding ones: it sits at index 0 of Tarivas and
        /// yields zero VAT in GetVrIvaDevol.
        /// </summary>
        private tariva tarivaNull = new tariva() { codigo = null, nombre = "(SELECCIONAR)" };
        private decimal _VrIva1;
        private decimal _VrIva2;
        private decimal _VrIva3;
        private decimal _VrValorDevol1;
        private decimal _VrDevol2;
        private decimal _VrValorDevol3;


        


        public decimal VrIvadevol1
        {
            get { return _VrIva1; }
            set
            {
                _VrIva1 = value;
                OnPropertyChanged("VrIvadevol1");
                OnPropertyChanged("VrIvadevol1Formatted");
            }
        }

        public string VrIvadevol1Formatted
        {
            get { return VrIvadevol1.ToString($"#,0.##"); }
            set
            {
                VrIvadevol1 = Convert.ToDecimal(value);
                OnPropertyChanged("VrIvadevol1Formatted");
            }
        }


        public decimal VrIvadevol2
        {
            get { return _VrIva2; }
            set
            {
                _VrIva2 = value;
                OnPropertyChanged("VrIvadevol2");
                OnPropertyChanged("VrIvadevol2Formatted");
            }
        }


        public string VrIvadevol2Formatted
        {
            get { return VrIvadevol2.ToString($"#,0.##"); }
            set
            {
                VrIvadevol2 = Convert.ToDecimal(value);
                OnPropertyChanged("VrIvadevol2Formatted");
            }
        }


        public decimal VrIvadevol3
        {
            get { return _VrIva3; }
            set
            {
                _VrIva3 = value;
                OnPropertyChanged("VrIvadevol3");
                OnPropertyChanged("VrIvadevol3Formatted");
            }
        }


        public string VrIvadevol3Formatted
        {
            get { return VrIvadevol3.ToString($"#,0.##"); }
            set
            {
                VrIvadevol3 = Convert.ToDecimal(value);
                OnPropertyChanged("VrIvadevol3Formatted");
            }
        }



        /// <summary>
        /// Storing a return amount extracts its VAT at the selected rate and then recomputes the
        /// discount base. This setter has no equality check.
        /// </summary>
        public decimal VrDevol1
        {
            get { return _VrValorDevol1; }
            set
            {
                _VrValorDevol1 = value;
                // GetVrIvaDevol returns a boxed decimal, hence the conversion.
                VrIvadevol1 = Convert.ToDecimal(GetVrIvaDevol(Tariva1, value));
                CalculeBaseDescuento();
                OnPropertyChanged("VrDevol1");
            }
        }

        public string VrDevol1Formatted
        {
            get { return VrDevol1.ToString($"#,0.##"); }
            set
            {
                VrDevol1 = Convert.ToDecimal(value);
                OnPropertyChanged("VrDevol1Formatted");
            }
        }


        public decimal VrDevol2
        {
            get { return _VrDevol2; }
            set
            {
                _VrDevol2 = value;
                VrIvadevol2 = Convert.ToDecimal(GetVrIvaDevol(Tariva2, value));
                CalculeBaseDescuento();
                OnPropertyChanged("VrDevol2");
            }
        }


        public string VrDevol2Formatted
        {
            get { return VrDevol2.ToString($"#,0.##"); }
            set
            {
                VrDevol2 = Convert.ToDecimal(value);
                OnPropertyChanged("VrDevol2Formatted");
            }
        }

        public decimal VrDevol3
        {
            get { return _VrValorDevol3; }
            set
            {
                _VrValorDevol3 = value;
                VrIvadevol3 = Convert.ToDecimal(GetVrIvaDevol(Tariva3, value));
                CalculeBaseDescuento();
                OnPropertyChanged("VrDevol3");
            }
        }


        public string VrDevol3Formatted
        {
            get { return VrDevol3.ToString($"#,0.##"); }
            set
            {
                VrDevol3 = Convert.ToDecimal(value);
                OnPropertyChanged("VrDevol3Formatted");
            }
        }


        /// <summary>
        /// All VAT rates are loaded with no filter, and the placeholder is put first so index 0
        /// means no VAT.
        /// </summary>
        public List<tariva> Tarivas
        {
            get
            {
                if (_Tarivas == null)
                {
                    _Tarivas = UOW.tarivaRep.GetQuery().ToList();
                    _Tarivas.Insert(0, tarivaNull);
                }
                return _Tarivas;
            }
        }


        public List<string> TarivasKeyValue
        {
            get
            {
                if (_TarivasKeyValue == null)
                {
                    _TarivasKeyValue = Tarivas.Select(r => r.nombre + "-" + r.codigo).ToList();
                }
                return _TarivasKeyValue;
            }
        }


        /// <summary>
        /// Extracts the VAT contained in a VAT-inclusive amount as amount − amount / (1 + rate).
        /// For example, 1190 at 19% gives 1190 − 1000 = 190 before rounding with
        /// MathUtilities.GetRound, and the placeholder gives 0.
        /// </summary>
        public object GetVrIvaDevol(tariva tariva, decimal montoincluidoiva)
        {
            // The placeholder is detected by comparing against this instance, so its piva is never
            // used.
            if (tariva == tarivaNull)
                return 0m;
            return MathUtilities.GetRound((montoincluidoiva - (montoincluidoiva / (1 + tariva.piva.ToPercent()))), 1, ("redondmult_mas"));
        }


        /// <summary>
        /// Changing the rate re-extracts the VAT from the existing return amount and then refreshes
        /// the discount base.
        /// </summary>
        public tariva Tariva1
        {
            get
            {
                return _tariva1 == null ? tarivaNull : _tariva1;
            }
            set
            {
                _tariva1 = value == tarivaNull ? null : value;
                // Se calculan los nuevos IVA al cambiar el impuesto. 
                VrIvadevol1 = Convert.ToDecimal(GetVrIvaDevol(value, VrDevol1));
                OnPropertyChanged("Tariva1");
                CalculeBaseDescuento();
            }
        }


        /// <summary>
        /// Same as Tariva1, for the second return slot.
        /// </summary>
        public tariva Tariva2
        {
            get
            {
                return _tariva2 == null ? tarivaNull : _tariva2;
            }
            set
            {
                _tariva2 = value == tarivaNull ? null : value;
                // Se calculan los nuevos IVA al cambiar el impuesto. 
                VrIvadevol2 = Convert.ToDecimal(GetVrIvaDevol(value, VrDevol2));
                OnPropertyChanged("Tariva2");
                CalculeBaseDescuento();
            }
        }


        /// <summary>
        /// Same as Tariva1, for the third return slot.
        /// </summary>
        public tariva Tariva3
        {
            get
            {
                return _tariva3 == null ? tarivaNull : _tariva3;
            }
            set
            {
                _tariva3 = value == tarivaNull ? null : value;
                // Se calculan los nuevos IVA al cambiar el impuesto. 
                VrIvadevol3 = Convert.ToDecimal(GetVrIvaDevol(value, VrDevol3));
                OnPropertyChanged("Tariva3");
                CalculeBaseDescuento();
            }
        }

       

        /// <summary>
        /// Rebuilds BaseDescuento from the three returns according to the company's discount
        /// method. Assigning BaseDescuento then recomputes the discount amount, the percentage and
        /// the net. It needs oEmpresa, which InitializePay loads.
        /// </summary>
        private void CalculeBaseDescuento()
        {
            switch (oEmpresa.tipocalcdtofin)
            {
                // The subtotal minus the returns net of their VAT. For example, with a subtotal of
                // 1000 and one return of 119 carrying 19 VAT, the base is 1000 − (119 − 19) = 900.
                case (int)TipoCalcDtoFin.DtoFinBase:
                    BaseDescuento = saldodoc.vrsubtotal - (VrDevol1 + VrDevol2 + VrDevol3 - (VrIvadevol1 + VrIvadevol2 + VrIvadevol3));
                    break;
                // With no financial discount handled, BaseDescuento keeps its previous value. A
                // method value not listed in this switch also leaves it unchanged.
                case (int)TipoCalcDtoFin.NoManejaDtoFin:
                    break;
                // The document total minus the returns including VAT. For example, 1190 − 119 =
                // 1071.
                case (int)TipoCalcDtoFin.DtoFinTotal:
                    BaseDescuento = saldodoc.vrtotal - (VrDevol1 + VrDevol2 + VrDevol3);
                    break;
            }
        }

    }
}
