using System.ComponentModel.DataAnnotations;

namespace ERP.Constants;

/// <summary>
/// Represents the possible states of a document in the system.
/// </summary>
public enum EstadoDocumento
{
    /// <summary>
    /// No user or automatic operation has been executed yet. This is the initial change and invisible state after the document has been created.
    /// </summary>
    [Display(Description = "Sin estado")]
    SinEstado = 0,

    /// <summary>
    /// Represents an active state. Manual or automatic operation was executed.
    /// </summary>
    Activo = 1,

    /// <summary>
    /// The document has been annulled.
    /// </summary>
    Anulado = 2,

    /// <summary>
    /// The document has been marked for elimination on the user's or system's request.
    /// </summary>
    [Display(Description = "Marcado para eliminación")]
    MarcadoParaEliminacion = 3,

    /// <summary>
    /// Represents an order cancelled due and within the required time range when configured on the "tipos documento".
    /// </summary>
    Cancelado = 4,

    /// <summary>
    /// Represents any record was created from mobile application.
    /// </summary>
    [Display(Description = "Recibido desde móvil")]
    RecibidoDesdeMovil = 5,

    /// <summary>
    /// Represents any record was created from ERP Externo.
    /// </summary>
    [Display(Description = "Recibido desde ERP Externo")]
    RecibidoDeERPExterno = 6,

    /// <summary>
    /// Represents any action for procedures must waits until the approval flow was executed.
    /// </summary>
    [Display(Description = "Flujo de aprobación de pedidos ejecutado")]
    FlujoDeAprobacionPedidosEjecutado = 7,

    /// <summary>
    /// Values in this enum are set explicitly, so the number stored for each state stays the same
    /// if members are reordered. The order and pre-invoice states stay below 60, the purchase and
    /// receipt states at 60 and above. A new member should take an unused number and never reuse
    /// one already stored. Members without a Display attribute have no Spanish description to show.
    /// </summary>
    [Display(Description = "Division requerida para documento con bodega dual")]
    DivisionRequeridaDocumentoBodegaDual = 8,

    /// <summary>
    /// This member has no Display attribute, so it has no description to show, unlike its neighbour
    /// at 8.
    /// </summary>
    DocumentoConArticulosToxicos = 9,

    SegmentacionArticulosToxicosCompletada = 10,

    /// <summary>
    /// Represents any and in perfectly state for the limit of sales by "cupoCliente" defined for the third party.
    /// </summary>
    [Display(Description = "Limite de venta validado")]
    LimiteDeVentaValidado = 11,

    /// <summary>
    /// This member has no summary and no Display description.
    /// </summary>
    Separado = 12,

    /// <summary>
    /// Represents the documents with required financial commercial approval. Used by the approval flow.
    /// </summary>
    [Display(Description = "Aprobado comercial")]
    AprobadoComercial = 13,

    /// <summary>
    /// Represents the documents with required cartera approval. Used by the approval flow.
    /// </summary>
    [Display(Description = "Aprobado cartera")]
    AprobadoCartera = 14,

    /// <summary>
    /// Represents the documents with required commercial approval. Used by the approval flow.
    /// </summary>
    [Display(Description = "Aprobado")]
    Aprobado = 15,

    /// <summary>
    /// Represents the documents with required commercial or cartera approval but were rejected in the moment of being executed. Used by the approval flow.
    /// </summary>
    [Display(Description = "No aprobado")]
    NoAprobado = 16,

    /// <summary>
    /// Only this approval state names a specific sales channel in its description.
    /// </summary>
    [Display(Description = "Pre-aprobado Ventapp")]
    PreAprobadoVentapp = 17,

    /// <summary>
    /// This member has no Display attribute, while the related RecibidoDeERPExterno (6) has one.
    /// </summary>
    EnviadoAERPExterno = 18,

    [Display(Description = "Enviado a centro de despacho")]
    EnviadoACentroDeDespacho = 19,

    /// <summary>
    /// Values 20 to 22 follow one another: the physical separation is started, then checked, then
    /// confirmed.
    /// </summary>
    SeparacionFisicaIniciada = 20,

    SeparacionFisicaEnChequeo = 21,

    SeparacionFisicaConfirmada = 22,

    /// <summary>
    /// Represents an order closed/cerrado in behalf of have an invoice linked to it.
    /// </summary>
    [Display(Description = "Pedido facturado")]
    PedidoAFactura = 23,
    /// <summary>
    /// This is the remission counterpart of PedidoAFactura (23), and it sits right after it.
    /// </summary>
    [Display(Description = "Pedido remisionado")]
    PedidoARemision = 24,

    /// <summary>
    /// Represents an "cotizacion" already invoiced generating a "pedido".
    /// </summary>
    [Display(Description = "Cotización facturada")]
    CotizacionAFactura = 25,

    /// <summary>
    /// Represents an "despacho_traslado de inventario" released by an user.
    /// </summary>
    [Display(Description = "Traslado de inventario despachado")]
    TrasladoDeInventarioDespachado = 26,

    /// <summary>
    /// The dispatch and delivery states from 27 to 32 have no Display description.
    /// </summary>
    Despachado = 27,

    ReDespacho = 28,

    Entregado = 29,

    NoEntregado = 30,

    EntregadoParcial = 31,

    DevuelvoInconformidad = 32,

    [Display(Description = "Despacho en proceso")]
    DespachoEnProceso = 33,


    /// <summary>
    /// Represents an invoice with state points requeriment before export to ERP externo.
    /// </summary>
    [Display(Description = "Facturacion puntos requerida")]
    FacturacionPuntosRequerida = 34,

    /// <summary>
    /// Represents an invoice with state points completed.
    /// </summary>
    [Display(Description = "Facturacion puntos completada")]
    FacturacionPuntosCompletada = 35,

    [Display(Description = "Prefactura requerida")]
    PreFacturaRequerida = 36,

    [Display(Description = "Pedido Pre-Facturado")]
    PedidoPreFacturado = 37,

    [Display(Description = "Prefactura Facturada")]
    PrefacturaFacturada = 38,

    [Display(Description = "Prefactura enviada para aprobación")]
    PrefacturaEnviadaParaAprobacion = 39,

    [Display(Description = "Prefactura Aprobada")]
    PrefacturaAprobada = 40,

    [Display(Description = "Prefactura Desaprobada")]
    PrefacturaDesaprobada = 41,

    /// <summary>
    /// States of the sales order approval and delivery flow (per line and per order), in the order
    /// the flow's priority chain lists them.
    /// </summary>
    [Display(Description = "Bloqueado por cartera")]
    BloqueadoPorCartera = 42,

    [Display(Description = "Pendiente")]
    Pendiente = 43,

    [Display(Description = "En proceso")]
    EnProceso = 44,

    [Display(Description = "Confirmado")]
    Confirmado = 45,

    [Display(Description = "Ejecuta aprobación comercial")]
    EjecutaAprobComercial = 46,

    [Display(Description = "Ejecuta aprobación de cartera")]
    EjecutaAprobCartera = 47,

    [Display(Description = "Aprobación comercial pendiente")]
    AprobacionComercialPendiente = 48,

    [Display(Description = "Aprobación de cartera pendiente")]
    AprobacionCarteraPendiente = 49,

    [Display(Description = "Aprobación especial")]
    AprobacionEspecial = 50,

    [Display(Description = "Entrada recibida física")]
    EntradaRecibidaFisica = 51,

    [Display(Description = "Facturado")]
    Facturado = 52,

    [Display(Description = "En alistamiento")]
    EnAlistamiento = 53,

    [Display(Description = "Enrutado")]
    EnRutado = 54,


    /// <summary>
    /// Represents a document that requires a purchase order.
    /// </summary>
    [Display(Description = "Orden de compra requerida")]
    OrdenDeCompraRequerida = 60,

    /// <summary>
    /// Represents a document whose purchase order is in process.
    /// </summary>
    [Display(Description = "Orden de compra en proceso")]
    OrdenDeCompraEnProceso = 61,

    /// <summary>
    /// Represents a document whose purchase order has been confirmed.
    /// </summary>
    [Display(Description = "Orden de compra confirmada")]
    OrdenDeCompraConfirmada = 62,

    [Display(Description = "Recepción de articulos iniciada")]
    RecepcionArticulosIniciada = 63,

    [Display(Description = "Recepción de artículos completada")]
    RecepcionArticulosCompletada = 64,

    /// <summary>
    /// The two legalization states have no Display description.
    /// </summary>
    LegalizacionEnCurso = 65,
    LegalizacionFinalizada = 66,

    [Display(Description = "Recibo de caja invalidado")]
    ReciboCajaInvalidado = 67,

    [Display(Description = "Recibo de caja posfechado")]
    ReciboCajaPosfechado = 68,

    [Display(Description = "Remisión para recepción de compra facturada")]
    RemisionRecepcionCompraAFacturaCompra = 69,

    [Display(Description = "Recepción de artículos directos en proceso")]
    RecepcionArticulosDirectosEnProceso = 70,

    [Display(Description = "Redención aplicada")]
    RedencionAplicada = 71,

    /// <summary>
    /// States of purchase orders and their lines, and of the sales lines they supply.
    /// </summary>
    [Display(Description = "Solicitado")]
    Solicitado = 72,

    [Display(Description = "Aval requerido")]
    AvalRequerido = 73,

    [Display(Description = "Autorizado")]
    Autorizado = 74,

    [Display(Description = "En autorización de compra")]
    EnAutorizacionDeCompra = 75,

    [Display(Description = "En entrega parcial")]
    EnEntregaParcial = 76,

    [Display(Description = "Procesado")]
    Procesado = 77,

    [Display(Description = "Cerrado")]
    Cerrado = 78,

    [Display(Description = "Retirado")]
    Retirado = 79,

    //Woocommerce
    Woocommerce_cancelled = 400,
    /// <summary>
    /// The Woocommerce states start at 400, well above the internal states, so an imported store
    /// status never shares a value with an internal state. The member names copy the store's status
    /// words, which explains their mixed casing.
    /// </summary>
    Woocommerce_completed = 401,
    Woocommerce_failed = 402,
    Woocommerce_OnHold = 403,
    Woocommerce_Pending = 404,
    Woocommerce_processing = 405,
    Woocommerce_refunded = 406
}

/// <summary>
/// Represents the status of a document in the electronic invoicing process.
/// </summary>
public enum EstadoDocumentoFE
{
    /// <summary>
    /// NoAplica is 0, so default(EstadoDocumentoFE) and any uninitialized field read as "does not
    /// apply to electronic invoicing".
    /// </summary>
    [Display(Description = "No aplica para factura electrónica")]
    NoAplica = 0,

    /// <summary>
    /// Document created and sent to the technological provider
    /// </summary>
    [Display(Description = "Creado y enviado a proveedor tecnológico")]
    EnviadoAPT = 1,

    /// <summary>
    /// <list type="bullet">
    /// <item>Document was successfully processed and issued to the acquirer</item>
    /// <item>Document sent to DIAN</item>
    /// </list>
    /// </summary>
    [Display(Description = "Procesado correctamente y emitido al adquiriente")]
    Emitido = 2,

    /// <summary>
    /// Document received successfully on the acquirer's mailbox
    /// </summary>
    [Display(Description = "Documento recibido por el adquiriente")]
    Acusado = 3,

    /// <summary>
    /// Document accepted by the acquirer
    /// </summary>
    [Display(Description = "Documento aceptado por el adquiriente")]
    Aceptado = 4,

    /// <summary>
    /// Document rejected by the acquirer
    /// </summary>
    [Display(Description = "Documento rechazado por el adquiriente")]
    Rechazado = 5,

    /// <summary>
    /// Document was voided through a credit note for commercial reasons
    /// </summary>
    [Display(Description = "El documento fue anulado a través de una nota crédito")]
    Anulado = 6,

    /// <summary>
    /// The document was modified from the TP platform
    /// </summary>
    [Display(Description = "El documento fue modificado desde la plataforma del PT")]
    Modificado = 7,

    /// <summary>
    /// The document was deleted from the TP platform
    /// </summary>
    [Display(Description = "El documento fue eliminado desde la plataforma del PT")]
    Eliminado = 8,

    /// <summary>
    /// The system is in the process of building the XML
    /// </summary>
    [Display(Description = "El sistema está en proceso de construcción del XML")]
    EnProcesoGeneracionXML = 9,

    /// <summary>
    /// The system is in the process of signing the electronic document
    /// </summary>
    [Display(Description = "El sistema está en proceso de firmado del documento electrónico")]
    EnProcesoFirmado = 10,

    /// <summary>
    /// The system is in the process of sending the electronic document to Tax Authority
    /// </summary>
    [Display(Description = "El sistema está en proceso de envío del documento electrónico a la Dirección de impuestos")]
    EnProcesoDeEnvioDian = 11,

    /// <summary>
    /// Document registered on the fiscal authority's platform
    /// </summary>
    [Display(Description = "Registrado en la plataforma de la autoridad fiscal")]
    RegisteredOnFiscalAuthority = 30,

    /// <summary>
    /// Batch received on the Technological Provider platform
    /// </summary>
    [Display(Description = "Lote recibido en la plataforma del proveedor tecnológico")]
    ReceivedLotInTechnologyProvider = 31,

    /// <summary>
    /// States 30 and above are spaced apart from the 1 to 11 processing sequence. Values are
    /// explicit, so the gaps are never filled by accident.
    /// </summary>
    [Display(Description = "No enviado")]
    NoEnviado = 40,

    [Display(Description = "Documento rechazado por la autoridad fiscal")]
    DocumentRejectedByFiscalAuthority = 45,

    /// <summary>
    /// ResponseError (46) comes right after the fiscal authority rejection (45).
    /// </summary>
    [Display(Description = "Error en proceso de carga de respuesta al cliente")]
    ResponseError = 46,

    [Display(Description = "Correo electronico no es valido")]
    EmailNotValid = 51
}

/// <summary>
/// No values are set here, so each member's number is its position, from Noprocesado = 0 to
/// EnProceso = 4. Inserting or reordering members changes the meaning of any number already stored.
/// </summary>
public enum EstadoProcesoSistema
{
    Noprocesado,
    Procesado,
    NoReprocesado,
    ErrorProceso,
    EnProceso
}

/// <summary>
/// NoDefinido takes 0, so Lunes = 1 through Domingo = 7. This does not match System.DayOfWeek,
/// where Sunday is 0 and Monday is 1, so a direct cast between the two gives the wrong day.
/// </summary>
public enum FrecuenciaDiaSemana
{
    /// <summary>
    /// Es una de la cuales no se ha definido 
    /// </summary>
    NoDefinido,
    Lunes,
    Martes,
    Miercoles,
    Jueves,
    Viernes,
    Sabado,
    Domingo
}

/// <summary>
/// Enumeración que corresponde a la editorial "impuestos" de datos fundamentales
/// </summary>
public enum Impuestos
{
    /// <summary>
    /// Values are implicit: IvaPorPagar = 0 through IvaDescontableTarete = 6. The declaration order
    /// is therefore the stored value, and a new tax must be added at the end.
    /// </summary>
    [Display(Description = "Iva por pagar (CR)")]
    IvaPorPagar, //Impuestos por ventas y compras

    [Display(Description = "Iva descontable (DB)")]
    IvaDescontable, //Impuestos por ventas y compras

    [Display(Description = "Rete fuente por pagar (CR)")]
    ReteFtePorPagar, //Impuestos de inventario y contabilidad

    [Display(Description = "Rete iva por pagar (CR)")]
    ReteIvaPorPagar, //Impuestos de inventario o factura VFP


    [Display(Description = "Rete ica por pagar (CR)")]
    ReteIcaPorPagar, //Impuestos de inventario y compras

    [Display(Description = "Otros Iva por pagar (CR)")]
    IvaPorPagarTarete,//Impuesto de compras por retefuente en contabilidad y facturacion de compras

    [Display(Description = "Otros Iva descontable (DB)")]
    IvaDescontableTarete//Impuesto de compras para retefuente en contabilidad y facturacion de compras
}

/// <summary>
/// Enum for representing different job names.
/// </summary>
public enum JobNameEnum
{
    /// <summary>
    /// Represents the job name for calculating accounting balances for each document.
    /// </summary>
    JobContabSaldosDocumento,

    /// <summary>
    /// Represents the job name for calculating accounting balances per account and third party.
    /// </summary>
    JobContabSaldosCuentaYTercero,

    /// <summary>
    /// Represents the job name for calculating inventory balances per variant, location and date.
    /// </summary>
    JobInventSaldosArticulo,

    /// <summary>
    /// Represents the job name for synchronizing documents fuerza de ventas.
    /// </summary>
    JobSincronizarDocumentosFuerzaVentas
}

/// <summary>
/// Enero through Diciembre are 1 to 12, so a DateTime.Month value casts straight to the matching
/// month. None = 13 lies outside that range, so a real month never maps to it. default(Meses) is 0,
/// which has no member.
/// </summary>
public enum Meses
{
    [Display(Description = "Enero")]
    Enero = 1,
    [Display(Description = "Febrero")]
    Febrero = 2,
    [Display(Description = "Marzo")]
    Marzo = 3,
    [Display(Description = "Abril")]
    Abril = 4,
    [Display(Description = "Mayo")]
    Mayo = 5,
    [Display(Description = "Junio")]
    Junio = 6,
    [Display(Description = "Julio")]
    Julio = 7,
    [Display(Description = "Agosto")]
    Agosto = 8,
    [Display(Description = "Septiembre")]
    Septiembre = 9,
    [Display(Description = "Octubre")]
    Octubre = 10,
    [Display(Description = "Noviembre")]
    Noviembre = 11,
    [Display(Description = "Diciembre")]
    Diciembre = 12,
    /// <summary>
    /// This is the "no month" choice. Because its value is 13 and not 0, an uninitialized Meses is
    /// not None.
    /// </summary>
    [Display(Description = "Ninguna")]
    None = 13
}

/// <summary>
/// Niveles del sistema EVA
/// </summary>
public enum NivelDetalleFacturaVentaRecaudoComisiones
{
    /// <summary>
    /// 1
    /// </summary>
    [Display(Description = "1 A cada Item de la factura de venta")]
    AlDetalleDeLaFactura = 1,

    /// <summary>
    /// 2
    /// </summary>
    [Display(Description = "2 Al Total del Documento (Factura de venta o Recaudo)")]
    AlTotalDeLaFactura = 2,

    /// <summary>
    /// 3
    /// </summary>
    [Display(Description = "3 Al total de las Ventas o Recaudo del vendedor ")]
    AlTotalDeLasVentasDelVendedor = 3,


    /// <summary>
    /// 4
    /// </summary>
    [Display(Description = "4 Al total de las Ventas o Recaudos de la empresa")]
    AlTotalDeLasVentasDelaEmpresa = 4,

    /// <summary>
    /// 5
    /// </summary>
    [Display(Description = "5 Al total de ventas por LINEA de INVENTARIOS del producto relacionadas con el Vendedor")]
    AlTotalDeLasVentasPorLineaDelVendedor = 5,


    /// <summary>
    /// 6
    /// </summary>
    [Display(Description = "6 Al total de ventas por GRUPO de INVENTARIOS del producto relacionadas con el Vendedor")]
    AlTotalDeLasVentasPorGrupoDelVendedor = 6,

    /// <summary>
    /// 7
    /// </summary>
    [Display(Description = "7 Al total de ventas por MARCA De INVENTARIOS del producto relacionadas con el Vendedor")]
    AlTotalDeLasVentasPorMarcaDelVendedor = 7,


    /// <summary>
    /// 8
    /// </summary>
    [Display(Description = "8 Al total de ventas o recaudos por GRUPOS de VENDEDORES de la empresa")]
    AlTotalDeLasVentasRecaudosPorGrupoDeVendedores = 8,
}


/// <summary>
/// Billed = 1 and pending = 0, so an unset value reads as pending invoicing.
/// </summary>
public enum PointsRedemptionBillingStatusView
{
    ReferralsPendingInvoicing = 0,
    Billed = 1
}

/// <summary>
/// Describe opciones de construcción en el formulario de edición de cada articulo y sus configuraciones.
/// </summary>
public enum Relacioninstancia
{
    /// <summary>
    /// Values are implicit: Color = 0 through Configuracion = 3. The order must be kept.
    /// </summary>
    Color,
    Tamaño,
    Estilo,
    Configuracion
}

/// <summary>
/// Requested is 0, so a new or default request reads as requested. Approved and ApprovedAndExecuted
/// are separate states, so an approved request is not yet executed.
/// </summary>
public enum RequestApprovalOperationStatus
{
    [Display(Description = "Solicitado")]
    Requested = 0,

    [Display(Description = "Aprobado")]
    Approved = 1,

    [Display(Description = "Aprobado y ejecutado")]
    ApprovedAndExecuted = 2,

    [Display(Description = "Rechazado")]
    Rejected = 3,
}

/// <summary>
/// No member is 0, so default(ReteProcedimiento) has no name. Procedimiento2AplicacionMensual is
/// 201 and not 3, which ties it to procedure 2 by its leading digit.
/// </summary>
public enum ReteProcedimiento
{
    [Display(Description = "Procedimiento 1 aplicacion mensual")]
    Procedimiento1AplicacionMensual = 1,

    [Display(Description = "Procedimiento 2, cálculo del porcentaje fijo")]
    Procedimiento2ClalculoPorcentajeFijo = 2,  

    /// <summary>
    /// Value 201 is the monthly step of procedure 2. It is paired with the fixed-percentage
    /// calculation at 2.
    /// </summary>
    [Display(Description = "Procedimiento 2 aplicacion mensual del % fijo")]
    Procedimiento2AplicacionMensual = 201,
}

/// <summary>
/// Enumeración con la relación de los roles de la Base de Datos
/// </summary>
public enum RolesBD
{
    /// <summary>
    /// db_owner
    /// </summary>
    db_owner,

    /// <summary>
    /// Administrador
    /// </summary>
    Administrador,

    /// <summary>
    /// Contador
    /// </summary>
    Contador,

    /// <summary>
    /// RevisorFiscal
    /// </summary>
    RevisorFiscal,

    /// <summary>
    /// Gerente
    /// </summary>
    Gerente,

    /// <summary>
    /// AsesorComercial
    /// </summary>
    AsesorComercial,

    /// <summary>
    /// Invitado
    /// </summary>
    Invitado,

    /// <summary>
    /// RH_Empleado
    /// </summary>
    RH_Empleado,

    /// <summary>
    /// Director_Comercial
    /// </summary>
    Director_Comercial,

    /// <summary>
    /// Jefe_compras
    /// </summary>
    Jefe_compras,

    /// <summary>
    /// Jefe_caja
    /// </summary>
    Jefe_caja,

    /// <summary>
    /// Aux_contable
    /// </summary>
    Aux_contable,

    /// <summary>
    /// Tesoreria
    /// </summary>
    Tesoreria,

    /// <summary>
    /// Jefe_RH
    /// </summary>
    Jefe_RH,

    /// <summary>
    /// Agente_compras
    /// </summary>
    Agente_compras,

    /// <summary>
    /// Jefe_cartera
    /// </summary>
    Jefe_cartera,

    /// <summary>
    /// Aux_cartera
    /// </summary>
    Aux_cartera,

    /// <summary>
    /// Responsa_almacen
    /// </summary>
    Responsa_almacen,

    /// <summary>
    /// Aux_almacen
    /// </summary>
    Aux_almacen,

    /// <summary>
    /// Cajero
    /// </summary>
    Cajero,

    /// <summary>
    /// Publicista
    /// </summary>
    Publicista,

    /// <summary>
    /// Director_Administrativo
    /// </summary>
    Director_Administrativo,

    /// <summary>
    /// Auditor
    /// </summary>
    Auditor,

    /// <summary>
    /// AdministradorVentas
    /// </summary>
    AdministradorVentas,
}

/// <summary>
/// Values are implicit and follow the declaration order, starting at deny_doc_anula = 0. The member
/// names are lowercase and are written as they stand, so ToString() returns them exactly. Renaming
/// a member changes that text. Each trailing comment gives the Spanish label of the permission that
/// the deny_ entry withholds.
/// </summary>
public enum RolesPermiso
{
    deny_doc_anula, //"NO ANULAR - PERMISO PARA ANULAR DOCUMENTOS"
    deny_doc_revisa, //"NO MARCAR REVISADO - PERMISO PARA MARCAR DOCUMENTOS COMO REVISADOS"
    deny_doc_anula_revertir,//"NO DESMARCAR ANULADO - PERMISO PARA DESMARCAR LA ANULACIÓN DE LOS DOCUMENTOS"
    deny_doc_revisa_revertir, //"NO DESMARCAR REVISADO - PERMISO PARA DESMARCAR LA REVISIÓN DE LOS DOCUMENTOS"
    deny_doc_cambiafecha,//"NO CAMBIAR FECHA - PERMISO PARA CAMBIAR LA FECHA DE LOS DOCUMENTOS GRABADOS"
    deny_doc_duplica,//"NO DUPLICAR - PERMISO PARA DUPLICAR DOCUMENTOS"
    deny_doc_elimina,//"NO ELIMINAR - PERMISO PARA ELIMINAR DOCUMENTOS"
    deny_doc_modifica,//"NO MODIFICAR - PERMISO PARA MODIFICAR LOS DOCUMENTOS GRABADOS"
    deny_doc_reimprime,//"NO REIMPRIMIR - PERMISO PARA REIMPRIMIR DOCUMENTOS"
    deny_doc_renumera,//"NO RENUMERAR - PERMISO PARA RENUMERAR DOCUMENTOS"
    /// <summary>
    /// The label limits cost recalculation to receipts and purchase returns.
    /// </summary>
    deny_doc_recostea,//"NO RECALCULAR COSTOS - PERMISO PARA RECALCULAR COSTOS EN RECEPCIONES,DEVOLUCIONES DE COMPRA"
    deny_art_modifica_codigo,//"NO MODIFICAR EL CÓDIGO DE LOS ARTICULOS - PERMISO PARA MODIFICAR EL CODIGO DE LOS ARTICULOS"
    deny_articulo_modifica,//"NO MODIFICAR LOS DATOS DE LOS ARTÍCULOS - PERMISO PARA MODIFICAR LOS DATOS DE LOS ARTÍCULOS"
    deny_precio_modifica,//"NO MODIFICAR LOS PRECIOS - PERMISO PARA MODIFICAR LOS PRECIOS EN LOS DOCUMENTOS"
    deny_precio_modifica_utilidad,//"NO MODIFICAR LA UTILIDAD - PERMISO PARA MODFICAR LA UTILIDAD GRABADA"
    deny_precio_verutilidad,//"NO VER UTILIDAD - PERMISO PARA VER LA UTILIDAD DE LOS ARTÍCULOS"
    deny_periodo_abrecierra,//"NO ABRIR O CERRAR PERIODOS - PERMISO PARA ABRIR O CERRAR PERIODOS"
    deny_tercero_modifica,//"NO MODIFICAR CLIENTES O PROVEEDORES - PERMISO PARA MODIFICAR LOS DATOS DE LOS CLIENTES O PROVEEDORES"
    deny_sobrepasacupocartera,//"NO SOBREPASAR EL CUPO DE LA CARTERA - PERMISO PARA SOBREPASAR EL CUPO DE LA CARTERA DEL CLIENTE"
    deny_carteravenci,//"NO GRABAR CON CARTERA VENCIDA - PERMISO PARA PASAR O GRABAR DOCUMENTOS CON CLIENTES CON CARTERA VENCIDA"
    deny_flujodoc_modifica,//"NO MODIFICAR FLUJO DE LOS DOCUMENTOS - PERMISO PARA MODIFICAR EL FLUJO DE LOS DOCUMENTOS DE VENTAS Y COMPRAS"
    deny_flujodoc_aprobaauto,//"NO APROBAR AUTOMATICAMENTE EL FLUJO DE DOCUMENTOS - PERMISO PARA APROBAR AUTOMATICAMENTE EL FLUJO DE LOS DOCUMENTOS DE VENTAS"
    deny_flujodoc_aprobacomer,//"NO APROBAR COMERCIALMENTE LOS DOCUMENTOS - PERMISO PARA APROBAR COMERCIALMENTE LOS DOCUMENTOS DE VENTAS"
    deny_flujodoc_aprobacarte,//"NO APROBAR POR CARTERA DOCUMENTOS - PERMISO PARA APROABAR POR CARTERA LOS DOCUMENTOS DE VENTAS"
    deny_empleado_modifica,//"NO MODIFICAR LOS DATOS DE LOS EMPLEADOS - PERMISO PARA MODIFICAR LOS DATOS DE LOS EMPLEADOS"
    deny_contrato_modifica,//"NO MODIFICAR LOS DATOS DEL CONTRATO DEL EMPLEADO - PERMISO PARA MODIFICAR EL CONTRATO DE LOS EMPLEADOS"
    deny_resetear_numimpre,//"NO RESETEAR LOS NUMEROS DE LOS DOCUMENTOS - PERMISO PARA RESETEAR LOS NUMEROS DE LOS DOCUMENTOS"
    /// <summary>
    /// This entry withholds the authorized maximum discount. Its name does not say so.
    /// </summary>
    deny_supermaxdtoglobal,//"NO APLICAR DESCUENTO AUTORIZADO - PERMISO PARA APLICAR EL DESCUENTO MÁXIMO AUTORIZADO"
    deny_informes_verutiliventas,//"NO VER INFORMACIÓN DE COSTOS PARA DETALLES DE UTILIDAD"
    deny_buscarticulo_vercosto,//"NO VER INFORMACIÓN DE COSTOS EN LAS VENTANAS DE BÚSQUEDA DE ARTÍCULOS DE LOS INVENTARIOS"
    deny_admin_turnos_desactivado,//"NO DESACTIVAR LOS TURNOS DEL PERSONAL - PERMISO PARA DESACTIVAR TURNO DE EMPLEADOS"
}

/// <summary>
/// NoDefinida is 0, so Primer = 1 through Cuarto = 4, and Ultimo = 5 stands for the last week
/// rather than a fifth week.
/// </summary>
public enum SemanaDelMes
{
    /// <summary>
    /// Sin definir
    /// </summary>
    NoDefinida,
    Primer,
    Segundo,
    Tercero,
    Cuarto,
    Ultimo
}

/// <summary>
/// Values run 0 to 2 in approval order: the flow has not started, then commercial approval is
/// pending, then portfolio (cartera) approval is pending.
/// </summary>
public enum StateOrderApprovalView
{
    [Display(Description = "Pedido pendiente de iniciar flujo de aprobación")]
    OrderPendingToStartApprovalFlow = 0,
    [Display(Description = "Pedido pendiente de aprobación comercial")]
    OrderPendingCommercialApproval = 1,
    [Display(Description = "Pedido pendiente de aprobación cartera")]
    OrderPendingPortfolioApproval = 2
}

/// <summary>
/// Sub clase de comprobante para DC - Devolucion en compra
/// </summary>
public enum SubClaseComprobanteEnum
{
    /// <summary>
    /// El comprobante predeterminado para DC - Devolucion en Compras
    /// </summary>
    DCDevolucionEnCompraPredeterminada,

    /// <summary>
    /// El comprobante para DC - Devolucion en Compras tipo Nota Debito
    /// Permite configurar descuentos logísticos
    /// </summary>
    DCDevolucionEnCompraNotaDebitoDescuentos
}

/// <summary>
/// Values 1 to 15 share numbers and concepts with SubclaseRetecodigo, and Resultado is 99 in both.
/// From 15 on the two diverge: here 16 and 17 are limits, while in SubclaseRetecodigo 16 and 17 are
/// income items. A cast between the enums is therefore only sound up to 14, and for 99.
/// </summary>
public enum SubClaseReteLimite
{
    [Display(Description = "Salarios")]
    Salarios = 1,

    [Display(Description = "Otros salarios")]
    OtrosSalarios = 2,

    [Display(Description = "Aporte obligatorios salud ")]
    AportesObligatoriosASalud = 3,

    [Display(Description = "Pensión trabajador")]
    PensionTrabajador = 4,

    [Display(Description = "Cesantías o intereses de cesantías")]
    CesantiasEInteresesALasCesantias = 5,

    [Display(Description = "Aportes voluntarios a fondos de pensiones obligatorias ahorro individual")]
    AportesVoluntariosAFondosDePensionesObligatoriasAI = 6,

    [Display(Description = "Aportes voluntarios a fondos de pensiones y las cuentas AFC y AVC")]
    AportesVoluntariosAFondosPensionesYCtasAFCyAVC = 7,

    [Display(Description = "Viáticos ocasionales")]
    ViaticosOcasionales = 8,

    [Display(Description = "Intereses en préstamos para adquisición de vivienda del trabajador")]
    InteresesEnPrestamos = 9,

    [Display(Description = "Medicina prepagada")]
    MedicinaPrepagada = 10,

    [Display(Description = "Personas a cargo")]
    PersonasACargo = 11,

    [Display(Description = "Alimentación - Salario en especie ")]
    AlimentacionSalarioEnEspecie = 12,

    [Display(Description = "Medios transporte distintos al subsidio de transporte")]
    MediosTransporteDistintosSubsidioTransporte = 13,

    [Display(Description = "Pagos a empleados por investigaciones científicas que desarrolle la empresa")]
    InvestigacionesCientificas = 14,

    [Display(Description = "Indemnizaciones por accidente de trabajo")]
    IndemnizacionesAccidenteDeTrabajo = 15,

    /// <summary>
    /// Both limits have no counterpart in SubclaseRetecodigo, where 16 and 17 mean other things.
    /// </summary>
    [Display(Description = "Límite 1 porcentaje ingresos netos")]
    Limite1PorcentajeIngresosNetos = 16,

    [Display(Description = "Límite 2 UVT mensuales ingresos netos")]
    Limite2UVTIngresosNetos = 17,

    /// <summary>
    /// 99 is kept apart from the concept numbers so that new concepts can be added below it.
    /// </summary>
    [Display(Description = "Resultado")]
    Resultado = 99,
}

/// <summary>
/// Members are listed as income first and deductions second, not in numeric order. For example,
/// PensionTrabajador = 4 comes after 19, and AportesObligatoriosASalud = 3 comes after that. The
/// explicit value, not the position, is what counts, so reordering is harmless, but each new member
/// needs a number that is not already used here. Value 15 also covers illness here, which goes
/// wider than the 15 in SubClaseReteLimite.
/// </summary>
public enum SubclaseRetecodigo
{
    //Sc nómina para subclase de pcuc - Subclase de reteFuente por autoevaluación de renta (Tarifa de retención en la fuente) 
    //Ingresos laborales

    [Display(Description = "Ingreso Salarios")]
    Salarios = 1,

    [Display(Description = "Ingreso Otros salarios")]
    OtrosSalarios = 2,

    [Display(Description = "Ingreso Cesantías o intereses de cesantías")]
    CesantiasEInteresesALasCesantias = 5,

    [Display(Description = "Ingreso Viáticos ocasionales")]
    ViaticosOcasionales = 8,

    [Display(Description = "Ingreso Alimentación - Salario en especie ")]
    AlimentacionSalarioEnEspecie = 12,

    [Display(Description = "Ingreso Medios transporte distintos al subsidio de transporte")]
    MediosTransporteDistintosSubsidioTransporte = 13,

    [Display(Description = "Ingreso Pagos a empleados por investigaciones científicas que desarrolle la empresa")]
    InvestigacionesCientificas = 14,

    [Display(Description = "Ingreso Indemnizaciones por accidente de trabajo o por enfermedad")]
    IndemnizacionesAccidenteDeTrabajoEnfermedad = 15,

    /// <summary>
    /// Values 16 to 19 are income items here, while the same numbers in SubClaseReteLimite are
    /// limits or unused.
    /// </summary>
    [Display(Description = "Ingreso Indemnizaciones protección a la maternidad")]
    IndemnizacionesProteccionMaternidad = 16,

    [Display(Description = "Ingresos recibido por gastos funerarios del trabajador")]
    IngresoGastosFunerariosRecibTrabajador = 17,

    [Display(Description = "Ingreso Apoyo económico recibido del estado")]
    ApoyoEconomicoRecibidoDelEstado = 18,

    [Display(Description = "Ingreso Seguro y compensación por muerte y prest. sociales FFMM y Policía")]
    SeguroYCompPorMuerteYPrestSocialFFMMYPolicia = 19,

    //Deducciones laborales

    [Display(Description = "Pensión obligatoria trabajador")]
    PensionTrabajador = 4,

    [Display(Description = "Aporte obligatorios salud")]
    AportesObligatoriosASalud = 3,

    [Display(Description = "Aportes voluntarios a fondos de pensiones obligatorias del régimen de ahorro individual")]
    AportesVoluntariosAFondosDePensionesObligatoriasAI = 6,

    [Display(Description = "Aportes voluntarios a fondos de pensiones y cuentas AFC y AVC")]
    AportesVoluntariosAFondosYCtasAFC_AVC = 7,

    [Display(Description = "Intereses en préstamos para adquisición de vivienda del trabajador")]
    InteresesEnPrestamos = 9,

    [Display(Description = "Medicina prepagada")]
    MedicinaPrepagada = 10,

    [Display(Description = "Personas a cargo")]
    PersonasACargo = 11,

    /// <summary>
    /// This deduction takes 20, after the highest income value, 19.
    /// </summary>
    [Display(Description = "Fondo obligatorio de solidaridad pensional")]
    FondoObligatorioSolidaridadPensional = 20,

    //Resultado o "ControlCor"
    [Display(Description = "Resultado")]
    Resultado = 99
}

/// <summary>
/// None is 0, so an unset TableId names no table.
/// </summary>
public enum TableId
{
    None = 0,
    ProductVariant = 1,
    Price = 2,
    SupplierPurchaseAgreement = 3,
    ThirdParty = 4,
    SalesOrder = 5,
    SalesProductLine = 6
}

/// <summary>
/// The member names contain accented letters, which C# allows. Any text that is matched against
/// these names must use the same characters.
/// </summary>
public enum TendenciaPrecio
{
    Subió,
    Bajó,
    Estable,
    Nuevo
}

/// <summary>
/// Describe los posibles proveedores de archivos planos de servicios de transportadoras
/// </summary>
public enum TipoArchivoPlanoServicioTransportadora
{
    /// <summary>
    /// Values are implicit: Saferbo = 0 through Interrapidisimo = 7. Adding a carrier anywhere but the end
    /// shifts the later ones.
    /// </summary>
    Saferbo,
    Servientrega,
    TCC,
    Deprisa,
    AlDia,
    Default,
    Miranda,
    Interrapidisimo
}

/// <summary>
/// Values are implicit: Cartera = 0, Proveedores = 1, CuentasPorCobrarATrabajadores = 2.
/// </summary>
public enum TipoCXCP
{
    Cartera,
    Proveedores,
    CuentasPorCobrarATrabajadores
}

/// <summary>
/// NoManejaDtoFin is 0, so the default is "no financial discount". The other two values choose
/// whether the discount applies to the total or to the base.
/// </summary>
public enum TipoCalcDtoFin
{
    NoManejaDtoFin = 0,
    DtoFinTotal = 1,
    DtoFinBase = 2,
}

/// <summary>
/// Describe el posible tipo de causal de devolución Venta o Compra
/// </summary>
public enum TipoCausalDevolucion
{
    /// <summary>
    /// Causal para devolución vinculada a movimiento de Venta
    /// </summary>
    [Display(Description = "Venta")]
    Venta,

    /// <summary>
    /// Causal para devolución vinculada a movimiento de Compra
    /// </summary>
    [Display(Description = "Compra")]
    Compra
}

/// <summary>
/// Values are implicit: forcing manual numbering is 0, forcing automatic numbering is 1, and
/// following the document type is 2. AnulaConsecAnterior (3) takes a new number and voids the one
/// the document had; Doc_Clone (4) saves a document rebuilt from a copy under its own number.
/// </summary>
public enum TipoConsecNuevoDoc
{
    ForzarCmanual,
    ForzarCauto,
    DeacuerdoAtipDoc,
    AnulaConsecAnterior,
    Doc_Clone
}

/// <summary>
/// Automatico is 0, so default(TipoContabilizacion) is automatic posting.
/// </summary>
public enum TipoContabilizacion
{
    [Display(Description = "Automático")]
    Automatico,
    [Display(Description = "Manual")]
    Manual,
}

/// <summary>
/// Values are explicit and leave gaps (1, 3, 4, 6 to 8), so a stored number in a gap has no member.
/// Ley50 is 0, so an unset contract type reads as Ley50, and its Display text is "Empleado", not
/// the member name.
/// </summary>
public enum TipoContrato
{
    /// <summary>
    /// Empleado
    /// </summary>
    [Display(Description = "Empleado")]
    Ley50 = 0,

    /// <summary>
    /// Salario integral
    /// </summary>
    [Display(Description = "Salario Integral")]
    SalarioIntegral = 2,

    /// <summary>
    /// Obra
    /// </summary>
    [Display(Description = "Obra")]
    Obra = 5,

    /// <summary>
    /// Aprendizaje
    /// </summary>
    Aprendizaje = 9,

    /// <summary>
    /// Prácticas o pasantias
    /// </summary>
    PracticasOPasantias = 10,

    /// <summary>
    /// Pensionado 
    /// </summary>
    [Display(Description = "Pensionado")]
    Pensionado = 11,

    /// <summary>
    /// Aprendiz universitario
    /// </summary>
    [Display(Description = "Aprendiz universitario")]
    AprendizUniversitario = 12,

    /// <summary>
    /// Estudiante ley 789 del 2002
    /// </summary>
    [Display(Description = "Estudiante ley 789 del 2002")]
    EstudianteLey789_2002 = 13,

    /// <summary>
    /// Estudiante decreto 055
    /// </summary>
    [Display(Description = "Estudiante decreto 055")]
    EstudianteDecreto055 = 14
}

/// <summary>
/// Describe opciones de Tipo de Costo de Compra
/// </summary>
public enum TipoCostoCompra
{
    /// <summary>
    /// Costo_sin_otroscostos
    /// </summary>
    Costo_sin_otroscostos,

    /// <summary>
    /// Costo neto
    /// </summary>
    Costoneto,

    /// <summary>
    /// OtrosCostos
    /// </summary>
    Otroscostos
}
