/*
 * Classifies ledger accounts by kind, from cash and banks through receivables, payables, advances,
 * assets, income, expenses, taxes and retentions. Every member except SinClasificar takes its
 * value from its position, so Caja is 0 and each later member adds one. Many members carry a
 * Spanish Display description meant for showing the kind as text. The local and foreign variants,
 * such as Caja and CajaExte, are separate values rather than flags.
 */
using System.ComponentModel.DataAnnotations;


namespace ERP.Constants
{
    public enum TipoCuentaEnum
    {
        /// <summary>
        /// Caja is 0, the default value, and has no Display description, like Banco, Inventario,
        /// Activo, Pasivo, Patrimonio, Utilidad, Perdida, Ingreso and Gasto.
        /// </summary>
        Caja,

        [Display(Description = "Caja exterior")]
        CajaExte,

        Banco,

        [Display(Description = "Bancos exterior")]
        BancoExte,

        [Display(Description = "Inversiones en el exterior")]
        InversionesExte,

        [Display(Description = "Cuentas por cobrar")]
        CuentasPorCobrar,

        [Display(Description = "Cuentas por cobrar extranjero")]
        CuentasPorCobrarExte,

        [Display(Description = "Cuentas por pagar")]
        CuentasPorPagar,

        [Display(Description = "Cuentas por pagar extranjero")]
        CuentasPorPagarExte,

        [Display(Description = "Anticipo de cliente")]
        AnticipoDeCliente,

        [Display(Description = "Anticipo de cliente del exterior")]
        AnticipoDeClienteExt,

        [Display(Description = "Anticipo a proveedor")]
        AnticipoAProveedor,

        [Display(Description = "Anticipo a proveedor del exterior")]
        AnticipoAProveedorExte,

        /// <summary>
        /// Worked count: Caja 0 through AnticipoAProveedorExte 12 puts Inventario at 13 and
        /// ActivoFijo at 14. Inserting or reordering any member shifts every value after it, which
        /// changes any number stored or compared against.
        /// </summary>
        Inventario,

        [Display(Description = "Activo fijo")]
        ActivoFijo,

        Activo,

        Pasivo,

        Patrimonio,

        Utilidad,

        Perdida,

        [Display(Description = "Ingreso en Ventas")]
        IngresoEnVentas,

        [Display(Description = "Ingreso no operacional")]
        IngresoNoOperacional,

        [Display(Description = "Descuento comercial condicionado ventas")]
        DtoComercialCondic,

        [Display(Description = "Descuento comercial condicionado compras")]
        DtoComercialCondicCompras,

        [Display(Description = "Gastos de administración")]
        GastoAdmin,

        [Display(Description = "Gastos de venta")]
        GastoVenta,

        [Display(Description = "Gasto no operacional")]
        GastoNoOperacional,

        Ingreso,

        Gasto,

        [Display(Description = "Costo de producción o de operación")]
        CostoDeProduccionODeOperacion,

        [Display(Description = "Cuentas de orden deudoras")]
        CuentaDeOrdenDeudora,

        [Display(Description = "Cuentas de orden acreedoras")]
        CuentaDeOrdenAcreedora,

        [Display(Description = "Ingresos operacionales")]
        IngresoOperacional,

        [Display(Description = "Gasto operacional de aministración")]
        GastoOperacionalDeAdministracion,

        [Display(Description = "Gasto operacional de ventas")]
        GastoOperacionalDeVenta,

        [Display(Description = "Gasto de ganancias y pérdidas")]
        GastoGananciaYPerdida,

        [Display(Description = "Ingreso ajustes por inflación")]
        IngresoAjustesPorInflacion,

        [Display(Description = "Gasto impuesto renta y complementario")]
        GastoImpuestoRentaYComplementario,

        [Display(Description = "Cheques devueltos")]
        ChequesDevueltos,

        [Display(Description = "Depreciación de activos fijos")]
        ActivoFijoDepreciacion,

        [Display(Description = "Activos fijos en servicio")]
        ActivoFijoEnServicio,

        [Display(Description = "Activos fijos administrativos")]
        ActivoFijoAdministrativo,

        [Display(Description = "Valorización de activos fijos")]
        ActivoFijoValorizacion,

        [Display(Description = "Desvalorización de activos fijos")]
        ActivoFijoDesvalorizacion,

        [Display(Description = "Activos fijos en bodega")]
        ActivoFijoEnBodega,

        /// <summary>
        /// Iva is 45; the tax and retention group that follows runs from INC 46 to ReteCreePorPagar
        /// 62.
        /// </summary>
        [Display(Description = "Iva")]
        Iva,

        [Display(Description = "Impuesto Nacional al Consumo de bolsas plásticas")]
        INC,

        [Display(Description = "Costo de venta")]
        CostoDeVenta,

        [Display(Description = "Costo de ventas (Compras)")]
        CostoVentasCompras,

        [Display(Description = "Anticipo de retefuente a favor")]
        AnticipoReteFuenteAFavor,

        [Display(Description = "Anticipo reteiva a favor")]
        AnticipoReteIvaAFavor,

        [Display(Description = "Anticipo impuesto de industria y comercio por cobrar (ICA por cobrar")]
        AnticipoICAAFavor,

        [Display(Description = "Retención en la fuente por pagar")]
        RetencionEnLaFuentePorPagar,

        [Display(Description = "ReteIVA por pagar")]
        ReteIvaPorPagar,

        [Display(Description = "Rete ICA por pagar")]
        ReteICAPorPagar,

        [Display(Description = "Iva generado en ventas")]
        IvaGenerado,

        [Display(Description = "Iva descontable en compras")]
        IvaDescontable,

        [Display(Description = "Intereses")]
        Intereses,

        [Display(Description = "Salarios por pagar")]
        SalariosPorPagar,

        [Display(Description = "Cuentas por cobrar a Empleados")]
        CuentasPorCobrarATrabajadores,

        [Display(Description = "Anticipo a Empleados")]
        AnticipoAEmpleados,

        [Display(Description = "Anticipo Rete-CREE a favor")]
        ReteCreeAFavor,

        [Display(Description = "Rete-CREE por pagar")]
        ReteCreePorPagar,

        /// <summary>
        /// These two descriptions repeat the member names without spaces, unlike the other
        /// descriptions in this enum.
        /// </summary>
        [Display(Description = "DevolucionEnVentas")]
        DevolucionEnVentas,

        [Display(Description = "DevolucionEnCompras")]
        DevolucionEnCompras,

        [Display(Description = "Descuento Global")]
        DescuentoGlobal,

        [Display(Description = "Retención Asumida Obsequios")]
        RetencionAsumidaObsequios,

        [Display(Description = "Activo corriente")]
        ActivoCorriente,

        [Display(Description = "Activo no corriente")]
        ActivoNoCorriente,

        [Display(Description = "Pasivo corriente")]
        PasivoCorriente,

        [Display(Description = "Pasivo no corriente")]
        PasivoNoCorriente,

        [Display(Description = "Provisión")]
        Provision,

        [Display(Description = "Depreciación/Amortización Acumulada")]
        DepreciacionAmortizacionAcumulada,

        /// <summary>
        /// Valorizacion is 73, the last implicit value. A member added before SinClasificar gets 74
        /// and does not touch any earlier value.
        /// </summary>
        [Display(Description = "Valorización")]
        Valorizacion,

        /// <summary>
        /// Set to 999 explicitly, so values 74 to 998 belong to no member, and adding members above
        /// it leaves this value fixed.
        /// </summary>
        [Display(Description = "Sin clasificar tipo de cuenta")]
        SinClasificar = 999
    }
}
