/*
 * Builds and recalculates a purchase document held in Documento. Items (itarts) are added, edited
 * and removed, and each edit writes one field and calls CalculoHorizontal with that field as the
 * priority, so the line's other values are derived around it: quantity, unit value, discount,
 * totals, VAT, consumption tax and VAT withholding. CalculoVertical then sums the lines into
 * document totals, computes source, ICA and CREE withholdings on the taxable subtotal, rebuilds
 * per-line special taxes and, when there is exactly one payment line, sets it to the total. The
 * flags ivaNoDescontable, ivaAjustadoManual and redondiva are shared state that change how every
 * line is computed. Further methods check withholdings against supplier and company flags and
 * check or correct stock that would go negative.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Linq.Expressions;
using System.Security.Cryptography;
using Fennetix.Common.Core.Extensions;
using Fennetix.Common.Data.Core.Repositories;
using ERP.Constants;
using ERP.Core.Purchase;
using ERP.Core.Taxes;
using ERP.DAL.Core;
using ERP.DAL.Repositories;
using ERP.Entities;
using ERP.Entities.Results;
using Microsoft.CSharp.RuntimeBinder;
using Microsoft.EntityFrameworkCore;
using static ERP.Constants.DocumentFields;

namespace ERP.Core
{
    /// <summary>
    /// Purchase document builder. The public setters below write one item field and then
    /// recalculate that line, totalizing only when their totalizar argument is true.
    /// </summary>
    public class DocCompra : DocumentBuilderItartBase, INotifyPropertyChanged
    {
        /// <summary>
        /// Starts a new document of the given type. The factory delegate is passed to the base as
        /// Func&lt;IUnitOfWork&gt; through delegate covariance.
        /// </summary>
        public DocCompra(UnitOfWorkEF UoW, string tipodocID, string machineName, Func<UnitOfWorkEF> delegateCreateUoW) : base(UoW, tipodocID, machineName, (Func<IUnitOfWork>)delegateCreateUoW)
        {
        }

        /// <summary>
        /// Wraps an existing documento so it can be edited and recalculated.
        /// </summary>
        public DocCompra(documento doc, UnitOfWorkEF UoW, Func<UnitOfWorkEF> delegateCreateUoW) : base(UoW, doc, (Func<IUnitOfWork>)delegateCreateUoW)
        {
        }

        public event PropertyChangedEventHandler? PropertyChanged;

        /// <summary>
        /// Si es parametro es S, el retete debe aplicarse siempre a proveedor independiente del concepto tributario
        /// </summary>
        public bool RetenerSiempreAProveedor
        {
            // A document with no supplier yields false.
            get { return Documento.tercero?.retetodo ?? false; }
        }

        /// <summary>
        /// Extra base passed to GetVrTarete by the source, CREE and ICA withholding methods. It has
        /// a value only for a purchase return that has a related document, and then it is that
        /// document's subtotal; in every other case it is null.
        /// </summary>
        public decimal? vrBASEdocrela
        {
            get
            {
                if (InfoClaseDoc.Codigo == ClasesComprobante.DevolucionEnCompra.Codigo
                    && Documento.docrela1 != null)
                {
                    return Documento.docrela1.vrsubtotal;
                }

                return null;
            }
        }

        /// <summary>
        /// When true, EsAplicableIva skips the supplier regime checks and CalculoHorizontal keeps
        /// the line's current vriva instead of recomputing it.
        /// </summary>
        public bool ivaAjustadoManual { get; set; }
        /// <summary>
        /// When true, VAT never applies to a line. CalculoHorizontal splits each cost total into
        /// vrvalor2 and vrvalor3, and CalculoVertical uses the sum of vrvalor2 instead of the
        /// subtotal as the withholding base.
        /// </summary>
        public bool ivaNoDescontable { get; set; }

        /// <summary>
        /// Read by ValidarReteIva to choose which supplier classes are rejected.
        /// </summary>
        private bool EmpresaGranContribuyente => Empresa.grancontr;

        /// <summary>
        /// Cache for the property below; null means the parameter has not been read yet.
        /// </summary>
        private bool? _ObtenerCostoCompraArticuloDesdeProvartParaCompra;

        public bool ObtenerCostoCompraArticuloDesdeProvartParaCompra
        {
            get
            {
                // The parameter is read on first access only. Later reads reuse the cached value
                // for the life of this instance, so a change to the parameter is not seen until a
                // new builder is created.
                if (_ObtenerCostoCompraArticuloDesdeProvartParaCompra == null)
                {
                    _ObtenerCostoCompraArticuloDesdeProvartParaCompra =
                        ParametrosCompra.ObtenerCostoCompraArticuloDesdeProvartParaCompra.Value;
                }

                return _ObtenerCostoCompraArticuloDesdeProvartParaCompra == true;
            }
        }

        /// <summary>
        /// Passed to CalcularVrIvaCosto each time a line's VAT is computed.
        /// </summary>
        public bool redondiva { get; set; } = true;

        #region Métodos Base

        /// <summary>
        /// Runs the base initialization first, then adds the repositories used for tax rates,
        /// presentations, third parties, articles and groups.
        /// </summary>
        public override void InitializeRepositories()
        {
            base.InitializeRepositories();

            tarbomRep = UOW.GetRepository<tarbomb>();
            tarivaRep = UOW.GetRepository<tariva>();
            presentacionRep = UOW.GetRepository<presentacion>();
            // These casts expect the unit of work to return the specific repository interfaces;
            // any other type makes them throw InvalidCastException.
            TerceroRep = (ITerceroRepository)UOW.GetRepository<tercero>();
            articuloRep = (IArticuloRepository)UOW.GetRepository<articulo>();
            articulobaseRep = (IArticulobaseRepository)UOW.GetRepository<articulobase>();
            grupoRep = (IGrupoRepository)UOW.GetRepository<grupo>();
        }

        #endregion

        #region Proveedor

        /// <summary>
        /// A null supplier clears terceroID1 and leaves the payment condition unchanged. A non-null
        /// supplier sets the id only when it differs, and it always reapplies that supplier's
        /// payment condition. No totals are recalculated here.
        /// </summary>
        public void SetProveedor(tercero prov)
        {
            if (prov == null)
            {
                Documento.terceroID1 = null;
            }

            if (prov != null && Documento.terceroID1 != prov.id)
            {
                Documento.terceroID1 = prov.id;
            }

            if (prov != null)
                SetCondicionPagoTercero(prov);
        }

        #endregion

        #region Artículos e Items

        /// <summary>
        /// After the base handles the article, a line with no article is reset to zero cost, a
        /// presentation with factor 1 and zero consumption tax. A line being edited with an article
        /// takes the article's cost center, suggested cost, unit consumption tax and VAT rate.
        /// Inner calls pass false or Editando so that the single CalculoVertical at the end
        /// produces the totals.
        /// </summary>
        public override void ProcesarArticulo(itart it, bool Editando = false)
        {
            base.ProcesarArticulo(it, Editando);
            var art = it.articulo;

            if (art == null)
            {
                // Editando is passed as the totalizar argument, so while editing, these calls also
                // totalize before the final CalculoVertical.
                setVrCosto(0, it, Editando);
                SetPresentacion(null, 1, it, Editando);
                it.vrico = 0;
                it.vricouni = 0;
            }
            else
            {
                if (Editando)
                {
                    if (!string.IsNullOrEmpty(art.ccostoID))
                        it.ccosto = art.ccosto;


                    // Cost comes from the supplier-product list or the last purchase, depending on
                    // ObtenerCostoCompraArticuloDesdeProvartParaCompra.
                    setVrCostoSugerido(it, false);

                    it.vricouni = art.impoconsumo;
                    if (string.IsNullOrEmpty(art.tarivaID))
                    {
                        // An article without a VAT rate cannot be priced. The line is removed
                        // first, and because totalize keeps its default of true the document is
                        // retotaled, then the exception reaches the caller.
                        RemoveItart(it, false);
                        throw new Exception(
                            $"El articulo {art.codigo} no tiene una tarifa de iva asignada.");
                    }

                    // Totalization is left to the CalculoVertical call at the end of this method.
                    SetIva(art.tarivaID, art.tariva.piva, it, false);
                }
            }

            CalculoVertical();
        }

        /// <summary>
        /// After the base stores the presentation quantity, the line is recomputed through the
        /// general path. That path derives cantidad as cantidadpres times factorpres, and editando
        /// decides whether the document is totalized.
        /// </summary>
        public override void ProcesarCantidadPres(itart it, bool editando = false)
        {
            base.ProcesarCantidadPres(it, editando);
            CalculoHorizontal(it, DocumentFields.ItartFields.CantidadPres, editando);
        }

        // Aqui irian todos los métodos de Set en Item: Cantidad, Costo, Valor Unitario
        // También métodos para agregar y remover Item
        public void AdicionarItart(itart it, bool procesarArticulo = false)
        {
            // Adding an item that is already in the collection does nothing, so it is not ordered,
            // processed or announced twice.
            if (Itarts.Contains(it))
                return;

            // An orden of 0 means unassigned, and the item gets the next number after the highest.
            // Existing orders 1, 2 and 5 give 6; an empty document gives 1.
            if (it.orden == 0)
            {
                int ordenDefault = Itarts.Any()
                    ? Itarts.Max(its => its.orden)
                    : 0;

                it.orden = ordenDefault + 1;
            }

            // The item goes into both the document collection and the repository so that it is
            // tracked for saving.
            Documento.itarts.Add(it);
            ItartRep.Add(it);

            if (procesarArticulo)
                ProcesarArticulo(it, true);

            // The document type's warehouse is filled in only when the type works with per-item
            // warehouses and the item has none. This runs after processing, so processing sees the
            // item without it.
            if (TipDoc.bodegaitem && string.IsNullOrEmpty(it.bodegaID))
            {
                it.bodegaID = TipDoc.bodegaID;
            }

            OnDetailChanged(DetailChangeType.Added, it);
        }

        /// <summary>
        /// Creates a line with presentation factor 1, adds it without processing, then sets the
        /// article and the quantity through the base setters. The new line is returned so the
        /// caller can keep editing it.
        /// </summary>
        public itart AdicionarItart(articulo art, decimal cant = 1, bool editando = true)
        {
            var itNew = new itart();
            itNew.factorpres = 1;

            AdicionarItart(itNew);
            SetArticulo(art, itNew);
            SetCantidadPres(cant, itNew, editando);
            return itNew;
        }

        /// <summary>
        /// Uses the document's supplier; a document without one passes null.
        /// </summary>
        public void setVrCostoSugerido(itart it, bool totalizar = true)
        {
            var proveedorID = Documento.terceroID1;
            setVrCostoSugerido(it, proveedorID, totalizar);
        }

        /// <summary>
        /// The suggested cost has two sources. When the parameter is on, it is the first
        /// supplier-product record's vrcosto, or 0 when there is no record or its cost is null.
        /// Otherwise it is the last purchase cost without other costs, and factorpres is passed so
        /// the cost matches the line's presentation. The line is then recomputed with cost as the
        /// priority.
        /// </summary>
        public void setVrCostoSugerido(itart it, string? proveedorID, bool totalizar)
        {
            decimal vrcostosugerido = 0;
            if (ObtenerCostoCompraArticuloDesdeProvartParaCompra)
            {
                // The utility receives this builder's unit of work and factory, cast to the EF
                // types it takes.
                var modifyListGridSupplierUtility =
                    new PurchaseOrderSupplierUtility((UnitOfWorkEF)UOW, (Func<UnitOfWorkEF>)this.DelegateCreateUoW);

                var productIds = new List<string>();
                productIds.Add(it.articuloID);

                var provartLst =
                    modifyListGridSupplierUtility.GetCurrentProductCostBySupplierSynchronous(
                        productIds, proveedorID);

                if (provartLst.Any())
                {
                    vrcostosugerido = provartLst.First()
                        .vrcosto ?? 0;
                }
            }
            else
            {
                // The data area id is passed as text, and the supplier is passed so the lookup can
                // use it.
                vrcostosugerido = InventoryUtility.GetUltcostcompra(OC, Documento.areadatosID.ToString(),
                    TipoCostoCompra.Costo_sin_otroscostos, it.articuloID, null, it.factorpres, proveedorID: proveedorID);
            }

            it.vrcosto = vrcostosugerido;
            CalculoHorizontal(it, ItartFields.Vrcosto, totalizar);
        }

        /// <summary>
        /// Each setter below writes one field and recalculates the line with that field as the
        /// priority. With totalizar false, the caller must run CalculoVertical afterwards.
        /// </summary>
        public void setVrCosto(decimal valor, itart it, bool totalizar = true)
        {
            it.vrcosto = valor;
            CalculoHorizontal(it, ItartFields.Vrcosto, totalizar);
        }

        public void setVrCostoTotal(decimal valor, itart it, bool totalizar = true)
        {
            it.vrcostototal = valor;
            CalculoHorizontal(it, ItartFields.Vrcostototal, totalizar);
        }

        public void SetVrunit(decimal valor, itart it, bool totalizar = true)
        {
            it.vrunit = valor;
            CalculoHorizontal(it, ItartFields.Vrunit, totalizar);
        }

        /// <summary>
        /// The average cost is taken per base unit at the document date and scaled by the
        /// presentation factor, rounded to 2 places. An average of 1,234.567 with factor 12 gives
        /// 14,814.804, stored as 14,814.80.
        /// </summary>
        public void setVrCostoPromedioSugerido(itart it, bool totalizar = true)
        {
            var vrcostopromedio = InventoryUtility.Getcostpromedio(OC, Documento.areadatosID.ToString(),
                it.articuloID, Documento.fecha, true);

            it.vrcosto = decimal.Round(vrcostopromedio * it.factorpres, 2);
            CalculoHorizontal(it, ItartFields.Vrcosto, totalizar);
        }

        /// <summary>
        /// The rate id may be null; only piva is used in the arithmetic.
        /// </summary>
        public void SetIva(string? tarivaID, decimal piva, itart it, bool totalizar = true)
        {
            it.piva = piva;
            it.tarivaID = tarivaID;
            CalculoHorizontal(it, ItartFields.Piva, totalizar);
        }

        public void SetPdto(decimal valor, itart it, bool totalizar = true)
        {
            it.pdto = valor;
            CalculoHorizontal(it, ItartFields.Pdto, totalizar);
        }

        /// <summary>
        /// Applies the same discount to every line without totalizing each one, then totals once.
        /// </summary>
        public void SetPdtoTodo(decimal valor)
        {
            foreach (var it in Itarts)
            {
                SetPdto(valor, it, false);
            }

            CalculoVertical();
        }

        /// <summary>
        /// The local cost is derived from this value by multiplying by the document's exchange
        /// rate.
        /// </summary>
        public void setVrUnitExtranjero(decimal valor, itart it, bool totalizar = true)
        {
            it.vrunitextranjero = valor;
            CalculoHorizontal(it, ItartFields.Vrunitextranjero, totalizar);
        }

        /// <summary>
        /// Toggles the bonus flag (especial). When a line becomes a bonus and asumiriva is false,
        /// its VAT and consumption tax are zeroed. When asumiriva is true, the article's rate and
        /// consumption tax are restored. When the flag is cleared, the article's values are always
        /// restored. In CalculoVertical, bonus lines stay out of the subtotal and the consumption
        /// tax total, but their VAT is still summed.
        /// </summary>
        public void SetItemBonificado(itart it, bool asumiriva = true)
        {
            if (it == null)
                throw new ArgumentException("No se estableció el item para establecer como bonificado | quitar como bonificado");

            it.especial = !it.especial.GetValueOrDefault();
            var piva = it.articulo.tariva.piva;
            var iimpo = it.articulo.impoconsumo;

            if (it.especial.GetValueOrDefault())
            {
                if (asumiriva == false)
                {
                    it.piva = 0;
                    it.vricouni = 0;
                }
                else
                {
                    // When the line already has the article's rate, vricouni is left as it is,
                    // even if it was edited.
                    if (it.piva != piva)
                    {
                        it.piva = piva;
                        it.vricouni = iimpo;    
                    }
                }
            }
            else
            {
                it.piva = piva;
                it.vricouni = iimpo;
            }

            CalculoHorizontal(it, ItartFields.Ninguno, true);
        }
        /// <summary>
        /// VAT applies unless the values are non-deductible or the document type has noiva. When
        /// ivaAjustadoManual is set, no supplier check is made and the result is true. Otherwise
        /// the third party checked is the document supplier, or the line's own third party for an
        /// other-cost line. A simplified-regime or noiva third party makes VAT not apply, and no
        /// third party leaves it applicable.
        /// </summary>
        private bool EsAplicableIva(itart it)
        {
            var bApplies = true;

            if (ivaNoDescontable || TipDoc.noiva)
            {
                bApplies = false;
            }
            else if (!ivaAjustadoManual)
            {
                var fp = Documento.tercero;

                if (!string.IsNullOrEmpty(it.terceroID1))
                {
                    // Other-cost lines such as freight may be billed by a different third party,
                    // whose regime then decides.
                    if (it.otroscostos == true)
                    {
                        fp = it.tercero;
                    }
                }

                if (fp != null)
                {
                    if (fp.regimen == ClasesRegimen.Simplificado.Codigo || fp.noiva == true)
                    {
                        bApplies = false;
                    }
                }
            }

            return bApplies;
        }

        /// <summary>
        /// campoPriorizado names the field the user just entered; that field is taken as given and
        /// the others are derived from it. The steps run in this order: quantity, unit cost backed
        /// out from an entered total, the non-deductible base mode, unit value from cost and
        /// discount, foreign conversion, discount from unit value, discount amount, cost total,
        /// foreign total, VAT, consumption tax, VAT withholding, cost plus taxes, and finally an
        /// optional totalization. NroItemRetFte is the mode CalcularReteIva uses; it keeps cost and
        /// foreign totals and keeps VAT when a VAT withholding rate exists.
        /// </summary>
        public void CalculoHorizontal(itart it,
            DocumentFields.ItartFields campoPriorizado = DocumentFields.ItartFields.Ninguno, bool totalizar = true)
        {
            // Quantity in base units: 3 boxes with factor 12 give 36.
            it.cantidad = it.cantidadpres * it.factorpres;

            // In VrCostoTotalMasIva mode these hold the line's total consumption tax and the VAT
            // backed out of the entered amount. Both are written back near the end.
            var vricouni = 0m;
            var vrTotalIvaDif = 0m;

            // Modes where the user typed a total. The unit cost is derived from it, and discounts
            // are cleared because the total is already net.
            if (campoPriorizado == DocumentFields.ItartFields.Vrcostototal ||
                campoPriorizado == DocumentFields.ItartFields.Vrtotalextranjero ||
                campoPriorizado == DocumentFields.ItartFields.VrCostoTotalMasIva)
            {
                var cantidadpres = it.cantidadpres;
                decimal vrcostototal = 0;
                var vrtotalextranjero = it.vrtotalextranjero;
                decimal vrcostosinimpuestos = 0;

                if (campoPriorizado == DocumentFields.ItartFields.VrCostoTotalMasIva)
                {
                    // An amount including taxes is split. With vricouni 100 and cantidad 10, the
                    // consumption tax is 1,000; an entered 12,900 leaves 11,900; with porceTemp
                    // 1.19 the cost total is 10,000.00 and the VAT is 1,900. When VAT does not
                    // apply, the divisor is 1 and the VAT part is 0.
                    vricouni = it.vricouni * it.cantidad.Value;
                    vrcostosinimpuestos = it.vrcostototalconiva - vricouni;
                    var porceTemp = 1 + it.piva.ToPercent();

                    if (!EsAplicableIva(it))
                        porceTemp = 1;

                    it.vrcostototal = decimal.Round(vrcostosinimpuestos / porceTemp, 2);
                    vrTotalIvaDif = vrcostosinimpuestos - it.vrcostototal;
                }

                vrcostototal = it.vrcostototal;
                vrtotalextranjero = it.vrtotalextranjero;
                it.pdto = 0;
                it.pdto1 = 0;
                it.pdto2 = 0;
                it.pdto3 = 0;

                // A zero quantity is divided as 1 only when the document type allows zero
                // quantities, so the unit cost then equals the total. A total of 1,000 over
                // cantidadpres 4 gives 250.00.
                if (cantidadpres != 0 || TipDoc.permicantcero)
                {
                    var tempVrCosto = decimal.Round(vrcostototal / (cantidadpres != 0 ? cantidadpres : 1), 2);

                    // In foreign-total mode the foreign unit value is rounded to 5 places and the
                    // local cost follows from the exchange rate; a missing rate gives a cost of 0.
                    if (campoPriorizado == DocumentFields.ItartFields.Vrtotalextranjero)
                    {
                        var tempVrUnitExtranjero = decimal.Round(
                            (vrtotalextranjero ?? 0) / (cantidadpres != 0 ? cantidadpres : 1), 5);
                        it.vrunitextranjero = tempVrUnitExtranjero;
                        tempVrCosto = it.vrunitextranjero.Value * (Documento.tasacambiof ?? 0);
                    }

                    it.vrcosto = tempVrCosto;
                    it.vrunit = it.vrcosto;
                }
                else if (it.otroscostos == false)
                {
                    it.vrcosto = 0;
                    it.vrunit = it.vrcosto;
                    it.vrunitextranjero = 0;
                    it.vrcostototal = 0;
                    it.vrtotalextranjero = 0;
                }
            }

            // The user entered vrvalor2 as a base without VAT. VAT is added and the result is
            // divided by the presentation quantity, without rounding, to give cost and unit value.
            // A base of 1,000 with VAT 190 over 2 units gives 595 each. Discounts, VAT and
            // consumption tax are zeroed.
            if (campoPriorizado == ItartFields.Vrvalor2BaseIvaNoDescontable)
            {
                it.vriva = 0;
                it.vricouni = 0;
                it.pdto = 0;
                it.pdto1 = 0;
                it.pdto2 = 0;
                it.pdto3 = 0;
                it.vrdto = 0;
                var vrcosunicon = it.vrvalor2 ?? 0;
                var iva = Core.Taxes.ImpuestosUtil.CalcularVrIvaCosto(vrcosunicon, it.piva, this.redondiva);
                var vrunit = vrcosunicon + iva;

                if (it.cantidadpres != 0)
                {
                    var vrcost = vrunit / it.cantidadpres;
                    it.vrcosto = vrcost;
                    it.vrunit = vrcost;
                }
                else
                {
                    it.vrcosto = 0;
                    it.vrunit = 0;
                }
            }

            // After a cost or discount is entered, the unit value is the cost less the discount.
            // When the document type uses an exchange rate, the foreign unit value is derived and
            // rounded to 4 places, or set to 0 when there is no rate.
            if (campoPriorizado == ItartFields.Vrcosto ||
                campoPriorizado == ItartFields.Pdto)
            {
                it.vrunit = it.vrcosto * (1 - it.pdto.ToPercent());

                if (TipDoc.aplicatasacambio)
                {
                    it.vrunitextranjero =
                        (Documento.tasacambiof ?? 0) != 0 ? Math.Round(it.vrunit / (Documento.tasacambiof ?? 0), 4) : 0;
                }
            }

            // Used when a foreign unit value is entered and by AplicarTasaCambioTodo after a rate
            // change. Any discount is dropped, so unit value equals cost.
            if (campoPriorizado == ItartFields.Vrunitextranjero)
            {
                it.vrcosto = (it.vrunitextranjero ?? 0) * (Documento.tasacambiof ?? 0);
                it.pdto = 0;
                it.vrunit = it.vrcosto;
            }

            // Revisa si se modificó porcentaje total, para calcular los porcentajes parciales.
            if (campoPriorizado == ItartFields.Pdto && it.pdto != (it.pdto1 + it.pdto2 + it.pdto3))
            {
                // The entered total discount no longer equals the sum of the partial discounts, so
                // the partial discounts are cleared rather than left inconsistent.
                it.pdto1 = 0;
                it.pdto2 = 0;
                it.pdto3 = 0;
            }

            // Cuando se modifica el vr unitario (con costo), debe calcular nuevamente el porcentaje
            if (campoPriorizado == ItartFields.Vrunit && it.vrcosto != 0)
            {
                // A unit value above the cost gives a negative discount, that is a surcharge,
                // rounded to 2 places: cost 100 and unit 125 give -25.00. A unit value more than
                // twice the cost, such as 250 on 100, gives -150 and is rejected. A zero cost
                // skips this block and keeps the old discount.
                if (it.vrunit >= it.vrcosto)
                {
                    var pdto = -Math.Round((it.vrunit / it.vrcosto - 1m) * 100, 2);

                    if (pdto > 100 || pdto < -100)
                    {
                        throw new ApplicationException(
                            $@"El porcentaje de descuento {pdto.ToString()} es incoherente. La formula es ValorCosto: {it.vrcosto} / ValorUnitario: {it.vrunit}");
                    }

                    it.pdto = pdto;
                }
                else
                {
                    // A lower unit value gives a positive discount that is not rounded: cost 300
                    // and unit 200 give 33.333….
                    var pdto = (1 - it.vrunit / it.vrcosto) * 100;

                    it.pdto = pdto;
                }
            }

            // The discount amount is stored as a negative value: 4 units at 50 with a discount of
            // 10 give -20.00. A surcharge gives a positive amount.
            it.vrdto = Math.Round(it.cantidadpres * it.vrcosto * (it.pdto * -1m / 100m), 2);

            // The cost total is recomputed by the item itself except when it was entered, the line
            // is an other cost, or this is the withholding pass.
            if (campoPriorizado != DocumentFields.ItartFields.Vrcostototal
                && campoPriorizado != DocumentFields.ItartFields.VrCostoTotalMasIva
                && it.otroscostos != true
                && campoPriorizado != DocumentFields.ItartFields.NroItemRetFte)
            {
                it.vrcostototal = it.CalcularVrCostoTotal(TipDoc.permicantcero);
            }

            // Foreign total is foreign unit value times presentation quantity, rounded to 4
            // places. It is skipped when the foreign total was entered and during the withholding
            // pass.
            if (campoPriorizado != DocumentFields.ItartFields.Vrtotalextranjero
                && campoPriorizado != DocumentFields.ItartFields.NroItemRetFte)
            {
                if (TipDoc.aplicatasacambio)
                    it.vrtotalextranjero = decimal.Round((it.vrunitextranjero ?? 0) * it.cantidadpres, 4);
            }

            // VAT is not touched when it was entered directly. In the withholding pass it is
            // recomputed only when the document has no VAT withholding rate, and in cost-plus-VAT
            // mode it is set further down. Each recompute clears vrreteiva first. With
            // ivaAjustadoManual set, the existing VAT is kept, and when VAT does not apply it
            // becomes 0.
            if (campoPriorizado != DocumentFields.ItartFields.Vriva)
            {
                if (campoPriorizado != DocumentFields.ItartFields.NroItemRetFte ||
                    Documento.tareteiva == null)
                {
                    if (campoPriorizado != DocumentFields.ItartFields.VrCostoTotalMasIva)
                    {
                        it.vrreteiva = 0;

                        if (EsAplicableIva(it))
                        {
                            if (!ivaAjustadoManual)
                            {
                                var vricalc = Core.Taxes.ImpuestosUtil.CalcularVrIvaCosto(it.vrcostototal, it.piva,
                                    this.redondiva);

                                it.vriva = vricalc;
                            }
                        }
                        else
                        {
                            it.vriva = 0;
                        }
                    }
                }
            }

            // Uses the VAT backed out earlier, so cost, VAT and consumption tax add back up to the
            // entered amount.
            if (campoPriorizado == DocumentFields.ItartFields.VrCostoTotalMasIva)
            {
                it.vriva = vrTotalIvaDif;
            }

            // An entered consumption tax total is spread per base unit; a null or zero quantity
            // zeroes both fields.
            if (campoPriorizado == DocumentFields.ItartFields.Vrico)
            {
                if (it.cantidad.HasValue && it.cantidad != 0)
                    it.vricouni = it.vrico / it.cantidad.Value;
                else
                {
                    it.vricouni = 0;
                    it.vrico = 0;
                }
            }

            // The cost total is split into a base without VAT (vrvalor2) and a VAT part
            // (vrvalor3). When the base itself was entered, vrvalor2 is kept as typed. With a
            // total of 1,190 and a divisor of 1.19, the split is 1,000 and 190.
            if (ivaNoDescontable)
            {
                if (campoPriorizado != DocumentFields.ItartFields.Vrvalor2BaseIvaNoDescontable)
                {
                    it.vrvalor2 = it.cantidad == null || it.cantidad == 0
                        ? 0
                        : decimal.Round(it.vrcostototal / (1 + it.piva.ToPercent()), 2);
                }

                it.vrvalor3 = it.vrcostototal - (it.vrvalor2 ?? 0);
            }

            // Consumption tax total is the per-unit value times base quantity, except when the
            // total was entered or in cost-plus-VAT mode.
            if (campoPriorizado != DocumentFields.ItartFields.Vrico
                && campoPriorizado != DocumentFields.ItartFields.VrCostoTotalMasIva)
            {
                it.vrico = it.vricouni * it.cantidad.Value;
            }

            if (campoPriorizado == DocumentFields.ItartFields.VrCostoTotalMasIva)
            {
                it.vrico = vricouni;
            }

            // For a simplified-regime supplier, vrreteiva is added to vriva. Then, with a VAT
            // withholding rate and a taxed line, GetVrTarete receives the line VAT and the sum of
            // cost totals of every taxed line in the document. For a simplified-regime supplier,
            // the line's VAT is then replaced by the withheld amount.
            if (campoPriorizado != DocumentFields.ItartFields.VrReteIva)
            {
                var fp = Documento.tercero;
                var id = Documento.tareteiva;

                if (fp?.regimen == ClasesRegimen.Simplificado.Codigo)
                    it.vriva = it.vriva + it.vrreteiva;

                if (id != null)
                    if (it.piva != 0)
                    {
                        // Grouping by a constant puts all lines in one group, so both sums come
                        // from one query.
                        var valoriva = (from valorgrav in Itarts
                                group valorgrav by "constant"
                                into g
                                select new
                                {
                                    svgrav = g.Sum(valorgrav => valorgrav.piva != 0 ? valorgrav.vrcostototal : 0),
                                    svnograv = g.Sum(valorgrav => valorgrav.piva == 0 ? valorgrav.vrcostototal : 0)
                                })
                            .FirstOrDefault()
                            .svgrav;

                        if (fp != null)
                        {
                            it.vrreteiva = Core.Taxes.ImpuestosUtil.GetVrTarete(id, it.vriva,
                                RetenerSiempreAProveedor,
                                valoriva);

                            if (fp.regimen == ClasesRegimen.Simplificado.Codigo)
                                it.vriva = it.vrreteiva;
                        }
                    }
            }

            // Cost plus taxes is refreshed, except in the mode where that amount is the user's
            // input.
            if (campoPriorizado != ItartFields.VrCostoTotalMasIva)
            {
                CalcularVrCostoTotalMasImpuestos(it);
            }

            if (totalizar)
                CalculoVertical();
        }

        /// <summary>
        /// Sums all lines into document totals. The VAT withholding pass must run before the loop
        /// so that the per-line VAT and vrreteiva being summed are current. Withholdings are
        /// computed before Documento.vriva and the other totals are assigned, and the final total
        /// is then rebalanced.
        /// </summary>
        public void CalculoVertical()
        {
            var vrsubtotal = 0m;
            var vrsubtotalex = 0m;
            var vriva = 0m;
            var vrico = 0m;
            var vrotroscostosgravados = 0m;
            var vrreteiva = 0m;
            var vrcostosinimp = 0m;
            var vrnoivai = 0m;

            // Taxed and exempt sums cover every line, including bonus and other-cost lines.
            var sumas = (from valorgrav in Itarts
                group valorgrav by "constant"
                into g
                select new
                {
                    svgrav = g.Sum(valorgrav => valorgrav.piva != 0 ? valorgrav.vrcostototal : 0),
                    svnograv = g.Sum(valorgrav => valorgrav.piva == 0 ? valorgrav.vrcostototal : 0)
                })
                .FirstOrDefault();

            var vrgravado = sumas?.svgrav ?? 0;
            var vrexcento = sumas?.svnograv ?? 0;

            // false is required here: true would call CalculoVertical again from inside itself.
            CalcularReteIva(false);

            foreach (var it in Itarts)
            {
                var especial = it.especial == true;
                var otroscostos = it.otroscostos == true;

                // A line with no quantity or no total stops being an other cost. The local flag
                // was captured first, so this pass still treats the line as an other cost and
                // later passes treat it as a normal line.
                if (otroscostos &&
                    (it.cantidad == null || it.cantidad == 0 || it.vrcostototal == 0))
                {
                    it.otroscostos = false;
                }

                if (!especial)
                {
                    vrico += it.vrico;
                }

                // Only lines that are neither bonus nor other cost make up the subtotal and
                // foreign subtotal.
                if (!especial & !otroscostos)
                {
                    vrsubtotal += it.vrcostototal;
                    vrsubtotalex += it.vrtotalextranjero ?? 0;
                }

                // Other costs are kept apart from the subtotal, and the taxed ones are also added
                // to the withholding base.
                if (otroscostos)
                {
                    vrcostosinimp += it.vrcostototal;
                    if (it.piva != 0)
                        vrotroscostosgravados += it.vrcostototal;
                }

                if (ivaNoDescontable)
                {
                    if ((it.vrvalor2 ?? 0) != 0)
                        vrnoivai += it.vrvalor2 ?? 0;
                }

                vriva += it.vriva;
                vrreteiva += it.vrreteiva;
                // Rebuilds the line's special taxes, which also sets the vribuaicui summed just
                // after the loop.
                CalcularVrImptoUltraPro(it);
            }

            Documento.vrsubtotal = vrsubtotal;
            Documento.vribuaicui = Itarts.Sum(i => i.vribuaicui);
            // The withholding base is the subtotal, or the non-deductible bases when
            // ivaNoDescontable is set, plus taxed other costs. A subtotal of 1,000 with 100 of
            // taxed freight gives 1,100.
            var baseSubtotIva = Documento.vrsubtotal;
            if (ivaNoDescontable)
                baseSubtotIva = vrnoivai;

            baseSubtotIva += vrotroscostosgravados;

            // The special tax summed from the lines in this pass is used here. Documento.vripocon
            // is set to the same sum a few lines further down.
            var sumaOtrosCostosBaseRetencion =
                Documento.tercero != null && Documento.tercero.sumaricobaseretfte == true
                    ? vrico
                    : 0;


            // The other costs summed in this pass are passed here, rounded as Documento.vrfletes
            // is after this call.
            CalcularRetefuente(baseSubtotIva + sumaOtrosCostosBaseRetencion,
                Math.Round(vrcostosinimp, 2));

            // ICA and CREE use the base without the consumption tax that source withholding may
            // add.
            CalcularReteICa(baseSubtotIva);
            CalcularReteCREE(baseSubtotIva);
            Documento.vriva = vriva;
            Documento.vrexcento = vrexcento;
            Documento.vrgravado = vrgravado;
            Documento.vripocon = vrico;
            Documento.vrretei = vrreteiva;

            var vrtot = 0m;
            // Subtotal plus VAT, less each withholding and the fire-tax surcharge, plus
            // consumption tax and other costs. For example, 1,000 + 190 − 25 − 28.50 + 100 gives
            // 1,236.50.
            vrtot = Documento.vrsubtotal + Documento.vriva;
            vrtot -= Documento.vrretef;
            vrtot -= Documento.vrretecree;
            vrtot -= Documento.vrretei;
            vrtot -= Documento.vrreteic;
            vrtot -= Documento.vrbomberil;
            vrtot += Documento.vripocon;
            vrtot += vrcostosinimp;
            Documento.vrfletes = Math.Round(vrcostosinimp, 2);
            Documento.vrtotal = Math.Round(vrtot, 2);
            // Per-line special taxes are added after rounding, then DiferenciaContab is added, or
            // subtracted for documents of class RedondeoDecimales.
            Documento.vrtotal += ItartImptos.Sum(t => t.vrimpuesto);
            Documento.vrtotal =
                Documento.vrtotal +
                (DiferenciaContab * (InfoClaseDoc.Enumeracion == ClaseComprobanteEnum.RedondeoDecimales ? -1 : 1));
            // The foreign total is only the foreign subtotal of normal lines, without taxes or
            // withholdings.
            Documento.vrtotalextranjero = vrsubtotalex;

            // A single payment line always mirrors the total; false avoids another totalization.
            if (Documento.itfpagos.Count == 1)
            {
                var ifp = Itfpagos.First();
                SetVrfpago(Documento.vrtotal, ifp, false);
            }

            OnTotalDocChanged();
        }

        /// <summary>
        /// Recomputes every line in the general mode with no priority field, then totals once.
        /// </summary>
        public void CalculoHorizTodo()
        {
            foreach (var it in Itarts)
                CalculoHorizontal(it, totalizar: false);
            
            CalculoVertical();
        }

        /// <summary>
        /// Refreshes only cost plus taxes on each line, with no other recalculation and no totals.
        /// </summary>
        public void CalcularAgregadosTemporales()
        {
            foreach (var it in Itarts)
            {
                CalcularVrCostoTotalMasImpuestos(it);
            }
        }

        private void CalcularVrCostoTotalMasImpuestos(itart it)
        {
            it.vrcostototalconiva =
                it.vrcostototal +
                it.vriva +
                it.vrico;
        }

        /// <summary>
        /// After the exchange rate changes, every line is repriced from its foreign unit value,
        /// which also drops its discount.
        /// </summary>
        public void AplicarTasaCambioTodo()
        {
            foreach (var it in Itarts)
                CalculoHorizontal(it, ItartFields.Vrunitextranjero, false);

            CalculoVertical();
        }

        /// <summary>
        /// Runs only when the document has a source withholding rate. It rejects the withholding
        /// when the company is a withholding agent and the supplier is a self-withholder.
        /// </summary>
        public void ValidarReteFte()
        {
            if (Documento.tarete == null)
                return;

            try
            {
                var proveedor = Documento.tercero;

                // Single throws unless the company query returns exactly one row.
                if (((UnitOfWorkEF)UOW).EmpresaRepo.GetEmpresaQueryable().Select(emp => emp.agenret)
                        .Single() == true
                    && proveedor != null
                    && proveedor.autorete == true)
                {
                    throw new ApplicationException(
                        "El proveedor elegido esta clasificado como gran autoretenedor. Quite la retención.");
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Valida si se aplica ReteIva y su es aplicable del lado del proveedor o empresa.
        /// </summary>
        public void ValidarReteIva()
        {
            // Runs only when a VAT withholding rate is set and a supplier exists.
            if (Documento.tareteiva == null)
                return;

            try
            {
                var proveedor = Documento.tercero;

                if (proveedor != null)
                {
                    // A company that is not a large taxpayer cannot withhold VAT from a
                    // large-taxpayer supplier or from a common-regime supplier outside the simple
                    // taxation regime. A large-taxpayer company is stopped only for large-taxpayer
                    // suppliers.
                    if (EmpresaGranContribuyente == false)
                    {
                        if (proveedor.grancontr == true || (proveedor.regimen == ClasesRegimen.Comun.Codigo &&
                                                            proveedor.regimensimpletributacion == false))
                        {
                            throw new ApplicationException(
                                "El proveedor elegido esta clasificado como regimen común, y la empresa no es gran contribuyente. Quite este ReteIva");
                        }
                    }
                    else
                    {
                        if (proveedor.grancontr == true)
                        {
                            throw new ApplicationException(
                                "El proveedor elegido esta clasificado como gran contribuyente. Quite este ReteIva");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Aplica RetencionFuente en el campo de documento vrretef
        /// </summary>
        public void CalcularRetefuente(decimal subtot,
            decimal VrFletes = 0)
        {
            // With no rate, the withholding is 0. When the parameter is on and the base is 0, as
            // on a document with only freight, the other costs become the base instead.
            var tar = Documento.tarete;

            if (tar != null)
            {
                if (ParametrosCompra.CalcularReteFuenteOtrosCostos.Value &&
                    subtot == 0)
                {
                    Documento.vrretef = Core.Taxes.ImpuestosUtil.GetVrTarete(tar, VrFletes,
                        RetenerSiempreAProveedor, vrBASEdocrela);

                    return;
                }

                Documento.vrretef = Core.Taxes.ImpuestosUtil.GetVrTarete(tar, subtot,
                    RetenerSiempreAProveedor, vrBASEdocrela);
                return;
            }

            Documento.vrretef = 0;
        }

        /// <summary>
        /// Aplica Retencion Cree en el campo de documento vrretecree.
        /// </summary>
        public void CalcularReteCREE(decimal subtot)
        {
            // With no CREE rate, the withholding is 0.
            var tar = Documento.taretecree;

            if (tar != null)
            {
                Documento.vrretecree = Core.Taxes.ImpuestosUtil.GetVrTarete(tar, subtot,
                    RetenerSiempreAProveedor, vrBASEdocrela);

                return;
            }

            Documento.vrretecree = 0;
        }

        /// <summary>
        /// Aplica ReteI en el campo de documento vrreteic y vrbomberil si existe tarete configurado.
        /// </summary>
        public void CalcularReteICa(decimal subtot)
        {
            // The fire-tax surcharge is computed on the ICA amount using the rate's linked
            // tarbomb. When the ICA amount is zero or negative, both fields are set to zero.
            var tar = Documento.tarica;

            if (tar != null)
            {
                Documento.vrreteic = Core.Taxes.ImpuestosUtil.GetVrTarete(tar, subtot,
                    RetenerSiempreAProveedor, vrBASEdocrela);

                if (Documento.vrreteic > 0)
                {
                    Documento.vrbomberil = Core.Taxes.ImpuestosUtil.GetVrTarete(tar.tarbomb,
                        Documento.vrreteic,
                        RetenerSiempreAProveedor);
                }
                else
                {
                    Documento.vrreteic = 0;
                    Documento.vrbomberil = 0;
                }

                return;
            }

            Documento.vrreteic = 0;
            Documento.vrbomberil = 0;
        }

        /// <summary>
        /// Aplica ReteIva a todos los items, se llama cada vez que se totaliza (CalculoVertico)
        /// </summary>
        /// <param name="totalizar">Si está deshabilitado, al final no se recalcula nada.</param>
        public void CalcularReteIva(bool totalizar = true)
        {
            // Each line runs in NroItemRetFte mode, which recomputes VAT withholding and keeps the
            // cost and foreign totals.
            foreach (var it in Itarts)
                CalculoHorizontal(it, ItartFields.NroItemRetFte, false);

            if (totalizar)
                CalculoVertical();
        }

        #endregion

        #region Items de Almacen

        /// <summary>
        /// True when any item has no warehouse; an empty list gives false.
        /// </summary>
        public static bool FaltaBodegaEnItems(List<itart> itarts)
        {
            return itarts.Any(it => string.IsNullOrEmpty(it.bodegaID));
        }

        #endregion

        #region Movimientos Financieros

        /// <summary>
        /// Spreads the first payment line's conditional discount over the lines in proportion to
        /// each cost total within the document subtotal, rounded to whole units. A subtotal of
        /// 10,000, a discount of 500 and a line of 2,500 give 125. Each share is rounded
        /// separately, so the shares need not add up to the discount exactly.
        /// </summary>
        public void ProrratDtosfinan()
        {
            if (Itfpagos.Count() == 0)
                throw new ApplicationException("No ha establecido una forma de pago");

            var vrto = Itfpagos.First().vrdtocond;
            foreach (var oItart in Itarts.ToList())
            {
                // Each line is cleared first, so a zero discount or zero subtotal leaves every
                // line null.
                oItart.vrdtofin = null;
                if (vrto != 0 && Documento.vrsubtotal != 0)
                {
                    var vrartic = decimal.Round(oItart.vrcostototal / Documento.vrsubtotal * vrto, 0);
                    oItart.vrdtofin = vrartic;
                }
            }
        }

        #endregion

        /// <summary>
        /// A null item is ignored. A detached entity is only detached, and a tracked one is marked
        /// for removal. Failures are wrapped, and listeners are notified before the optional
        /// totalization.
        /// </summary>
        public override void RemoveItart(itart it, bool ignoreCheckChildItem = false, bool totalize = true)
        {
            if (it == null)
                return;

            try
            {
                Documento.itarts.Remove(it);

                if (ItartRep.GetRepositoryEntityState(it) == RepositoryEntityState.Detached)
                    ItartRep.Detach(it);
                else
                    ItartRep.Remove(it);
            }
            catch (Exception e)
            {
                throw new Exception("Error quitando item de venta de la colección", e);
            }

            OnDetailChanged(DetailChangeType.Removed, it);

            if (totalize)
                CalculoVertical();
        }

        /// <summary>
        /// Acts only when there is exactly one payment line. With an exchange rate, it takes the
        /// foreign total and the local subtotal and recalculates that payment line. Otherwise it
        /// takes the document total.
        /// </summary>
        public override void RecalcItfFpago()
        {
            if (Itfpagos.Count() == 1)
            {
                var ifp = Itfpagos.SingleOrDefault();

                if (TipDoc.aplicatasacambio)
                {
                    ifp.vrfpagoex = Documento.vrtotalextranjero;
                    ifp.vrfpago = Documento.vrsubtotal;
                    CalculoHorizontaItfpago(ifp, totalizar: true);
                    return;
                }

                SetVrfpago(Documento.vrtotal, ifp);
            }
        }

        /// <summary>
        /// Trae los items (e inventario total) en que puede sacar la cantidad final del item (Cantidad Real) de la bodega del item.
        /// </summary>
        /// <returns>Items que exceden la cantidad final por la que el item quedaría en negativo.</returns>
        public List<ItemStockNegativo> ValidarExistenciaInventarioSalidas()
        {
            List<ItemStockNegativo> result = null;

            try
            {
                DateTime fechaHastaSaldo = OC.GetDateTime().FechaUltimoDia();

                // Per article and warehouse, lines loaded unchanged or modified whose stored
                // warehouse is the current one already count in the balance. Their original
                // quantity is therefore subtracted to get the net new quantity. A line saved with
                // 10, now 15, against a balance of 3 gives a net 5 above 3, so it is flagged.
                // Services are excluded.
                var saldos = from p in (from it in Itarts
                                        group it by new
                                        {
                                            art = it.articulo,
                                            it.bodegaID
                                        }
                                        into g
                                        select new
                                        {
                                            g,
                                            cantidad = g.Sum(it => it.cantidad)
                                        })
                             let CantidadOriginal = p.g.Sum(it => (decimal)((OC.Entry(it).State == EntityState.Modified ||
                                                                             OC.Entry(it).State == EntityState.Unchanged) &&
                                                                            OC.Entry(it).OriginalValues["bodegaID"] ==
                                                                            it.bodegaID
                                 ? OC.Entry(it).OriginalValues["cantidad"]
                                 : 0m))
                             let CantidadReal = p.cantidad - CantidadOriginal
                             let SaldoGeneral = InventoryUtility.GetSaldoCant(OC, p.g.Key.art.codigo, null,
                                 fechaHastaSaldo, null, false)
                             let SaldoPorBodega = InventoryUtility.GetSaldoCant(OC, p.g.Key.art.codigo,
                                 p.g.Key.bodegaID, fechaHastaSaldo, null, false)
                             where
                                 SaldoPorBodega < CantidadReal && p.g.Key.art.tipo !=
                                 TiposArticulo.Servicio.Codigo
                             select new
                             {
                                 p.cantidad,
                                 articuloID = p.g.Key.art.codigo,
                                 p.g.Key.art.tipo,
                                 p.g.Key.bodegaID,
                                 SaldoGeneral,
                                 SaldoPorBodega
                             };

                // Groups again, this time also by presentation, so one article and warehouse can
                // produce several rows. Balances add back the original quantity and are shown in
                // presentation units: a balance of 3 plus 10 original with factor 12 gives 13/12.
                result = (from p in (from it in Itarts
                                     group it by new
                                     {
                                         art = it.articulo,
                                         bod = it.bodega,
                                         ItNomPres = it.presentacion,
                                         ItFactorPres = it.factorpres
                                     }
                                     into g
                                     select new
                                     {
                                         g,
                                         cantidad = g.Sum(it => it.cantidad).Value
                                     })
                          let CantidadOriginal = p.g.Sum(it => (decimal)((OC.Entry(it).State == EntityState.Modified ||
                                                                          OC.Entry(it).State == EntityState.Unchanged) &&
                                                                         OC.Entry(it).OriginalValues["bodegaID"] ==
                                                                         it.bodegaID
                              ? OC.Entry(it).OriginalValues["cantidad"]
                              : 0m))
                          join it0 in saldos on p.g.Key.art.codigo equals it0.articuloID
                          where it0.bodegaID == p.g.Key.bod.codigo
                          let CantidadReal = p.cantidad - CantidadOriginal
                          where p.g.Key.art.tipo != TiposArticulo.Servicio.Codigo
                          select new ItemStockNegativo
                          {
                              articuloID = p.g.Key.art.codigo,
                              tipo = p.g.Key.art.tipo,
                              nomarticulo = p.g.Key.art.detalle + " - " + p.g.Key.ItNomPres,
                              bodegaID = p.g.Key.bod.codigo,
                              nombodega = p.g.Key.bod.nombre,
                              SaldoPorBodega = (it0.SaldoPorBodega + CantidadOriginal) / p.g.Key.ItFactorPres,
                              SaldoGeneral = (it0.SaldoGeneral + CantidadOriginal) / p.g.Key.ItFactorPres,
                              cantidad = p.cantidad,
                              cantidadpres = p.cantidad / p.g.Key.ItFactorPres,
                              cantidadreal = CantidadReal,
                              cantidadoriginal = CantidadOriginal
                          })
                    .ToList();
            }
            catch (Exception exv)
            {
                throw new ApplicationException("Error consultando existencias para validación de inventario.", exv);
            }

            return result;
        }

        /// <summary>
        /// Locks the stock rows for the document's articles and warehouses. For each article and
        /// warehouse it compares the balance with the stored original quantity (the current
        /// quantity for unsaved lines) minus the current quantity. Where the balance falls short,
        /// saved lines, largest quantity first, are reset to their original quantity until the
        /// remainder is covered. The document is then retotaled.
        /// </summary>
        public void ValidarExistenciaComprasYCorregir(string? areadatosID = null)
        {
            try
            {
                string strIDArticulos = string.Join(",", Itarts.Select(it => it.articuloID).ToArray());
                string strIDBodegas = string.Join(",", Itarts.Select(it => it.bodegaID).ToArray());

                var fechaHastaSaldo = OC.GetDateTime().FechaUltimoDia();

                // ToList makes sure the locking call is enumerated before any balance is read.
                OC.GetBloquearExistencias(null, strIDArticulos, strIDBodegas, areadatosID,
                    OC.CurrentTransactionStrEnterpriseID).ToList();

                var lic = (from p in (from it in Itarts
                                      group it by new
                                      {
                                          art = it.articulo,
                                          it.bodegaID
                                      }
                                      into g
                                      select new
                                      {
                                          g,
                                          g.Key.bodegaID
                                      })
                           let cantidad = p.g.Sum(it => Convert.ToDecimal(it.cantidad))
                           let CantidadOriginal = p.g.Sum(it => it.estadoproceso != (int)EstadoItem.Guardado
                               ? it.cantidad.Value
                               : it.cantidadoriginal ?? 0)
                           let CantidadReal = CantidadOriginal - cantidad
                           let SaldoPorBodega = InventoryUtility.GetSaldoCant(OC, p.g.Key.art.codigo,
                               p.bodegaID, fechaHastaSaldo, null, true)
                           where
                               SaldoPorBodega < CantidadReal && p.g.Key.art.tipo !=
                               TiposArticulo.Servicio.Codigo
                           select new
                           {
                               articuloID = p.g.Key.art.codigo,
                               nomarticulo = p.g.Key.art.detalle,
                               presentacion = (presentacion?)null,
                               cantidad,
                               cantidadpres = cantidad,
                               cantidadreal = CantidadReal,
                               cantidadoriginal = CantidadOriginal,
                               p.bodegaID,
                               SaldoGeneral = 0m,
                               SaldoPorBodega
                           })
                    .ToList();

                if (lic.Any())
                {
                    Trace.TraceInformation(
                        $"Se detecto que {lic.Count} artículos se volverán con inventario negativo. El sistema intentará corregir el problema.");
                }

                foreach (var sald in lic)
                {
                    var it_temp = Itarts.Where(t => t.articuloID == sald.articuloID && t.bodegaID == sald.bodegaID);
                    var invtotal = sald.cantidadreal;

                    // The remainder shrinks by each visited line's quantity. Lines that are not
                    // saved are not corrected, but their quantity still counts against the
                    // shortfall.
                    foreach (var it in it_temp.OrderByDescending(t => t.cantidad))
                    {
                        if (sald.SaldoPorBodega < invtotal)
                        {
                            if (it.estadoproceso == (int)EstadoItem.Guardado)
                            {
                                Trace.TraceInformation(
                                    $"Se corrige la cantidad del artículo '{sald.articuloID}-{sald.nomarticulo}'. Id item: {it.id}, cantidad actual: {it.cantidad}, cantidad corregida: {it.cantidadoriginal ?? 0}");
                                // Quantity is converted back to presentation units, and each
                                // correction totalizes on its own.
                                SetCantidadPres((it.cantidadoriginal ?? 0) / it.factorpres, it, true);
                            }

                            invtotal = invtotal - it.cantidad.Value;
                        }
                    }
                }

                CalculoVertical();
            }
            catch (Exception ex)
            {
                throw new ApplicationException("Error validando existencias de inventario.", ex);
            }
        }

        public void RevertirCantCruzaConItarts()
        {
            ((UnitOfWorkEF)UOW).DocumentoRepo.RevertirCantCruzaConItartsCompras(Itarts.ToList());
        }

        /// <summary>
        /// Lines whose otroscostos is null count as normal articles.
        /// </summary>
        public bool ExistenItemsConArticulosNormales()
        {
            return Itarts.Where(it => it.otroscostos.GetValueOrDefault(false) == false).Any();
        }

        /// <summary>
        /// Rebuilds the line's special taxes from its tax group, using values whose date range
        /// covers the document date. Only the bag tax and the alcohol tax produce rows. The bag tax
        /// is base quantity times the article's unit value: 3 bags at 50 give 150.00. The alcohol
        /// tax is cost total times the value as a percent: 200,000 at 5 gives 10,000.00. When
        /// several taxes match, vribuaicui keeps the last amount.
        /// </summary>
        public void CalcularVrImptoUltraPro(itart itsel)
        {
            var fechaDoc = Documento.fecha.Date;
            // The query runs when the foreach enumerates it, after the old rows have been removed.
            var visuimptos = (from t in OC.grupoimptodetalle
                              join imptoval in OC.imptovalorimpuesto on t.imptoimpuestoID equals imptoval.impuestoID
                              where t.grupoimptoID == itsel.grupoimptoID
                                    && imptoval.fechadesde <= fechaDoc
                                    && imptoval.fechahasta >= fechaDoc
                              select new
                              {
                                  t.imptoimpuestoID,
                                  imptoval.imptoimpuesto.claseimpuesto,
                                  imptoval.fechadesde,
                                  imptoval.fechahasta,
                                  imptoval.valor,
                                  imptoval.limiteminimo
                              });

            // A snapshot is taken because removing rows changes the collection being filtered.
            // totalizar stays false, since this method runs inside CalculoVertical's loop.
            foreach (var itartimpto in Documento.itartimptos.Where(t => t.itart == itsel).ToList())
                RemoveItartImpto(itartimpto);

            foreach (var tempimpto in visuimptos)
            {
                switch (tempimpto.claseimpuesto)
                {
                    case (int)ClaseImpuestoEnum.INCBolsa:
                    case (int)ClaseImpuestoEnum.ImpuestoNacionalAlcoholVinoCerveza:
                        var itartimpto = new itartimpto();
                        itartimpto.itart = itsel;
                        itartimpto.imptoimpuestoID = tempimpto.imptoimpuestoID;
                        itartimpto.vrbase = itsel.vrcostototal;

                        if (tempimpto.claseimpuesto == (int)ClaseImpuestoEnum.INCBolsa)
                        {
                            itartimpto.imptoundcantidad = itsel.cantidadpres;
                            itartimpto.imptoundvalor = itsel.articulo.vrunitibua;
                            itartimpto.vrimpuesto = decimal.Round((itsel.cantidad ?? 0) * itsel.articulo.vrunitibua, 2);
                        }

                        if (tempimpto.claseimpuesto == (int)ClaseImpuestoEnum.ImpuestoNacionalAlcoholVinoCerveza)
                        {
                            itartimpto.tasa = tempimpto.valor;
                            itartimpto.vrimpuesto = decimal.Round(itsel.vrcostototal * (tempimpto.valor / 100), 2);
                        }

                        itsel.vribuaicui = itartimpto.vrimpuesto;
                        AddItartImpto(itartimpto);
                        break;
                }
            }
        }

        /// <summary>
        /// Adding a tax row that is already present does nothing. Otherwise the row is tracked,
        /// linked back to the document and announced.
        /// </summary>
        public void AddItartImpto(itartimpto itImpto)
        {
            if (Documento.itartimptos.Contains(itImpto))
                return;

            Documento.itartimptos.Add(itImpto);
            ItartImptoRep.Add(itImpto);
            itImpto.documento = Documento;
            OnDetailChanged(DetailChangeType.Added, itImpto);
        }

        /// <summary>
        /// A null row or one already marked deleted is ignored. Detached rows are detached and
        /// tracked ones are removed. Totalizing is off by default, so calls made from within
        /// CalculoVertical do not recurse.
        /// </summary>
        public virtual void RemoveItartImpto(itartimpto itartimpto, bool totalizar = false)
        {
            if (itartimpto == null)
                return;

            if (ItartImptoRep.GetRepositoryEntityState(itartimpto) == RepositoryEntityState.Deleted)
                return;

            Documento.itartimptos.Remove(itartimpto);
            itartimpto.documentID = -1;

            if (ItartImptoRep.GetRepositoryEntityState(itartimpto) == RepositoryEntityState.Detached)
                ItartImptoRep.Detach(itartimpto);
            else
                ItartImptoRep.Remove(itartimpto);

            OnDetailChanged(DetailChangeType.Removed, itartimpto);

            if (totalizar)
                CalculoVertical();
        }
    }
}
