namespace ERP.Constants
{
    /// <summary>
    /// Workflow states for orders, receipts, transfers and other documents. Each code is a readable
    /// identifier and is the value stored and compared. Property names and display names can change
    /// without harm. Changing a code breaks matches against documents already saved with the old
    /// value. Codes must also stay unique across the whole set, including the online store codes
    /// below.
    /// </summary>
    public sealed class EstadosFludoc
    {
        /// <summary>
        /// Colección de estados.
        /// </summary>
        public static CodNomCollec Coleccion { get { return _ColeccionClases; } }
        /// <summary>
        /// El estado del documento es indefinido.
        /// </summary>
        public static CodNom SinEstado
        {
            get { return _SinEstado; }
        }
        /// <summary>
        /// Pedido de venta entregado en su totalidad.
        /// </summary>
        public static CodNom Entregado
        {
            get { return _Entregado; }
        }
        /// <summary>
        /// Pedido de venta entregado parcialmente.
        /// </summary>
        public static CodNom EntregadoParcial
        {
            get { return _EntregadoParcial; }
        }
        /// <summary>
        /// Pedido de venta no entregado.
        /// </summary>
        public static CodNom NoEntregado
        {
            get { return _NoEntregado; }
        }
        /// <summary>
        /// Devuelto por inconformidad.
        /// </summary>
        public static CodNom DevueltoInconformidad
        {
            get { return _DevueltoInconformidad; }
        }
        /// <summary>
        /// Recibido en Servidor desde dispositivo movil.
        /// </summary>
        public static CodNom RecibidoEnServidor
        {
            get { return _RecibidoEnServidor; }
        }
        /// <summary>
        /// Ejecuta procesos de aprobación. (cálculo de posibles ítems para remplazo o unificación en Orden de compra ADV).
        /// </summary>
        public static CodNom EjecutaAprobacion
        {
            get { return _EjecutaAprobacion; }
        }
        /// <summary>
        /// Documento de bodega dual.
        /// </summary>
        public static CodNom DocBodegaDual
        {
            get { return _DocBodegaDual; }
        }
        /// <summary>
        /// El pedido ha sido aprobado por el área comercial.
        /// </summary>
        public static CodNom AprobaComercial
        {
            get { return _AprobaComercial; }
        }
        /// <summary>
        /// El pedido ha sido aprobado por el departamento de cartera.
        /// </summary>
        public static CodNom AprobaCartera
        {
            get { return _AprobaCartera; }
        }
        /// <summary>
        /// El pedido ha sido aprobado totalmente.
        /// </summary>
        public static CodNom AprobadoCompleto
        {
            // The property is AprobadoCompleto and its backing field is _Aprobado. The stored code
            // is "AprobadoCompleto", which matches the property name rather than the field.
            get { return _Aprobado; }
        }
        /// <summary>
        /// Pedido no aprobado
        /// </summary>
        public static CodNom NoAprobado
        {
            get { return _NoAprobado; }
        }
        /// <summary>
        /// El pedido esta marcado como tóxico.
        /// </summary>
        public static CodNom Toxico
        {
            get { return _Toxico; }
        }
        /// <summary>
        /// El pedido fue segmentado con éxito.
        /// </summary>
        public static CodNom SegmentacionCompleta
        {
            get { return _SegmentacionCompleta; }
        }
        /// <summary>
        /// El pedido se encuentra en proceso de despacho.
        /// </summary>
        public static CodNom SeparacionIniciada
        {
            get { return _SeparaIniciada; }
        }
        /// <summary>
        /// El pedido se encuentra en proceso de despacho y chequeo.
        /// </summary>
        public static CodNom SeparacionChequeo
        {
            get { return _SeparacionChequeo; }
        }
        /// <summary>
        /// El pedido fue despachado con éxito.
        /// </summary>
        public static CodNom SeparacionConfirmada
        {
            get { return _SeparaConfirmada; }
        }
        /// <summary>
        /// El pedido se encuentra en proceso de facturación.
        /// </summary>
        public static CodNom PedidoAFactura
        {
            get { return _PedidoAFactura; }
        }
        /// <summary>
        /// El pedido fue prefacturado con éxito.
        /// </summary>
        public static CodNom PreFacturado
        {
            get { return _PreFacturado; }
        }
        /// <summary>
        /// La prefactura fue facturada.
        /// </summary>
        public static CodNom PrefacturaFacturada
        {
            get { return _PrefacturaFacturada; }
        }
        /// <summary>
        /// Prefactura requerida.
        /// </summary>
        public static CodNom PreFacturaRequerida
        {
            get { return _PreFacturaRequerida; }
        }
        /// <summary>
        /// Cotizacion facturada
        /// </summary>
        public static CodNom CotizacionAFactura
        {
            get { return _CotizacionAFactura; }
        }
        /// <summary>
        /// Traslado despachado
        /// </summary>
        public static CodNom TrasladoDeInventarioDespachado
        {
            // The stored code is "PedibodeATraslado", not the property name. Anything that looks
            // this state up by its code string has to use that exact text.
            get { return _TrasladoDeInventarioDespachado; }
        }
        /// <summary>
        /// El pedido fue rechazado.
        /// </summary>
        public static CodNom PedidoRechazado
        {
            get { return _PedidoRechazado; }
        }
        /// <summary>
        /// El pedido fue enrutado.
        /// </summary>
        public static CodNom EnRutado
        {
            // The stored code is "EnRutado", with a capital R in the middle. Code matching is by
            // exact string, so the casing matters.
            get { return _Enrutado; }
        }
        /// <summary>
        /// El pedido fue redespachado.
        /// </summary>
        public static CodNom ReDespacho
        {
            get { return _ReDespacho; }
        }
        /// <summary>
        /// El documento esta pendiente de confirmación
        /// </summary>
        public static CodNom Pendiente
        {
            get { return _Pendiente; }
        }
        /// <summary>
        /// El recibo de caja es posfechado
        /// </summary>
        public static CodNom ReciboPosfechado
        {
            get { return _ReciboPosfechado; }
        }
        /// <summary>
        /// El recibo de caja presenta datos no válidos para continuar el proceso.
        /// </summary>
        public static CodNom ReciboInvalidado
        {
            // The backing field is _ReciboInvalidad, but the stored code is "ReciboInvalidado",
            // matching the property name.
            get { return _ReciboInvalidad; }
        }
        /// <summary>
        /// A state with the code "EntradaRecibidaFisica" and the display name "Entrada recibida
        /// física".
        /// </summary>
        public static CodNom EntradaRecibidaFisica
        {
            get { return _EntradaRecibidaFisica; }
        }
        /// <summary>
        /// Legalización en curso
        /// </summary>
        public static CodNom LegalizacionEnCurso
        {
            get { return _LegalizacionEnCurso; }
        }
        /// <summary>
        /// Legalización finalizada
        /// </summary>
        public static CodNom LegalizacionFinalizada
        {
            get { return _LegalizacionFinalizada; }
        }
        /// <summary>
        /// Preaprobado ventapp
        /// </summary>
        public static CodNom PreAprobadoVentapp
        {
            // The stored code is "PreAprobadoVentapp". The display name spells it "Pre-aprobado
            // Ventapp", but matching goes by the code and not the display name.
            get { return _PreAprobadoVentapp; }
        }
        /// <summary>
        /// Enviado a ERP externo.
        /// </summary>
        public static CodNom EnviadoAERPExterno
        {
            // The stored code is "EnviadoAERPExterno". It records that the document was passed on
            // to an outside system.
            get { return _EnviadoAERPExterno; }
        }
        // ---- Estados de woocommerce.
        /// <summary>
        /// Pending payment – Order received, no payment initiated. Awaiting payment (unpaid).
        /// </summary>
        public static CodNom Woocommerce_Pending
        {
            // The online store states use lowercase codes written exactly as the store reports an
            // order status, for example "on-hold" with a hyphen. Incoming status text must match
            // these codes in case and spelling. Only the display names are in Spanish.
            get { return _Woocommerce_Pending; }
        }

        /// <summary>
        /// Order received (paid) and being processed. Payment has been received (paid) and stock has been reduced- the order is awaiting fulfillment.
        /// </summary>
        public static CodNom Woocommerce_Processing
        {
            get { return _Woocommerce_processing; }
        }

        /// <summary>
        /// Waiting for payment – Awaiting payment – stock is reduced, but you need to confirm payment
        /// </summary>
        public static CodNom Woocommerce_OnHold
        {
            get { return _Woocommerce_OnHold; }
        }

        /// <summary>
        /// Completed – Order fulfilled and complete – requires no further action
        /// </summary>
        public static CodNom Woocommerce_Completed
        {
            get { return _Woocommerce_completed; }
        }

        /// <summary>
        /// Cancelled – Cancelled by an admin or the customer – no further action required
        /// </summary>
        public static CodNom Woocommerce_Cancelled
        {
            get { return _Woocommerce_cancelled; }
        }

        /// <summary>
        /// Refunded – order refunded
        /// </summary>
        public static CodNom Woocommerce_Refunded
        {
            get { return _Woocommerce_refunded; }
        }
        /// <summary>
        /// Failed – Payment failed or was declined (unpaid) – no action taken
        /// </summary>
        public static CodNom Woocommerce_Failed
        {
            get { return _Woocommerce_failed; }
        }

        /// <summary>
        /// Estados fludoc.
        /// </summary>
        static EstadosFludoc()
        {
            // The codes of the system's own states reuse their property names, except for the few
            // noted on the properties. That keeps saved values readable in the data.
            _ColeccionClases = new CodNomCollec();
            //-- ESTADOS
            _SinEstado = new CodNom("SinEstado", "Sin estado");
            _Entregado = new CodNom("Entregado", "Entregado");
            _EntregadoParcial = new CodNom("EntregadoParcial", "Entregado parcialmente");
            _NoEntregado = new CodNom("NoEntregado", "No entregado");
            _DevueltoInconformidad = new CodNom("DevInconformidad", "Devuelto por inconformidad");
            _RecibidoEnServidor = new CodNom("RecibidoEnServidor", "Recibido en servidor desde dispositivo móvil");
            _EjecutaAprobacion = new CodNom("EjecutaAprobacion", "Ejecución de aprobación");
            _DocBodegaDual = new CodNom("DocBodegaDual", "Bodega Dual");
            _AprobaComercial = new CodNom("AprobaComercial", "Aprobado comercialmente");
            _AprobaCartera = new CodNom("AprobaCartera", "Aprobado por cartera");
            _Aprobado = new CodNom("AprobadoCompleto", "Aprobado");
            _NoAprobado = new CodNom("NoAprobado", "No Aprobado");
            _Toxico = new CodNom("Toxico", "Pedido con artículos toxicos");
            _SegmentacionCompleta = new CodNom("SegmentacionCompleta", "Segmentación de pedido completa");
            _SeparaIniciada = new CodNom("SeparacionIniciada", "Separación iniciada");
            _SeparacionChequeo = new CodNom("SeparacionChequeo", "Separación en chequeo");
            _SeparaConfirmada = new CodNom("SeparacionConfirmada", "Separación confirmada");
            _PedidoAFactura = new CodNom("PedidoAFactura", "Pedido facturado");
            _PreFacturado = new CodNom("PreFacturado", "Pedido prefacturado");
            _PrefacturaFacturada = new CodNom("PrefacturaFacturada", "Prefactura facturada");
            _PreFacturaRequerida = new CodNom("PreFacturaRequerida", "Prefactura requerida");
            _CotizacionAFactura = new CodNom("CotizacionAFactura","Cotización facturada");
            _TrasladoDeInventarioDespachado = new CodNom("PedibodeATraslado","Traslado de inventario despachado");
            _PedidoRechazado = new CodNom("PedidoRechazado", "Pedido rechazado");
            _Enrutado = new CodNom("EnRutado", "Enrutado");
            _ReDespacho = new CodNom("ReDespacho", "ReDespacho");
            _Pendiente = new CodNom("Pendiente", "Pendiente");
            _ReciboPosfechado = new CodNom("ReciboPosfechado", "Recibo posfechado");
            _ReciboInvalidad = new CodNom("ReciboInvalidado", "Recibo invalidado");
            _EntradaRecibidaFisica = new CodNom("EntradaRecibidaFisica","Entrada recibida física");
            _LegalizacionEnCurso = new CodNom("LegalizacionEnCurso","Legalización en curso");
            _LegalizacionFinalizada = new CodNom("LegalizacionFinalizada","Legalización finalizada");
            _PreAprobadoVentapp = new CodNom("PreAprobadoVentapp", "Pre-aprobado Ventapp");
            _EnviadoAERPExterno = new CodNom("EnviadoAERPExterno", "Enviado a ERP externo");

            // These seven codes mirror the store's own status words. They must not be renamed or
            // translated, unlike their display names.
            _Woocommerce_Pending = new CodNom("pending", "Pendiente de pago");
            _Woocommerce_processing = new CodNom("processing", "Procesando");
            _Woocommerce_OnHold = new CodNom("on-hold", "En espera");
            _Woocommerce_completed = new CodNom("completed", "Completado");
            _Woocommerce_cancelled = new CodNom("cancelled", "Cancelado");
            _Woocommerce_refunded = new CodNom("refunded", "Reembolsado");
            _Woocommerce_failed = new CodNom("failed", "Fallido");
            // Collection order is the order of these calls, not the order of declaration. The
            // online store states come last, sorted alphabetically by property name. Each Add
            // reads a property, so all fields must be assigned above this point or a null would be
            // added.
            Coleccion.Add(SinEstado);
            Coleccion.Add(Entregado);
            Coleccion.Add(EntregadoParcial);
            Coleccion.Add(NoEntregado);
            Coleccion.Add(DevueltoInconformidad);
            Coleccion.Add(ReciboPosfechado);
            Coleccion.Add(ReciboInvalidado);
            Coleccion.Add(RecibidoEnServidor);
            Coleccion.Add(EjecutaAprobacion);
            Coleccion.Add(DocBodegaDual);
            Coleccion.Add(AprobaComercial);
            Coleccion.Add(AprobaCartera);
            Coleccion.Add(AprobadoCompleto);
            Coleccion.Add(NoAprobado);
            Coleccion.Add(Toxico);
            Coleccion.Add(SegmentacionCompleta);
            Coleccion.Add(SeparacionIniciada);
            Coleccion.Add(SeparacionChequeo);
            Coleccion.Add(SeparacionConfirmada);
            Coleccion.Add(PedidoAFactura);
            Coleccion.Add(PreFacturado);
            Coleccion.Add(PrefacturaFacturada);
            Coleccion.Add(PreFacturaRequerida);
            Coleccion.Add(CotizacionAFactura);
            Coleccion.Add(TrasladoDeInventarioDespachado);
            Coleccion.Add(PedidoRechazado);
            Coleccion.Add(EnRutado);
            Coleccion.Add(ReDespacho);
            Coleccion.Add(Pendiente);
            Coleccion.Add(EntradaRecibidaFisica);
            Coleccion.Add(LegalizacionEnCurso);
            Coleccion.Add(LegalizacionFinalizada);
            Coleccion.Add(EnviadoAERPExterno);
            Coleccion.Add(PreAprobadoVentapp);
            Coleccion.Add(Woocommerce_Cancelled);
            Coleccion.Add(Woocommerce_Completed);
            Coleccion.Add(Woocommerce_Failed);
            Coleccion.Add(Woocommerce_OnHold);
            Coleccion.Add(Woocommerce_Pending);
            Coleccion.Add(Woocommerce_Processing);
            Coleccion.Add(Woocommerce_Refunded);
        }
        private static CodNomCollec _ColeccionClases;
        private static CodNom _SinEstado;
        private static CodNom _Entregado;
        private static CodNom _EntregadoParcial;
        private static CodNom _NoEntregado;
        private static CodNom _DevueltoInconformidad;
        private static CodNom _RecibidoEnServidor;
        private static CodNom _EjecutaAprobacion;
        private static CodNom _DocBodegaDual;
        private static CodNom _AprobaComercial;
        private static CodNom _AprobaCartera;
        private static CodNom _Aprobado;
        private static CodNom _NoAprobado;
        private static CodNom _Toxico;
        private static CodNom _SegmentacionCompleta;
        private static CodNom _SeparaIniciada;
        private static CodNom _SeparacionChequeo;
        private static CodNom _SeparaConfirmada;
        private static CodNom _PedidoAFactura;
        private static CodNom _PreFacturado;
        private static CodNom _PrefacturaFacturada;
        private static CodNom _PreFacturaRequerida;
        private static CodNom _CotizacionAFactura;
        private static CodNom _TrasladoDeInventarioDespachado;
        private static CodNom _PedidoRechazado;
        private static CodNom _Enrutado;
        private static CodNom _ReDespacho;
        private static CodNom _Pendiente;
        private static CodNom _ReciboPosfechado;
        private static CodNom _ReciboInvalidad;
        private static CodNom _EntradaRecibidaFisica;
        private static CodNom _LegalizacionEnCurso;
        private static CodNom _LegalizacionFinalizada;
        private static CodNom _PreAprobadoVentapp;
        private static CodNom _EnviadoAERPExterno;
        private static CodNom _Woocommerce_Pending;
        private static CodNom _Woocommerce_processing;
        private static CodNom _Woocommerce_OnHold;
        private static CodNom _Woocommerce_completed;
        private static CodNom _Woocommerce_cancelled;
        private static CodNom _Woocommerce_refunded;
        private static CodNom _Woocommerce_failed;
    }
}
