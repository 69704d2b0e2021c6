/*
 * Builds a fixed catalog of document classes once, when the type is initialized, and exposes it
 * two ways: as named static properties and as a list that can be searched by code or by
 * enumeration value. The static constructor of ClasesComprobante creates each ClaseComprobante and
 * appends it to one shared ColeccionClasesComprobante, so the named properties and the collection
 * lookups return the very same instances. Each entry carries a group, an order, a two-letter code,
 * a name, three report names, a form location, an enumeration value, an application list and four
 * flags. The grouping properties build small arrays of codes from those instances on first read
 * and cache them. ColeccionSubClasesComprobante and SubClaseComprobante form a lighter
 * code-and-name catalog that nothing here fills.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization.Json;
using System.Runtime.Serialization;


namespace ERP.Constants
{
    /// <summary>
    /// Keeps every document class in a private static field. The static constructor runs once,
    /// before any member of this type is first used, so a property read always happens after the
    /// constructor has finished assigning the fields it sets.
    /// </summary>
    public class ClasesComprobante
    {
        // Clases de comprobante
        private static ColeccionClasesComprobante _ColeccionClases;

        //Contabilidad
        private static ClaseComprobante _NotaDeContabilidad;
        private static ClaseComprobante _ComprobanteDeEgreso;
        private static ClaseComprobante _ReciboDeCaja;
        private static ClaseComprobante _TrasladoEntreCuentas;
        private static ClaseComprobante _SaldosIniciales;
        /// <summary>
        /// Declared with the accounting fields, but it is built in the sales block with group
        /// VENTAS, order B2 and code CF.
        /// </summary>
        private static ClaseComprobante _NotaCambioFpago;

        //Inventarios
        private static ClaseComprobante _NotaDeInventarios;
        /// <summary>
        /// Exposed publicly as NotaDeInventariosRecosteable. Its code is NJ, and compared with NI
        /// (_NotaDeInventarios) its only different argument is the automatic-costing flag, which is
        /// true here.
        /// </summary>
        private static ClaseComprobante _NotaDeInventariosAuto;
        private static ClaseComprobante _SalidaDeInventarios;
        private static ClaseComprobante _NotaDeEntradaProduccion;
        private static ClaseComprobante _SalidaMateriaPrimaProduccion;
        private static ClaseComprobante _NotaNiveladoraCostos;
        private static ClaseComprobante _TrasladoEntreBodegas;
        /// <summary>
        /// Declared with the inventory fields, but it is built as a VENTAS class with code DP and
        /// the POS form, and it feeds GrupoDevolucionesVenta.
        /// </summary>
        private static ClaseComprobante _DevolucionEnVentaPOS;

        //Compras
        private static ClaseComprobante _Compras;
        private static ClaseComprobante _DevolucionEnCompra;
        private static ClaseComprobante _OrdenDeCompra;
        private static ClaseComprobante _RemisionRecepcionOrdenDeCompra;
        private static ClaseComprobante _OrdenDeServicio;
        private static ClaseComprobante _PedidoDeCompra;

        //Ventas
        private static ClaseComprobante _FacturaDeVenta;
        private static ClaseComprobante _DevolucionesEnVenta;
        private static ClaseComprobante _NotaDebitoVenta;
        private static ClaseComprobante _DevolucionDeRemisionParaDespacho;
        private static ClaseComprobante _Pedido;
        private static ClaseComprobante _Cotizacion;
        private static ClaseComprobante _Remision;
        private static ClaseComprobante _RemisionParaDespachoPedidoVenta;
        /// <summary>
        /// Code AB. It is one of only two classes, with AD, whose four flags are all true.
        /// </summary>
        private static ClaseComprobante _AbastecimientoInterad;

        private static ClaseComprobante _DevolAbastecimientoInterad;

        private static ClaseComprobante _Acta;
        private static ClaseComprobante _NotaDebitoCausacionCxC;
        private static ClaseComprobante _NotaCreditoCausacionCxP;

        /// <summary>
        /// Built with the enumeration value FacturaServiciosEnLote and code FS. That code is the
        /// third member of GrupoVentas.
        /// </summary>
        private static ClaseComprobante _FacturaServiciosMensuales;

        private static ClaseComprobante _FacturaPOS;
        private static ClaseComprobante _PedidoPOS;
        private static ClaseComprobante _CotizacionPOS;
        private static ClaseComprobante _PedidoProveedor;
        private static ClaseComprobante _Bono;
        /// <summary>
        /// Built near the end of the constructor with its own group text and the same report names
        /// and form as NC.
        /// </summary>
        private static ClaseComprobante _CierreAnual;


        private static ClaseComprobante _SolicitudDeTrasladoDeInventario;

        private static ClaseComprobante _OrdenDeSuministro;

        private static ClaseComprobante _RegistroActivosFijos;

        private static ClaseComprobante _Nomina;
        private static ClaseComprobante _PrimaSemestral;

        private static ClaseComprobante _NotaChequePosfechado;

        // Agrupaciones

        public static string[] _DevolucionesVenta;
        /// <summary>
        /// Backing cache for GrupoVentas. It holds null until that getter first runs. Because the
        /// field is public, a value assigned from outside is what the getter returns.
        /// </summary>
        public static string[] _GrupoVentas;
        /// <summary>
        /// Backing cache for GrupoPedidosVenta. The public property name differs from this field
        /// name, and the cache stays null until the first read.
        /// </summary>
        public static string[] _GrupoPedidoVentas;
        /// <summary>
        /// Backing cache for GrupoCotizacionVentas, filled on the first read of that property.
        /// </summary>
        public static string[] _GrupoCotizacionVentas;

        /// <summary>
        /// Obtiene la colección de todas las clases de comprobante
        /// </summary>
        public static ColeccionClasesComprobante Coleccion
        {
            // Returns the list filled by the static constructor. It holds 44 entries in the order
            // they were added, which is neither the field declaration order nor the Orden value.
            get { return _ColeccionClases; }
        }

        /// <summary>
        /// Each class is constructed and then added at once, so the collection order follows these
        /// statements. For example, PC lands between EG and RC even though its Orden is C1 while
        /// theirs is A1.
        /// </summary>
        static ClasesComprobante()
        {
            // Every class gets this same assembly name; only the form type name passed after it
            // varies between entries.
            string ensamblaFormsBNET = "Gestion";

            // Inicializa la colección
            _ColeccionClases = new ColeccionClasesComprobante();

            // How the arguments map, traced for NC: Grupo CONTABILIDAD, Orden A1, Codigo NC,
            // Nombre, NomRepo notacon, NomRepo1 notacono, NomRepo2 empty, Ensamblado, Formulario,
            // enumeration, Aplicaciones, then the flags false, true, false, false. So NC is not
            // auto-costed, is contabilizable, is not inventariable and has no forced item
            // warehouse.
            _NotaDeContabilidad = new ClaseComprobante("CONTABILIDAD", "A1", "NC", "NOTA CONTABILIDAD", "notacon", "notacono", "", ensamblaFormsBNET, "Gest.Gestion.frmNotaCon", ClaseComprobanteEnum.NotaDeContabilidad, "BNETEmpresarial", false, true, false, false);
            // Lookups by code return the first match, so they depend on codes being distinct. The
            // 44 codes added here are all different.
            _ColeccionClases.Add(_NotaDeContabilidad);

            _ComprobanteDeEgreso = new ClaseComprobante("CONTABILIDAD", "A1", "EG", "COMPROBANTE DE EGRESO", "egreso", "", "", ensamblaFormsBNET, "Gest.Gestion.frmCompEgreso", ClaseComprobanteEnum.ComprobanteDeEgreso, "BNETEmpresarial", false, true, false, false);
            _ColeccionClases.Add(_ComprobanteDeEgreso);

            // Uses the same form as EG but has Orden C1 and code PC. It is added right after EG,
            // not alongside the other C1 entries.
            _NotaCreditoCausacionCxP = new ClaseComprobante("CONTABILIDAD", "C1", "PC", "NOTA CREDITO - CAUSACION CTAS X PAGAR", "nocrpro", "", "", ensamblaFormsBNET, "Gest.Gestion.frmCompEgreso", ClaseComprobanteEnum.NotaCreditoCausacionCxP, "BNETEmpresarial", false, true, false, false);
            _ColeccionClases.Add(_NotaCreditoCausacionCxP);

            _ReciboDeCaja = new ClaseComprobante("CONTABILIDAD", "A1", "RC", "RECIBO DE CAJA", "rbocja", "", "", ensamblaFormsBNET, "Gest.Gestion.frmReciboCaja", ClaseComprobanteEnum.ReciboDeCaja, "BNETEmpresarial", false, true, false, false);
            _ColeccionClases.Add(_ReciboDeCaja);

            // Uses the receipt form of RC, yet EsReciboDeCaja stays false for it, because that
            // check compares the code RC and this class has ND.
            _NotaDebitoCausacionCxC = new ClaseComprobante("CONTABILIDAD", "B1", "ND", "NOTA DEBITO - CAUSACION CTAS X COBRAR", "nodbcli", "", "", ensamblaFormsBNET, "Gest.Gestion.frmReciboCaja", ClaseComprobanteEnum.NotaDebitoCausacionCxC, "BNETEmpresarial", false, true, false, false);
            _ColeccionClases.Add(_NotaDebitoCausacionCxC);

            // Reuses the report name notacon of NC, with no second or third report name.
            _TrasladoEntreCuentas = new ClaseComprobante("CONTABILIDAD", "A1", "CO", "TRASLADOS ENTRE CUENTAS", "notacon", "", "", ensamblaFormsBNET, "Gest.Gestion.frmTrasladoCuentas", ClaseComprobanteEnum.TrasladoEntreCuentas, "BNETEmpresarial", false, true, false, false);
            _ColeccionClases.Add(_TrasladoEntreCuentas);

            // SI is the only accounting-group class built with the inventariable and
            // forced-item-warehouse flags set; the other six pass false, true, false, false.
            _SaldosIniciales = new ClaseComprobante("CONTABILIDAD", "D1", "SI", "SALDOS INICIALES", "notacon", "", "", ensamblaFormsBNET, "Gest.Gestion.frmSaldIni", ClaseComprobanteEnum.SaldosIniciales, "BNETEmpresarial", false, true, true, true);
            _ColeccionClases.Add(_SaldosIniciales);

            // Ventas

            _FacturaDeVenta = new ClaseComprobante("VENTAS", "B1", "FV", "FACTURA DE VENTA", "faventa", "", "", ensamblaFormsBNET, "Gest.Gestion.frmFaVentaR", ClaseComprobanteEnum.FacturaDeVenta, "BNETEmpresarial", true, true, true, false);
            _ColeccionClases.Add(_FacturaDeVenta);

            // The field name is plural while the enumeration value is DevolucionEnVenta. Its code
            // DV is the first member of GrupoDevolucionesVenta.
            _DevolucionesEnVenta = new ClaseComprobante("VENTAS", "B1", "DV", "NOTA CREDITO - DEVOLUCION EN VENTA", "devven", "", "", ensamblaFormsBNET, "Gest.Gestion.frmFaVentaR", ClaseComprobanteEnum.DevolucionEnVenta, "BNETEmpresarial", true, true, true, false);
            _ColeccionClases.Add(_DevolucionesEnVenta);

            _NotaDebitoVenta = new ClaseComprobante("VENTAS", "B1", "NB", "NOTA DEBITO (VENTA)", "faventa", "", "", ensamblaFormsBNET, "Gest.Gestion.frmFaVentaR", ClaseComprobanteEnum.NotaDebitoVenta, "BNETEmpresarial", true, true, true, false);
            _ColeccionClases.Add(_NotaDebitoVenta);

            _DevolucionDeRemisionParaDespacho = new ClaseComprobante("VENTAS", "B1", "DR", "DEVOLUCION DE REMISION PARA DESPACHO", "devven", "", "", ensamblaFormsBNET, "Gest.Gestion.frmFaVentaR", ClaseComprobanteEnum.DevolucionDeRemisionParaDespacho, "BNETEmpresarial", true, true, true, false);
            _ColeccionClases.Add(_DevolucionDeRemisionParaDespacho);

            // PE has order A1 while the other sales entries have B1 or B2. Like CT and RM, it
            // passes false for all four flags.
            _Pedido = new ClaseComprobante("VENTAS", "A1", "PE", "PEDIDO", "faventa", "", "", ensamblaFormsBNET, "Gest.Gestion.frmFaVentaR", ClaseComprobanteEnum.Pedido, "BNETEmpresarial", false, false, false, false);
            _ColeccionClases.Add(_Pedido);

            _Cotizacion = new ClaseComprobante("VENTAS", "B1", "CT", "COTIZACION", "cotizacion", "", "", ensamblaFormsBNET, "Gest.Gestion.frmFaVentaR", ClaseComprobanteEnum.Cotizacion, "BNETEmpresarial", false, false, false, false);
            _ColeccionClases.Add(_Cotizacion);

            _Remision = new ClaseComprobante("VENTAS", "B1", "RM", "REMISION", "faventa", "", "", ensamblaFormsBNET, "Gest.Gestion.frmFaVentaR", ClaseComprobanteEnum.Remision, "BNETEmpresarial", false, false, false, false);
            _ColeccionClases.Add(_Remision);

            // SR repeats the flag pattern of FV (true, true, true, false), although
            // EsFacturaDeVenta is true only for FV.
            _RemisionParaDespachoPedidoVenta = new ClaseComprobante("VENTAS", "B1", "SR", "REMISION PARA DESPACHO DE PEDIDO DE VENTA", "faventa", "", "", ensamblaFormsBNET, "Gest.Gestion.frmFaVentaR", ClaseComprobanteEnum.RemisionDespachoPedidoVenta, "BNETEmpresarial", true, true, true, false);
            _ColeccionClases.Add(_RemisionParaDespachoPedidoVenta);

            // Built inside the sales block, but its group text is DOCUMENTACION and it has its own
            // form, frmActa.
            _Acta = new ClaseComprobante("DOCUMENTACION", "B1", "AT", "ACTA", "acta", "", "", ensamblaFormsBNET, "Gest.Gestion.frmActa", ClaseComprobanteEnum.Acta, "BNETEmpresarial", false, false, false, false);
            _ColeccionClases.Add(_Acta);

            // The four POS classes (FP, DP, PP, CP) share order B2, the form frmFavPOS and an
            // application list of two comma-joined names. The other classes list one name.
            _FacturaPOS = new ClaseComprobante("VENTAS", "B2", "FP", "FACTURA POS", "faventa", "", "", ensamblaFormsBNET, "Gest.Gestion.frmFavPOS", ClaseComprobanteEnum.FacturaPOS, "BNETEmpresarial,BNETPOS", true, true, true, false);
            _ColeccionClases.Add(_FacturaPOS);

            _DevolucionEnVentaPOS = new ClaseComprobante("VENTAS", "B2", "DP", "DEVOLUCION POS", "devven", "", "", ensamblaFormsBNET, "Gest.Gestion.frmFavPOS", ClaseComprobanteEnum.DevolucionEnVentaPOS, "BNETEmpresarial,BNETPOS", true, true, true, false);
            _ColeccionClases.Add(_DevolucionEnVentaPOS);

            _PedidoPOS = new ClaseComprobante("VENTAS", "B2", "PP", "PEDIDO POS", "faventa", "", "", ensamblaFormsBNET, "Gest.Gestion.frmFavPOS", ClaseComprobanteEnum.PedidoPOS, "BNETEmpresarial,BNETPOS", false, false, false, false);
            _ColeccionClases.Add(_PedidoPOS);

            _CotizacionPOS = new ClaseComprobante("VENTAS", "B2", "CP", "COTIZACION POS", "faventa", "", "", ensamblaFormsBNET, "Gest.Gestion.frmFavPOS", ClaseComprobanteEnum.CotizacionPOS, "BNETEmpresarial,BNETPOS", false, false, false, false);
            _ColeccionClases.Add(_CotizacionPOS);

            // CF has order B2 like the POS classes, but it uses frmFaVentaR with a single
            // application name and passes false for all flags.
            _NotaCambioFpago = new ClaseComprobante("VENTAS", "B2", "CF", "NOTA CAMBIOS FORMAS DE PAGO", "cambiosfp", "", "", ensamblaFormsBNET, "Gest.Gestion.frmFaVentaR", ClaseComprobanteEnum.NotaCambioFpago, "BNETEmpresarial", false, false, false, false);
            _ColeccionClases.Add(_NotaCambioFpago);

            // FS has a second report name and the flags false, true, false, false. So it is
            // contabilizable but not inventariable, unlike FV and FP, which share GrupoVentas with
            // it.
            _FacturaServiciosMensuales = new ClaseComprobante("VENTAS", "B1", "FS", "FACTURA DE VENTA SERVICIOS POR LOTES", "faventaser", "faserpu", "", ensamblaFormsBNET, "Gest.Gestion.frmFaVentaR", ClaseComprobanteEnum.FacturaServiciosEnLote, "BNETEmpresarial", false, true, false, false);
            _ColeccionClases.Add(_FacturaServiciosMensuales);

            // Compras

            _Compras = new ClaseComprobante("COMPRAS", "C1", "FC", "COMPRAS - CAUSACION DE SERVICIOS",
                "facompraV2", "facomprao",
                "", ensamblaFormsBNET, "Gest.Gestion.frmFaCompra", ClaseComprobanteEnum.Compras, "BNETEmpresarial", false, true, true, false);
            // Adds the FC class constructed above over three lines: report names facompraV2 and
            // facomprao, flags false, true, true, false.
            _ColeccionClases.Add(_Compras);

            // DC uses the purchase form of FC and the same four flags.
            _DevolucionEnCompra = new ClaseComprobante("COMPRAS", "C1", "DC", "NOTA DEBITO - DEVOLUCION COMPRAS", "devcomp", "", "", ensamblaFormsBNET, "Gest.Gestion.frmFaCompra", ClaseComprobanteEnum.DevolucionEnCompra, "BNETEmpresarial", false, true, true, false);
            _ColeccionClases.Add(_DevolucionEnCompra);

            // OC, OS and PT pass facompraV2 as NomRepo1 and false for every flag. OS alone points
            // to the form frmOServic.
            _OrdenDeCompra = new ClaseComprobante("COMPRAS", "C1", "OC", "ORDEN DE COMPRA", "facompraV2", "facompraV2", "", ensamblaFormsBNET, "Gest.Gestion.frmFaCompra", ClaseComprobanteEnum.OrdenDeCompra, "BNETEmpresarial", false, false, false, false);
            _ColeccionClases.Add(_OrdenDeCompra);

            _OrdenDeServicio = new ClaseComprobante("COMPRAS", "C1", "OS", "ORDEN DE SERVICIO", "facompraV2", "facompraV2", "", ensamblaFormsBNET, "Gest.Gestion.frmOServic", ClaseComprobanteEnum.OrdenDeServicio, "BNETEmpresarial", false, false, false, false);
            _ColeccionClases.Add(_OrdenDeServicio);

            _PedidoDeCompra = new ClaseComprobante("COMPRAS", "C1", "PT", "PEDIDO DE COMPRA DE SERVICIOS/ARTS", "pedicompra", "facompraV2", "", ensamblaFormsBNET, "Gest.Gestion.frmFaCompra", ClaseComprobanteEnum.PedidoDeCompra, "BNETEmpresarial", false, false, false, false);
            _ColeccionClases.Add(_PedidoDeCompra);

            // FR has the same flags as FC and reuses facompraV2 for both its first and second
            // report names.
            _RemisionRecepcionOrdenDeCompra = new ClaseComprobante("COMPRAS", "C1", "FR", "REMISION PARA RECEPCION DE ORDEN DE COMPRA", "facompraV2", "facompraV2", "", ensamblaFormsBNET, "Gest.Gestion.frmFaCompra", ClaseComprobanteEnum.RemisionRecepcionOrdenCompra, "BNETEmpresarial", false, true, true, false);
            _ColeccionClases.Add(_RemisionRecepcionOrdenDeCompra);

            // Inventarios

            _TrasladoEntreBodegas = new ClaseComprobante("INVENTARIOS", "D1", "NT", "TRASLADO ENTRE BODEGAS", "notatra", "notatrao2", "", ensamblaFormsBNET, "Gest.Gestion.frmNotaInvent", ClaseComprobanteEnum.TrasladoEntreBodegas, "BNETEmpresarial", true, false, true, true);
            _ColeccionClases.Add(_TrasladoEntreBodegas);

            // PB passes only the forced-item-warehouse flag as true and shares the form and report
            // names of NT.
            _SolicitudDeTrasladoDeInventario = new ClaseComprobante("INVENTARIOS", "D1", "PB", "SOLICITUD DE TRASLADO DE INVENTARIO", "notatra", "notatrao2", "", ensamblaFormsBNET, "Gest.Gestion.frmNotaInvent", ClaseComprobanteEnum.SolicitudDeTrasladoDeInventario, "BNETEmpresarial", false, false, false, true);
            _ColeccionClases.Add(_SolicitudDeTrasladoDeInventario);

            // AB and AD pass true for all four flags and share the report names notainvabaste and
            // notatrao2.
            _AbastecimientoInterad = new ClaseComprobante("INVENTARIOS", "D1", "AB", "ABASTECIMIENTO INTERÁREAS", "notainvabaste", "notatrao2", "", ensamblaFormsBNET, "Gest.Gestion.frmNotaInvent", ClaseComprobanteEnum.AbastecimientoInterad, "BNETEmpresarial", true, true, true, true);
            _ColeccionClases.Add(_AbastecimientoInterad);

            _DevolAbastecimientoInterad = new ClaseComprobante("INVENTARIOS", "D1", "AD", "DEVOLUCIÓN ABASTECIMIENTO INTERÁREAS", "notainvabaste", "notatrao2", "", ensamblaFormsBNET, "Gest.Gestion.frmNotaInvent", ClaseComprobanteEnum.DevolAbastecimientoInterad, "BNETEmpresarial", true, true, true, true);
            _ColeccionClases.Add(_DevolAbastecimientoInterad);

            // NI, NJ, SC, SP, NV and OM all point to the form frmNotaInventAuto. Their flags
            // differ.
            _NotaDeInventarios = new ClaseComprobante("INVENTARIOS", "D1", "NI", "NOTA DE INVENTARIOS", "notinv", "", "", ensamblaFormsBNET, "Gest.Gestion.frmNotaInventAuto", ClaseComprobanteEnum.NotaDeInventarios, "BNETEmpresarial", false, true, true, true);
            _ColeccionClases.Add(_NotaDeInventarios);

            _NotaDeInventariosAuto = new ClaseComprobante("INVENTARIOS", "D1", "NJ", "NOTA DE INVENTARIOS RECOSTEABLE", "notinv", "", "", ensamblaFormsBNET, "Gest.Gestion.frmNotaInventAuto", ClaseComprobanteEnum.NotaDeInventariosAuto, "BNETEmpresarial", true, true, true, true);
            _ColeccionClases.Add(_NotaDeInventariosAuto);

            // SC is the only class in its block that fills all three report names. OM reuses the
            // same three names later.
            _SalidaDeInventarios = new ClaseComprobante("INVENTARIOS", "D1", "SC", "SALIDA DE INVENTARIOS", "salidainv", "salidainv1", "salidainv2", ensamblaFormsBNET, "Gest.Gestion.frmNotaInventAuto", ClaseComprobanteEnum.SalidaDeInventarios, "BNETEmpresarial", true, true, true, true);
            _ColeccionClases.Add(_SalidaDeInventarios);

            // NP is in group PRODUCCION, uses its own form, and passes false for the forced
            // warehouse flag, unlike the inventory notes next to it.
            _NotaDeEntradaProduccion = new ClaseComprobante("PRODUCCION", "D1", "NP", "ENTRADA DE PRODUCCIÓN", "notaprod", "", "", ensamblaFormsBNET, "Gest.Gestion.frmNotaProduccion", ClaseComprobanteEnum.EntradaDeProduccion, "BNETEmpresarial", true, true, true, false);
            _ColeccionClases.Add(_NotaDeEntradaProduccion);

            // SP is also in group PRODUCCION but uses the inventory form, with the flags false,
            // true, true, true.
            _SalidaMateriaPrimaProduccion = new ClaseComprobante("PRODUCCION", "D1", "SP", "SALIDA DE MATERIA PRIMA A PRODUCCIÓN", "salidamatprima", "", "", ensamblaFormsBNET, "Gest.Gestion.frmNotaInventAuto", ClaseComprobanteEnum.SalidaMatPrimaProduccion, "BNETEmpresarial", false, true, true, true);
            _ColeccionClases.Add(_SalidaMateriaPrimaProduccion);

            // NV is group INVENTARIOS with the same report name, form and flags as NI.
            _NotaNiveladoraCostos = new ClaseComprobante("INVENTARIOS", "D1", "NV", "NOTA NIVELADORA DE COSTOS", "notinv", "", "", ensamblaFormsBNET, "Gest.Gestion.frmNotaInventAuto", ClaseComprobanteEnum.NotaNiveladoraCostos, "BNETEmpresarial", false, true, true, true);
            _ColeccionClases.Add(_NotaNiveladoraCostos);

            _Nomina = new ClaseComprobante("NOMINA", "E1", "NM", "NOMINA", "notacon", "",
                "", ensamblaFormsBNET, "Gest.Gestion.frmLiquidaNomina", ClaseComprobanteEnum.Nomina, "BNETEmpresarial", false, true, false, false);
            // Adds the NM class built over the previous two lines, which reuses the report name
            // notacon and the payroll form.
            _ColeccionClases.Add(_Nomina);

            // PS passes empty strings for all three report names and shares the payroll form with
            // NM.
            _PrimaSemestral = new ClaseComprobante("NOMINA", "E1", "PS", "PRIMA SEMESTRAL", "", "", "", ensamblaFormsBNET, "Gest.Gestion.frmLiquidaNomina", ClaseComprobanteEnum.PrimaSemestral, "BNETEmpresarial", false, true, false, false);
            _ColeccionClases.Add(_PrimaSemestral);

            // Otros coprobantes

            _Bono = new ClaseComprobante("OTROS", "F1", "BN", "BONO", "", "", "", ensamblaFormsBNET, "Gest.Gestion.frmBono", ClaseComprobanteEnum.Bono,
                "BNETEmpresarial", false, false, false, false);
            // BN has group OTROS and order F1, empty report names and all flags false.
            _ColeccionClases.Add(_Bono);

            // CA repeats the report names and form of NC but has group CIERRE ANUAL and order C1.
            _CierreAnual = new ClaseComprobante("CIERRE ANUAL", "C1", "CA", "CIERRE ANUAL", "notacon", "notacono", "",
                ensamblaFormsBNET, "Gest.Gestion.frmNotaCon", ClaseComprobanteEnum.CierreAnual, "BNETEmpresarial", false, true, false, false);
            _ColeccionClases.Add(_CierreAnual);
            // OM is group INVENTARIOS with order C1. Of its flags, only the forced item warehouse
            // is set.
            _OrdenDeSuministro = new ClaseComprobante("INVENTARIOS", "C1", "OM", "ORDEN DE SUMINISTRO",
                "salidainv", "salidainv1", "salidainv2",
                 ensamblaFormsBNET, "Gest.Gestion.frmNotaInventAuto", ClaseComprobanteEnum.OrdenDeSuministro, "BNETEmpresarial", false, false, false, true);
            _ColeccionClases.Add(_OrdenDeSuministro);

            // AF has group ACTIVOS_FIJOS and its own form. It shares the second and third report
            // names with SC and OM.
            _RegistroActivosFijos = new ClaseComprobante("ACTIVOS_FIJOS", "C1", "AF", "REGISTRO DE ACTIVOS FIJOS",
                "regactivfij", "salidainv1", "salidainv2",
                ensamblaFormsBNET, "Gest.Gestion.frmNotaActivoFijo", ClaseComprobanteEnum.RegistroDeActivosFijos, "BNETEmpresarial", false, true, false, false);
            // This is the last add, leaving the collection with 44 entries.
            _ColeccionClases.Add(_RegistroActivosFijos);
        }

        // Accesos a las clases

        /// <summary>
        /// Obtiene la clase Nota de Contabilidad
        /// </summary>
        public static ClaseComprobante NotaDeContabilidad
        {
            // Like the other accessors below, it returns the shared instance built in the static
            // constructor, not a copy.
            get { return _NotaDeContabilidad; }
        }

        /// <summary>
        /// Obtiene la clase ComprobanteDe Egreso
        /// </summary>
        public static ClaseComprobante ComprobanteDeEgreso
        {
            get { return _ComprobanteDeEgreso; }
        }

        /// <summary>
        /// Obtiene la clase ReciboDeCaja
        /// </summary>
        public static ClaseComprobante ReciboDeCaja
        {
            get { return _ReciboDeCaja; }
        }

        /// <summary>
        /// Obtiene la clase TrasladoEntreCuentas
        /// </summary>
        public static ClaseComprobante TrasladoEntreCuentas
        {
            get { return _TrasladoEntreCuentas; }
        }

        /// <summary>
        /// Obtiene la clase SaldosIniciales
        /// </summary>
        public static ClaseComprobante SaldosIniciales
        {
            get { return _SaldosIniciales; }
        }

        public static ClaseComprobante NotaCambioFpago
        {
            get { return _NotaCambioFpago; }
        }

        /// <summary>
        /// Obtiene la clase Nota De Inventarios
        /// </summary>
        public static ClaseComprobante NotaDeInventarios
        {
            get { return _NotaDeInventarios; }
        }

        /// <summary>
        /// Obtiene la clase Nota De Inventarios Recosteable
        /// </summary>
        public static ClaseComprobante NotaDeInventariosRecosteable
        {
            // The property name differs from the backing field; this returns the class with code
            // NJ.
            get { return _NotaDeInventariosAuto; }
        }

        /// <summary>
        /// Obtiene la clase Salida de Inventarios
        /// </summary>
        public static ClaseComprobante SalidaDeInventarios
        {
            get { return _SalidaDeInventarios; }
        }

        /// <summary>
        /// Obtiene la clase Nota de entrada a Producción
        /// </summary>
        public static ClaseComprobante NotaDeEntradaProduccion
        {
            get { return _NotaDeEntradaProduccion; }
        }

        /// <summary>
        /// Obtiene la clase Salida de Material a Producción
        /// </summary>
        public static ClaseComprobante SalidaMateriaPrimaProduccion
        {
            get { return _SalidaMateriaPrimaProduccion; }
        }

        /// <summary>
        /// Obtiene la clase NotaNiveladoraCostos
        /// </summary>
        public static ClaseComprobante NotaNiveladoraCostos
        {
            get { return _NotaNiveladoraCostos; }
        }

        /// <summary>
        /// Obtiene la clase TrasladoEntreBodegas
        /// </summary>
        public static ClaseComprobante TrasladoEntreBodegas
        {
            get { return _TrasladoEntreBodegas; }
        }

        /// <summary>
        /// Obtiene la clase DevolucionEnVentaPOS
        /// </summary>
        public static ClaseComprobante DevolucionEnVentaPOS
        {
            get { return _DevolucionEnVentaPOS; }
        }

        /// <summary>
        /// Obtiene la clase Compras
        /// </summary>
        public static ClaseComprobante Compras
        {
            get { return _Compras; }
        }

        /// <summary>
        /// Obtiene la clase DevolucionEnCompra
        /// </summary>
        public static ClaseComprobante DevolucionEnCompra
        {
            get { return _DevolucionEnCompra; }
        }

        /// <summary>
        /// Obtiene la clase Orden de Compra de Servicios
        /// </summary>
        public static ClaseComprobante OrdenDeCompra
        {
            get { return _OrdenDeCompra; }
        }

        public static ClaseComprobante RemisionRecepcionOrdenDeCompra
        {
            get { return _RemisionRecepcionOrdenDeCompra; }
        }

        /// <summary>
        /// Obtiene la clase Orden de Servicios
        /// </summary>
        public static ClaseComprobante OrdenDeServicio
        {
            get { return _OrdenDeServicio; }
        }

        /// <summary>
        /// Obtiene la clase Pedido de Compra de Inventario
        /// </summary>
        public static ClaseComprobante PedidoDeCompra
        {
            get { return _PedidoDeCompra; }
        }

        /// <summary>
        /// Obtiene la clase FacturaDeVenta
        /// </summary>
        public static ClaseComprobante FacturaDeVenta
        {
            get { return _FacturaDeVenta; }
        }

        /// <summary>
        /// Obtiene la clase DevolucionesEnVenta
        /// </summary>
        public static ClaseComprobante DevolucionesEnVenta
        {
            // Returns the DV class; GrupoDevolucionesVenta reads its code through this property.
            get { return _DevolucionesEnVenta; }
        }

        /// <summary>
        /// Obtiene la clase NotaDebitoVenta
        /// </summary>
        public static ClaseComprobante NotaDebitoVenta
        {
            get { return _NotaDebitoVenta; }
        }

        /// <summary>
        /// Obtiene la clase _DevolucionDeRemisionParaDespacho
        /// </summary>
        public static ClaseComprobante DevolucionDeRemisionParaDespacho
        {
            get { return _DevolucionDeRemisionParaDespacho; }
        }

        /// <summary>
        /// Obtiene la clase Pedido
        /// </summary>
        public static ClaseComprobante Pedido
        {
            get { return _Pedido; }
        }

        /// <summary>
        /// Obtiene la clase Cotizacion
        /// </summary>
        public static ClaseComprobante Cotizacion
        {
            get { return _Cotizacion; }
        }

        /// <summary>
        /// Obtiene la clase Remision
        /// </summary>
        public static ClaseComprobante Remision
        {
            get { return _Remision; }
        }

        /// <summary>
        /// Obtiene la clase RemisionParaDespachoPedidoVenta
        /// </summary>
        public static ClaseComprobante RemisionParaDespachoPedidoVenta
        {
            get { return _RemisionParaDespachoPedidoVenta; }
        }

        /// <summary>
        /// Obtiene la clase AbastecimientoInterad
        /// </summary>
        public static ClaseComprobante AbastecimientoInterad
        {
            get { return _AbastecimientoInterad; }
        }

        /// <summary>
        /// Obtiene la clase DevolAbastecimientoInterad
        /// </summary>
        public static ClaseComprobante DevolAbastecimientoInterad
        {
            get { return _DevolAbastecimientoInterad; }
        }

        /// <summary>
        /// Obtiene la clase Acta
        /// </summary>
        public static ClaseComprobante Acta
        {
            get { return _Acta; }
        }

        /// <summary>
        /// Obtiene la clase NotaDebitoCausacionCxC
        /// </summary>
        public static ClaseComprobante NotaDebitoCausacionCxC
        {
            get { return _NotaDebitoCausacionCxC; }
        }

        /// <summary>
        /// Obtiene la clase NotaCreditoCausacionCxP
        /// </summary>
        public static ClaseComprobante NotaCreditoCausacionCxP
        {
            get { return _NotaCreditoCausacionCxP; }
        }

        /// <summary>
        /// Obtiene la clase Factura de Ingresos por servicios
        /// </summary>
        public static ClaseComprobante FacturaServiciosMensuales
        {
            get { return _FacturaServiciosMensuales; }
        }

        /// <summary>
        /// Obtiene la clase FacturaPOS
        /// </summary>
        public static ClaseComprobante FacturaPOS
        {
            get { return _FacturaPOS; }
        }

        /// <summary>
        /// Obtiene la clase PedidoPOS
        /// </summary>
        public static ClaseComprobante PedidoPOS
        {
            get { return _PedidoPOS; }
        }

        /// <summary>
        /// Obtiene la clase CotizacionPOS
        /// </summary>
        public static ClaseComprobante CotizacionPOS
        {
            get { return _CotizacionPOS; }
        }

        /// <summary>
        /// Obtiene la clase PedidoProveedor
        /// </summary>
        public static ClaseComprobante PedidoProveedor
        {
            // Returns the value of _PedidoProveedor.
            get { return _PedidoProveedor; }
        }

        public static ClaseComprobante Bono
        {
            get { return _Bono; }
        }

        public static ClaseComprobante CierreAnual
        {
            get { return _CierreAnual; }
        }

        /// <summary>
        /// Obtiene la clase Solicitud De Traslado De Inventario
        /// </summary>
        public static ClaseComprobante SolicitudDeTrasladoDeInventario
        {
            get { return _SolicitudDeTrasladoDeInventario; }
        }

        public static ClaseComprobante OrdenDeSuministro
        {
            get { return _OrdenDeSuministro; }
        }


        /// <summary>
        /// Returns the AF class.
        /// </summary>
        public static ClaseComprobante RegistroActivosFijos { get { return _RegistroActivosFijos; } }

        public static ClaseComprobante Nomina
        {
            get { return _Nomina; }
        }

        public static ClaseComprobante PrimaSemestral
        {
            get { return _PrimaSemestral; }
        }

        public static ClaseComprobante NotaChequePosfechado
        {
            // Returns the value of _NotaChequePosfechado.
            get { return _NotaChequePosfechado; }
        }

        /// <summary>
        /// Built on first read and cached in the public field _DevolucionesVenta. Every later read
        /// returns the same array instance, so writes into that array are seen by all later
        /// callers.
        /// </summary>
        public static string[] GrupoDevolucionesVenta
        {
            get
            {
                if (_DevolucionesVenta == null)
                {
                    // Reads the codes through the named properties; the static constructor has
                    // already assigned them, so the array becomes {"DV", "DP"}.
                    _DevolucionesVenta = new string[] { DevolucionesEnVenta.Codigo, DevolucionEnVentaPOS.Codigo };
                }
                return _DevolucionesVenta;
            }
        }


        /// <summary>
        /// Caches the invoice codes. NB and SR, which also use invoice forms, are not in the group.
        /// </summary>
        public static string[] GrupoVentas
        {
            get
            {
                if (_GrupoVentas == null)
                {
                    // Produces {"FV", "FP", "FS"}, in that order, on the first call.
                    _GrupoVentas = new string[] { FacturaDeVenta.Codigo, FacturaPOS.Codigo, FacturaServiciosMensuales.Codigo};
                }
                return _GrupoVentas;
            }
        }

        /// <summary>
        /// Its cache field is _GrupoPedidoVentas. The first call builds the array and later calls
        /// return the same instance.
        /// </summary>
        public static string[] GrupoPedidosVenta
        {
            get
            {
                if (_GrupoPedidoVentas == null)
                {
                    // Produces {"PE", "PP"}.
                    _GrupoPedidoVentas = new string[] { Pedido.Codigo, PedidoPOS.Codigo };
                }
                return _GrupoPedidoVentas;
            }
        }
        /// <summary>
        /// Lazy cache in _GrupoCotizacionVentas, with the same build-once rule as the other groups.
        /// </summary>
        public static string[] GrupoCotizacionVentas
        {
            get
            {
                if (_GrupoCotizacionVentas == null)
                {
                    // Produces {"CT", "CP"}.
                    _GrupoCotizacionVentas = new string[] { Cotizacion.Codigo, CotizacionPOS.Codigo };
                }
                return _GrupoCotizacionVentas;
            }
        }
    }

    /// <summary>
    /// Define una colección de clase de comprobante
    /// </summary>
    public class ColeccionClasesComprobante : List<ClaseComprobante>
    {
        /// <summary>
        /// Obtiene una clase de comprobante para un código ordinal específico
        /// </summary>
        /// <param name="codigo">Código ordinal de la clase de comprobante</param>
        /// <returns>Clase de comprobante para el código ordinal</returns>
        public ClaseComprobante this[string codigo]
        {
            // Adds a lookup by code next to the integer indexer inherited from List. The search is
            // linear, in insertion order, and returns the first match.
            get
            {
                // The match uses string ==, which is ordinal and case-sensitive, so "fv" does not
                // find FV. A null code matches nothing, because every entry here has a non-null
                // code.
                ClaseComprobante res = this.Find((ClaseComprobante cc) => { return cc.Codigo == codigo; });
                // List.Find returns null when nothing matches; that case becomes an exception
                // instead of a null result.
                if (res == null)
                {
                    // Throws a plain Exception, not ArgumentException as the subclass collection
                    // does. Callers that catch by type need to account for the difference.
                    throw new Exception(
                        "El código especificado no pertenece a ningún documento definido en el sistema");
                }
                return res;
            }
        }

        /// <summary>
        /// Obtiene una clase de comprobante para una enumeración específica
        /// </summary>
        /// <param name="Enumeracion">Enumeración de la clase de comprobante</param>
        /// <returns>Clase de comprobante para la enumeración</returns>
        public ClaseComprobante this[ClaseComprobanteEnum Enumeracion]
        {
            // Finds the first entry with the given enumeration value. For the catalog above, each
            // entry is built with a different enumeration member.
            get
            {
                ClaseComprobante res =
                    this.Find((ClaseComprobante cc) => { return cc.Enumeracion == Enumeracion; });
                // When no entry has that enumeration value, this throws instead of returning null.
                if (res == null)
                {
                    throw new Exception(
                        "El código especificado no pertenece a ningún documento");
                }
                return res;
            }
        }
    }

    /// <summary>
    /// Define una colección de subclases de comprobante
    /// </summary>
    [DataContract]
    public class ColeccionSubClasesComprobante : List<SubClaseComprobante>
    {
        /// <summary>
        /// Obtiene una subclase de comprobante para un código ordinal específico
        /// </summary>
        /// <param name="codigo">Código ordinal de la subclase de comprobante</param>
        /// <returns>Subclase de comprobante para el código ordinal</returns>
        public SubClaseComprobante this[string codigo]
        {
            // Unlike the class collection, an empty or null code does not throw here.
            get
            {
                // String.IsNullOrEmpty covers both null and "", so both take the placeholder path.
                if (string.IsNullOrEmpty(codigo))
                {
                    // The placeholder is a new object with a null code, name and parent id. It is
                    // not added to the list, and each call returns a different instance.
                    return (new SubClaseComprobante(null, null, null));
                }

                // Any other code is matched exactly and case-sensitively, in insertion order.
                SubClaseComprobante res = this.Find((SubClaseComprobante cc) => { return cc.Codigo == codigo; });
                if (res == null)
                {
                    // An unknown, non-empty code throws ArgumentException.
                    throw new ArgumentException(
                        "El código especificado no pertenece a ningún subclase de documento definido en el sistema");
                }
                return res;
            }
        }

    }

    /// <summary>
    /// Define un comprobante del sistema
    /// </summary>
     [DataContract]
    public class ClaseComprobante
    {
        // Código estructural de campo
        public const string CodigoStr = "Codigo";
        /// <summary>
        /// Together with CodigoStr above, holds the names of the Codigo and Nombre properties as
        /// plain text.
        /// </summary>
        public const string NombreStr = "Nombre";

        private string _Grupo;
        private string _Orden;
        private string _Codigo;
        private string _Nombre;
        private string _NomRepo;
        private string _NomRepo1;
        private string _NomRepo2;
        private string _Ensamblado;
        private string _Formulario;

        private ClaseComprobanteEnum _Enumeracion;
        
        /// <summary>
        /// A comma-separated list of application names; the POS classes carry two names joined by a
        /// comma.
        /// </summary>
        private string _Aplicaciones;
        /// <summary>
        /// Backing field for InventCosteableAutomatico, filled from the first boolean argument.
        /// </summary>
        private bool _costeableautomatico;

        /// <summary>
        /// Define una clase de comprobante del sistema
        /// </summary>
        /// <param name="Grupo">Grupo del comprobante</param>
        /// <param name="Orden">Orden del comprobante en su Grupo</param>
        /// <param name="Codigo">Código del comprobante</param>
        /// <param name="Nombre">Nombre del comprobante</param>
        /// <param name="NomRepo">Nombre para el reporte del comprobante</param>
        /// <param name="NomRepo1">Nombre para el reporte del comprobante</param>
        /// <param name="NomRepo2">Nombre para el reporte del comprobante</param>
        /// <param name="Ensamblado">Ensamblado donde está el formulario del comprobante</param>
        /// <param name="Formulario">Formulario del comprobante</param>
        /// <param name="Enumeracion">Enumeracion del comprobante</param>
        /// <param name="Aplicaciones">Lista de aplicaciones donde pertenece el documento espaqrados con "coma"</param>
        public ClaseComprobante(string Grupo_, string Orden_, string Codigo_, string Nombre_,
            string NomRepo_, string NomRepo1_, string NomRepo2_, string Ensamblado_,
            string Formulario_, ClaseComprobanteEnum Enumeracion_, string Aplicaciones_, bool costeableautomatic_, bool Contabilizable_, bool inventariable, bool bodegaItemForzado)
        {
            // Stores every argument as given, with no checks, so null or empty strings pass
            // straight through, as with the empty report names of PS and BN. The booleans come in
            // the order automatic costing, contabilizable, inventariable, forced item warehouse;
            // for example, NT passes true, false, true, true.
            _Grupo = Grupo_;
            _Orden = Orden_;
            _Codigo = Codigo_;
            _Nombre = Nombre_;
            _NomRepo = NomRepo_;
            _NomRepo1 = NomRepo1_;
            _NomRepo2 = NomRepo2_;
            _Ensamblado = Ensamblado_;
            _Formulario = Formulario_;
            _Enumeracion = Enumeracion_;
            _Aplicaciones = Aplicaciones_;
            // Contabilizable and Inventariable are getter-only auto-properties, so the constructor
            // is the only place that can set them.
            this.Contabilizable = Contabilizable_;
            _costeableautomatico = costeableautomatic_;
            this.Inventariable = inventariable;
            this.BodegaItemForzado = bodegaItemForzado;
        }

        /// <summary>
        /// Obtiene el Grupo
        /// </summary>
        public string Grupo
        {
            get { return _Grupo; }
        }

        /// <summary>
        /// Obtiene el orden dentro del grupo
        /// </summary>
        public string Orden
        {
            get { return _Orden; }
        }

        /// <summary>
        /// Obtiene el código
        /// </summary>
        public string Codigo
        {
            get { return _Codigo; }
        }

        /// <summary>
        /// Obtiene el nombre de la clase de comprobante
        /// </summary>
        public string Nombre
        {
            get { return _Nombre; }
        }

        /// <summary>
        /// Obtiene el Nombre para el reporte
        /// </summary>
        public string NomRepo
        {
            get { return _NomRepo; }
        }

        /// <summary>
        /// Obtiene el Nombre para el reporte 1
        /// </summary>
        public string NomRepo1
        {
            get { return _NomRepo1; }
        }

        /// <summary>
        /// Obtiene el Nombre para el reporte 2
        /// </summary>
        public string NomRepo2
        {
            get { return _NomRepo2; }
        }

        /// <summary>
        /// Obtiene el ensamblado para el formulario
        /// </summary>
        public string Ensamblado
        {
            get { return _Ensamblado; }
        }

        /// <summary>
        /// Obtiene el formulario
        /// </summary>
        public string Formulario
        {
            get { return _Formulario; }
        }

        /// <summary>
        /// Obtiene la clase como un código enumerado
        /// </summary>
        public ClaseComprobanteEnum Enumeracion
        {
            get { return _Enumeracion; }
        }

        /// <summary>
        /// Obtiene las aplicaciones en que aplica el documento
        /// </summary>
        public string Aplicaciones
        {
            get { return _Aplicaciones; }
        }

        /// <summary>
        /// Returns the first boolean passed to the constructor; for FV that is true, for NI false.
        /// </summary>
        public bool InventCosteableAutomatico
        {
            get { return _costeableautomatico; }
        }

        public bool Contabilizable { get; }

        public bool Inventariable { get; }

        /// <summary>
        /// This is the only flag with a public setter. The catalog instances are shared, so setting
        /// it on a named class changes it for every holder of that reference, including the entry
        /// in Coleccion.
        /// </summary>
        public bool BodegaItemForzado { get; set; }
        /// <summary>
        /// Compares codes instead of references, reading the shared RC class, so any instance with
        /// code RC counts. ND shares the receipt form but gives false.
        /// </summary>
        public bool EsReciboDeCaja => this.Codigo == ClasesComprobante.ReciboDeCaja.Codigo;

        /// <summary>
        /// True only for code FV. FP and FS give false, although GrupoVentas includes them.
        /// </summary>
        public bool EsFacturaDeVenta => this.Codigo == ClasesComprobante.FacturaDeVenta.Codigo;
    }


    /// <summary>
    /// Define un comprobante del sistema
    /// </summary>
    [DataContract]
    public class SubClaseComprobante
    {
        // Código estructural de campo
        public const string CodigoStr = "Codigo";
        /// <summary>
        /// Holds the Nombre property name as text, mirroring the constants of ClaseComprobante.
        /// </summary>
        public const string NombreStr = "Nombre";

        private string _Codigo;
        private string _Nombre;
        private string _ClasedocPadreID;

        /// <summary>
        /// Stores the three values without checks. The empty-code lookup builds one with all three
        /// values null.
        /// </summary>
        public SubClaseComprobante(string Codigo, string Nombre, string ClasedocPadreID)
        {
            _Codigo = Codigo;
            _Nombre = Nombre;
            _ClasedocPadreID = ClasedocPadreID;
        }

        /// <summary>
        /// Obtiene el código
        /// </summary>
        public string Codigo
        {
            get { return _Codigo; }
        }

        /// <summary>
        /// Obtiene el nombre de la clase de comprobante
        /// </summary>
        public string Nombre
        {
            get { return _Nombre; }
        }

        /// <summary>
        /// Obtiene el la clase comprobante asociada a la subclase
        /// </summary>
        public string ClasedocPadreID
        {
            // Holds the parent identifier exactly as passed; nothing here checks it against the
            // codes in ClasesComprobante.
            get { return _ClasedocPadreID; }
        }
    }

}
