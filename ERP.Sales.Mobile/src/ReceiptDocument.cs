/*
 * Builds and validates a customer cash receipt: it picks the client, computes withholding amounts
 * and early-payment discounts, and checks the receipt before it is saved. InitializeRepositories
 * supplies the client repository that the Cliente property reads. InitializeDocumentBuilder
 * creates the cash and receivables settings that Validate consults, so both must have run before
 * Cliente or Validate is used. The client has to be set before any receivable lines are added,
 * because its setter refuses changes once Itcontabs holds items. The discount and withholding
 * methods read Cliente, Documento.fecha1 and Empresa on each call instead of keeping state of
 * their own.
 */
using Fennetix.Common.Core.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Fennetix.Common.Data.Core.Repositories;
using ERP.Core.Mobile;
using ERP.Entities.Mobile;
using ERP.DAL.Mobile;
using ERP.DAL.Mobile.Repositories;
using ERP.Core.Mobile.Exceptions;

namespace ERP.Sales.Mobile
{
    public class ReceiptDocument : DocumentBuilderBase
    {
        #region Property


        /// <summary>
        /// When true (the default), each withholding method passes NoValidarbase as false to
        /// TaxesUtilities, so the minimum-base check is applied.
        /// </summary>
        public bool ValidaBaseMinimaImpuestos { get; set; } = true;

        #endregion


        #region "Campos"

        /// <summary>
        /// Assigned in InitializeRepositories; the Cliente getter and the older-debt validation
        /// query through it.
        /// </summary>
        private ITerceroRepository terceroRep;
        /// <summary>
        /// Created in InitializeDocumentBuilder; Validate reads NumExternoReqReciboCaja from it to
        /// decide whether the receipt number is required.
        /// </summary>
        public CashSettings CashSett;
        /// <summary>
        /// Created in InitializeDocumentBuilder; its ValidarPagoACarteraConMasEdad and
        /// JustificaPagoAbonado flags switch the two optional checks at the end of Validate.
        /// </summary>
        public AccountsReceivableSettings AccountsReceivableSett;
        #endregion

        public ReceiptDocument( IUnitOfWork UoW , string tipodocID, string machineName, Func<IUnitOfWork> delegateCreateUoW) : base(UoW, tipodocID, machineName, delegateCreateUoW)
        {
           
        }

        public ReceiptDocument( IUnitOfWork UoW ,int documentoID, Func<IUnitOfWork> delegateCreateUoW) : base(UoW, documentoID, delegateCreateUoW)
        {
       
        }

        public ReceiptDocument(IUnitOfWork uow, documento doc, Func<IUnitOfWork> delegateCreateUoW)
         : base( uow, doc, delegateCreateUoW )
        {

        }

        public override void DefaultValuesForNewDocument()
        {
            base.DefaultValuesForNewDocument();
            // The payment date fecha1 starts as today with no time part, which the discount list
            // and the payment-date check later compare against.
            base.Documento.fecha1 = DateTime.Now.Date;
            SetCobrador( ConfigX.PDA_VendedorID(UOW) );
        }

        public override void InitializeRepositories()
        {
            base.InitializeRepositories();
            // The cast requires the tercero repository to implement ITerceroRepository, which
            // provides GetCarteraCliente; any other type throws InvalidCastException here.
            this.terceroRep = (ITerceroRepository) UOW.GetRepository<tercero>();
        }

        public override void InitializeDocumentBuilder()
        {
            base.InitializeDocumentBuilder();
            // Validate dereferences flags on both settings objects, so calling Validate before
            // this method throws NullReferenceException.
            CashSett = new CashSettings(UOW, null, false);
            AccountsReceivableSett = new AccountsReceivableSettings(UOW, null, false);
        }

        /// <summary>
        /// Cache of the client entity for Documento.terceroID1, with its city, groups and payment
        /// condition attached.
        /// </summary>
        private tercero _cliente;
        public tercero Cliente
        {
            get
            {
                if (!string.IsNullOrEmpty(base.Documento.terceroID1))
                {
                    // Reloads only when nothing is cached or the document's client ID has changed
                    // since the last load, so repeated reads run no queries.
                    if (_cliente == null || (_cliente.id != base.Documento.terceroID1))
                    {
                        _cliente = terceroRep.Get(t => t.id.Equals(Documento.terceroID1));
                        _cliente.ciudad = UOW.GetRepository<ciudad>().Get(c => c.codigo.Equals(_cliente.ciudadID));
                        _cliente.tergrupos = UOW.GetRepository<tergrupo>().GetQuery(t => t.terceroID.Equals(_cliente.id)).ToList();
                        _cliente.condipago_condipagoID = UOW.GetRepository<condipago>().Get(cd => cd.codigo.Equals(_cliente.condipagoID));
                    }
                }
                // A null or empty client ID yields null and drops the cached entity.
                if (string.IsNullOrEmpty(base.Documento.terceroID1)) { _cliente = null; }
                return _cliente;
            }
            set
            {
                // The check runs before anything else, so once a line exists even assigning null
                // or the same client throws.
                if (Itcontabs.Count() > 0)
                {

                    throw new ValidationException("No se puede cambiar el cliente, porque ya se encuentran documentos en la lista");
                }
                if ((value == null))
                {
                    base.Documento.terceroID1 = null;
                }
                // The ID is written only when it differs, so assigning the same client again
                // leaves the document untouched.
                if ((value != null) && base.Documento.terceroID1 != value.id)
                {
                    base.Documento.terceroID1 = value.id;
                }
                _cliente = value;
                if(_cliente!= null)
                {
                    // Related data is reloaded even for a client passed in, so the payment
                    // condition is attached before the client is handed to
                    // SetCondicionPagoCliente.
                    _cliente.ciudad = UOW.GetRepository<ciudad>().Get(c => c.codigo.Equals(_cliente.ciudadID));
                    _cliente.tergrupos = UOW.GetRepository<tergrupo>().GetQuery(t => t.terceroID.Equals(_cliente.id)).ToList();
                    _cliente.condipago_condipagoID = UOW.GetRepository<condipago>().Get(cd => cd.codigo.Equals(_cliente.condipagoID));
                    base.SetCondicionPagoCliente(_cliente, false);
                }
                OnPropertyChanged(nameof(Cliente));
            }
        }

        public void SetCliente(string clienteID)
        {
            // Goes through the Cliente setter, so the line-count check and the related-data
            // loading apply here too.
            var cliente = UOW.GetRepository<tercero>().Get(t => t.id.Equals(clienteID));
            SetCliente(cliente);
        }

        public void SetCliente(tercero cliente)
        {
            Cliente = cliente;
        }

        public void SetCobrador(string cobradorID)
        {
            base.Documento.cobradorID = cobradorID;
        }

        #region "Retenciones"

        public decimal GetCalculoReteFte(tarete TareteFte, decimal BASE)
        {
            // Returns zero when no rate is given; otherwise TaxesUtilities computes the amount
            // using the client's retetodo flag and no related-document base.
            decimal ReteFte = default(decimal);
            if (TareteFte != null)
            {
                ReteFte = TaxesUtilities.GetVrTarete(TareteFte, BASE, Cliente.retetodo, vrBaseDocrela: null, NoValidarbase: !ValidaBaseMinimaImpuestos);
            }
            return ReteFte;
        }

        /// <summary>
        /// Obtiene el cálculo de reterenta iva
        /// </summary>
        public decimal GetCalculoReteIva(tarete TaReteIVa, decimal BASEiva, decimal BASEdocGravada)
        {
                decimal vrRETEIVA = default(decimal);
                if (TaReteIVa != null)
                {
                    // Unlike the other withholdings, the document's taxable base is passed as the
                    // related-document base alongside the VAT base.
                    vrRETEIVA = TaxesUtilities.GetVrTarete(TaReteIVa, BASEiva, Cliente.retetodo, BASEdocGravada, !ValidaBaseMinimaImpuestos);
                }
                return vrRETEIVA;
        }

        public decimal GetCalculoReteIca(tarica tarica, decimal BASE)
        {
            decimal vrICA = default(decimal);
            if (tarica != null)
            {
                vrICA = TaxesUtilities.GetVrTarete(tarica, BASE, Cliente.retetodo, vrBaseDocrela: null, NoValidarbase: !ValidaBaseMinimaImpuestos);
            }
            return vrICA;
        }
        public decimal GetCalculoBomberil(tarica tarica, decimal vrRETEICA)
        {
            decimal vrRETEbomb = default(decimal);
            // The fire-levy surcharge uses tarica.tarbomb on the ICA amount itself; a zero or
            // negative ICA returns zero without reading tarica, so tarica may then be null.
            if (vrRETEICA > 0)
            {
                vrRETEbomb = TaxesUtilities.GetVrTarete(tarica.tarbomb, vrRETEICA, Cliente.retetodo, vrBaseDocrela: null, NoValidarbase: !ValidaBaseMinimaImpuestos);
            }
            return vrRETEbomb;
        }

        public decimal GetCalculoReteCREE(tarete TareteCREE, decimal BASE)
        {
            decimal ReteCREE = default(decimal);
            if (TareteCREE != null)
            {
                ReteCREE = TaxesUtilities.GetVrTarete(TareteCREE, BASE, Cliente.retetodo, vrBaseDocrela: null, NoValidarbase: !ValidaBaseMinimaImpuestos);
            }
            return ReteCREE;
        }

        #endregion

        #region DtoFin

        public decimal GetBaseParaDescuentoFin(decimal BASETotal, decimal BASESubTotal)
        {
            int tipocalcdtofin = 0;
             tipocalcdtofin = Empresa.tipocalcdtofin;
            decimal BASEdtofin = default( decimal );
            // Empresa.tipocalcdtofin chooses the base: 1 uses the total, 2 the subtotal, and any
            // other value leaves it at zero, so no discount results.
            switch (tipocalcdtofin)
            {
                case 1:
                    BASEdtofin = BASETotal;
                    break;
                case 2:
                    BASEdtofin = BASESubTotal;
                    break;
            }
            return  BASEdtofin;
        }

        public decimal GetVrDtoFinanciero(decimal BASETotal, decimal BASESubTotal, decimal pdtofin)
        {
             decimal BASEdtofin = GetBaseParaDescuentoFin(BASETotal, BASESubTotal);
             // The discount is the chosen base scaled by pdtofin.ToPercent() and rounded to whole
             // units.
             return Math.Round( BASEdtofin * pdtofin.ToPercent(),0);
        }

        public decimal GetPdtoFinanciero(decimal BASETotal, decimal BASESubTotal, decimal valorDto)
        {
            decimal BASEdtofin = GetBaseParaDescuentoFin(BASETotal, BASESubTotal);
            // Inverse of the value calculation, giving a percentage with two decimals; a zero base
            // is replaced by 1, so value 50 on base 1000 gives 5.00 but on base 0 gives 5000.
            return Math.Round(( valorDto/ (BASEdtofin != 0 ? BASEdtofin : 1) ) *100 , 2);            
        }

        public List<Tuple<string, decimal>> GetDescuentosFinancieroAplicables(DateTime fechaDocumento)
        {
            
            decimal pTotalDtoFinanciero = default(decimal);
            string nomescaladtofinacum = string.Empty;
            string tituloescala = string.Empty;

            // The list starts with an opt-out entry worth 0, then gets one entry per tier the
            // payment qualifies for, plus a summary entry whose label differs from every listed
            // one.
            var lst = new List<Tuple<string, decimal>>();
            lst.Add(new Tuple<string, decimal>("(No tomar descuento)", 0));

            // Days from the document date to the payment date fecha1; .Value throws if fecha1 has
            // no value.
            decimal diasPago = (this.Documento.fecha1.Value - fechaDocumento).Days;
            // Without a payment condition only the opt-out entry is returned, because the summary
            // label stays empty.
            if (Cliente.condipago_condipagoID != null )
            {
                var Descuentos = new List<Tuple<int, decimal>>();
                Descuentos.Add(new Tuple<int, decimal>(Cliente.condipago_condipagoID.plazo, Cliente.condipago_condipagoID.dtofin));
                Descuentos.Add(new Tuple<int, decimal>(Cliente.condipago_condipagoID.plazo2, Cliente.condipago_condipagoID.dtofin2));
                Descuentos.Add(new Tuple<int, decimal>(Cliente.condipago_condipagoID.plazo3, Cliente.condipago_condipagoID.dtofin3));
                // The three tiers are sorted by days so that labels form consecutive ranges;
                // zero-day tiers come first.
                Descuentos = Descuentos.OrderBy(t => t.Item1).ToList();
                int i = 0;

                foreach (var d in Descuentos)
                {
                    int PlazoDto = d.Item1;
                    decimal pDtoFin = d.Item2;
                    // A tier applies when the payment falls within its days plus the condition's
                    // tolerance.
                    if (diasPago <= (decimal)(PlazoDto + Cliente.condipago_condipagoID.diastolerancia))
                    {
                        // When discounts accumulate, each non-zero applicable percentage is
                        // compounded onto what remains of the running total; otherwise the latest
                        // applicable tier replaces it.
                        if (Cliente.condipago_condipagoID.acumuladtofin)
                        {
                            if (pDtoFin != 0)
                                pTotalDtoFinanciero = pTotalDtoFinanciero + (1 - pTotalDtoFinanciero)* (pDtoFin.ToPercent());
                        }
                        else
                        {
                            pTotalDtoFinanciero = pDtoFin;
                        }

                        // Only the first applicable tier gets a range label; later applicable
                        // tiers in accumulating mode append their percentage to it.
                        if (string.IsNullOrEmpty(nomescaladtofinacum))
                        {
                            if (Descuentos.IndexOf(d) == 0)
                            {
                                // A zero-day first tier borrows the second tier's days as its
                                // upper bound.
                                if (PlazoDto != 0)
                                {
                                    string a = $"De 0 a {PlazoDto} dias";
                                    nomescaladtofinacum = $"{a}: {pDtoFin}%";
                                    tituloescala = a;
                                }
                                else if (Descuentos.LastOrDefault() != d)
                                {
                                    var descuento = Descuentos[1];
                                    string a = $"De 0 a {descuento.Item1} dias";
                                    nomescaladtofinacum = $"{a}: {pDtoFin}%";
                                    tituloescala = a;
                                }
                            }
                            else
                            {
                                // Later tiers start one day after the previous tier's days, held
                                // in i; tiers of 10 and 20 days give Entre 11 y 20 dias.
                                string a = $"Entre {i + 1} y {PlazoDto} dias";
                                nomescaladtofinacum = $"{a}: {pDtoFin}%";
                                tituloescala = a;
                            }
                        }
                        else if (Cliente.condipago_condipagoID.acumuladtofin)
                            nomescaladtofinacum += $"+{pDtoFin}%";

                        lst.Add(new Tuple<string, decimal>($"{tituloescala}: {pDtoFin}%", pDtoFin));
                    }

                    // Reaching the last tier with no applicable tier produces a summary saying no
                    // discount applies after its days.
                    if (Descuentos.LastOrDefault() == d && string.IsNullOrEmpty(nomescaladtofinacum))
                        nomescaladtofinacum = $"Después de {PlazoDto} dias: 0%";

                    // Without accumulation the first labelled tier ends the loop, so only the
                    // earliest applicable tier is offered.
                    if (!string.IsNullOrEmpty(nomescaladtofinacum) && !Cliente.condipago_condipagoID.acumuladtofin)
                        break;

                    i = PlazoDto;
                }
            }

            // Example: tiers of 10 days at 5%, 20 days at 3% and 30 days at 0%, no tolerance, 15
            // days to payment and no accumulation; the 10-day tier fails, the 20-day tier adds
            // Entre 11 y 20 dias: 3% and ends the loop, and this summary is skipped because that
            // label is already listed.
            if (!string.IsNullOrEmpty(nomescaladtofinacum) && !lst.Any(t => t.Item1 == nomescaladtofinacum))
                lst.Add(new Tuple<string, decimal>(nomescaladtofinacum, (pTotalDtoFinanciero * 100)));

            return lst;           
        }

        #endregion

        #region Metodos Validar

        public override async Task Validate(bool isCopied = false)
        {
            // Checks run in this order and stop at the first ValidationException;
            // ValidarFpagoYfechaRecaudo may overwrite fecha1 with a cheque date, and the last two
            // checks run only when the receivables settings enable them.
            await base.Validate(isCopied);
            ValidarTerceroVacio();
            ValidarNItcontabs();
            ValidarItfpagos();
            ValidarDifVrfpago();
            if (CashSett.NumExternoReqReciboCaja.Value)
                ValidarNumExterno();
            ValidarFpagoYfechaRecaudo();
            if (AccountsReceivableSett.ValidarPagoACarteraConMasEdad.Value)
                ValidarPagoACarteraConMasEdad(Documento.tipo, Documento.numero, Documento.terceroID1, Itcontabs, Documento.areadatosID);
            if (AccountsReceivableSett.JustificaPagoAbonado.Value)
                ValidarCancelacionParcialSaldo();
        }

        public void ValidarTerceroVacio()
        {
            if (String.IsNullOrEmpty(Documento.terceroID1))
            {
                throw new ValidationException("No ha establecido el cliente");
            }
        }

        public void ValidarNItcontabs()
        {
            if (this.Itcontabs.Count() == 0)
            {
                throw new ValidationException("No ha agregado ningún recaudo a la lista");
            }
        }

        public void ValidarItfpagos()
        {
            if (this.Itfpagos.Count() == 0)
            {
                throw new ValidationException("Debe establecer como mínimo una forma de pago");
            }
            foreach (var fp in this.Itfpagos)
            {
                // A zero or negative payment line is rejected only when the document total is
                // positive.
                if (Documento.vrtotal > 0 && fp.vrfpago <= 0)
                {
                    throw new ValidationException("El valor de una forma de pago no puede ser cero");
                }
            }
        }

        /// <summary>
        /// Valida al guardar el documento, que el valor total de las formas de pago sea igual al valor del documento
        /// </summary>
        public void ValidarDifVrfpago()
        {
            decimal diferenciaVrfPago = this.DiferenciaVrfpago;

            if (diferenciaVrfPago != 0)
            {
                // Any non-zero difference, positive or negative, fails; the message shows it with
                // thousands separators and up to two decimals.
                throw new ValidationException($"El total de las formas de pago es diferente al total del documento. La diferencia es de {diferenciaVrfPago.ToString("#,0.##")}");
            }
        }

        public void ValidarNumExterno()
        {

            if (String.IsNullOrEmpty(Documento.numexterno))
            {
                throw new ValidationException("Debe especificar el #Recibo");
            }

        }

        public int DiasEntreConsignaYRecaudo()
        {
            // The cast throws InvalidOperationException when fecha1 is null; a future payment date
            // gives a negative count.
            DateTime fechaConsignacion = (DateTime)Documento.fecha1;
            return (DateTime.Now.Date - fechaConsignacion).Days;
        }

        public void ValidarFpagoYfechaRecaudo()
        {

            var cheques = Itfpagos.Where(i => i.cheque != null).Select(i => i.cheque);

            // With exactly one cheque, the payment date is taken from it and the lateness checks
            // are skipped; with none or several, fecha1 must lie between today and
            // plazomaxcobrocgn days earlier, so a limit of 2 rejects a date 3 days ago.
            if (cheques.Count() == 1)
            {
                var fechaConsigChe = cheques.First().fecha;
                Documento.fecha1 = fechaConsigChe;
            }
            else
            {

                if (DiasEntreConsignaYRecaudo() > Empresa.plazomaxcobrocgn)
                {
                    throw new ValidationException($"La fecha del pago no puede tener un atraso mayor a {Empresa.plazomaxcobrocgn} días. Validación para fecha de pago");
                }
                if (DiasEntreConsignaYRecaudo() < 0)
                {
                    throw new ValidationException("La fecha de pago sólo puede ser mayor si es cheque posfechado. Validación fecha pago");
                }
            }
        }

        /// <summary>
        /// Valida que si se paga el valor total de la factura se deje en Saldos por pagar dejar saldo en cero
        /// de lo contrario lo deja abonado
        /// </summary>
        /// <exception cref="ValidationException"></exception>
        public void ValidarCancelacionParcialSaldo()
        {
            decimal saldo;
            saldo = 0;

            try
            {
                foreach (var itc in Itcontabs)
                {
                    // Each line's referenced receivable is found by type, number and instalment; a
                    // line with no balance row adds nothing to the sum.
                    var SaldosTitulo = UOW.GetRepository<saldoscxc>().Get(t => t.tipo.Equals(itc.tdr) & t.numero.Equals(itc.numdocr) & t.cuota.Equals(itc.cuotadocr));

                    if (SaldosTitulo != null)
                        saldo = saldo + SaldosTitulo.saldo.GetValueOrDefault();
                }
            }
            catch (Exception)
            {
                // Any lookup error becomes a validation failure, and the original exception is not
                // kept.
                throw new ValidationException("Ocurrió un error obteniendo información de saldos de cartera");
            }
            
            // Collecting less than the summed open balance requires an observation longer than
            // five characters.
            if (Documento.vrtotal < saldo)
            {
                if (string.IsNullOrEmpty(Documento.observac) || Documento.observac.Length <= 5)
                    throw new ValidationException("Debe justificar en la observación, el menor valor cobrado.");
            }

        }
        public object ValidarPagoACarteraConMasEdad(string TipoReca, string NumReca, string terceroID, IEnumerable<itcontab> itcontabs, int areadatosID)
        {
            var CarteraTercero = new List<Entities.Mobile.SaldosCXCPTer_Result>();
            // The client's open receivables are loaded for this receipt's type, number and data
            // area; the method returns true boxed as object or throws.
            CarteraTercero = terceroRep.GetCarteraCliente(terceroID, TipoReca ,NumReca,areadatosID, null, false);

            // Lines and portfolio rows are matched on type and number joined into one string; the
            // ordering only fixes the processing sequence.
            var itcontabsconkey = from it in itcontabs
                                  orderby it.tdr + it.numdocr ascending
                                  select it;

            foreach (Entities.Mobile.itcontab itc in itcontabsconkey)
            {
                var REgCarterayaEncontrado = CarteraTercero.Where(it => it.tipo + it.numero == itc.tdr + itc.numdocr).FirstOrDefault();
                if (REgCarterayaEncontrado != null)
                {
                    // Each line's credit is deducted from its matching row, and the row is flagged
                    // as paid by this receipt.
                    REgCarterayaEncontrado.saldo = REgCarterayaEncontrado.saldo - itc.credito;
                    REgCarterayaEncontrado.afectado = true;
                }
            }
            // valida
            foreach (var itc in itcontabsconkey)
            {
                var tipodocnum = itc.tdr + itc.numdocr;
                var FactuBuscada = CarteraTercero.Where(it => it.tipo + it.numero == tipodocnum).FirstOrDefault();
                if (FactuBuscada != null)
                    if (CarteraTercero.Where(it => (it.tipo + it.numero != tipodocnum) & !it.afectado & (it.mora > FactuBuscada.mora)).FirstOrDefault() != null)
                        throw new ValidationException("El sistema detectó que dejó de recaudar las facturas que tienen mas dias de mora. Validación de cartera");
            }
            return true;
        }


        #endregion
    }
}
