/*
 * Models one beneficiary row of the Colombian exogenous-information format 2276 for spreadsheet
 * exchange, with one public field per column. The attributes on each field carry its caption
 * (Description), a required-value marker (ExcelFileIntegrationNotNull) and the Spanish filling
 * rule (ExcelFileIntegrationComment). The class holds no methods or shared state, so the field
 * types and attributes alone decide what a row can hold and how each column is described.
 * Value-type fields start at 0 and string fields at null until something assigns them.
 */
using System;
using System.Data.Common;
using System.ComponentModel;
using Fennetix.Common.DataIO.Excel.Attributes;

namespace ERP.Core.ExportImportData.TaxReports.Colombia.ExogenousInformation
{
    /// <summary>
    /// The fields appear in the order the format lists them: identity, address, income amounts,
    /// deductions and contributions, withholding, other payments, and finally the trust or
    /// collaboration-contract references.
    /// </summary>
    public class Format2276Excel
    {
        /// <summary>
        /// Holds the numeric code from the informant-entity table in the note, one of 1 to 8. An
        /// int cannot be null, so when unset it reads as 0, which is not one of those codes.
        /// </summary>
        [ExcelFileIntegrationNotNull]
        [Description("Entidad Informante ")]
        [ExcelFileIntegrationComment("Siempre debe diligenciarse. De acuerdo con la tabla Tipo de Entidad Informante: 1 Informante general. 2 Fiduciarias. 3 Mandatario y/o Administrador delegado. 4 Consorcio y / o Unión Temporal. 5 Exploración y Explotación de hidrocarburos, gases y minerales.6 Joint Venture. 7 Gestor en Cuentas en Participación. 8 Convenios de cooperación con entidades públicas")]
        public int entinfo; 

        /// <summary>
        /// A document-type code held as int, so a row that never sets it carries 0.
        /// </summary>
        [ExcelFileIntegrationNotNull]
        [Description("Tipo Identificación del beneficiario")]
        [ExcelFileIntegrationComment("Siempre debe diligenciarse. De acuerdo con la tabla Tipos de documento")]
        public int tdocb;

        /// <summary>
        /// Held as text so the identifier is kept exactly as entered. The note requires digits
        /// only, without separators, but the string type itself accepts any characters.
        /// </summary>
        [ExcelFileIntegrationNotNull]
        [Description("Número de Identificación del beneficiario")]
        [ExcelFileIntegrationComment("Siempre debe diligenciarse.Diligenciar sin guiones, puntos, comas o espacios en blanco")]
        public string nitb;
        
        /// <summary>
        /// The first of the name fields. Together with the second surname and the two given-name
        /// fields, it carries the beneficiary's name split into separate columns.
        /// </summary>
        [ExcelFileIntegrationNotNull]
        [Description("Primer Apellido del beneficiario")]
        [ExcelFileIntegrationComment("Siempre debe diligenciarse.")]
        public string pap;

        /// <summary>
        /// This is the only name field without the required marker, which matches its note asking
        /// for it only when known.
        /// </summary>
        [Description("Segundo Apellido del beneficiario")]
        [ExcelFileIntegrationComment("Si se conoce debe diligenciarse.")]
        public string sap;
        
        /// <summary>
        /// The note gives a 60-character alphanumeric limit, which the string type does not impose
        /// on its own.
        /// </summary>
        [ExcelFileIntegrationNotNull]
        [Description("Primer Nombre del beneficiario")]
        [ExcelFileIntegrationComment("Alfanumérico 60 Si se conoce debe diligenciarse.")]
        public string pno;
        
        [ExcelFileIntegrationNotNull]
        [Description("Otros Nombres del beneficiario")]
        [ExcelFileIntegrationComment("Alfanumérico 60 Si se conoce debe diligenciarse.")]
        public string ono;

        /// <summary>
        /// The note makes the address mandatory only for residents of Colombia. It also sets a
        /// 200-character limit, which the field type does not enforce.
        /// </summary>
        [ExcelFileIntegrationNotNull]
        [Description("Dirección del beneficiario")]
        [ExcelFileIntegrationComment("Alfanumérico 200 En caso que el País de residencia sea Colombia siempre debe diligenciarse.")]
        public string dir;
        
        /// <summary>
        /// The note asks for the DANE code with its leading zeros, so it is kept as text (05).
        /// </summary>
        [ExcelFileIntegrationNotNull]
        [Description("Departamento del beneficiario")]
        [ExcelFileIntegrationComment("Entero  2 Código DANE Numérico, debe incluir los ceros a la izquierda. En caso que el País de residencia sea Colombia siempre debe diligenciarse.")]
        public string dpto; 

        /// <summary>
        /// The same applies to the municipality code.
        /// </summary>
        [ExcelFileIntegrationNotNull]
        [Description("Municipio del beneficiario")]
        [ExcelFileIntegrationComment("Entero  3 Código DANE Numérico, debe incluir los ceros a la izquierda. En caso que el País de residencia sea Colombia siempre debe diligenciarse.")]
        public string mun; 

        /// <summary>
        /// Unlike dpto and mun, this code is held as an int, so any leading zero in the source
        /// value is not preserved.
        /// </summary>
        [ExcelFileIntegrationNotNull]
        [Description("País del beneficiario")]
        [ExcelFileIntegrationComment("Entero  4 De acuerdo con los definidos por resolución. Siempre debe diligenciarse.")]
        public int pais; 

        /// <summary>
        /// Starts the run of payment amounts that share the same note: a positive whole number of
        /// up to 18 digits, with no points or commas. The decimal type can still hold fractions or
        /// negative values, so that rule rests on whoever fills the field.
        /// </summary>
        [ExcelFileIntegrationNotNull]
        [Description("Pagos por Salarios")]
        [ExcelFileIntegrationComment("Decimal  18 Siempre debe diligenciarse. El valor debe ser positivo, entero y no debe incluir ni puntos ni comas.")]
        public decimal pasa; 

        [ExcelFileIntegrationNotNull]
        [Description("Pagos por emolumentos eclesiásticos")]
        [ExcelFileIntegrationComment("Decimal  18 Siempre debe diligenciarse. El valor debe ser positivo, entero y no debe incluir ni puntos ni comas.")]
        public decimal paec; 

        [ExcelFileIntegrationNotNull]
        [Description("Pagos por honorarios")]
        [ExcelFileIntegrationComment("Decimal  18 Siempre debe diligenciarse. El valor debe ser positivo, entero y no debe incluir ni puntos ni comas.")]
        public decimal paho; 

        [ExcelFileIntegrationNotNull]
        [Description("Pagos por servicios")]
        [ExcelFileIntegrationComment("Decimal  18 Siempre debe diligenciarse. El valor debe ser positivo, entero y no debe incluir ni puntos ni comas.")]
        public decimal pase; 

        [ExcelFileIntegrationNotNull]
        [Description("Pagos por comisiones")]
        [ExcelFileIntegrationComment("Decimal  18 Siempre debe diligenciarse. El valor debe ser positivo, entero y no debe incluir ni puntos ni comas.")]
        public decimal paco; 

        [ExcelFileIntegrationNotNull]
        [Description("Pagos por prestaciones sociales")]
        [ExcelFileIntegrationComment("Decimal  18 Siempre debe diligenciarse. El valor debe ser positivo, entero y no debe incluir ni puntos ni comas.")]
        public decimal papre; 

        [ExcelFileIntegrationNotNull]
        [Description("Pagos por viáticos")]
        [ExcelFileIntegrationComment("Decimal  18 Siempre debe diligenciarse. El valor debe ser positivo, entero y no debe incluir ni puntos ni comas.")]
        public decimal pavia; 

        [ExcelFileIntegrationNotNull]
        [Description("Pagos por gastos de representación")]
        [ExcelFileIntegrationComment("Decimal  18 Siempre debe diligenciarse. El valor debe ser positivo, entero y no debe incluir ni puntos ni comas.")]
        public decimal paga; 

        [ExcelFileIntegrationNotNull]
        [Description("Pagos por compensaciones trabajo asociado cooperativo")]
        [ExcelFileIntegrationComment("Decimal  18 Siempre debe diligenciarse. El valor debe ser positivo, entero y no debe incluir ni puntos ni comas.")]
        public decimal patra; 

        [ExcelFileIntegrationNotNull]
        [Description("Otros pagos")]
        [ExcelFileIntegrationComment("Decimal  18 Siempre debe diligenciarse. El valor debe ser positivo, entero y no debe incluir ni puntos ni comas.")]
        public decimal potro; 

        /// <summary>
        /// Severance and severance interest are reported as a single combined amount, following the
        /// same whole-positive-number rule as the payments above.
        /// </summary>
        [ExcelFileIntegrationNotNull]
        [Description("Cesantías e intereses de cesantías efectivamente pagadas, consignadas o reconocidas en el periodo")]
        [ExcelFileIntegrationComment("Decimal  18 Siempre debe diligenciarse. El valor debe ser positivo, entero y no debe incluir ni puntos ni comas.")]
        public decimal cein; 

        [ExcelFileIntegrationNotNull]
        [Description("Pensiones de Jubilación, vejez o invalidez")]
        [ExcelFileIntegrationComment("Decimal  18 Siempre debe diligenciarse.El valor debe ser positivo, entero y no debe incluir ni puntos ni comas.")]
        public decimal peju; 

        /// <summary>
        /// The gross-income total is a field of its own. Nothing in this class derives it from the
        /// payment, severance and pension fields above, so it must be set alongside them.
        /// </summary>
        [ExcelFileIntegrationNotNull]
        [Description("Total Ingresos brutos de rentas de trabajo y pensión")]
        [ExcelFileIntegrationComment("Decimal  18 Siempre debe diligenciarse.  El valor debe ser positivo, entero y no debe incluir ni puntos ni comas.")]
        public decimal tingbtp; 


        /// <summary>
        /// Begins the employee-side contributions. These are the mandatory health and pension
        /// amounts, followed by the voluntary RAIS, pension-fund, AFC and AVC amounts. Each one is
        /// a separate decimal column.
        /// </summary>
        [ExcelFileIntegrationNotNull]
        [Description("Aportes Obligatorios por Salud a cargo del trabajador")]
        [ExcelFileIntegrationComment("Decimal  18 Siempre debe diligenciarse. El valor debe ser positivo, entero y no debe incluir ni puntos ni comas.")]
        public decimal apos; 

        [ExcelFileIntegrationNotNull]
        [Description("Aportes obligatorios a fondos de pensiones y solidaridad pensional a cargo del trabajador")]
        [ExcelFileIntegrationComment("Decimal  18 Siempre debe diligenciarse. El valor debe ser positivo, entero y no debe incluir ni puntos ni comas.")]
        public decimal aofpsp; 


        [ExcelFileIntegrationNotNull]
        [Description("Cotizaciones voluntarias al régimen de ahorro individual con solidaridad - RAIS")]
        [ExcelFileIntegrationComment("Decimal  18 Siempre debe diligenciarse. El valor debe ser positivo, entero y no debe incluir ni puntos ni comas.")]
        public decimal cvrais; 


        [ExcelFileIntegrationNotNull]
        [Description("Aportes voluntarios a fondos de pensiones voluntarias")]
        [ExcelFileIntegrationComment("Decimal  18 Siempre debe diligenciarse. El valor debe ser positivo, entero y no debe incluir ni puntos ni comas.")]
        public decimal apov; 


        [ExcelFileIntegrationNotNull]
        [Description("Aportes a cuentas AFC.")]
        [ExcelFileIntegrationComment("Decimal  18 Siempre debe diligenciarse. El valor debe ser positivo, entero y no debe incluir ni puntos ni comas.")]
        public decimal apafc; 


        [ExcelFileIntegrationNotNull]
        [Description("Aportes a cuentas AVC.")]
        [ExcelFileIntegrationComment("Decimal  18 Siempre debe diligenciarse. El valor debe ser positivo, entero y no debe incluir ni puntos ni comas. ")]
        public decimal apavc; 


        /// <summary>
        /// Holds the withholding tax on labour and pension income as its own amount, separate from
        /// the gross figures it relates to.
        /// </summary>
        [ExcelFileIntegrationNotNull]
        [Description("Valor de las retenciones en la fuente por pagos de rentas de trabajo o pensiones")]
        [ExcelFileIntegrationComment("Decimal  18 Siempre debe diligenciarse. El valor debe ser positivo, entero y no debe incluir ni puntos ni comas.")]
        public decimal vare; 


        /// <summary>
        /// Payments made through vouchers, cards, cheques and similar instruments are reported
        /// here, apart from the cash payment columns above.
        /// </summary>
        [ExcelFileIntegrationNotNull]
        [Description("Pagos realizados con bonos electrónicos o de papel de servicio, cheques, tarjetas, vales, etc")]
        [ExcelFileIntegrationComment("Decimal  18 Siempre debe diligenciarse. El valor debe ser positivo, entero y no debe incluir ni puntos ni comas.")]
        public decimal pabo; 


        [ExcelFileIntegrationNotNull]
        [Description("Apoyos económicos no reembolsables o condonados, entregados por el Estado o financiados con recursos públicos, para financiar programas educativos")]
        [ExcelFileIntegrationComment("Decimal  18 Siempre debe diligenciarse. El valor debe ser positivo, entero y no debe incluir ni puntos ni comas.")]
        public decimal apecofpe; 


        /// <summary>
        /// Food payments are split across two columns at the 41 UVT threshold. For example, an
        /// amount above that limit goes in this field, while one at or below it goes in pagahuvt.
        /// </summary>
        [ExcelFileIntegrationNotNull]
        [Description("Pagos por alimentación mayores a 41 UVT")]
        [ExcelFileIntegrationComment("Decimal  18 Siempre debe diligenciarse. El valor debe ser positivo, entero y no debe incluir ni puntos ni comas.")]
        public decimal pagamuvt; 


        /// <summary>
        /// This is the counterpart of pagamuvt for food payments up to 41 UVT. Keeping the two
        /// columns distinct keeps the threshold visible in the row.
        /// </summary>
        [ExcelFileIntegrationNotNull]
        [Description("Pagos por alimentación hasta a 41 UVT")]
        [ExcelFileIntegrationComment("Decimal  18 Siempre debe diligenciarse. El valor debe ser positivo, entero y no debe incluir ni puntos ni comas. ")]
        public decimal pagahuvt; 

        /// <summary>
        /// The note describes a single-digit code from the economic-dependents table. Left unset,
        /// the int reads as 0.
        /// </summary>
        [ExcelFileIntegrationNotNull]
        [Description("Dependientes económicos")]
        [ExcelFileIntegrationComment("Entero  1 Siempre debe diligenciarse. De acuerdo con la tabla Dependientes Económicos")]
        public int depec; 

        /// <summary>
        /// Held as text even though the note describes a positive whole number, which lets the
        /// 14-character value pass through unchanged. The note asks for it only on operations
        /// reported by a trust company.
        /// </summary>
        [ExcelFileIntegrationNotNull]
        [Description("Identificación del fideicomiso o contrato")]
        [ExcelFileIntegrationComment("Alfanumérico 14 El valor debe ser positivo, entero y no debe incluir ni puntos ni comas.Si es una operación reportada por la sociedad fiduciaria en virtud de un fideicomiso, se debe diligenciar.")]
        public string identfc; 

        /// <summary>
        /// This is the only nullable value-type field, so a row outside a collaboration contract
        /// can leave it empty instead of carrying 0. It has no required marker, consistent with its
        /// note.
        /// </summary>
        [Description("Tipo documento participante en contrato de colaboración")]
        [ExcelFileIntegrationComment("Entero  2 De acuerdo a los definidos por resolución. Si es una operación reportada por un Contrato de Colaboración se debe diligenciar.")]
        public int? tdocpcc;

        /// <summary>
        /// Paired with tdocpcc. Both are filled only when the operation comes from a collaboration
        /// contract, and the note allows up to 20 characters without separators.
        /// </summary>
        [Description("Identificación participante en contrato colaboración")]
        [ExcelFileIntegrationComment("Alfanumérico 20 Diligenciar sin guiones, puntos, comas o espacios  en blanco. Si es una operación reportada por un Contrato de Colaboración se debe diligenciar.")]
        public string nitpcc;

    }
}
