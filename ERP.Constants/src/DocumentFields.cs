/*
 * Groups the enums that number the fields of each kind of document line or record. Every enum
 * starts with Ninguno = 0, so an unset or default value of any of these types reads as Ninguno.
 * The enums are nested, so callers write DocumentFields.ItartFields and so on.
 */
namespace ERP.Constants;
public class DocumentFields
{
    public enum ItartFields
    {
        Ninguno = 0,
        CantidadPres = 1,
        FactorPres = 2,
        Vrcosto = 3,
        Pdto = 4,
        VrDto = 5,
        PdtoEspecial = 6,
        VrPrecio = 7,
        Vrunit = 8,
        VrunitDtoEspecial = 9,
        Vrunitextranjero = 10,
        Vrcostototal = 11,
        VrTotal = 12,
        Vrtotalextranjero = 13,
        Piva = 14,
        Vriva = 15,
        Vrico = 16,
        Vrvalor2BaseIvaNoDescontable = 17,
        VrReteIva = 18,
        TareteIva = 19,
        VrCostoTotalMasIva = 20,
        GrupoImptoId = 21,
        VrImptoUltraProcesado = 22,
        NroItemRetFte = 23,
        CantidadIndividual = 24
    }

    public enum ItTransFields
    {
        Ninguno = 0,
        VrDebito = 1,
        VrCredito = 2,
        VrBase = 3,
        VrImpuesto = 4,
        VrBaseParaDbCrImpuestoIncluido = 5,
        VrImpuestoParaDbCrImpuestoIncluido = 6,
        Tarete = 7,
        /// <summary>
        /// This is an alias with the same value 7 as Tarete, not a separate field. Converting 7
        /// back to a name gives one of the two names, and which one is not specified.
        /// </summary>
        TareteID = Tarete
    }

    public enum ItfpagoFields
    {
        Ninguno = 0,
        Vrfpago = 1,
        Vrfpagoex = 2,
        Plazo = 3,
        Fechaven = 4,
        Pdtocond = 5,
        Vrdtocond = 6
    }

    public enum ItcontabFields
    {
        Ninguno = 0,
        Debito = 1,
        Credito = 2,
        DebitoEx = 3,
        CreditoEx = 4
    }

    public enum PagoCxcpFields
    {
        Ninguno = 0,
        VrSubtotal = 1,
        VrPagoManual = 2,
        VrPagoNeto = 3,
        VrPagoNetoExtranjero = 4,
        VrPagoReal = 5,
        PInteresMora = 6,
        ReteFuente = 7,
        ReteIva = 8,
        ReteIca = 9,
        ReteCREE = 10,
        VrDtoFinanciero = 11,
        PDtoFinanciero = 12,
        Comision = 13,
        ReteFuenteComision = 14
    }
}
