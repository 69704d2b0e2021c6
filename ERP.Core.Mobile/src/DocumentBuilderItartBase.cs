/*
 * Abstract base for document builders that work with item lines (itart) and the warehouses and
 * article variants tied to them. InitializeRepositories fills the repositories, and the
 * constructors then set the document warehouse and build ArticulosBaseVariantes. SetArticulo binds
 * an article to an item and calls ProcesarArticulo, which sets the presentation, variant and
 * warehouse. The quantity setters all end in CalcularCantReal, so cantidad always equals
 * cantidadpres times factorpres. Validate assigns warehouses to items, removes items without an
 * article code, and rejects inventoriable article lines that have no VAT rate.
 */
using System;
using System.Collections.Generic;
using ERP.Entities.Mobile;
using ERP.Constants;
using System.Linq;
using ERP.Core.Mobile.Exceptions;
using Fennetix.Common.Data.Core.Repositories;
using ERP.DAL.Mobile.Repositories;
using System.Threading.Tasks;

namespace ERP.Core.Mobile
{
    public abstract class DocumentBuilderItartBase : DocumentBuilderBase
    {
        protected ITerceroRepository TerceroRep;
        protected IRepository<tarbomb> tarbomRep;
        protected IRepository<tariva> tarivaRep;
        protected IRepository<grupoimpto> grupoimptoRep;
        protected IRepository<grupoimptodetalle> grupoimptodetalleRep;
        protected IRepository<imptoimpuesto> imptoimpuestoRep;
        protected IArticuloRepository cd;
        protected IArticulobaseRepository articulobaseRep;
        protected IGrupoRepository grupoRep;
        protected IRepository<presentacion> ce;

        /// <summary>
        /// Validate calls this for each item without an article code, using the default flags.
        /// </summary>
        public abstract void RemoveItart(itart it, bool ignoreCheckChildItem = false, bool totalize = true);

        /// <summary>
        /// For a new document, sets the warehouse from the document type and seeds
        /// ArticulosBaseVariantes with only the base article whose id is 0, without scanning items.
        /// It needs articulobaseRep to be assigned already, which InitializeRepositories does.
        /// </summary>
        public DocumentBuilderItartBase(IUnitOfWork uow, string tipodocID, string machineName,
            Func<IUnitOfWork> delegateCreateUoW)
            : base(uow, tipodocID, machineName, delegateCreateUoW)
        {
            this.SetBodegaDocumento();
            articulobase articuloBase0 = this.articulobaseRep.Get(t => t.id == 0);
            ArticulosBaseVariantes = new List<articulobase>();
            ArticulosBaseVariantes.Add(articuloBase0);
        }

        /// <summary>
        /// For a loaded document, keeps a stored warehouse and fills it from the type only when it
        /// is empty. It then rebuilds the variant list from the loaded items.
        /// </summary>
        public DocumentBuilderItartBase(IUnitOfWork uow, int documentoID, Func<IUnitOfWork> delegateCreateUoW)
            : base(uow, documentoID, delegateCreateUoW)
        {
            if (string.IsNullOrEmpty(this.Documento.bodegaID))
            {
                this.SetBodegaDocumento();
            }
            CargarVariantes();
        }

        public DocumentBuilderItartBase(IUnitOfWork uow, documento doc, Func<IUnitOfWork> delegateCreateUoW)
            : base(uow, doc, delegateCreateUoW)
        {
            if (string.IsNullOrEmpty(this.Documento.bodegaID))
            {
                this.SetBodegaDocumento();
            }
            CargarVariantes();
        }

        /// <summary>
        /// Unlike the three constructors above, this one and the next set neither the warehouse nor
        /// ArticulosBaseVariantes in their own bodies.
        /// </summary>
        public DocumentBuilderItartBase(IUnitOfWork uow, string serializedDocument)
            : base(uow, serializedDocument)
        {
        }

        public DocumentBuilderItartBase(IUnitOfWork uow, DocumentBuilderElements elements)
            : base(uow, elements)
        {
        }

        /// <summary>
        /// Variant base articles known to the builder. ProcesarArticulo adds a master's children
        /// here on demand and picks the item's variant from this list. The first three constructors
        /// always include the entry with id 0.
        /// </summary>
        public List<articulobase> ArticulosBaseVariantes { get; set; }
        public bool EsCajaIndependiente { get; set; }

        public bool OmitirPonerInfoStockEnItem { get; set; }

        public override void InitializeRepositories()
        {
            base.InitializeRepositories();
            this.tarbomRep = this.UOW.GetRepository<tarbomb>();
            this.tarivaRep = this.UOW.GetRepository<tariva>();
            this.imptoimpuestoRep = this.UOW.GetRepository<imptoimpuesto>();
            this.grupoimptoRep = this.UOW.GetRepository<grupoimpto>();
            this.grupoimptodetalleRep = this.UOW.GetRepository<grupoimptodetalle>();
            this.ce = this.UOW.GetRepository<presentacion>();
            // The typed repositories are cast from the unit of work's generic repository, so the
            // unit of work must return those implementations or the cast throws
            // InvalidCastException.
            this.TerceroRep = (ITerceroRepository) this.UOW.GetRepository<tercero>();
            this.cd = (IArticuloRepository) this.UOW.GetRepository<articulo>();
            this.articulobaseRep = (IArticulobaseRepository) this.UOW.GetRepository<articulobase>();
            this.grupoRep = (IGrupoRepository) this.UOW.GetRepository<grupo>();
        }

        /// <summary>
        /// Gathers the articulobaseID of each item whose article is a master, loads every base
        /// article whose parent is among those ids, and appends the id 0 base article if it is not
        /// already there. Example: master items with base ids 5 and 8 load the children of 5 and 8,
        /// plus id 0.
        /// </summary>
        protected void CargarVariantes()
        {
            articulobase articulo_variante_0 = articulobaseRep.Get(t => t.id == 0);
            List<long?> articulosmaestros =
                (from i in Itarts where i.articulo.entidadderivada == (int)TablasERP.TablaERP.articulomaestro select i.articulo.articulobaseID).ToList();
            var query = articulobaseRep.GetQuery(t => articulosmaestros.Contains(t.articulobasepadreID));
            List<articulobase> variantesenitarts = query.ToList();
            ArticulosBaseVariantes = new List<articulobase>();
            ArticulosBaseVariantes.AddRange(variantesenitarts);
            if (!ArticulosBaseVariantes.Any(t => t.id == articulo_variante_0.id))
            {
                ArticulosBaseVariantes.Add(articulo_variante_0);
            }
        }

        /// <summary>
        /// Cache behind BodegaPredetNuevoItartID. It keeps the last result between reads, so with
        /// no items the getter returns the earlier value instead of reading the document again.
        /// </summary>
        private string _bodegaPredetNuevoItartID;

        /// <summary>
        /// Propiedad que dependiendo de los datos de itarts o el documento devuelve la bodega que debería ser asignada
        /// por defecto al item que se esté insertando. Si el último item no tiene bodega, se obtiene la bodega
        /// a nivel de documento.
        /// </summary>
        public string BodegaPredetNuevoItartID
        {
            get
            {
                // Example: if the last item has warehouse B1, the result is B1. If the last item
                // has none, its empty value overwrites the cache, so the result is bodega2ID when
                // set and otherwise bodegaID.
                itart ultimoitart = Itarts.LastOrDefault();
                if (ultimoitart != null)
                {
                    _bodegaPredetNuevoItartID = ultimoitart.bodegaID;
                }
                if (string.IsNullOrEmpty(_bodegaPredetNuevoItartID))
                {
                    _bodegaPredetNuevoItartID = this.Documento.bodega2ID ?? this.Documento.bodegaID;
                }
                return _bodegaPredetNuevoItartID;
            }
        }

        #region Funciones para el manejo de documentos


        /// <summary>
        /// An explicit id wins. Otherwise the type's warehouse replaces the current one, even when
        /// the type's value is empty, and only then is the last item's warehouse tried. Calling it
        /// with null or empty therefore resets the warehouse to the type default.
        /// </summary>
        public virtual void SetBodegaDocumento(string bodegaID = null)
        {
            if (!string.IsNullOrEmpty(bodegaID))
            {
                this.Documento.bodegaID = bodegaID;
            }
            else
            {
                this.Documento.bodegaID = this.TipDoc.bodegaID;
            }
            if (string.IsNullOrEmpty(this.Documento.bodegaID))
            {
                itart ultimoitart = Itarts.LastOrDefault();
                if (ultimoitart != null)
                {
                    this.Documento.bodegaID = ultimoitart.bodegaID;
                }
            }
        }

        /// <summary>
        /// Función que puede ser usada tanto desde los hijos de esta clase como desde las vistas para poder
        /// establecer la bodega por defecto del itart que se está insertando.
        /// </summary>
        /// <param name="it"></param>
        /// <param name="bodegaID"></param>
        public void SetBodegaItem(itart it, string bodegaID)
        {
            it.bodegaID = bodegaID;
        }

        /// <summary>
        /// Called with no argument, it clears bodega2ID.
        /// </summary>
        public void SetBodega2Documento(string bodegaID = null)
        {
            this.Documento.bodega2ID = bodegaID;
        }

        public override async Task Validate(bool isCopied = false)
        {
            await base.Validate();

            // The type's bodegaitem flag lets items keep their own warehouses. A class flagged
            // BodegaItemForzado forces that mode and fills an empty document warehouse from the
            // first item.
            var usarBodegaItem = this.TipDoc.bodegaitem;
            if (ClasesComprobante.Coleccion[this.TipDoc.clasedoc].BodegaItemForzado)
            {
                usarBodegaItem = true;

                if (string.IsNullOrEmpty(Documento.bodegaID))
                {
                    var bodegaID = Itarts.FirstOrDefault()?.bodegaID;
                    // With no items the id is null, so SetBodegaDocumento falls back to the type,
                    // then to the last item.
                    SetBodegaDocumento(bodegaID);
                }
            }

            // In document-warehouse mode, a document warehouse is required and every item is
            // overwritten with it. Production entry notes also require bodega2ID: their top-level
            // items (no ordenpadre) go to bodega2ID and their child items go to bodegaID.
            if (!usarBodegaItem)
            {
                if (string.IsNullOrEmpty(Documento.bodegaID))
                {
                    throw new ValidationException("No se especificó una bodega de la cual sacar los artículos.");
                }
                if (this.TipDoc.clasedoc == ClasesComprobante.NotaDeEntradaProduccion.Codigo)
                {
                    if (string.IsNullOrEmpty(Documento.bodega2ID))
                    {
                        throw new ValidationException("No se especificó una bodega de destino para la producción");
                    }
                }
                //Se asignan las bodegas en esta función y no en el builder xamarin o wpf a menos que se quiera 
                //omitir el tema de la validación donde es necesario para el tema de stock.
                foreach (itart it in Itarts)
                {
                    if (this.TipDoc.clasedoc == ClasesComprobante.NotaDeEntradaProduccion.Codigo)
                    {
                        if (it.ordenpadre == null)
                        {
                            if (it.bodegaID != this.Documento.bodega2ID)
                            {
                                it.bodegaID = this.Documento.bodega2ID;
                            }
                        }
                        else
                        {
                            if (it.bodegaID != this.Documento.bodegaID)
                            {
                                it.bodegaID = this.Documento.bodegaID;
                            }
                        }
                    }
                    else
                    {
                        if (it.bodegaID != this.Documento.bodegaID)
                        {
                            it.bodegaID = this.Documento.bodegaID;
                        }
                    }
                }
            }
            // ToList takes a snapshot first, so RemoveItart can change Itarts while this loop
            // runs.
            foreach (itart it in Itarts.Where(it => string.IsNullOrEmpty(it.articuloID)).ToList())
            {
                this.RemoveItart(it);
            }
            // Document classes where items may carry no price or VAT rate: transfers, transfer
            // requests, supply documents and opening balances. For these, the VAT check below is
            // skipped.
            var clasesDocumentoConPrecioEnCero =
                new[]
                {
                    ClasesComprobante.TrasladoEntreBodegas.Codigo,
                    ClasesComprobante.SolicitudDeTrasladoDeInventario.Codigo,
                    ClasesComprobante.AbastecimientoInterad.Codigo,
                    ClasesComprobante.DevolAbastecimientoInterad.Codigo,
                    ClasesComprobante.SaldosIniciales.Codigo
                };

            // Only plain article lines whose article is inventoriable are checked. Kit lines and
            // non-inventoriable articles are not.
            var articulosSinTarivaID = Itarts.Where(t =>
                t.tarivaID == null &&
                t.tipoit == (short)TipoItart.Articulo &&
                t.articulo.tipo != TiposArticulo.ArticuloNoinventariable.Codigo).ToList();

            if (articulosSinTarivaID.Any() && !clasesDocumentoConPrecioEnCero.Contains(this.TipDoc.clasedoc))
            {
                string mensajeArticulos = string.Empty;
                foreach (itart it in articulosSinTarivaID)
                {
                    // Each offending article code goes on its own line after a CRLF, so all of
                    // them are reported in one exception.
                    mensajeArticulos = mensajeArticulos + "\r\n" + string.Format("Artículo: {0}", it.articuloID);
                }
                throw new ValidationException(string.Format(
                    "Error de validación. Se encontró que por errores en caída de la conexión hay items de la factura sin tarifa de iva. Artículos que se deben eliminar y volver a agregar. {0}",
                    mensajeArticulos));
            }
        }

        /// <summary>
        /// Binds the article, stores its codigo as articuloID and marks kits. It loads the VAT rate
        /// and the base article only when they are missing, then runs ProcesarArticulo in editing
        /// mode so the presentation and variant are set.
        /// </summary>
        protected virtual void SetArticulo(articulo art, itart it)
        {
            it.articulo = art;
            it.articuloID = art.codigo;
            if (art.tipo == TiposArticulo.Kit.Codigo)
            {
                it.tipoit = (short)TipoItart.Kit;
            }
            // Non-inventoriable articles do not get their VAT rate loaded here.
            if (art.tariva == null && art.tipo != TiposArticulo.ArticuloNoinventariable.Codigo)
            {
                art.tariva = tarivaRep.GetById(art.tarivaID);
            }

            if (art.articulobase == null)
            {
                if (art.articulobaseID.HasValue)
                {
                    art.articulobase = articulobaseRep.GetWithRelationsById(art.articulobaseID.Value);
                }
            }
            this.ProcesarArticulo(it, true);
        }

        public virtual void ProcesarArticulo(itart it, bool Editando = false)
        {
            articulo art = it.articulo;
            if (art != null && art.tipo == TiposArticulo.Kit.Codigo)
            {
                if (it.tipoit != (short)TipoItart.Kit)
                {
                    it.tipoit = (short)TipoItart.Kit;
                }
            }
            // Without an article, the factor and presentation quantity are set to zero, so
            // cantidad ends at 0 through CalcularCantReal.
            if (art == null)
            {
                this.SetFactorpres(0, it, false);
                this.SetCantidadPres(decimal.Zero, it, Editando);
                return;
            }
            // Any failure in this block, including the missing-variant error, is rethrown as a
            // generic Exception with the original as InnerException.
            try
            {
                // The editing path sets the default presentation and variant. The other path only
                // recomputes cantidad from the fields already on the item.
                if (Editando)
                {
                    presentacion presenta = null;
                    // Looks for the presentation flagged predet for this article code. If there is
                    // none, the article's own nombrepres with factor 1 is used. Example: a default
                    // box of 12 gives factorpres 12, so cantidadpres 2 becomes cantidad 24.
                    presenta =
                        ce.Get(
                            pres =>
                                pres.articuloID.Equals(art.codigo) &&
                                pres.predet);
                    string nombrepresentacion = presenta != null ? presenta.nombrepres : art.nombrepres;
                    int factorpres = presenta != null ? presenta.factor : 1;
                    this.SetPresentacion(nombrepresentacion, factorpres, it, Editando);

                    //Se valida si el artículo es variante
                    if (art.entidadderivada == (int)TablasERP.TablaERP.articulomaestro)
                    {
                        // Adds any children of this master not yet in the list, then takes the
                        // first entry whose parent is the master's base. If no child is found, it
                        // throws.
                        IEnumerable<articulobase> articuloBases =
                            articulobaseRep.GetQuery(t => t.articulobasepadreID == art.articulobaseID).ToList();
                        foreach(articulobase ab in articuloBases)
                        {
                            if (!ArticulosBaseVariantes.Any(t => t.id == ab.id))
                            {
                                ArticulosBaseVariantes.Add(ab);
                            }
                        }
                        articulobase variante =
                            ArticulosBaseVariantes.FirstOrDefault(t => t.articulobasepadreID.Equals(art.articulobaseID));
                        if (variante != null)
                        {
                            it.articulobasevarianteID = variante.id;
                        }
                        else
                        {
                            throw new ApplicationException("Este articulo no tiene al menos una variante predeterminada. Es un error porque este articulo es maestro y debe tener variantes");
                        }
                    }
                }
                else
                {
                    CalcularCantReal(it);
                }
                // Sets the warehouse only for articles whose tipo equals TiposArticulo.Articulo,
                // overwriting any warehouse already on the item. For production entry notes, the
                // top-level item goes to bodega2ID and child items go to bodegaID.
                var servicioNoInventariable = new[] { TiposArticulo.Articulo.Codigo };
                if (servicioNoInventariable.Contains(art.tipo))
                {
                    if (this.TipDoc.clasedoc == ClasesComprobante.NotaDeEntradaProduccion.Codigo)
                    {
                        var bodegaID = Documento.bodegaID; //Por defecto la bodega del documento
                        if (it.ordenpadre == null)
                        {
                            bodegaID = Documento.bodega2ID;
                        }
                        SetBodegaItem(it, bodegaID);
                    }
                    else
                    {
                        SetBodegaItem(it, this.Documento.bodegaID);
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Error procesando artículo", ex);
            }
        }

        /// <summary>
        /// totalizar is passed to ProcesarCantidadPres. The base version ignores it and only
        /// recomputes cantidad, but the method is virtual, so derived builders can override it.
        /// </summary>
        public void SetCantidadPres(decimal cantidadpres, itart it, bool totalizar = true)
        {
            it.cantidadpres = cantidadpres;
            this.ProcesarCantidadPres(it, totalizar);
        }

        public virtual void ProcesarCantidadPres(itart it, bool totalizar = false)
        {
            CalcularCantReal(it);
        }

        /// <summary>
        /// cantidad = cantidadpres × factorpres. For example, 3 presentations of factor 6 give 18.
        /// Each quantity, factor and presentation setter here ends in this calculation.
        /// </summary>
        private void CalcularCantReal(itart it)
        {
            it.cantidad = it.cantidadpres * it.factorpres;
        }

        public void SetFactorpres(int factor, itart it, bool totalizar = true)
        {
            it.factorpres = factor;
            ProcesarFactorpres(it, totalizar);
        }

        public virtual void ProcesarFactorpres(itart it, bool totalizar = true)
        {
            CalcularCantReal(it);
        }

        /// <summary>
        /// Sets the presentation name first, then the factor. Setting the factor recomputes
        /// cantidad.
        /// </summary>
        public void SetPresentacion(string nombrepres, int factorpres, itart it, bool totalizar = true)
        {
            it.presentacion = nombrepres;
            this.SetFactorpres(factorpres, it, totalizar);
        }

        public void SetPresentacion(presentacion presenta, itart it, bool editando = false)
        {
        }

        #endregion
    }
}
