/*
 * Lists the classes a third party can belong to, each with a Spanish description. Only Banco has
 * an explicit value, 0; each later member takes the previous value plus one, so Cliente is 1 and
 * SuperVisorAlmacen is 30.
 */
using System.ComponentModel.DataAnnotations;

namespace ERP.Constants
{
    public enum ClasesTercero
    {
        /// <summary>
        /// Most descriptions end in a letter in parentheses that matches a single-letter code in
        /// ClasesTerceroXAntiguoBorreme, e.g. Banco (K) and Cliente (C).
        /// </summary>
        [Display(Description = "Banco (K)")]
        Banco = 0,
        [Display(Description = "Cliente (C)")]
        Cliente,
        [Display(Description = "Cobrador (O)")]
        Cobrador,
        [Display(Description = "Empleado (E)")]
        Empleado,
        [Display(Description = "Proveedor (P)")]
        Proveedor,
        [Display(Description = "Transportador (T)")]
        Transportador ,
        [Display(Description = "Vendedor (V)")]
        Vendedor,
        [Display(Description = "Vendedor externo")]
        VendedorExterno,
        [Display(Description = "Agente comercial (M)")]
        AgenteComercial,
        [Display(Description = "Administradora de riesgos profesionales (R)")]
        ARP,
        [Display(Description = "Aseguradora (G)")]
        Aseguradora,
        /// <summary>
        /// From Asociado onward the members run alphabetically; inserting a member anywhere shifts
        /// every later value, e.g. adding one before Asociado would move it from 11 to 12.
        /// </summary>
        [Display(Description = "Asociado")]
        Asociado,
        [Display(Description = "Auxiliar de movimiento")]
        AuxMovimiento,
        [Display(Description = "Auxiliar recibo")]
        AuxRecibo,
        [Display(Description = "Auxiliar surtidor")]
        AuxSurtidor,
        [Display(Description = "Beneficiario (B)")]
        Beneficiario,
        [Display(Description = "Caja de compensación familiar (J)")]
        Caja,
        [Display(Description = "Chequeador cajas")]
        ChequeadorCajas,
        [Display(Description = "Chequeador unidades")]
        ChequeadorUnidades,
        [Display(Description = "Desvinculado (D)")]
        Desvinculado,
        [Display(Description = "Empresa promotora de salud (S)")]
        EPS,
        [Display(Description = "Fondo de cesantias (F)")]
        FondoCesantias,
        [Display(Description = "Fondo de pensiones (N)")]
        FondoPensiones,
        [Display(Description = "Ingresos por otros terceros (H)")]
        IngresosOtrosTerceros,
        [Display(Description = "Otro (X)")]
        Otro,
        [Display(Description = "Patronal (I)")]
        Patronal,
        [Display(Description = "Prospecto de cliente (L)")]
        ProspectoCliente,
        [Display(Description = "Representante de vendedor")]
        RepresentanteVendedor,
        [Display(Description = "Separador cajas")]
        SeparadorCajas,
        [Display(Description = "Separador unidades")]
        SeparadorUnidades,
        [Display(Description = "Supervisor de almacén")]
        SuperVisorAlmacen
    }
}
