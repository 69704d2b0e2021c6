namespace ERP.Lic
{
    /// <summary>
    /// Definition of Resources Types in Plarform.
    /// </summary>
    public enum ResourceTypes
    {
        /// <summary>
        /// Id del tipo de recurso de empresa.
        /// Este es un recurso especial que solo almacena datos de configuración.
        /// </summary>
        Enterprise = 10,
        /// <summary>
        /// Id del tipo de recurso de maquina virtual
        /// </summary>
        VirtualMachine = 0,

        /// <summary>
        /// Id del tipo de recurso de base de datos
        /// </summary>
        Database = 1,

        /// <summary>
        /// Id del tipo de recurso de servicio de almacenamiento.
        /// Por ejemplo el azure storage
        /// </summary>
        StorageService = 2,

        /// <summary>
        /// Id del tipo de recurso de servicio de mensajería.
        /// Por ejemplo servicio de mensajería de azure microsoft
        /// </summary>
        MessagingService = 3
    }


    /// <summary>
    /// Defines Applications in Plarform
    /// </summary>
    public enum Applications
    {
        /// <summary>
        /// Empresarial
        /// </summary>
        BNETEmpresarial = 1,

        /// <summary>
        /// Empresarial en X
        /// </summary>
        BNETEmpresarialX = 2,

        /// <summary>
        /// Físico
        /// </summary>
        BNETPOS = 3,

        /// <summary>
        /// Consola
        /// </summary>
        BNETConsola = 4,

        /// <summary>
        /// Licencias
        /// </summary>
        Licencias = 5,

        /// <summary>
        /// The Preview entries use their own codes, 6 to 9, separate from the released applications
        /// 1 to 5.
        /// </summary>
        BNETEmpresarialPreview = 6,
        BNETPOSPreview = 7,
        BNETConsolaPreview = 8,
        LicenciasPreview = 9,
        /// <summary>
        /// Codes from 20 up leave gaps; the values must match the ids in the platform XML and on
        /// the service.
        /// </summary>
        PikingMovil = 20,

        /// <summary>
        /// Code 33 is unused; the next entry is 34.
        /// </summary>
        FuerzaDeVentasV2B_App = 30,
        FuerzaDeVentasV2B_Web = 31,
        FuerzaDeVentasAdministrador = 32,
        FuerzaDeVentasA2B_Web = 34

    }

    /// <summary>
    /// Defines Modules in Plarform.
    /// </summary>
    public enum Modules
    {
        /// <summary>
        /// Values must match the module ids in the platform XML, since lookups compare by number.
        /// </summary>
        Contabilidad = 1,

        Inventarios = 2,

        Compras = 3,

        FacturacionYVentas = 4,

        PuntoDeVenta_POS = 5,

        Cartera = 6,
        Proveedores = 7,
        Tesoreria = 8,
        Finanzas = 9,
        /// <summary>
        /// The name contains an accented character; it is used as written.
        /// </summary>
        Nómina = 10,
        Crm = 11,
        PropiedadHorizontal = 12,
        ActivosFijos = 13,
        Produccion = 14,

        CentroDeDistribución_CEDI = 15,

        /// <summary>
        /// Mobile and sales-force modules start at 40, 50, 70 and 90, leaving gaps after 15.
        /// </summary>
        AprobacionComercialMovil_CEDI = 40,

        PickingMovil_CEDI = 41,

        FuerzaDeVentasV2BPreventa_App = 50,

        FuerzaDeVentasV2BRecaudos_App = 51,

        FuerzaDeVentasV2BAutoventa_App = 52,

        FuerzaDeVentasV2BGerencial_App = 53,

        FuerzaDeVentas_Admin = 54,

        FuerzaDeVentasV2BPreventa_Web = 70,

        FuerzaDeVentasV2BRecaudos_Web = 71,

        FuerzaDeVentasA2BPreventa_Web = 90,

        FuerzaDeVentasA2BRecaudos_Web = 91
    }
}
