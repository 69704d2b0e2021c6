/*
 * Builds an inventory note document as a list of itart lines on top of DocumentBuilderItartBase.
 * Each line takes its article, default presentation and conversion factor, then CalculoHorzItart
 * derives quantity, cost totals and IVA for that line. CalculoVerticalItart then sums the line
 * costs into the document totals. Each vertical pass ends with CalcAgregadosTemp, which refreshes
 * the positive and negative quantity summaries. Origin and destination warehouses come from the
 * caller, the document type or the last line, and Validate copies them onto the lines before
 * saving. Repositories are assigned in InitializeRepositories and InitializeDocumentBuilder, which
 * the line-handling methods depend on.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using Fennetix.Common.Core.Extensions;
using Fennetix.Common.Data.Core;
using Fennetix.Common.Data.Core.Repositories;
using Fennetix.Common.WebApi.Client;
using ERP.Core.Exceptions;
using ERP.DAL.Repositories;
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using DecimalExtensions = Fennetix.Common.Core.Extensions.DecimalExtensions;

namespace ERP.Core
{

    public class InventoryNoteDocument : DocumentBuilderItartBase
    {
        ITerceroRepository terceroRep;
        public IArticuloRepository articuloRep;
        IRepository<presentacion> presentacionRep;
        public IInventdimRepository inventdimRep;

        /// <summary>
        /// New-document constructor. It relies on the base constructor having loaded TipDoc and
        /// InfoClaseDoc, and sets a destination warehouse only for warehouse transfers and transfer
        /// requests.
        /// </summary>
        public InventoryNoteDocument(IUnitOfWork UoW, string tipodocID, string machineName, Func<IUnitOfWork> delegateCreateUoW) : base(UoW, tipodocID, machineName, delegateCreateUoW)
        {
            SetBodegaOrigen();
            if (InfoClaseDoc.Codigo == ERP.Constants.ClasesComprobante.TrasladoEntreBodegas.Codigo || InfoClaseDoc.Codigo == ERP.Constants.ClasesComprobante.SolicitudDeTrasladoDeInventario.Codigo)
                SetBodegaDestino();
        }

        /// <summary>
        /// Existing-document constructor. It rebuilds the quantity summaries from the loaded lines
        /// and fills the origin warehouse only when the stored document has none.
        /// </summary>
        public InventoryNoteDocument(IUnitOfWork UoW, int documentoID, Func<IUnitOfWork> delegateCreateUoW)
            : base(UoW, documentoID, delegateCreateUoW)
        {
            CalcAgregadosTemp();
            if (string.IsNullOrEmpty(this.Documento.bodegaID))
                SetBodegaOrigen();
        }

        public InventoryNoteDocument(IUnitOfWork uow, documento doc, Func<IUnitOfWork> delegateCreateUoW)
            : base(uow, doc, delegateCreateUoW)
        {

        }

        public bool PermiteCantidadCero
        {
            // True only for the cost-leveling note class.
            get { return this.TipDoc.clasedoc == ERP.Constants.ClasesComprobante.NotaNiveladoraCostos.Codigo; }
        }

        /// <summary>
        /// When false, CalculoHorzItart sets each line's vriva to 0.
        /// </summary>
        public bool CalcIvaConsu { get; set; }

        public override void DefaultValuesForNewDocument()
        {
            base.DefaultValuesForNewDocument();
        }

        public override void InitializeRepositories()
        {
            base.InitializeRepositories();
            terceroRep = UOW.GetRepository<tercero>() as ITerceroRepository;
            articuloRep = UOW.GetRepository<articulo>() as IArticuloRepository;
            inventdimRep = UOW.GetRepository<inventdim>() as IInventdimRepository;
        }

        public override void InitializeDocumentBuilder()
        {
            base.InitializeDocumentBuilder();
            this.InventoryCompanySett = new InventoryCompanySettings(this.UOW);
            // presentacionRep is needed by ProcesarArticulo when editing, so lines must not be
            // processed before this runs.
            presentacionRep = this.UOW.GetRepository<presentacion>();
        }

        public InventoryCompanySettings InventoryCompanySett;

        bool _PermiteCalcAgregadosTemp = true;
        /// <summary>
        /// Setting this to false suspends CalcAgregadosTemp. Setting it back to true recalculates
        /// the summaries at once, so a bulk edit can run without repeated passes.
        /// </summary>
        public bool PermiteCalcAgregadosTemp
        {
            get { return _PermiteCalcAgregadosTemp; }
            set
            {
                _PermiteCalcAgregadosTemp = value;
                if (value == true)
                {
                    CalcAgregadosTemp();
                }
            }
        }
        /// <summary>
        /// A null article clears articuloID. Processing always runs in editing mode, so the default
        /// presentation and factor are reloaded.
        /// </summary>
        public void SetArticulo(articulo art, itart it)
        {
            it.articulo = art;
            it.articuloID = art?.codigo;
            ProcesarArticulo(it, true);
        }

        /// <summary>
        /// Procesa los campos tales como presentacion, cantidadpres, factor en base al articulo (al recuperarlo nuevamente)
        /// </summary>
        /// <param name="it"></param>
        public virtual void ProcesarArticulo(itart it, bool Editando = false)
        {
            articulo art = it.articulo;
            if (art == null)
            {
                // Without an article, the factor and presentation quantity are both forced to 0,
                // so the line's quantity becomes 0.
                this.SetFactorpres(Convert.ToInt32(0), it, false);
                this.SetCantidadPres(0, it, Editando);
            }
            else
            {
                try
                {
                    if (Editando == true)
                    {
                        // Uses the article's default presentation (predet) if one exists, and
                        // otherwise falls back to the article's own presentation name with factor
                        // 1. For example, a default box with factor 12 and cantidadpres 2 gives
                        // cantidad 24.
                        var pre = presentacionRep.Get(e => e.articuloID.Equals(art.codigo) && e.predet == true);
                        var nompre = pre != null ? pre.nombrepres : art.nombrepres;
                        this.SetPresentacion(nompre, it);
                        var factor = pre != null ? pre.factor : 1;
                        this.SetFactorpres(factor, it, Editando);
                    }
                    // The line's warehouse is reset to the document's origin warehouse even when
                    // not editing.
                    this.SetBodegaItem(it, Documento.bodegaID);
                }
                catch (Exception ex)
                {
                    // The original error is kept as the inner exception.
                    throw new Exception("Error procesando artículo", ex);
                }
            }
            if (art == null)
            {
                // Clears presentation and cost and runs a line calculation that also updates
                // totals, then stops before the cost and cost-center logic below.
                this.SetPresentacion(null, it);
                it.vrcosto = 0;
                CalculoHorzItart(it);
                return;
            }

            //Calc vrcosto
            if (Editando)
            {
                // For stock articles, unit cost is reset to 0 and propagated with Vrcosto as the
                // edited field without totaling. Other article types keep their current vrcosto.
                if (art.tipo == ERP.Constants.TiposArticulo.Articulo.Codigo)
                {
                    decimal vrcosto;
                    vrcosto = 0;

                    it.vrcosto = vrcosto;
                    CalculoHorzItart(it, Constants.DocumentFields.ItartFields.Vrcosto, false);
                }

                // The cost center is overwritten only when the article defines one, so an existing
                // line value survives otherwise.
                if (!string.IsNullOrEmpty(art.ccostoID))
                    it.ccostoID = art.ccostoID;
                CalculoVerticalItart();
            }
        }

        public void SetCantidadPres(decimal cantidadpres, itart it, bool totalizar = true)
        {
            it.cantidadpres = cantidadpres;
            // Marking CantidadPres as the edited field sends the line through the sign and
            // unit-cost adjustment in CalculoHorzItart.
            CalculoHorzItart(it, Constants.DocumentFields.ItartFields.CantidadPres, totalizar);
        }

        public void SetPresentacion(string nombrepres, itart it)
        {
            it.presentacion = nombrepres;
        }

        public void SetFactorpres(int factor, itart it, bool totalizar = true)
        {
            it.factorpres = factor;
            CalculoHorzItart(it, Constants.DocumentFields.ItartFields.FactorPres, totalizar);
        }

        public void SetInventDim(inventdim inventdimForSearch, itart it)
        {
            // If the search finds no matching dimension, or the search value is null, inventdimID
            // is left unchanged.
            if (inventdimForSearch != null)
            {
                var dim = this.inventdimRep.GetInventdim(inventdimForSearch);
                if (dim != null)
                    it.inventdimID = dim.id;
            }
        }

        public void SetInventDim(long? inventdimID, itart it)
        {
            // A null ID falls back to the dimension whose codigo is "AllBlank". If that row is
            // missing too, the line keeps a null ID.
            if (inventdimID == null)
            {
                var dim = UOW.GetRepository<inventdim>().Get(t => t.codigo.Equals("AllBlank"));
                if (dim != null)
                    inventdimID = dim.id;
            }

            it.inventdimID = inventdimID;
        }

        /// <summary>
        /// Bodega 1
        /// </summary>
        /// <param name="bodegaID"></param>
        public void SetBodegaOrigen(string bodegaID = null)
        {
            if (!string.IsNullOrEmpty(bodegaID))
                this.Documento.bodegaID = bodegaID;
            else
                this.Documento.bodegaID = this.TipDoc.bodegaID;

            if (string.IsNullOrEmpty(this.Documento.bodegaID))
            {
                var last = this.Itarts.LastOrDefault();
                if (last != null)
                    this.Documento.bodegaID = last.bodegaID;
            }
        }

        public void SetBodegaItem(itart it, string bodegaID)
        {
            it.bodegaID = bodegaID;
        }

        /// <summary>
        /// Bodega 2
        /// </summary>
        /// <param name="bodegaID"></param>
        public void SetBodegaDestino(string bodegaID = null)
        {
            this.Documento.bodega2ID = bodegaID;

            if (string.IsNullOrEmpty(this.Documento.bodega2ID))
                this.Documento.bodega2ID = this.TipDoc.bodega2ID;
        }

        /// <summary>
        /// Only removals trigger a recalculation here, and only while Totalizar is true. Additions
        /// are totaled by AddItart itself.
        /// </summary>
        protected override void Itarts_Changed(object sender, NotifyCollectionChangedEventArgs e)
        {
            base.Itarts_Changed(sender, e);

            switch (e.Action.ToString())
            {
                case "Remove":
                    if (Totalizar)
                    {
                        CalculoVerticalItart();
                        CalcAgregadosTemp();
                    }
                    break;
                case "Add":
                    break;
                default: break;

            }

        }

        public bool Totalizar { get; set; } = true;

        public bool CalcularCostoPorFactorPres { get; set; } = true;

        public bool ContainsArt(string artID)
        {
            // Compares articuloID exactly, so a null artID matches lines that have no article.
            return Itarts.Where(i => i.articuloID == artID).Count() > 0;
        }

        public bool ContainsArtReal(string artID)
        {
            return Itarts.Where(i => i.articuloID == artID).Any();
        }

        /// <summary>
        /// When no article has this code, the lookup gives null and the line is created without an
        /// article, with quantity 0. The line is not added to the document.
        /// </summary>
        public itart CreateItart(string artID, decimal cant = 1)
        {
            articulo art = articuloRep.Get(a => a.codigo.Equals(artID));
            return CreateItart(art, cant);
        }

        public itart CreateItart(articulo art, decimal cant = 1)
        {
            // cantidadpres is set before SetArticulo so the line calculation triggered by the
            // factor uses it. For example, cant 3 with factor 12 gives cantidad 36.
            itart it = new itart { cantidadpres = cant };
            this.SetArticulo(art, it);            
            return it;
        }

        public itart AddItart(string artID, decimal cant = 1, bool checkExistingArt = true)
        {
            itart it = CreateItart(artID, cant);
            AddItart(it, checkExistingArt);
            return it;
        }

        public itart AddItart(articulo art, decimal cant = 1, bool checkExistingArt = true)
        {
            itart it = CreateItart(art, cant);
            AddItart(it, checkExistingArt);
            return it;
        }

        /// <summary>
        /// Adding the same instance twice is a no-op. Repeating an article throws unless the line
        /// is especial or checkExistingArt is false. Lines without an article are never checked.
        /// </summary>
        public void AddItart(itart it, bool checkExistingArt = true)
        {
            if (Itarts.Contains(it))
                return;

            if (!string.IsNullOrEmpty(it.articuloID) && !it.especial.GetValueOrDefault() && checkExistingArt && ContainsArt(it.articuloID))
                throw new ValidationException("El artículo ya se encuentra en la lista y no se puede repetir");

            // A line with no order goes after the current highest one. For example, orders 1, 2
            // and 5 give 6, and the first line gets 1.
            if (it.orden == 0)
            {
                var max = this.Itarts.Any() ? this.Itarts.Max(its => its.orden) : 0;
                it.orden = max + 1;
            }

            // The line goes into both the document's collection and the repository before
            // listeners are notified and totals are recomputed.
            this.Documento.itarts.Add(it);
            this.ItartRep.Add(it);
            OnDetailChanged(DetailChangeType.Added, it);
            CalculoVerticalItart();
        }

        /// <summary>
        /// A null line is ignored. Otherwise the line is removed from the repository and the
        /// document, listeners are notified, and totals are always recomputed.
        /// </summary>
        public override void RemoveItart(itart it, bool ignoreCheckChildItem = false, bool totalize = true)
        {
            if (it == null)
                return;

            this.ItartRep.Remove(it);
            this.Documento.itarts.Remove(it);
            OnDetailChanged(DetailChangeType.Removed, it);
            CalculoVerticalItart();
        }

        /// <summary>
        /// campoDeEntrada names the field the user just edited, and the values derived from it are
        /// not overwritten. For example, vrcosto 1500, cantidadpres 2 and factorpres 12 give
        /// cantidad 24 and vrcostototal 36000. With vrprecio 2000, vrtotal is 4000.
        /// </summary>
        public void CalculoHorzItart(itart it, Constants.DocumentFields.ItartFields campoDeEntrada = Constants.DocumentFields.ItartFields.Ninguno, bool totalizar = true)
        {
            decimal cantidad = 0;

            //Cantidad
            it.cantidad = it.cantidadpres * it.factorpres;
            cantidad = it.cantidad.Value;
            if (campoDeEntrada != Constants.DocumentFields.ItartFields.CantidadIndividual)
                it.vrcostototal = Math.Round(it.vrcosto * cantidad);
            if (campoDeEntrada != Constants.DocumentFields.ItartFields.VrTotal)
                it.vrtotal = Math.Round(it.vrprecio * it.cantidadpres, 2);

            // For a CantidadPres edit, vrcostototal was just rebuilt from vrcosto, so unit cost
            // only changes sign. For a CantidadIndividual edit, the old total is kept and
            // redistributed. For example, 36000 over a new cantidad of 30 gives vrcosto 1200.
            if (campoDeEntrada == Constants.DocumentFields.ItartFields.CantidadIndividual || campoDeEntrada == Constants.DocumentFields.ItartFields.CantidadPres)
            {
                var cantpres = it.cantidadpres;
                // When the quantity is edited, the cost total takes the sign of the presentation
                // quantity, and unit cost is cost total divided by the individual quantity (presentation
                // quantity times factor); a zero quantity divides by 1 and the cost is kept non-negative.
                if ((cantpres < 0 && it.vrcostototal > 0) || (cantpres > 0 && it.vrcostototal < 0))
                    it.vrcostototal = it.vrcostototal * -1;

                var vrcosto = it.vrcostototal / (cantidad != 0 ? cantidad : 1);
                if (cantpres == 0 && vrcosto < 0)
                    vrcosto = vrcosto * -1;

                it.vrcosto = vrcosto;
                it.vrunit = it.vrcosto;
            }

            // The split into a pre-IVA part and an IVA part of the cost total runs only on lines
            // where both fields already hold values.
            if (it.vrvalor2.HasValue && it.vrvalor3.HasValue)
            {
                it.vrvalor2 = Math.Round(it.vrcostototal / (1 + it.piva.ToPercent()), 2); //Sin iva
                it.vrvalor3 = it.vrcostototal - it.vrvalor2.GetValueOrDefault(); //Solo iva
            }

            // IVA is based on the sale total, not the cost, and is rounded to whole units.
            it.vriva = this.CalcIvaConsu == true ? Math.Round(it.vrtotal * it.piva.ToPercent(), 0) : 0;

            if (totalizar)
                CalculoVerticalItart();
        }

        public void CalculoVerticalItart()
        {
            decimal vrcostototal = 0;
            // All lines are put in one group to sum taxed (piva not 0) and untaxed sale totals.
            // With no lines the result is null, which the ?? 0 fallbacks absorb.
            dynamic dic = this.Itarts.GroupBy(it => "constant").Select(g => new { svgrav = g.Sum(i => i.piva != 0 ? i.vrtotal : 0), svnograv = g.Sum(i => i.piva == 0 ? i.vrtotal : 0) }).FirstOrDefault();

            var subtotalGrav = dic?.svgrav ?? 0;
            var subtotalNoGrav = dic?.svnograv ?? 0;

            foreach (itart i in this.Itarts)
            {
                // In production entry notes, lines with a productoID are left out of the subtotal,
                // so only lines without one count toward the cost.
                if (this.InfoClaseDoc.Codigo == ERP.Constants.ClasesComprobante.NotaDeEntradaProduccion.Codigo)
                {
                    if (i.productoID == null)
                        vrcostototal += i.vrcostototal;
                }
                else
                    vrcostototal += i.vrcostototal;
            }

            // The document subtotal is the sum of line cost totals, not sale totals. vrtotal adds
            // whatever vriva the document already holds, because this method does not recompute
            // it.
            this.Documento.vrsubtotal = vrcostototal;
            this.Documento.vrtotal = Documento.vrsubtotal + Documento.vriva;

            CalcAgregadosTemp();
        }

        private decimal _cantPositiva;
        private decimal _cantNegativa;

        /// <summary>
        /// The change notification is raised only when the value actually changes.
        /// </summary>
        public decimal CantPositiva
        {
            get { return _cantPositiva; }
            set
            {
                if (value != _cantPositiva)
                {
                    _cantPositiva = value;
                    OnPropertyChanged("CantPositiva");
                }
            }
        }

        public decimal CantNegativa
        {
            get { return _cantNegativa; }
            set
            {
                if (value != _cantNegativa)
                {
                    _cantNegativa = value;
                    OnPropertyChanged("CantNegativa");
                }
            }
        }

        public decimal Filas
        {
            get { return this.Itarts.Count(); }
        }

        /// <summary>
        /// Calcula datos resumen de totales de grilla
        /// </summary>
        public void CalcAgregadosTemp()
        {
            // Returns at once while summaries are suspended through PermiteCalcAgregadosTemp.
            if (!PermiteCalcAgregadosTemp)
                return;

            decimal cantidadPositiva = 0;
            decimal cantidadNegativa = 0;

            // Lines are split by the sign of their presentation quantity, and zero adds nothing.
            // For example, 5, -2 and 3 give CantPositiva 8 and CantNegativa -2.
            foreach (var it in Itarts)
            {
                var cant = it.cantidadpres;
                if (cant > 0)
                    cantidadPositiva += cant;
                else
                    cantidadNegativa += cant;
            }

            CantPositiva = cantidadPositiva;
            CantNegativa = cantidadNegativa;
        }

        #region "Edicion de datos Maestro"
        public void SetVendedor(string vendedorID)
        {
            this.Documento.vendedorID = vendedorID;
        }

        #endregion

        /// <summary>
        /// Runs the base validation first, then defaults terceroID1 to the salesperson and rejects
        /// documents with no lines.
        /// </summary>
        public override async Task Validate(bool isCopied = false)
        {
            await base.Validate(isCopied);
            if (string.IsNullOrEmpty(Documento.terceroID1))
                Documento.terceroID1 = Documento.vendedorID;

            if (Itarts.Count() == 0)
                throw new Exceptions.ValidationException("No ha agregado ningún artículo al documento");

            // For transfers and transfer requests, the origin must exist and differ from the
            // destination, and every line is then assigned the destination warehouse.
            if (this.InfoClaseDoc.Codigo == ERP.Constants.ClasesComprobante.TrasladoEntreBodegas.Codigo || InfoClaseDoc.Codigo == ERP.Constants.ClasesComprobante.SolicitudDeTrasladoDeInventario.Codigo)
            {
                if (string.IsNullOrEmpty(this.Documento.bodegaID))
                    throw new ValidationException("No se especificó el almacen 'origen' para el traslado");

                    if (this.Documento.bodegaID == this.Documento.bodega2ID)
                    throw new ValidationException("El almacen origen y almacén destino no pueden ser los mismos");

                foreach (var it in this.Itarts)
                {
                    this.SetBodegaItem(it, this.Documento.bodega2ID);
                }

                // All lines were just set to bodega2ID, so this fails exactly when the destination
                // warehouse is empty.
                if (Itarts.Any(it => string.IsNullOrEmpty(it.bodegaID)))
                    throw new ERP.Core.Exceptions.ValidationException("Falta el almacén destino para algúno de las lineas del documento");
            }
            else if (!this.TipDoc.bodegaitem)
            {
                if (string.IsNullOrEmpty(this.Documento.bodegaID))
                    throw new ValidationException("No se especificó un almacén del cual sacar los artículos.");

                foreach (var it in this.Itarts)
                {
                    it.bodegaID = this.Documento.bodegaID;
                }
            }
        }
    }
}
