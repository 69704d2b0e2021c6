/*
 * Defines forty-nine CodNom values whose display names describe operations on documents, third
 * parties, items, document types, periods and data. Each value has a one- or two-character code,
 * is stored in a private static field and is returned unchanged by a read-only static property.
 * Several properties are named differently from their fields, for example Revisado over
 * _MarcRevisado. The static constructor runs after all field initializers and before any static
 * member is first accessed. It adds forty-seven of the values to the shared Coleccion, in an order
 * that does not follow declaration order.
 */
using ERP;

namespace ERP.Constants
{
    /// <summary>
    /// Every code declared here is distinct, but some look alike across groups. For example, RD is
    /// RenumerarDocumento, DP is DesbloqPeriodo and CC is CambioCcostosDocumento, so check a new
    /// code against the whole list, not just its neighbours.
    /// </summary>
    public sealed class TipoOperacionLog
    {
        /// <summary>
        /// Starts empty and is filled only by the static constructor at the end of the class.
        /// </summary>
        private static CodNomCollec _Coleccion = new CodNomCollec();

        public static CodNomCollec Coleccion
        {
            get { return TipoOperacionLog._Coleccion; }
        }

        /// <summary>
        /// The first five values use the single-letter codes C, E, M, A and D. F, R and N are the
        /// only other single-letter codes in the class.
        /// </summary>
        private static CodNom _Creacion = new CodNom("C", "Creación", null, null);

        public static CodNom Creacion
        {
            get { return TipoOperacionLog._Creacion; }
        }

        private static CodNom _Eliminacion = new CodNom("E", "Eliminación", null, null);

        public static CodNom Eliminacion
        {
            get { return TipoOperacionLog._Eliminacion; }
        }

        private static CodNom _Modificacion = new CodNom("M", "Modificacion", null, null);

        public static CodNom Modificacion
        {
            get { return TipoOperacionLog._Modificacion; }
        }

        private static CodNom _Anulacion = new CodNom("A", "Anulación", null, null);

        public static CodNom Anulacion
        {
            get { return TipoOperacionLog._Anulacion; }
        }

        private static CodNom _Desanulacion = new CodNom("D", "Desanulación", null, null);

        public static CodNom Desanulacion
        {
            get { return TipoOperacionLog._Desanulacion; }
        }

        private static CodNom _CambioFecha = new CodNom("F", "Cambio de fecha", null, null);

        public static CodNom CambioFecha
        {
            get { return TipoOperacionLog._CambioFecha; }
        }

        /// <summary>
        /// RC and EO cover redoing and deleting accounting postings. EO is the code here, while EC
        /// is taken by DesAprobaCartera further down.
        /// </summary>
        private static CodNom _Recontabilizacion = new CodNom("RC", "Recontabilización", null, null);

        public static CodNom Recontabilizacion
        {
            get { return TipoOperacionLog._Recontabilizacion; }
        }

        private static CodNom _EliminacionContabilizacion = new CodNom("EO", "Eliminación de contabilización", null, null);

        public static CodNom EliminacionContabilizacion
        {
            get { return TipoOperacionLog._EliminacionContabilizacion; }
        }
        /// <summary>
        /// Its code is RI. It is declared among the document operations but added near the end of
        /// the static constructor.
        /// </summary>
        private static CodNom _EliminacionRegistroInventario = new CodNom("RI", "Eliminación de inventario", null, null);

        public static CodNom EliminacionRegistroInventario
        {
            get { return TipoOperacionLog._EliminacionRegistroInventario; }
        }

        /// <summary>
        /// The field is _MarcRevisado while the property is Revisado. Codes R and N form the
        /// reviewed and not-reviewed pair, and they are added to Coleccion one after the other.
        /// </summary>
        private static CodNom _MarcRevisado = new CodNom("R", "Marcado como Revisado", null, null);

        public static CodNom Revisado
        {
            get { return TipoOperacionLog._MarcRevisado; }
        }

        private static CodNom _MarcNoRevisado = new CodNom("N", "Marcado como No Revisado", null, null);

        public static CodNom NoRevisado
        {
            get { return TipoOperacionLog._MarcNoRevisado; }
        }

        /// <summary>
        /// The approval values come in pairs, each with its undo: AC with DC, and BC with EC. The
        /// properties AprobaComercial and DesAprobaComercial sit over the fields _AprobaComer and
        /// _DesaAprobaComer.
        /// </summary>
        private static CodNom _AprobaComer = new CodNom("AC", "Aprobado comercialmente", null, null);

        public static CodNom AprobaComercial
        {
            get { return TipoOperacionLog._AprobaComer; }
        }

        private static CodNom _DesaAprobaComer = new CodNom("DC", "Des-Aprobado comercialmente", null, null);

        public static CodNom DesAprobaComercial
        {
            get { return TipoOperacionLog._DesaAprobaComer; }
        }

        private static CodNom _AprobaCarte = new CodNom("BC", "Aprobado por cartera", null, null);

        public static CodNom AprobaCartera
        {
            get { return TipoOperacionLog._AprobaCarte; }
        }

        private static CodNom _DesAprobaCarte = new CodNom("EC", "Des-Aprobado por cartera", null, null);

        public static CodNom DesAprobaCartera
        {
            get { return TipoOperacionLog._DesAprobaCarte; }
        }
        /// <summary>
        /// EF has a field and a property like the others, but the static constructor does not add
        /// it to Coleccion.
        /// </summary>
        private static CodNom _EntregaConfirmada = new CodNom("EF", "Entrega confirmada", null, null);

        public static CodNom EntregaConfirmada
        {
            get { return TipoOperacionLog._EntregaConfirmada; }
        }

        /// <summary>
        /// CM is added to Coleccion near the end of the static constructor, right after
        /// CambioDePermisos.
        /// </summary>
        private static CodNom _ConfirmadoCentroMovilidad = new CodNom("CM", "Confirmado desde centro de movilidad", null, null);

        public static CodNom ConfirmadoCentroMovilidad
        {
            get { return TipoOperacionLog._ConfirmadoCentroMovilidad; }
        }

        /// <summary>
        /// RD and DU cover renumbering and duplicating a document. The constructor adds DU before
        /// RD.
        /// </summary>
        private static CodNom _RenumerarDocumento = new CodNom("RD", "Renumerar Documento", null, null);

        public static CodNom RenumerarDocumento
        {
            get { return TipoOperacionLog._RenumerarDocumento; }
        }

        private static CodNom _DuplicarDocumento = new CodNom("DU", "Duplicar Documento", null, null);

        public static CodNom DuplicarDocumento
        {
            get { return TipoOperacionLog._DuplicarDocumento; }
        }

        /// <summary>
        /// CE, CV, CC and CB are the codes for changing a document's external number, seller, cost
        /// centre and warehouse. They are added to Coleccion in this same order.
        /// </summary>
        private static CodNom _RenumeracionExternaDocumento = new CodNom("CE", "Cambio de numero externo", null, null);

        public static CodNom RenumeracionExternaDocumento
        {
            get { return TipoOperacionLog._RenumeracionExternaDocumento; }
        }

        private static CodNom _CambioVendedorDocumento = new CodNom("CV", "Cambio de vendedor", null, null);

        public static CodNom CambioVendedorDocumento
        {
            get { return TipoOperacionLog._CambioVendedorDocumento; }
        }

        private static CodNom _CambioCcostosDocumento = new CodNom("CC", "Cambio de centro de costos", null, null);

        public static CodNom CambioCcostosDocumento
        {
            get { return TipoOperacionLog._CambioCcostosDocumento; }
        }

        private static CodNom _CambioBodegaDocumento = new CodNom("CB", "Cambio de bodega", null, null);

        public static CodNom CambioBodegaDocumento
        {
            get { return TipoOperacionLog._CambioBodegaDocumento; }
        }

        /// <summary>
        /// RV has a property like the others, but it is not among the values the static constructor
        /// adds to Coleccion.
        /// </summary>
        private static CodNom _RecalcularCantidadesTraslado = new CodNom("RV", "Recalculo cantidades de traslado", null, null);

        public static CodNom RecalcularCantidadesTraslado
        {
            get { return TipoOperacionLog._RecalcularCantidadesTraslado; }
        }

        /// <summary>
        /// ED, RS, EP and EE follow one another both in these declarations and in the static
        /// constructor.
        /// </summary>
        private static CodNom _EliminacionDocRela = new CodNom("ED", "Eliminacion de documento relacionado", null, null);

        public static CodNom EliminacionDocRela
        {
            get { return TipoOperacionLog._EliminacionDocRela; }
        }
        private static CodNom _ReimprimirSorteo = new CodNom("RS", "Reimpresion de sorteo", null, null);

        public static CodNom ReimprimirSorteo
        {
            get { return TipoOperacionLog._ReimprimirSorteo; }
        }

        private static CodNom _ErrorFacturarCEDI = new CodNom("EP", "Error al convertir pedido a factura en el CEDI", null, null);

        public static CodNom ErrorFacturarCEDI
        {
            get { return TipoOperacionLog._ErrorFacturarCEDI; }
        }

        private static CodNom _EmisionFacturaElectronica = new CodNom("EE", "Factura electronica emitida", null, null);

        public static CodNom EmisionFacturaElectronica
        {
            get { return TipoOperacionLog._EmisionFacturaElectronica; }
        }

        /// <summary>
        /// RM is declared before the third-party and item groups, yet it is the last value added to
        /// Coleccion.
        /// </summary>
        private static CodNom _ReclasificacionEnMovimientos = new CodNom("RM", "Reclasificacion en movimientos", null, null);

        public static CodNom ReclasificacionEnMovimientos
        {
            get { return TipoOperacionLog._ReclasificacionEnMovimientos; }
        }

        /// <summary>
        /// The third-party values use the codes CT, MT, ET and RT, and the item values below mirror
        /// them with CA, MA, EA and RA. The constructor interleaves the two groups: it adds item
        /// creation before third-party creation, handles modification and deletion the same way,
        /// and adds both reclassifications later.
        /// </summary>
        private static CodNom _CreaTercero = new CodNom("CT", "Creación de tercero", null, null);

        public static CodNom CreaTercero
        {
            get { return TipoOperacionLog._CreaTercero; }
        }
        private static CodNom _ModiTercero = new CodNom("MT", "Modificación de tercero", null, null);

        public static CodNom ModiTercero
        {
            get { return TipoOperacionLog._ModiTercero; }
        }

        private static CodNom _EliminaTercero = new CodNom("ET", "Eliminacion de tercero", null, null);

        public static CodNom EliminaTercero
        {
            get { return TipoOperacionLog._EliminaTercero; }
        }

        private static CodNom _ReclasificacionTercero = new CodNom("RT", "Reclasificacion de tercero", null, null);

        public static CodNom ReclasificacionTercero
        {
            get { return TipoOperacionLog._ReclasificacionTercero; }
        }

        /// <summary>
        /// The property Creaarticulo keeps the lowercase a of its field, while ModiArticulo and the
        /// rest capitalize it, so call sites must use the exact name.
        /// </summary>
        private static CodNom _Creaarticulo = new CodNom("CA", "Creación de artículo", null, null);

        public static CodNom Creaarticulo
        {
            get { return TipoOperacionLog._Creaarticulo; }
        }
        private static CodNom _Modiarticulo = new CodNom("MA", "Modificación de artículo", null, null);

        public static CodNom ModiArticulo
        {
            get { return TipoOperacionLog._Modiarticulo; }
        }
        private static CodNom _EliminaArticulo = new CodNom("EA", "Eliminacion de artículo", null, null);

        public static CodNom EliminaArticulo
        {
            get { return TipoOperacionLog._EliminaArticulo; }
        }

        private static CodNom _ReclasificacionArticulo = new CodNom("RA", "Reclasificacion de articulo", null, null);
       
        public static CodNom ReclasificacionArticulo
        {
            get { return TipoOperacionLog._ReclasificacionArticulo; }
        }

        /// <summary>
        /// The document-type values use the numbered codes T1 to T4. T1 to T3 are added together in
        /// the constructor, while T4 is added later, after both reclassifications.
        /// </summary>
        private static CodNom _CreaTipodoc = new CodNom("T1", "Creación tipo de comprobante", null, null);
        public static CodNom CreaTipodoc
        {
            get { return TipoOperacionLog._CreaTipodoc; }
        }

        private static CodNom _ModiTipodoc = new CodNom("T2", "Modificación tipo de comprobante", null, null);
        public static CodNom ModiTipodoc
        {
            get { return TipoOperacionLog._ModiTipodoc; }
        }
        private static CodNom _EliminaTipodoc = new CodNom("T3", "Eliminacion tipo de comprobante", null, null);
        public static CodNom EliminaTipodoc
        {
            get { return TipoOperacionLog._EliminaTipodoc; }
        }
        private static CodNom _CambioConsecTipoDoc = new CodNom("T4", "Cambio consecutivo tipodoc", null, null);
        public static CodNom CambioConsecTipoDoc
        {
            get { return TipoOperacionLog._CambioConsecTipoDoc; }
        }
        /// <summary>
        /// BP and DP form the lock and unlock pair for a period. The field _bloqPeriodo starts in
        /// lowercase, while its property is BloqueoPeriodo.
        /// </summary>
        private static CodNom _bloqPeriodo = new CodNom("BP", "Bloqueo de periodo", null, null);

        public static CodNom BloqueoPeriodo
        {
            get { return TipoOperacionLog._bloqPeriodo; }
        }

        private static CodNom _DesbloqPeriodo = new CodNom("DP", "Des-bloqueo de periodo", null, null);

        public static CodNom DesbloqPeriodo
        {
            get { return TipoOperacionLog._DesbloqPeriodo; }
        }

        /// <summary>
        /// WM, SG and PR are added to Coleccion in the order WM, PR, SG, which is not their
        /// declaration order.
        /// </summary>
        private static CodNom _IntegracionWMS = new CodNom("WM", "Integracion WMS", null, null);

        public static CodNom IntegracionWMS
        {
            get { return TipoOperacionLog._IntegracionWMS; }
        }

        private static CodNom _CambioDePermisos = new CodNom("SG", "Cambio de permisos", null, null);

        public static CodNom CambioDePermisos
        {
            get { return TipoOperacionLog._CambioDePermisos; }
        }

        private static CodNom _Proceso = new CodNom("PR", "Proceso", null, null);

        public static CodNom Proceso
        {
            get { return TipoOperacionLog._Proceso; }
        }

        /// <summary>
        /// G1 is the only code that mixes a letter and a digit outside the T1 to T4 group.
        /// </summary>
        private static CodNom _eliminacionGrupoCtasCuentaInventariosIva = new CodNom("G1", "Eliminacion cuenta inventarios iva grupoctas", null, null);

        public static CodNom EliminacionGrupoCtasCuentaInventariosIva
        {
            get { return TipoOperacionLog._eliminacionGrupoCtasCuentaInventariosIva; }
        }

        /// <summary>
        /// XI and XE form the import and export pair, and they are added to Coleccion one after the
        /// other.
        /// </summary>
        private static CodNom _importarDesdeExcel = new CodNom("XI", "Importación de datos desde excel", null, null);

        public static CodNom ImportarDesdeExcel
        {
            get { return TipoOperacionLog._importarDesdeExcel; }
        }

        private static CodNom _exportarDesdeExcel = new CodNom("XE", "Exportación de datos a excel", null, null);

        public static CodNom ExportarDesdeExcel
        {
            get { return TipoOperacionLog._exportarDesdeExcel; }
        }

        /// <summary>
        /// Adds forty-seven of the forty-nine values, leaving out EntregaConfirmada (EF) and
        /// RecalcularCantidadesTraslado (RV). The add order groups the values differently from the
        /// declarations above, so anything that depends on an entry's position follows these lines,
        /// not the field order.
        /// </summary>
        static TipoOperacionLog()
        {
            // Every Add goes through a property. The property returns its already initialized
            // field, because field initializers run before this body.
            TipoOperacionLog.Coleccion.Add(TipoOperacionLog.Creacion);
            TipoOperacionLog.Coleccion.Add(TipoOperacionLog.Eliminacion);
            TipoOperacionLog.Coleccion.Add(TipoOperacionLog.Modificacion);
            TipoOperacionLog.Coleccion.Add(TipoOperacionLog.Anulacion);
            TipoOperacionLog.Coleccion.Add(TipoOperacionLog.Desanulacion);
            TipoOperacionLog.Coleccion.Add(TipoOperacionLog.CambioFecha);
            TipoOperacionLog.Coleccion.Add(TipoOperacionLog.Recontabilizacion);
            TipoOperacionLog.Coleccion.Add(TipoOperacionLog.EliminacionContabilizacion);
            TipoOperacionLog.Coleccion.Add(TipoOperacionLog.Revisado);
            TipoOperacionLog.Coleccion.Add(TipoOperacionLog.NoRevisado);
            TipoOperacionLog.Coleccion.Add(TipoOperacionLog.AprobaComercial);
            TipoOperacionLog.Coleccion.Add(TipoOperacionLog.DesAprobaComercial);
            TipoOperacionLog.Coleccion.Add(TipoOperacionLog.AprobaCartera);
            TipoOperacionLog.Coleccion.Add(TipoOperacionLog.DesAprobaCartera);
            TipoOperacionLog.Coleccion.Add(TipoOperacionLog.Creaarticulo);
            TipoOperacionLog.Coleccion.Add(TipoOperacionLog.CreaTercero);
            TipoOperacionLog.Coleccion.Add(TipoOperacionLog.ModiArticulo);
            TipoOperacionLog.Coleccion.Add(TipoOperacionLog.ModiTercero);
            TipoOperacionLog.Coleccion.Add(TipoOperacionLog.EliminaArticulo);
            TipoOperacionLog.Coleccion.Add(TipoOperacionLog.EliminaTercero);
            TipoOperacionLog.Coleccion.Add(TipoOperacionLog.BloqueoPeriodo);
            TipoOperacionLog.Coleccion.Add(TipoOperacionLog.DesbloqPeriodo);
            TipoOperacionLog.Coleccion.Add(TipoOperacionLog.DuplicarDocumento);
            TipoOperacionLog.Coleccion.Add(TipoOperacionLog.RenumerarDocumento);
            TipoOperacionLog.Coleccion.Add(TipoOperacionLog.CreaTipodoc);
            TipoOperacionLog.Coleccion.Add(TipoOperacionLog.ModiTipodoc);
            TipoOperacionLog.Coleccion.Add(TipoOperacionLog.EliminaTipodoc);
            TipoOperacionLog.Coleccion.Add(TipoOperacionLog.ReclasificacionTercero);
            TipoOperacionLog.Coleccion.Add(TipoOperacionLog.ReclasificacionArticulo);
            TipoOperacionLog.Coleccion.Add(TipoOperacionLog.CambioConsecTipoDoc);
            TipoOperacionLog.Coleccion.Add(TipoOperacionLog.IntegracionWMS);
            TipoOperacionLog.Coleccion.Add(TipoOperacionLog.Proceso);
            TipoOperacionLog.Coleccion.Add(TipoOperacionLog.CambioDePermisos);
            TipoOperacionLog.Coleccion.Add(TipoOperacionLog.ConfirmadoCentroMovilidad);
            TipoOperacionLog.Coleccion.Add(TipoOperacionLog.EliminacionRegistroInventario);
            TipoOperacionLog.Coleccion.Add(TipoOperacionLog.ImportarDesdeExcel);
            TipoOperacionLog.Coleccion.Add(TipoOperacionLog.ExportarDesdeExcel);
            TipoOperacionLog.Coleccion.Add(TipoOperacionLog.RenumeracionExternaDocumento);
            TipoOperacionLog.Coleccion.Add(TipoOperacionLog.CambioVendedorDocumento);
            TipoOperacionLog.Coleccion.Add(TipoOperacionLog.CambioCcostosDocumento);
            TipoOperacionLog.Coleccion.Add(TipoOperacionLog.CambioBodegaDocumento);
            TipoOperacionLog.Coleccion.Add(TipoOperacionLog.EliminacionDocRela);
            TipoOperacionLog.Coleccion.Add(TipoOperacionLog.ReimprimirSorteo);
            TipoOperacionLog.Coleccion.Add(TipoOperacionLog.ErrorFacturarCEDI);
            TipoOperacionLog.Coleccion.Add(TipoOperacionLog.EmisionFacturaElectronica);
            TipoOperacionLog.Coleccion.Add(TipoOperacionLog.EliminacionGrupoCtasCuentaInventariosIva);
            // Last Add. A new value declared above reaches Coleccion only if a line like this one
            // is written for it.
            TipoOperacionLog.Coleccion.Add(TipoOperacionLog.ReclasificacionEnMovimientos);
        }
    }
}
