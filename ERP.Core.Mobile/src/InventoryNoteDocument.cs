/*
 * Builds and edits an inventory note on top of DocumentBuilderItartBase. A constructor starts a
 * new document for a tipodoc, loads one by id, or wraps an existing documento, and fills in the
 * origin warehouse and, for transfers, the destination warehouse. Lines (itart) are built from an
 * articulo through CreateItart, SetArticulo and ProcesarArticulo, and AddItart and RemoveItart
 * keep Documento.itarts, ItartRep and the totals in step. CalculoHorzItart sets each line's
 * vrcostototal; CalculoVerticalItart sums the lines into vrsubtotal and vrtotal and then calls
 * CalcAgregadosTemp, which splits cantidadpres into CantPositiva and CantNegativa. Validate checks
 * the items and warehouses and writes warehouses onto the lines.
 */
using Fennetix.Common.Core;
using Fennetix.Common.Core.FormatStrings;
using Fennetix.Common.Data.Core;
using Fennetix.Common.Data.Core.Repositories;
using ERP.Constants;
using ERP.Core.Mobile.Exceptions;
using ERP.DAL.Mobile.Repositories;
using ERP.Entities.Mobile;
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.Core.Mobile
{
    public class InventoryNoteDocument : DocumentBuilderItartBase
    {
        ITerceroRepository terceroRep;
        public IArticuloRepository articuloRep;
        IRepository<presentacion> presentacionRep;
        public IInventdimRepository inventdimRep;

        public bool PermiteCantidadCero
        {
            // True only for documents whose tipodoc clasedoc equals the NotaNiveladoraCostos class
            // code.
            get { return this.TipDoc.clasedoc == ClasesComprobante.NotaNiveladoraCostos.Codigo; }
        }

        /// <summary>
        /// Starts as true, so CalcAgregadosTemp runs until a caller suspends it through
        /// PermiteCalcAgregadosTemp.
        /// </summary>
        bool _PermiteCalcAgregadosTemp = true;

        public bool CalcIvaConsu { get; set; }

        /// <summary>
        /// Created in InitializeDocumentBuilder; BodegaPrincipalID reads it.
        /// </summary>
        public InventoryCompanySettings InventoryCompanySett;

        string _BodegaDispositivo = null;
        /// <summary>
        /// Recupera la bodega configurada para este dispositivo
        /// </summary>
        public string BodegaDispositivoID
        {
            get
            {
                // Because the test is IsNullOrEmpty, a null or empty configured warehouse is
                // queried again on every read instead of being cached.
                if (string.IsNullOrEmpty(this._BodegaDispositivo))//Solo recuperamos una vez la estructura
                    this._BodegaDispositivo = ConfigX.PDA_bodegaID(this.UOW);
                return _BodegaDispositivo;
            }
        }

        string _BodegaPrincipal = null;
        /// <summary>
        /// Recupera la bodega principal definida en la pestaña 'Opciones de inventario' de la empresa
        /// </summary>
        public string BodegaPrincipalID
        {
            get
            {
                // Needs InventoryCompanySett, which InitializeDocumentBuilder creates. The value
                // is cached the same way as BodegaDispositivoID.
                if (string.IsNullOrEmpty(this._BodegaPrincipal))//Solo recuperamos una vez la estructura
                    this._BodegaPrincipal = this.InventoryCompanySett.BodegaPrincipalID.Value;
                return _BodegaPrincipal;
            }
        }

        #region Propiedades

        /// <summary>
        /// Cuando se agregan o eliminan varios items al documento se puede poner esta propiedad a false momentáneamente (no calcula los agregados) 
        /// y al regrezar a true los calculará como un paso final
        /// </summary>
        public bool PermiteCalcAgregadosTemp
        {
            get { return _PermiteCalcAgregadosTemp; }
            set
            {
                _PermiteCalcAgregadosTemp = value;
                // Setting true recalculates CantPositiva and CantNegativa at once, even if the
                // flag was already true; setting false only suspends the calculation. For example,
                // set false, add ten items, then set true: one recalculation of the aggregates
                // instead of ten.
                if (value)//calcular 
                {
                    CalcAgregadosTemp();
                }
            }
        }

        decimal _cantPositiva;
        public decimal CantPositiva
        {
            get { return _cantPositiva; }
            set
            {
                // OnPropertyChanged is called only on a real change, so assigning the same total
                // again notifies nobody.
                if (value != _cantPositiva)
                {
                    _cantPositiva = value;
                    OnPropertyChanged("CantPositiva");
                }
            }
        }

        decimal _cantNegativa = 0;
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

        /// <summary>
        /// Number of item lines, exposed as a decimal.
        /// </summary>
        public decimal Filas { get { return Itarts.Count(); } }

        /// <summary>
        /// Read only in Itarts_Changed: when false, removals reported there do not recalculate
        /// totals.
        /// </summary>
        public bool Totalizar { get; set; } = true;

        public bool CalcularCostoPorFactorPres { get; set; } = true;

        #endregion

        #region Constructors

        /// <summary>
        /// For a new document, the origin warehouse comes from the tipodoc (or the last item).
        /// Transfers and transfer requests also get the device's warehouse as destination.
        /// </summary>
        public InventoryNoteDocument(IUnitOfWork UoW, string tipodocID, string machineName, Func<IUnitOfWork> delegateCreateUoW)
            : base(UoW, tipodocID, machineName, delegateCreateUoW)
        {
            this.SetBodegaOrigen();

            if (this.InfoClaseDoc.Codigo == ClasesComprobante.TrasladoEntreBodegas.Codigo ||
                this.InfoClaseDoc.Codigo == ClasesComprobante.SolicitudDeTrasladoDeInventario.Codigo)
            {
                this.SetBodegaDestino();
            }
        }

        /// <summary>
        /// For a loaded document, the aggregates are rebuilt from the stored items. The origin
        /// warehouse is defaulted only when the stored bodegaID is empty, so a saved value is kept.
        /// </summary>
        public InventoryNoteDocument(IUnitOfWork UoW, int documentoID, Func<IUnitOfWork> delegateCreateUoW)
            : base(UoW, documentoID, delegateCreateUoW)
        {
            CalcAgregadosTemp();

            if (string.IsNullOrEmpty(this.Documento.bodegaID))
            {
                this.SetBodegaOrigen();
            }
        }

        /// <summary>
        /// Wraps an existing documento without recalculating aggregates or defaulting warehouses.
        /// </summary>
        public InventoryNoteDocument(IUnitOfWork uow, documento doc, Func<IUnitOfWork> delegateCreateUoW)
            : base(uow, doc, delegateCreateUoW)
        {
        }

        #endregion

        public override void DefaultValuesForNewDocument()
        {
            base.DefaultValuesForNewDocument();

            // The salesperson comes from the device configuration.
            this.SetVendedor(ConfigX.PDA_VendedorID(this.UOW));
        }

        public override void InitializeRepositories()
        {
            base.InitializeRepositories();

            // Casts to the specialized repository interfaces; the cast throws InvalidCastException
            // if the unit of work returns a repository object that does not implement them.
            terceroRep = (ITerceroRepository)this.UOW.GetRepository<tercero>();
            articuloRep = (IArticuloRepository)this.UOW.GetRepository<articulo>();
            inventdimRep = (IInventdimRepository)this.UOW.GetRepository<inventdim>();
            
        }
        
        public override void InitializeDocumentBuilder()
        {
            base.InitializeDocumentBuilder();
            this.InventoryCompanySett = new InventoryCompanySettings(this.UOW);

            // ProcesarArticulo needs presentacionRep when Editando is true.
            this.presentacionRep = this.UOW.GetRepository<presentacion>();
        }

        /// <summary>
        /// art must be non-null, because its codigo is read before ProcesarArticulo runs.
        /// Processing always runs with Editando true, so presentation, factor and cost are reset
        /// from the article.
        /// </summary>
        public void SetArticulo(articulo art, itart it)
        {
            it.articulo = art;
            it.articuloID = art.codigo;
            this.ProcesarArticulo(it, true);
        }

        /// <summary>
        /// Without an article, the line is zeroed: factor 0, cantidadpres 0, no presentation and
        /// cost 0. With one, editing applies the default presentation, and in every case the line
        /// takes the document's bodegaID. For plain articles being edited, the cost is cleared so
        /// the user must enter it, and totals are recalculated once at the end.
        /// </summary>
        public virtual void ProcesarArticulo(itart it, bool Editando = false)
        {
            articulo art = it.articulo;

            //colocar presentación del artículo
            if (art == null)
            {
                this.SetFactorpres(Convert.ToInt32(decimal.Zero), it, false);
                // Totals are recalculated here only when editing; the CalculoHorzItart call below
                // totalizes in any case.
                this.SetCantidadPres(0, it, Editando);
            }
            else
            {
                try
                {
                    //Presentación
                    if (Editando)
                    {
                        // Looks for the article's presentation flagged predet. A default
                        // presentation with factor 12 gives factorpres 12 and its nombrepres; with
                        // none, the article's own nombrepres and factor 1 are used.
                        presentacion presAuto = this.presentacionRep.Get(pres => pres.articuloID.Equals(art.codigo) & pres.predet);
                        string nombrepres = presAuto != null ? presAuto.nombrepres : art.nombrepres;
                        this.SetPresentacion(nombrepres, it);
                        int factor = presAuto != null ? presAuto.factor : 1;
                        this.SetFactorpres(factor, it, Editando);
                    }

                    //Bodega del Item
                    this.SetBodegaItem(it, this.Documento.bodegaID);
                    
                }
                catch (Exception exc)
                {
                    // Any failure in the lookups above is rethrown with a generic message; the
                    // original exception is kept as InnerException.
                    throw new Exception("Error procesando artículo", exc);
                }
            }

            if (art == null)
            {
                this.SetPresentacion(null, it);
                it.vrcosto = 0;
                this.CalculoHorzItart(it);
            }
            else
            {
                if (Editando)
                {
                    if (art.tipo == TiposArticulo.Articulo.Codigo)
                    {
                        //Para artículos que no son notas y al escoger el articulo volver a poner el costo en 0 
                        //porque no se confía en el precio que viene por defecto, siempre debe seleccionar el usuario
                        it.vrcosto = 0;

                        // With vrcosto 0, the line total becomes Math.Round(0 × cantidad) = 0.
                        // totalizar false leaves the document totals to the CalculoVerticalItart
                        // call below.
                        this.CalculoHorzItart(it, campoDeEntrada: DocumentFields.ItartFields.Vrcosto, totalizar: false);
                    }

                    // An empty article ccostoID leaves the item's ccostoID unchanged.
                    if (!string.IsNullOrEmpty(art.ccostoID)) it.ccostoID = art.ccostoID;

                    this.CalculoVerticalItart();
                }
            }
        }

        public void SetCantidadPres(decimal cantidadpres, itart it, bool totalizar = true)
        {
            it.cantidadpres = cantidadpres;
            // Recalculates the line; when totalizar is true, the document totals are recalculated
            // as well.
            CalculoHorzItart(it, DocumentFields.ItartFields.CantidadPres, totalizar: totalizar);                        
        }

        public void SetPresentacion(string nombrepres, itart it)
        {            
            it.presentacion = nombrepres;
        }

        public void SetFactorpres(int factor, itart it, bool totalizar = true)
        {            
            it.factorpres = factor;
            CalculoHorzItart(it, DocumentFields.ItartFields.FactorPres, totalizar: totalizar);            
        }

        public void SetInventDim(inventdim inventdimForSearch, itart it)
        {
            // A null argument, or a lookup with no match, leaves inventdimID as it was.
            if (inventdimForSearch != null)
            {
                inventdim inventdim = this.inventdimRep.GetInventdim(inventdimForSearch);

                if (inventdim != null)
                    it.inventdimID = inventdim.id;
            }
        }

        /// <summary>
        /// Sets the inventory dimension.
        /// </summary>
        /// <param name="inventdimID">The inventdimension id.</param>
        public void SetInventDim(long? inventdimID, itart it)
        {
            if (!inventdimID.HasValue)
            {
                // A null id falls back to the inventdim whose codigo is AllBlank; if that record
                // does not exist, the item gets null.
                var allBlanksInvDim = this.UOW.GetRepository<inventdim>().Get(t => t.codigo.Equals("AllBlank"));
                if (allBlanksInvDim != null)
                {
                    inventdimID = allBlanksInvDim.id;
                }
            }
            it.inventdimID = inventdimID;
        }

        public void SetBodegaOrigen(string bodegaID = null)
        {
            // Order of precedence: the explicit argument, then the tipodoc's bodegaID, then the
            // last item's. For example, no argument, an empty tipodoc warehouse and a last item in
            // B02 give B02.
            if (!string.IsNullOrEmpty(bodegaID))
                this.Documento.bodegaID = bodegaID;
            else
                this.Documento.bodegaID = this.TipDoc.bodegaID;
            
            //Aún siguen vacías ! -> Recuperar la de los ítems (si hay)
            if (string.IsNullOrEmpty(this.Documento.bodegaID))
            {
                itart it = this.Itarts.LastOrDefault();
                if (it != null)
                    this.Documento.bodegaID = it.bodegaID;
            }
        }

        public void SetBodegaItem(itart it, string bodegaID)
        {
            it.bodegaID = bodegaID;
        }

        public void SetBodegaDestino(string bodegaID = null)
        {
            // The destination always comes from the device's configured warehouse
            // (BodegaDispositivoID).
            bodegaID = this.BodegaDispositivoID;
            
            this.Documento.bodega2ID = bodegaID;
        }

        #region Validation / Calculation and things functions

        protected override void Itarts_Changed(object sender, NotifyCollectionChangedEventArgs e)
        {
            base.Itarts_Changed(sender, e);
            // Adds trigger no recalculation here, since AddItart calls CalculoVerticalItart
            // itself; removals recalculate only while Totalizar is true.
            switch (e.Action)
            {                
                case NotifyCollectionChangedAction.Add:
                    break;

                case NotifyCollectionChangedAction.Remove:
                    if (this.Totalizar)
                    {
                        this.CalculoVerticalItart();
                        this.CalcAgregadosTemp();
                    }
                    break;

                default:
                    break;
            }
        }

        public bool ContainsArt(string artID)
        {
            // Exact, case-sensitive match on articuloID; ContainsArtReal below gives the same
            // result using Any.
            return this.Itarts.Where(i => i.articuloID == artID).Count() > 0;
        }

        public bool ContainsArtReal(string artID)
        {
            return this.Itarts.Where(i => i.articuloID == artID).Any();
        }

        public itart CreateItart(string artID, decimal cant = 1)
        {
            // The article must exist: a null result reaches SetArticulo, which dereferences it.
            var art = articuloRep.Get(a => a.codigo.Equals(artID));

            return CreateItart(art, cant);
        }

        public itart CreateItart(articulo art, decimal cant = 1)
        {
            // The new item is not added to the document; callers use AddItart for that.
            itart it = new itart() { cantidadpres = cant };

            SetArticulo(art, it);

            return it;
        }

        public itart AddItart(string artID, decimal cant = 1, bool checkExistingArt = true)
        {
            var it = CreateItart(artID, cant);

            AddItart(it, checkExistingArt);

            return it;
        }

        public itart AddItart(articulo art, decimal cant = 1, bool checkExistingArt = true)
        {
            var it = CreateItart(art, cant);

            AddItart(it, checkExistingArt);

            return it;
        }

        /// <summary>
        /// Adding the same instance again does nothing. A repeated articuloID throws
        /// ValidationException unless the id is empty, the item is especial, or checkExistingArt is
        /// false.
        /// </summary>
        public void AddItart(itart it, bool checkExistingArt = true)
        {
            //Si ya la contiene la lina solita, no hay nada que hacer, salir
            if (Itarts.Contains(it))
            {
                return;
            }

            //Validar que el agregado ya existe o no
            if (!string.IsNullOrEmpty(it.articuloID) && !it.especial.GetValueOrDefault(false) && checkExistingArt && this.ContainsArt(it.articuloID))
                throw new ValidationException("El artículo ya se encuentra en la lista y no se puede repetir");

            // orden 0 means unassigned, so the item gets the number after the highest existing
            // one: orders 1, 2 and 5 give 6, and an empty document gives 1.
            if (it.orden == 0)
            {
                int norden = this.Itarts.Any() ? this.Itarts.Max(its => its.orden) : 0;
                it.orden = norden + 1;
            }

            //Add the detail to the document
            this.Documento.itarts.Add(it);
            //Add the detail to the repository
            this.ItartRep.Add(it);//importante que este después de haberlo agregado al documento para que el documento asigne su id al detalle antes de llamar al repo a guardar
            
            // Listeners are told about the new line before the totals are recalculated.
            this.OnDetailChanged(DetailChangeType.Added, it);
            this.CalculoVerticalItart();
            
        }

        public override void RemoveItart(itart it, bool ignoreCheckChildItem = false, bool totalize = true)
        {
            // A null item is ignored. Otherwise the item leaves the repository and the document,
            // listeners are notified, and the totals are recalculated.
            if (it == null) return;

            //Remove the detail from the repository
            this.ItartRep.Remove(it);
            //Remove the detail from the current document
            this.Documento.itarts.Remove(it);

            this.OnDetailChanged(DetailChangeType.Removed, it);
            this.CalculoVerticalItart();
        }

        /// <summary>
        /// Realizar el cálculo horizontal de cada ítem (cantidad, precio, subtotal)
        /// </summary>
        /// <param name="campoDeEntrada"></param>
        /// <param name="totalizar"></param>
        public void CalculoHorzItart(itart it, DocumentFields.ItartFields campoDeEntrada = DocumentFields.ItartFields.Ninguno, 
            bool totalizar = true)  
        {
            // Only vrcostototal is derived here. Math.Round on a decimal rounds to a whole number
            // with banker's rounding: vrcosto 10.25 × cantidad 2 = 20.5 gives 20, while 21.5 gives
            // 22.
            decimal cantidad = 0;

            cantidad = it.cantidad;

            // Skipped when the user entered the total directly, so that value is not overwritten
            // from cost × quantity.
            if (campoDeEntrada != DocumentFields.ItartFields.Vrcostototal)
                it.vrcostototal = Math.Round((it.vrcosto * cantidad));

            if (totalizar)
                this.CalculoVerticalItart();
        }

        /// <summary>
        /// Realizar el cálculo vertical de cada ítem respectivo del documento
        /// </summary>
        public void CalculoVerticalItart()
        {
            // The subtotal is rebuilt from scratch on each call. For NotaDeEntradaProduccion
            // documents nothing is added, so vrsubtotal stays 0 and vrtotal equals vriva.
            this.Documento.vrsubtotal = 0;

            foreach (itart it in this.Itarts)
            {
                //No sumar las notas de entrada de producción porque los items finalmente son descontados
                if (this.InfoClaseDoc.Codigo != ClasesComprobante.NotaDeEntradaProduccion.Codigo)
                    this.Documento.vrsubtotal += it.vrcostototal;
            }

            // vriva is not computed here; its current value is simply added. For example, lines of
            // 100 and 250 with vriva 0 give a subtotal and total of 350.
            this.Documento.vrtotal = this.Documento.vrsubtotal + this.Documento.vriva;

            this.CalcAgregadosTemp();
        }

        /// <summary>
        /// Calcula y totaliza los que han sido agregados temporalmente al documento.
        /// </summary>
        public void CalcAgregadosTemp()
        {
            // Returns while suspended, so CantPositiva and CantNegativa keep their last values.
            if (PermiteCalcAgregadosTemp == false)
                return;

            decimal pos = 0;
            decimal neg = 0;

            foreach (itart i in this.Itarts)
            {
                var cp = i.cantidadpres;
                // Zero quantities fall into the negative branch but add nothing. For example,
                // cantidadpres 5, -2, 3 and 0 give CantPositiva 8 and CantNegativa -2.
                if (cp > 0)
                    pos = pos + cp;
                else
                    neg = neg + cp;
            }

            CantPositiva = pos;
            CantNegativa = neg;
        }

        public void SetVendedor(string vendedorID)
        {
            Documento.vendedorID = vendedorID;
        }

        #endregion


        /// <summary>
        /// Validation also changes the document: it defaults terceroID1 to the salesperson and
        /// writes warehouses onto every line, so calling it alters data even when it passes.
        /// </summary>
        public override async Task Validate(bool isCopied = false)
        {
            await base.Validate(false);

            if (string.IsNullOrEmpty(this.Documento.terceroID1)) 
                this.Documento.terceroID1 = this.Documento.vendedorID;
            
            //Validaciones propias de Inventarios
            if (this.Itarts.Count() == 0)
                throw new ValidationException("No ha agregado ningún artículo al documento");
            
            // For transfers, the origin is required and must differ from the destination, and
            // every line then gets the destination warehouse. For example, bodegaID B01 with
            // bodega2ID B01 throws; an empty bodega2ID passes the comparison but leaves the lines
            // empty, so the next check throws.
            if (this.InfoClaseDoc.Codigo == ClasesComprobante.TrasladoEntreBodegas.Codigo ||
                this.InfoClaseDoc.Codigo == ClasesComprobante.SolicitudDeTrasladoDeInventario.Codigo)
            {
                if (string.IsNullOrEmpty(this.Documento.bodegaID))
                    throw new ValidationException("No se especificó el almacen 'origen' para el traslado");

                if (this.Documento.bodegaID == this.Documento.bodega2ID)
                    throw new ValidationException("El almacen origen y almacén destino no pueden ser los mismos");

                //copiar el almacén destino al bodegaid de cada item:
                foreach (var it in this.Itarts)
                    this.SetBodegaItem(it, this.Documento.bodega2ID);

                //Verificar que se hayan escogido los almacenes en cada línea
                if (this.Itarts.Any(it => string.IsNullOrEmpty(it.bodegaID)))
                    throw new ValidationException("Falta el almacén destino para algúno de las lineas del documento");
            }
            else
            {
                // When the tipodoc does not set bodegaitem, the document warehouse is required and
                // overwrites each line's. Otherwise line warehouses are kept as entered and are
                // not checked.
                if (!this.TipDoc.bodegaitem)
                {
                    if (string.IsNullOrEmpty(Documento.bodegaID))
                        throw new ValidationException("No se especificó un almacén del cual sacar los artículos.");

                    foreach (var it in this.Itarts)
                    {
                        it.bodegaID = Documento.bodegaID;
                    }
                }
            }
        }



    }
}
