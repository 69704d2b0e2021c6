/*
 * Defines one row of a customer credit-reporting export as a plain class of settable properties,
 * with no logic of its own. Each property carries a System.ComponentModel Description with a
 * spaced label, plus the ExcelFileIntegrationNotNull and ExcelFileIntegrationComment attributes
 * from the referenced Excel library. The Spanish comment texts set out how each column is built:
 * zero padding, fixed widths, yyyymmdd dates and which values stay constant. Whatever fills a row
 * must apply those rules itself, because the property types only hold the values.
 */
using Fennetix.Common.DataIO.Excel.Attributes;
using System.ComponentModel;

namespace ERP.Core.ExportImportData.InfoRiesgo.DataCredito
{
    /// <summary>
    /// Dates, identifiers and padded codes are typed as string so that leading zeros and the
    /// yyyymmdd layout survive as text. Amounts are decimal and counts are int.
    /// </summary>
    public class InfoRiesgoDataCreditoExcel
    {
        /// <summary>
        /// The attribute text says this is rebuilt from the customer's class id as an 18-character
        /// text, left-padded with zeros. A type code of 2 would then be seventeen zeros followed by
        /// 2.
        /// </summary>
        [Description("Tipo Identificacion")]
        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationComment("Tipo de identificacion: 1 - cédula 2- nit 3- nit extranjeria 4- cedula de extranjeria campo de 18 caracteres de tipo texto, se rellena con 0 a las izquierda Se recrea en tiempo de ejecución a partir del campo NumeroIdenficicacion relacionado con la tabla tercero campo claseid")]
        public string TipoIdentificacion { get; set; }
        /// <summary>
        /// The attribute text asks for zeros on the left up to the expected width. Storing it as
        /// string keeps those zeros, which a numeric type would drop.
        /// </summary>
        [Description("Numero Identificacion")]
        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationComment("Número de identificación, campo de tipo texto, se rellena con 0 a la izquierda si faltan caracteres por rellenas")]
        public string NumeroIdentificacion { get; set; }
        [Description("Nombre Completo")]
        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationComment("permite hasta 45 caractéres, nombre o razón del cliente, se hace limpieza, sin caracterés especiales ni Ñ,ñ")]
        public string NombreCompleto { get; set; }

        /// <summary>
        /// As described, the value is a 4-character registration year, then the zero-padded tax id,
        /// then a "00" suffix, 18 characters in total. That leaves 12 characters for the padded tax
        /// id.
        /// </summary>
        [Description("Numero Cuenta")]
        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationComment("Los primeros 4 caracteres son el año de registro en la base de datos se concatena el nit, con 0 a la izquierda, el largo del campo es de 18 caracteres poner un sufijo de 2 caracteres con 00 y el resto de números se rellena con 0 Hay que crear el campo fecha de registro del cliente")]
        public string NumeroCuenta { get; set; }

        /// <summary>
        /// Kept as an 8-character string with no separators, so converting from a date must use the
        /// yyyyMMdd pattern.
        /// </summary>
        [Description("Fecha Apertura")]
        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationComment("Hay que convertir a string esta fecha y dejarla a tamaño 8 sin separadores en formato yyyymmdd")]
        public string FechaApertura { get; set; }

        [Description("Fecha Vencimiento")]
        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationComment("TEXTO con formato YYYYMMDD Fecha de registro como cliente, se debe almacenar por tercero")]
        public string FechaVencimiento { get; set; }

        /// <summary>
        /// The code placed here drives several later columns. The attribute texts map 1 (up to
        /// date) to EstadoDeCuenta 1, EdadDeMora 0 and FormaDePago 0. They map 9 (over 120 days) to
        /// EstadoDeCuenta 2, EdadDeMora 120 and a filled ValorSaldoEnMora. They map 5 (paid down to
        /// zero) to EstadoDeCuenta 3 and FormaDePago 1.
        /// </summary>
        [Description("Novedad")]
        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationComment("1 - está al dia 5- cliente que paga las facturas y queda en saldo 0 9- vencido mas de 120 días En el reporte solo se incluyen aquellos clientes que estén marcados para que se reporten sino tiene saldo de cartera vencida vencido entre 0 y 119 día se pone 1 o si tiene cancera sin vencer en caso de tener cartera vencida superior a 120 días se reporta 9")]
        public string Novedad { get; set; }

        /// <summary>
        /// There is no initializer, so the int default of 0 already matches the constant the
        /// attribute describes.
        /// </summary>
        [Description("Estado Origen Cuenta")]
        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationComment("Es una constante, se envía en 0, se pone como número entero")]
        public int EstadoOrigenCuenta { get; set; }

        [Description("Valor Inicial")]
        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationComment("Es el saldo acumulado de cartera de todas las facturas del cliente, al inicio del mes del reporte")]
        public decimal ValorInicial { get; set; }

        [Description("Valor Saldo Deuda")]
        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationComment("Es la sumatoria del saldo total de cartera a la fecha del cliente")]
        public decimal ValorSaldoDeuda { get; set; }

        /// <summary>
        /// The attribute text asks for a value with no decimals. The decimal type keeps any
        /// fraction it is given, so rounding has to happen before assignment.
        /// </summary>
        [Description("Valor Disponible")]
        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationComment("valor disponible del cupo de cartera no admite decimales, se dejaría con 0 decimales")]
        public decimal ValorDisponible { get; set; }

        /// <summary>
        /// This column is left at the decimal default of 0 when the report line holds no installment.
        /// </summary>
        [Description("Valor Cuota Mensual")]
        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationComment("Valor constante, va en 0")]
        public decimal ValorCuotaMensual { get; set; }

        /// <summary>
        /// Per the attribute text, this is filled only for rows whose Novedad is 9. Other rows
        /// leave it at the decimal default of 0.
        /// </summary>
        [Description("Valor Saldo En Mora")]
        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationComment("Es el saldo de las facturas vencidas a mas de 120 días, solo se reporte para aquellos clientes en los que hayamos reportado novedad de tipo 9 ")]
        public decimal ValorSaldoEnMora { get; set; }

        [Description("Total Cuotas")]
        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationComment("Número de facturas con saldo en cartera, independiente de si están vencidas o no")]
        public int TotalCuotas { get; set; }

        [Description("Cuotas Canceladas")]
        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationComment("De acuerdo al número de facturas reportadas que tenia, se indica cuantas facturas se pagaron en el mes reportado, solamente pagos completos de facturas")]
        public int CuotasCanceladas { get; set; }

        [Description("Cuotas En Mora")]
        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationComment("Está ligado al valor mora y a la novedad repotada, solo se reportan las facturas que tengana un vencimiento mayor o igual a 120 días")]
        public int CuotasEnMora { get; set; }

        /// <summary>
        /// Per the attribute text, this is the computed due date minus one day, stored as text.
        /// </summary>
        [Description("Fecha Limite De Pago")]
        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationComment("Es la fecha de vencimiento calculada menos 1 dia (-1) día. Se le resta 1 a la fecha de vencimiento")]
        public string FechaLimiteDePago { get; set; }

        [Description("Fecha De Pago")]
        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationComment("Fecha del último pago, corresponde al último pago, así sea parcial o completo")]
        public string FechaDePago { get; set; }

        [Description("Ciudad Correspondencia")]
        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationComment("nombre de ciudad, quitar Ñ,ñ, diéresis")]
        public string CiudadCorrespondencia { get; set; }

        [Description("Direccion De Correspondencia")]
        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationComment("Dirección del cliente, permite hasta 60 caracteres, quitar Ñ,ñ, dieresis")]
        public string DireccionDeCorrespondencia { get; set; }

        [Description("Correo Electronico")]
        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationComment("Se reporta el correo electrónico del cliente")]
        public string CorreoElectronico { get; set; }

        [Description("Celular")]
        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationComment("Se reporta el celular del cliente")]
        public string Celular { get; set; }

        [Description("Situacion Titular")]
        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationComment("constante con valor en 0")]
        public int SituacionTitular { get; set; }

        /// <summary>
        /// Only the two values 120 and 0 are described here, tied to Novedad 9 and 1 respectively.
        /// </summary>
        [Description("Edad De Mora")]
        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationComment("En caso de reportar novedad tipo 9, en mora, se pone 120 en caso de repotes en 1- al dia se pone en 0")]
        public int EdadDeMora { get; set; }

        /// <summary>
        /// The attribute text gives a check: Novedad 5 yields 1, and any other Novedad yields 0.
        /// </summary>
        [Description("Forma De Pago")]
        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationComment("0 es cuando hay saldo de cartera sea o no en mora 1 es cuando es un cliente que se reporta pero ya queda con saldo en 0 Para validar con base a la novedad si es 5 se reporta 1, en caso contrario va 0")]
        public int FormaDePago { get; set; }

        [Description("Fecha Estado Origen")]
        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationComment("Fecha del documento con saldo y con mayor fecha de vencimiento")]
        public string FechaEstadoOrigen { get; set; }

        /// <summary>
        /// This is a string even though the described values are single digits. The text form
        /// follows from the Novedad mapping rather than from this column's own data.
        /// </summary>
        [Description("Estado De Cuenta")]
        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationComment("1 pago al día - novedad tipo 1 2 pago a mas de 120 días - novedad tipo 9 3 pago con saldo en 0 - novedad tipo 5")]
        public string EstadoDeCuenta { get; set; }

        [Description("Fecha Estado Cuenta")]
        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationComment("Fecha de corte del reporte, corresponde al último día del periodo filtrado")]
        public string FechaEstadoCuenta { get; set; }

        /// <summary>
        /// This and the next four properties are initialized to zero-filled text. A row built
        /// without setting them already carries the fixed-width constants the attribute texts
        /// describe.
        /// </summary>
        [Description("Responsable")]
        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationComment("Es un campo constante, de tipo texto con 00")]
        public string Responsable { get; set; } = "00";

        [Description("Adjetivo")]
        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationComment("Campo de 2 caracteres, se reporta en 00 tipo texto")]
        public string Adjetivo { get; set; } = "00";

        /// <summary>
        /// Eight zeros matches the 8-character date width used by the other date columns.
        /// </summary>
        [Description("Fecha Adjetivo")]
        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationComment("Se rellena en 0, campo numérico de 8 caracteres")]
        public string FechaAdjetivo { get; set; } = "00000000";

        /// <summary>
        /// This is three characters wide, per the attribute text. Assigning a shorter or unpadded
        /// value would break that width, since nothing here enforces it.
        /// </summary>
        [Description("Clausula Permanencia")]
        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationComment("Campo número de 3 caracteres, se rellena en 0")]
        public string ClausulaPermanencia { get; set; } = "000";

        [Description("Fecha Clausula Permanencia")]
        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationComment("Se rellena en 0, campo numérico de 8 caracteres")]
        public string FechaClausulaPermanencia { get; set; } = "00000000";

    }
}
