/*
 * Abstract document-builder layer that adds item (itart) handling on top of DocumentBuilderBase.
 * It covers warehouse assignment for the document and its items, article selection with tax and
 * variant loading, presentation-based quantities and per-item stock balances. The ID- and
 * entity-based constructors fill a missing document warehouse and rebuild the variant list from
 * the loaded items. SetArticulo feeds ProcesarArticulo, which picks a presentation, derives
 * cantidad as cantidadpres times factorpres, places the item in a warehouse and calls
 * PonerInfoStock. Validate enforces the warehouse rules, drops items without an article and
 * rejects inventoriable items that lack a VAT rate.
 */
using Fennetix.Common.Core.Extensions;
using Fennetix.Common.Data.Core.Repositories;
using ERP.Constants;
using ERP.Core.Exceptions;
using ERP.DAL;
using ERP.DAL.Repositories;
using ERP.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.Core
{
    //#####################################################################################
    public abstract class DocumentBuilderItartBase : DocumentBuilderBase
    {
        /// <summary>
        /// Repositories assigned by InitializeRepositories from the unit of work; the typed
        /// interfaces are obtained by casting the generic repository.
        /// </summary>
        protected ITerceroRepository TerceroRep;
        protected IRepository<tarbomb> tarbomRep;
        protected IRepository<tariva> tarivaRep;
        protected IRepository<grupoimpto> grupoimptoRep;
        protected IRepository<grupoimptodetalle> grupoimptodetalleRep;
        protected IRepository<imptoimpuesto> imptoimpuestoRep;
        protected IArticuloRepository articuloRep;
        protected IArticulobaseRepository articulobaseRep;
        protected IGrupoRepository grupoRep;
        protected IRepository<presentacion> presentacionRep;
        protected IRepository<itartimpto> ItartImptoRep;

        /// <summary>
        /// Backing value for BodegaPredetNuevoItartID; it keeps its previous value between reads
        /// unless a last item or the document supplies a new one.
        /// </summary>
        private string _bodegaPredetNuevoItartID;

        /// <summary>
        /// Lista de articulosbase que son base o variantes de los articulos que son maestros en detalle de este constructor de documentos
        /// </summary>
        public List<articulobase> ArticulosBaseVariantes { get; set; }
        /// <summary>
        /// When true, Validate leaves sincronizado untouched and PonerInfoStock returns without
        /// computing balances.
        /// </summary>
        public Boolean EsCajaIndependiente { get; set; }
        /// <summary>
        /// Suppresses only the stock lookup in PonerInfoStock; everything else in item processing
        /// still runs.
        /// </summary>
        public Boolean OmitirPonerInfoStockEnItem { get; set; }
        public string BodegaPredetNuevoItartID
        {
            get
            {
                // The last item's warehouse takes precedence, even when it is null, in which case
                // the fallback below runs.
                itart ultimoitem = Itarts.LastOrDefault();
                if (ultimoitem != null)
                {
                    _bodegaPredetNuevoItartID = ultimoitem.bodegaID;
                }
                // Fallback prefers the destination warehouse bodega2ID over bodegaID. Example: no
                // items, bodega2ID null and bodegaID "B1" give "B1".
                if (String.IsNullOrEmpty(_bodegaPredetNuevoItartID))
                {
                    _bodegaPredetNuevoItartID = Documento.bodega2ID ?? Documento.bodegaID;
                }
                return _bodegaPredetNuevoItartID;
            }
        }
        //====================================================================================
        public DocumentBuilderItartBase(IUnitOfWork uow, string tipodocID, string machineName, Func<IUnitOfWork> delegateCreateUoW)
            : base(uow, tipodocID, machineName, delegateCreateUoW)
        {
            // A new document takes the document type's warehouse, or the last item's when that is
            // empty.
            this.SetBodegaDocumento();

            // Seeds the variant list with only the articulobase whose id is 0. articulobaseRep
            // must already be assigned by InitializeRepositories, or this call fails.
            articulobase variante0 = articulobaseRep.Get(t => t.id == 0);
            this.ArticulosBaseVariantes = new List<articulobase>();
            this.ArticulosBaseVariantes.Add(variante0);
        }
        //------------------------------------------------------------------------------------
        public DocumentBuilderItartBase(IUnitOfWork uow, int documentoID, Func<IUnitOfWork> delegateCreateUoW)
            : base(uow, documentoID, delegateCreateUoW)
        {
            // A loaded document keeps its stored warehouse and only gets the default when none is
            // stored. Variants are then rebuilt from its items.
            if (String.IsNullOrEmpty(Documento.bodegaID))
            {
                SetBodegaDocumento();
            }
            CargarVariantes();
        }
        //------------------------------------------------------------------------------------
        public DocumentBuilderItartBase(IUnitOfWork uow, documento doc, Func<IUnitOfWork> delegateCreateUoW)
            : base(uow, doc, delegateCreateUoW)
        {
            // Same handling as the ID-based constructor, for a document entity passed in directly.
            if (String.IsNullOrEmpty(Documento.bodegaID))
            {
                SetBodegaDocumento();
            }
            CargarVariantes();
        }
                //------------------------------------------------------------------------------------
        public DocumentBuilderItartBase(IUnitOfWork uow, String serializedDocument)
            : base(uow, serializedDocument)
        {
        }
        //------------------------------------------------------------------------------------
        public DocumentBuilderItartBase(IUnitOfWork uow, DocumentBuilderElements elements)
            : base(uow, elements)
        {
        }
        //------------------------------------------------------------------------------------
        public override void InitializeRepositories()
        {
            // Base repositories are initialized first. The casts below throw InvalidCastException
            // if the unit of work returns a repository that does not implement the typed
            // interface.
            base.InitializeRepositories();
            tarbomRep = UOW.GetRepository<tarbomb>();
            tarivaRep = UOW.GetRepository<tariva>();
            imptoimpuestoRep = UOW.GetRepository<imptoimpuesto>();

            grupoimptoRep = UOW.GetRepository<grupoimpto>();
            grupoimptodetalleRep = UOW.GetRepository<grupoimptodetalle>();
            presentacionRep = UOW.GetRepository<presentacion>();

            TerceroRep = (ITerceroRepository)UOW.GetRepository<tercero>();
            articuloRep = (IArticuloRepository)UOW.GetRepository<articulo>();
            articulobaseRep = (IArticulobaseRepository)UOW.GetRepository<articulobase>();
            grupoRep = (IGrupoRepository)UOW.GetRepository<grupo>();

            ItartImptoRep = UOW.GetRepository<itartimpto>();
        }
        //------------------------------------------------------------------------------------
        protected void CargarVariantes()
        {
            //Obtener la lista de articulos base que son maestros de la lista de articulos son variantes
            articulobase articuloVariante0 = articulobaseRep.Get(t => t.id == 0);
            // Gathers the articulobaseID of each item whose article has entidadderivada equal to
            // 2. This requires every item's articulo to be loaded, or the lambda throws.
            List<long?> articulosmaestros = Itarts.Where(i => i.articulo.entidadderivada == 2).Select(i => i.articulo.articulobaseID).ToList();
            // Fetches every variant whose parent is one of those bases in a single query.
            List<articulobase> variantes = articulobaseRep.GetQuery(t => articulosmaestros.Contains(t.articulobasepadreID)).ToList();
            // Agregar articulobase con todas sus variantes en la lista de articulosbase de variantes, a no ser que la lista a agregar esté ya en la lista de articulosbase de variantes
            this.ArticulosBaseVariantes = new List<articulobase>();
            // The list is replaced rather than merged, so variants added earlier by
            // ProcesarArticulo are discarded here.
            this.ArticulosBaseVariantes.AddRange(variantes);
            // The id-0 entry is appended only if the query did not already return it, so it
            // appears once. An articulobase with id 0 must exist for this to work.
            if (!this.ArticulosBaseVariantes.Any(t=>t.id == articuloVariante0.id))
            {
                this.ArticulosBaseVariantes.Add(articuloVariante0);
            }
        }
        //------------------------------------------------------------------------------------
        public virtual void SetBodegaDocumento(String bodegaID = null)
        {
            // An explicit warehouse wins; otherwise the document type's default overwrites
            // whatever the document had.
            if (!String.IsNullOrEmpty(bodegaID))
            {
                Documento.bodegaID = bodegaID;
            }
            else
            {
                Documento.bodegaID = TipDoc.bodegaID;
            }

            // If both are empty, the last item's warehouse is used; it may itself be null, leaving
            // the document without a warehouse.
            if (String.IsNullOrEmpty(Documento.bodegaID))
            {
                itart itUlt = Itarts.LastOrDefault();
                if (itUlt != null)
                {
                    Documento.bodegaID = itUlt.bodegaID;
                }
            }
        }
        //------------------------------------------------------------------------------------
        public void SetBodegaItem(itart it, String bodegaID)
        {
            it.bodegaID = bodegaID;
        }
        //------------------------------------------------------------------------------------
        public void SetBodega2Documento(String bodegaID = null)
        {
            // Calling this without an argument clears the destination warehouse.
            Documento.bodega2ID = bodegaID;
        }
        //------------------------------------------------------------------------------------
        public override async Task Validate(Boolean isCopied = false)
        {
            // isCopied is forwarded so the base validation applies the copy-specific rules.
            await base.Validate(isCopied);
            
            // Starts from the document type's per-item-warehouse flag. When the flag is off, every
            // item is moved into a document warehouse below.
            Boolean todosItemsConBodega = TipDoc.bodegaitem;
            

            // Classes that force per-item warehouses skip the reassignment loop. They still get a
            // document warehouse from the first item, or from the type default when that item has
            // none.
            if (ClasesComprobante.Coleccion[TipDoc.clasedoc].BodegaItemForzado)
            {
                todosItemsConBodega = true;
                if (String.IsNullOrEmpty(Documento.bodegaID))
                {
                    String bodegaID = Itarts.FirstOrDefault()?.bodegaID;
                    SetBodegaDocumento(bodegaID);
                }
            }

            if (!todosItemsConBodega)
            {
                if (String.IsNullOrEmpty(Documento.bodegaID))
                {
                    throw new ValidationException("No se especificó una bodega de la cual sacar los artículos.");
                }
                // Production entry notes also need a destination warehouse, because some of their
                // items are placed there.
                if (TipDoc.clasedoc == ClasesComprobante.NotaDeEntradaProduccion.Codigo && String.IsNullOrEmpty(Documento.bodega2ID))
                {
                    throw new ValidationException("No se especificó una bodega de destino para la producción");
                }
                foreach (itart item in Itarts)
                {
                    if (TipDoc.clasedoc == ClasesComprobante.NotaDeEntradaProduccion.Codigo)
                    {
                        // For production entries, an item without ordenpadre goes to bodega2ID and
                        // an item with ordenpadre goes to bodegaID; ProcesarArticulo applies the
                        // same split.
                        if (!item.ordenpadre.HasValue)
                        {
                            //Entrada teórica
                            if (item.bodegaID != Documento.bodega2ID)
                            {
                                item.bodegaID = Documento.bodega2ID;
                            }
                        }
                        else
                        {
                            //Entrada real
                            if (item.bodegaID != Documento.bodegaID)
                            {
                                item.bodegaID = Documento.bodegaID;
                            }
                        }
                    }
                    else
                    {
                        // Every other class moves each item into the document's warehouse,
                        // overriding any per-item choice.
                        if (item.bodegaID != Documento.bodegaID)
                        {
                            item.bodegaID = Documento.bodegaID;
                        }
                    }
                }
            }

            // Marks the document synchronized unless the builder is an independent cash register
            // or the class is Pedido.
            if (!this.EsCajaIndependiente && InfoClaseDoc.Codigo != ClasesComprobante.Pedido.Codigo)
            {
                this.Documento.sincronizado = true;
            }

            // ToList takes a snapshot so the loop does not enumerate Itarts while RemoveItart
            // runs. Items with no article are dropped before the VAT check below.
            foreach (itart item in Itarts.Where(it => String.IsNullOrEmpty(it.articuloID)).ToList())
            {
                RemoveItart(item, false);
            }

            // Classes exempt from the VAT-rate check: inter-warehouse transfers, transfer
            // requests, the two Interad supply classes and opening balances.
            string[] docsSinAjusteIVA = new string[] {
                            ClasesComprobante.TrasladoEntreBodegas.Codigo,
                            ClasesComprobante.SolicitudDeTrasladoDeInventario.Codigo,
                            ClasesComprobante.AbastecimientoInterad.Codigo,
                            ClasesComprobante.DevolAbastecimientoInterad.Codigo,
                            ClasesComprobante.SaldosIniciales.Codigo
                        };
            // Flags items with a null tarivaID, tipoit 0 and an inventoriable article. Kit items,
            // which SetArticulo marks as tipoit 1, and non-inventoriable articles are never
            // flagged.
            List<itart> itsConIvaValorOUsadosSinTarifaDeIva = Itarts.Where(t => t.tarivaID == null &&
                                                                                    t.tipoit == (byte)0 &&
                                                                                    t.articulo.tipo != TiposArticulo.ArticuloNoinventariable.Codigo).ToList();
            if (itsConIvaValorOUsadosSinTarifaDeIva.Any() && !docsSinAjusteIVA.Contains(TipDoc.clasedoc))
            {
                string detalleItems = string.Empty;
                // One line per flagged item is appended to the message; for example, two flagged
                // items give two "Artículo: ..." lines after the main text.
                foreach (itart item in itsConIvaValorOUsadosSinTarifaDeIva)
                {
                    detalleItems += "\r\n" + String.Format("Artículo: {0}", item.articuloID);
                }
                throw new ValidationException(String.Format("Error de validación. Se encontró que por errores en caída de la conexión hay items de la factura sin tarifa de iva. Artículos que se deben eliminar y volver a agregar. {0}", detalleItems));
            }
        }
        //------------------------------------------------------------------------------------
        //-------------------- LÓGICA ARTICULOS
        //------------------------------------------------------------------------------------
        protected virtual void SetArticulo(articulo art, itart it)
        {
            // Links the article and copies its code and tax group onto the item; kits are marked
            // tipoit 1.
            it.articulo = art;
            it.articuloID = art.codigo;
            it.grupoimptoID = art.grupoimptoID;
            if (art.tipo == TiposArticulo.Kit.Codigo)
            {
                it.tipoit = (byte)1;
            }

            // Loads the VAT rate only when it is not already attached, and never for
            // non-inventoriable articles.
            if (art.tariva == null && art.tipo != TiposArticulo.ArticuloNoinventariable.Codigo)
            {
                art.tariva = tarivaRep.GetById(art.tarivaID);
            }

            // Loads the base article with its relations only when it is not attached and an ID is
            // present.
            if (art.articulobase == null)
            {
                if (art.articulobaseID.HasValue)
                {
                    art.articulobase = articulobaseRep.GetWithRelationsById(art.articulobaseID.Value);
                }
            }

            // Processed as an edit, so a default presentation and, for masters, a variant are
            // chosen.
            ProcesarArticulo(it, true);
        }
        //------------------------------------------------------------------------------------
        public virtual void ProcesarArticulo(itart it, Boolean Editando = false)
        {
            articulo art = it.articulo;

            // With no article the item is reset: factor 0 and quantity 0, so cantidad becomes 0.
            if (art == null)
            {
                SetFactorpres(0, it, false);
                SetCantidadPres(Decimal.Zero, it, Editando);
                return;
            }

            // The kit flag and tax group are reapplied on every call, not only when SetArticulo
            // runs.
            if (art.tipo == TiposArticulo.Kit.Codigo && it.tipoit != 1)
            {
                it.tipoit = (byte)1;
            }
            it.grupoimptoID = art.grupoimptoID;

            try
            {
                // The editing path chooses a presentation and variant. The other path only
                // recomputes cantidad from the item's current presentation quantity and factor.
                if (Editando)
                {
                    presentacion presentacionpredet = null;
                    if (art.tipo == TiposArticulo.Articulo.Codigo)
                    {
                        // Only plain articles look up a default presentation; for other types a
                        // null presentation is passed to SetPresentacion.
                        presentacionpredet = art.presentaciones.Where(pres => pres.predet).FirstOrDefault();

                        if (TipDoc.clasedoc == ClasesComprobante.OrdenDeCompra.Codigo
                            || TipDoc.clasedoc == ClasesComprobante.Compras.Codigo
                            || TipDoc.clasedoc == ClasesComprobante.DevolucionEnCompra.Codigo)
                        {
                            // Purchase orders, purchases and purchase returns prefer the packaging
                            // presentation and fall back to the default one when none exists.
                            presentacionpredet = art.presentaciones.Where(pres => pres.esembalaje).FirstOrDefault() ?? presentacionpredet;
                        }
                    }

                    SetPresentacion(presentacionpredet, it, Editando);

                    //articulobase
                    if (art.entidadderivada == 2)
                    {
                        // Adds this master's variants that are not yet listed, matched by id, so
                        // repeated calls add no duplicates.
                        foreach (articulobase variante in articulobaseRep.GetQuery(t => t.articulobasepadreID == art.articulobaseID).ToList())
                        {
                            if (!ArticulosBaseVariantes.Any(t => t.id == variante.id))
                            {
                                ArticulosBaseVariantes.Add(variante);
                            }
                        }
                        // Takes the first listed variant whose parent matches, so list order
                        // decides when there are several.
                        articulobase varsel = ArticulosBaseVariantes.FirstOrDefault(t => t.articulobasepadreID.Equals(art.articulobaseID));
                        if (varsel != null)
                        {
                            it.articulobasevarianteID = varsel.id;
                        }
                        else
                        {
                            // Reaching this point means the master article has no variant in the
                            // database or the list; the catch below wraps this error.
                            throw new ApplicationException("Este articulo no tiene al menos una variante predeterminada. Es un error porque este articulo es maestro y debe tener variantes");
                            //en teoria cualquier articulo maestro solo puede hacerse asi si tiene al menos una variante. Un articulo maestro no tiene sentido sin variantes
                        }
                    }
                }
                else
                {
                    CalcularCantReal(it);
                }

                // Warehouse placement and stock info apply only to plain articles.
                if(new string[] { TiposArticulo.Articulo.Codigo }.Contains(art.tipo))
                {
                    if (TipDoc.clasedoc == ClasesComprobante.NotaDeEntradaProduccion.Codigo)
                    {
                        String bodegaID = Documento.bodegaID;
                        if (!it.ordenpadre.HasValue)
                        {
                            bodegaID = Documento.bodega2ID;
                        }
                        SetBodegaItem(it, bodegaID);
                    }
                    else
                    {
                        SetBodegaItem(it, Documento.bodegaID);
                    }
                    var st = OC.Entry(it).State;
                    this.PonerInfoStock(it);
                }
            }
            catch (Exception ex)
            {
                // Any failure, including the missing-variant error, is rethrown as a generic
                // Exception with the original as InnerException.
                throw new Exception("Error procesando artículo", ex);
            }
        }
        //------------------------------------------------------------------------------------
        public void SetCantidadPres(decimal cantidadpres, itart it, Boolean totalizar = true)
        {
            // Stores the quantity in presentation units; totalizar is only forwarded, for
            // overrides of ProcesarCantidadPres to use.
            it.cantidadpres = cantidadpres;
            ProcesarCantidadPres(it, totalizar);
        }
        //------------------------------------------------------------------------------------
        public virtual void ProcesarCantidadPres(itart it, Boolean totalizar = false)
        {
            // Overridable hook. Here it only recomputes cantidad and ignores totalizar.
            CalcularCantReal(it);
        }
        //------------------------------------------------------------------------------------
        private void CalcularCantReal(itart it)
        {
            // Real quantity equals the presentation quantity times its factor; for example, 3
            // boxes with factor 12 give 36 units.
            it.cantidad = it.cantidadpres * it.factorpres;
        }
        //------------------------------------------------------------------------------------
        public void SetFactorpres(int factor, itart it, Boolean totalizar = true)
        {
            // Changing the factor recomputes cantidad from the item's current cantidadpres.
            it.factorpres = factor;
            ProcesarFactorpres(it, totalizar);
        }
        //------------------------------------------------------------------------------------
        public virtual void ProcesarFactorpres(itart it, Boolean totalizar = true)
        {
            CalcularCantReal(it);
        }
        //------------------------------------------------------------------------------------
        public void SetPresentacion(String nombrepres, int factorpres, itart it, Boolean totalizar = true)
        {
            // The name is stored first, then the factor, which triggers the quantity
            // recalculation.
            it.presentacion = nombrepres;
            SetFactorpres(factorpres, it, totalizar);
        }
        //------------------------------------------------------------------------------------
        public void SetPresentacion(presentacion presenta, itart it, Boolean editando = false)
        {
            // Factor and item label come from the PresentacionRepositoryEF helpers. presenta is
            // null when ProcesarArticulo found no presentation, and editando is passed on as
            // totalizar.
            int factorPresentacion = PresentacionRepositoryEF.ObtenerFactorPresentacion(presenta);
            string nombrePresentacion = PresentacionRepositoryEF.ObtenerPresentacionItem(it.articulo, presenta);
            SetPresentacion(nombrePresentacion, factorPresentacion, it, editando);
        }
        //------------------------------------------------------------------------------------
        public void PonerInfoStock(itart it)
        {
            // Independent cash registers and the opt-out flag leave _saldoG and _SaldoBod
            // unchanged.
            if (this.EsCajaIndependiente)
            {
                return;
            }
            if (this.OmitirPonerInfoStockEnItem)
            {
                return;
            }

            articulo art = it.articulo;

            if (art == null)
            {
                return;
            }

            // The cut-off date for both balance queries, derived from the context's elapsed-time
            // clock through FechaUltimoDia.
            DateTime ultDiaMensualCierre = this.OC.GetDateTimeWithElapsedTime().FechaUltimoDia();

            // Balance with no warehouse given and the document's areadatosID, converted to
            // presentation units; for example, 120 units with factor 12 give 10. A factorpres of 0
            // makes the division throw DivideByZeroException.
            decimal saldoCant = InventoryUtility.GetSaldoCant(OC, art.codigo, null, ultDiaMensualCierre, Documento.areadatosID.ToString(), true);
            it._saldoG = saldoCant / it.factorpres;

            String bodegaID = null;
            // Transfer-type classes read the document's source warehouse balance even when items
            // carry their own warehouse.
            Boolean esTrasladoo = this.TipDoc.clasedoc == ERP.Constants.ClasesComprobante.TrasladoEntreBodegas.Codigo
                || this.TipDoc.clasedoc == ERP.Constants.ClasesComprobante.AbastecimientoInterad.Codigo
                || this.TipDoc.clasedoc == ERP.Constants.ClasesComprobante.SolicitudDeTrasladoDeInventario.Codigo;
            if (this.TipDoc.bodegaitem || ERP.Constants.ClasesComprobante.Coleccion[this.TipDoc.clasedoc].BodegaItemForzado)
            {
                if (!esTrasladoo)
                {
                    bodegaID = it.bodegaID;
                }
                else
                {
                    bodegaID = Documento.bodegaID;
                }
            }
            else
            {
                // Without per-item warehouses, the document warehouse is queried.
                bodegaID = Documento.bodegaID;
            }


            // Without any warehouse the item balance is set to 0 instead of being queried.
            if (!String.IsNullOrEmpty(bodegaID))
            {
                var l = InventoryUtility.GetSaldoCant(this.OC, art.codigo, bodegaID, ultDiaMensualCierre, null, true);
                it._SaldoBod = l / it.factorpres;
            }
            else
            {
                it._SaldoBod = 0;
            }

        }
        //------------------------------------------------------------------------------------
        public void PonerInfoStock(List<itart> items)
        {
            // Applies the single-item version to each item in list order.
            foreach (itart aux in items)
            {
                PonerInfoStock(aux);
            }
        }
        //------------------------------------------------------------------------------------
        public abstract void RemoveItart(itart it, Boolean ignoreCheckChildItem = false, Boolean totalize = true);
        //------------------------------------------------------------------------------------
    }
    //#####################################################################################
}
