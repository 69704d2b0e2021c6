/*
 * Defines the row shape of a spreadsheet of risk-bureau obligation records. Each public field is
 * one column, and the attributes on it describe that column to the Fennetix Excel integration
 * code. The class holds no logic of its own, so any reading, writing or validation comes from code
 * that reads these attributes. Identifiers, codes, free text and dates are strings, and amounts
 * are decimal?. Most counts are int?, so an empty numeric cell can be held as null instead of 0.
 */
using Fennetix.Common.DataIO.Excel;
using Fennetix.Common.DataIO.Excel.Attributes;
using System.ComponentModel;

namespace ERP.Core.ExportImportData.CentralesDeRiesgo
{
    /// <summary>
    /// One instance is one row. The fields are plain public fields with no initialisers, so every
    /// string and every nullable number starts as null until it is filled.
    /// </summary>
    public class InfoRiesgoCifinExcel
    {
        /// <summary>
        /// Every column carries the same three attributes: the not-null marker, an empty
        /// integration comment, and a Description whose text is the column's caption. A column
        /// added later needs all three to match the rest.
        /// </summary>
        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationComment("")]
        [Description("Tipo IDE")]
        public string TipoIDE;

        /// <summary>
        /// The document number is kept as text, so a value with a separator or a leading zero, such
        /// as "012-3", stays unchanged. An int would reject the dash and drop the zero.
        /// </summary>
        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationComment("")]
        [Description("Nit/C.C.")]
        public string NitCC;

        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationComment("")]
        [Description("Nombre")]
        public string Nombre;

        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationComment("")]
        [Description("Reservado")]
        public string Reservado;

        /// <summary>
        /// The obligation number is text too, so "000123" keeps its zeros. Matching it against
        /// other records must compare strings, not numbers.
        /// </summary>
        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationComment("")]
        [Description("Numero Obligación")]
        public string NumeroObligacion;

        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationComment("")]
        [Description("Código sucursal")]
        public string CodigoSucursal;

        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationComment("")]
        [Description("Calidad")]
        public string Calidad;

        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationComment("")]
        [Description("Calificación")]
        public string Calificacion;

        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationComment("")]
        [Description("Estado del titular")]
        public string EstadoDelTitular;

        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationComment("")]
        [Description("Estado de obligación")]
        public string EstadoDeObligacion;

        /// <summary>
        /// Arrears age is text, while the next column, years in arrears, is a nullable int. They
        /// are separate columns, and nothing here derives one from the other.
        /// </summary>
        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationComment("")]
        [Description("Edad mora")]
        public string EdadMora;

        /// <summary>
        /// The identifier contains ñ, which C# accepts. Code that reads or sets this field by name,
        /// including a reflection lookup by string, must spell it "AñosEnMora" exactly, not
        /// "AnosEnMora".
        /// </summary>
        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationComment("")]
        [Description("Años en mora")]
        public int? AñosEnMora;

        /// <summary>
        /// This and the other Fecha columns are strings, so whatever text the cell holds is kept as
        /// is. Comparing or sorting them needs parsing first, because for day-first text string
        /// order differs from date order.
        /// </summary>
        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationComment("")]
        [Description("Fecha corte")]
        public string FechaCorte;

        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationComment("")]
        [Description("Fecha inicio")]
        public string FechaInicio;

        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationComment("")]
        [Description("Fecha terminación")]
        public string FechaTerminacion;

        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationComment("")]
        [Description("Fecha exigibilidad")]
        public string FechaExigibilidad;

        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationComment("")]
        [Description("Fecha prescripción")]
        public string FechaPrescripcion;

        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationComment("")]
        [Description("Fecha pago")]
        public string FechaDePago;

        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationComment("")]
        [Description("Modo extinción")]
        public string ModoExtincion;

        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationComment("")]
        [Description("Tipo de pago")]
        public string TipoDePago;

        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationComment("")]
        [Description("Periocidad")]
        public string Periocidad;

        /// <summary>
        /// The probability is decimal?, so its decimal digits stay exact and an empty cell can be
        /// null rather than 0.
        /// </summary>
        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationComment("")]
        [Description("Probabilidad de pago")]
        public decimal? ProbabilidadDePago;

        /// <summary>
        /// Paid and agreed instalments are separate nullable ints. Nothing here checks that paid
        /// stays at or below agreed, or that CuotasEnMora fits between them.
        /// </summary>
        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationComment("")]
        [Description("Numero de cuotas pagadas")]
        public int? NumeroDeCuotasPagadas;

        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationComment("")]
        [Description("Numero de cuotas pactadas")]
        public int? NumeroDeCuotasPactadas;

        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationComment("")]
        [Description("Cuotas en mora")]
        public int? CuotasEnMora;

        /// <summary>
        /// The Valor columns use decimal?, which stores base-ten amounts exactly. For example, 0.1
        /// plus 0.2 gives 0.3 here, where double would give 0.30000000000000004.
        /// </summary>
        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationComment("")]
        [Description("Valor inicial")]
        public decimal? ValorInicial;

        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationComment("")]
        [Description("Valor de mora")]
        public decimal? ValorDeMora;

        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationComment("")]
        [Description("Valor del saldo")]
        public decimal? ValorDelSaldo;

        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationComment("")]
        [Description("Valor de la cuota")]
        public decimal? ValorDeLaCuota;

        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationComment("")]
        [Description("Valor de cargo fijo")]
        public decimal? ValorDeCargoFijo;

        /// <summary>
        /// The credit line and contract columns through the term are free text, so the type
        /// enforces no set of allowed codes.
        /// </summary>
        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationComment("")]
        [Description("Línea de crédito")]
        public string LineaDeCredito;

        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationComment("")]
        [Description("Clausula de permanencia")]
        public string ClausulaDePermanencia;

        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationComment("")]
        [Description("Tipo de contrato")]
        public string TipoDeContrato;

        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationComment("")]
        [Description("Estado de contrato")]
        public string EstadoDeContrato;

        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationComment("")]
        [Description("Termino o vigencia del contrato")]
        public string TerminoOVigenciaDelContrato;

        /// <summary>
        /// Contract length in months, as int?. Null means the cell carried no number, which is
        /// distinct from a contract of 0 months.
        /// </summary>
        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationComment("")]
        [Description("Numero de meses del contrato")]
        public int? NumeroDeMesesDelContrato;

        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationComment("")]
        [Description("Naturaleza jurídica")]
        public string NaturalezaJuridica;

        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationComment("")]
        [Description("Modalidad de crédito")]
        public string ModalidadDeCredito;

        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationComment("")]
        [Description("Tipo de moneda")]
        public string TipoDeMoneda;

        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationComment("")]
        [Description("Tipo de garantia")]
        public string TipoDeGarantia;

        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationComment("")]
        [Description("Valor de la garantia")]
        public decimal? ValorDeLaGarantia;

        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationComment("")]
        [Description("Obligacion reestructurada")]
        public string ObligacionReestructurada;

        /// <summary>
        /// The restructured flag above is text, while the nature and count of restructurings are
        /// nullable ints. A value in the nature column must therefore be numeric to fit.
        /// </summary>
        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationComment("")]
        [Description("Naturaleza de la reestructuración")]
        public int? NaturalezaDeLaReestructuracion;

        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationComment("")]
        [Description("Numero de reestructuraciones")]
        public int? NumeroDeReestructuraciones;

        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationComment("")]
        [Description("Clase tarjeta")]
        public string ClaseTarjeta;

        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationComment("")]
        [Description("No de cheques devueltos")]
        public int? NoDeChequesDevueltos;

        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationComment("")]
        [Description("No de cheques devueltos")]
        public string CategoriaServicios;

        /// <summary>
        /// Term and day-count columns are int?, so a value with a fraction or unit text does not
        /// fit these fields.
        /// </summary>
        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationComment("")]
        [Description("Plazo")]
        public int? Plazo;

        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationComment("")]
        [Description("Dias cartera")]
        public int? DiasCartera;

        /// <summary>
        /// The account type is a numeric code here, unlike most other Tipo columns, which are
        /// strings.
        /// </summary>
        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationComment("")]
        [Description("Tipo de cuenta")]
        public int? TipoDeCuenta;

        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationComment("")]
        [Description("Cupo sobregiro")]
        public decimal? CupoSobregiro;

        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationComment("")]
        [Description("Dias autorizados")]
        public int? DiasAutorizados;

        /// <summary>
        /// Home and company contact columns are all strings. Phone numbers kept as text keep
        /// leading zeros and symbols such as "+".
        /// </summary>
        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationComment("")]
        [Description("Dirección casa tercero")]
        public string DireccionCasaTercero;

        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationComment("")]
        [Description("Teléfono casa del tercero")]
        public string TelefonoCasaDelTercero;


        /// <summary>
        /// City and department codes are text, so a code like "0123" keeps its leading zero.
        /// </summary>
        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationComment("")]
        [Description("Código ciudad casa del tercero")]
        public string CodigoCiudadCasaDelTercero;

        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationComment("")]
        [Description("Ciudad casa tercero")]
        public string CiudadCasaTercero;

        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationComment("")]
        [Description("Codigo departamento del tercero")]
        public string CodigoDepartamentoDelTercero;

        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationComment("")]
        [Description("Departamento casa del tercero")]
        public string DepartamentoCasaDelTercero;

        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationComment("")]
        [Description("Nombre empresa")]
        public string NombreEmpresa;

        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationComment("")]
        [Description("Dirección de la empresa")]
        public string DireccionDeLaEmpresa;

        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationComment("")]
        [Description("Teléfono de la empresa")]
        public string TelefonoDeLaEmpresa;

        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationComment("")]
        [Description("Código ciudad empresa del tercero")]
        public string CodigoCiudadEmpresaDelTercero;

        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationComment("")]
        [Description("Ciudad empresa del tercero")]
        public string CiudadEmpresaDelTercero;

        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationComment("")]
        [Description("Código departamento empresa del tercero")]
        public string CodigoDepartamentoEmpresaDelTercero;

        /// <summary>
        /// The GMF exemption start and end follow the string date convention, and nothing checks
        /// that the end falls after the start.
        /// </summary>
        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationComment("")]
        [Description("Fecha inicio excencion GMF")]
        public string FechaInicioExcencionGMF;

        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationComment("")]
        [Description("Fecha terminación excención GMF")]
        public string FechaTerminacionExcencionGMF;


        /// <summary>
        /// The renewal number is text although it counts renewals, so it cannot be summed or
        /// compared numerically without conversion.
        /// </summary>
        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationComment("")]
        [Description("Numero de renovación CDT")]
        public string NumeroDeRenovacionCDT;

        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationComment("")]
        [Description("Cuenta ahorro excenta GMF")]
        public string CuentaAhorroExcentaGMF;

        /// <summary>
        /// The originating identification type is an int? code, while the originating number and
        /// identity type in the next two columns are strings.
        /// </summary>
        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationComment("")]
        [Description("Tipo de identificación originaria")]
        public int? TipoDeIdentificacionOriginaria;


        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationComment("")]
        [Description("Número de identificación originaria")]
        public string NumeroDeIdentificacionOriginaria;

        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationComment("")]
        [Description("Tipo de identidad originaria")]
        public string TipoDeIdentidadOriginaria;

        /// <summary>
        /// The trust type, number and name are strings, like the policy and branch columns that
        /// follow.
        /// </summary>
        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationComment("")]
        [Description("Tipo de fideicomiso")]
        public string TipoDeFideicomiso;

        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationComment("")]
        [Description("Número del fideicomiso")]
        public string NumeroDelFideicomiso;

        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationComment("")]
        [Description("Nombre del fideicomiso")]
        public string NombreDelFideicomiso;

        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationComment("")]
        [Description("Tipo de deuda cartera")]
        public string TipoDeDeudaCartera;

        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationComment("")]
        [Description("Tipo de poliza")]
        public string TipoDePoliza;


        /// <summary>
        /// The branch code is text like the other codes, and it is the last column of the row.
        /// </summary>
        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationComment("")]
        [Description("Codigo de ramo")]
        public string CodigoDeRamo;
    }
}
