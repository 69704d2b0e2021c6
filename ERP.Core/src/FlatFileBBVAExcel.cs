/*
 * Defines two flat row shapes for BBVA Excel files: FlatFileBBVAExcel lists beneficiaries with a
 * selection mark, and FlatFileOrderPaymentBBVAExcel lists payment orders. Both share the
 * beneficiary identity and bank account columns. The payment order also adds date parts, an amount
 * and four concept lines. Each field's Description labels its column, ExcelFileIntegrationNotNull
 * marks it as required, and ExcelFileIntegrationComment carries the fill-in guidance, so both
 * classes hold only data and rule text.
 */
using Fennetix.Common.DataIO.Excel.Attributes;
using System.ComponentModel;

namespace ERP.Core
{
    /// <summary>
    /// Clase para desarrollar plano de BBVA en excel
    /// </summary>
    public class FlatFileBBVAExcel
    {
        /// <summary>
        /// The guidance says OK selects the beneficiary and an empty cell leaves it out.
        /// </summary>
        [Description("Selección")]
        [ExcelFileIntegrationComment("OK= Beneficiario seleccionado Celda vacía= Beneficiario no seleccionado")]
        [ExcelFileIntegrationNotNull]
        public string Seleccion;


        /// <summary>
        /// A string rather than a number, so the 15-digit, zero-padded identification described in
        /// the guidance keeps its leading zeros; the payment order class uses the same field.
        /// </summary>
        [Description("terceroID")]
        [ExcelFileIntegrationComment("Digite el número de identificación. Luego oprima ENTER, para que el sistema complete con ceros a la izquierda  el tamaño del campo (15 dígitos).")]
        [ExcelFileIntegrationNotNull]
        public string TerceroID;
        /// <summary>
        /// Two-digit document type code from 01 to 09, kept as a string so the leading zero stays.
        /// </summary>
        [Description("Tipo Id")]
        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationComment("01= Cédula de ciudadanía02= Cédula de extranjería03= Nit jurídico04= Tarjeta de Identidad05= Pasaporte06= Nit Extranjería07= Soc 1 Extranj. Sin Nit Colombia08= Fideicomiso09= Nit natural")]
        public string Claseid;
        /// <summary>
        /// Check digit stored as a non-nullable int with no NotNull attribute, so an unset value is
        /// 0.
        /// </summary>
        [Description("Digito V")]
        public int Digver;
        [Description("Nombre")]
        [ExcelFileIntegrationComment("Apellidos y Nombres")]
        public string Nomter;
        /// <summary>
        /// Payment method 1, 2 or 3. The bank, account type and account number columns apply only
        /// when it is 1.
        /// </summary>
        [Description("Forma pago")]
        [ExcelFileIntegrationComment("1= Abono en cuenta2= Abono mediante cheque3= Abono mediante efectivoNota:Elegir por medio de la lista")]
        [ExcelFileIntegrationNotNull]
        public int FormaPago;
        [Description("Banco")]
        [ExcelFileIntegrationComment("Elija el código de banco de la lista solo si forma de pago = 1 de lo contrario la celda se deja vacía")]
        [ExcelFileIntegrationNotNull]
        public string CodigoBanco;
        [Description("Tipo Cuenta")]
        [ExcelFileIntegrationComment("Elija el tipo de cuenta de la lista solo si Forma de pago=1 de lo contrario se deja la celda vacía 01= Cuenta corriente02= Cuenta de ahorros ")]
        [ExcelFileIntegrationNotNull]
        public string TipoCuentaBancaria;
        /// <summary>
        /// Account number kept as a string to preserve leading zeros; the guidance asks for 9
        /// digits when the account is at BBVA.
        /// </summary>
        [Description("No Cuenta")]
        [ExcelFileIntegrationComment("Si es una cuenta BBVA debe tener 9 dígitosObligatorio para Forma pago=1, de lo contrario se deja la celda vacía")]
        [ExcelFileIntegrationNotNull]
        public string NumeroCuenta;
        [Description("E-mail (Opcional)")]
        [ExcelFileIntegrationComment("Dato opcional para Notificación de pago al beneficiario")]
        [ExcelFileIntegrationNotNull]
        public string email;
    }

    /// <summary>
    /// Payment order row with the same beneficiary and account columns as FlatFileBBVAExcel, but
    /// without the selection mark. It adds the payment date, amount and concept text.
    /// </summary>
    public class FlatFileOrderPaymentBBVAExcel
    {
        [Description("terceroID")]
        [ExcelFileIntegrationComment("Digite el número de identificación. Luego oprima ENTER, para que el sistema complete con ceros a la izquierda  el tamaño del campo (15 dígitos).")]
        [ExcelFileIntegrationNotNull]
        public string TerceroID;
        [Description("Tipo Id")]
        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationComment("01= Cédula de ciudadanía02= Cédula de extranjería03= Nit jurídico04= Tarjeta de Identidad05= Pasaporte06= Nit Extranjería07= Soc 1 Extranj. Sin Nit Colombia08= Fideicomiso09= Nit natural")]
        public string Claseid;
        [Description("Digito V")]
        public int Digver;
        [Description("Nombre")]
        [ExcelFileIntegrationComment("Apellidos y Nombres")]
        public string Nomter;
        [Description("Forma pago")]
        [ExcelFileIntegrationComment("1= Abono en cuenta2= Abono mediante cheque3= Abono mediante efectivoNota:Elegir por medio de la lista")]
        [ExcelFileIntegrationNotNull]
        public int FormaPago;
        [Description("Banco")]
        [ExcelFileIntegrationComment("Elija el código de banco de la lista solo si forma de pago = 1 de lo contrario la celda se deja vacía")]
        [ExcelFileIntegrationNotNull]
        public string CodigoBanco;
        [Description("Tipo Cuenta")]
        [ExcelFileIntegrationComment("Elija el tipo de cuenta de la lista solo si Forma de pago=1 de lo contrario se deja la celda vacía 01= Cuenta corriente02= Cuenta de ahorros ")]
        [ExcelFileIntegrationNotNull]
        public string TipoCuentaBancaria;
        [Description("No Cuenta")]
        [ExcelFileIntegrationComment("Si es una cuenta BBVA debe tener 9 dígitosObligatorio para Forma pago=1, de lo contrario se deja la celda vacía")]
        [ExcelFileIntegrationNotNull]
        public string NumeroCuenta;
        /// <summary>
        /// Year, month and day are separate string columns that share one guidance text: a date for
        /// payment methods 1 and 2, and zeros for method 3.
        /// </summary>
        [Description("Año")]
        [ExcelFileIntegrationComment("Si la forma de pago es 1 o 2 Formato: aaaammdd. Si la forma de pago es 3, ingresé 8 ceros: 00000000")]
        [ExcelFileIntegrationNotNull]
        public string Año;
        [Description("Mes")]
        [ExcelFileIntegrationComment("Si la forma de pago es 1 o 2 Formato: aaaammdd. Si la forma de pago es 3, ingresé 8 ceros: 00000000")]
        [ExcelFileIntegrationNotNull]
        public string Mes;
        [Description("Día")]
        [ExcelFileIntegrationComment("Si la forma de pago es 1 o 2 Formato: aaaammdd. Si la forma de pago es 3, ingresé 8 ceros: 00000000")]
        [ExcelFileIntegrationNotNull]
        public string Dia;
        /// <summary>
        /// Amount to pay as a non-nullable decimal, so an unset value is 0 rather than empty.
        /// </summary>
        [Description("Importe")]
        [ExcelFileIntegrationComment("Valor a pagar al beneficiario")]
        [ExcelFileIntegrationNotNull]
        public decimal Importe;
        /// <summary>
        /// Each concept line is a string that the guidance limits to 40 characters; nothing in this
        /// class enforces the limit.
        /// </summary>
        [Description("Concepto1")]
        [ExcelFileIntegrationComment("Concepto 1 del pago (máximo 40 caracteres)")]
        [ExcelFileIntegrationNotNull]
        public string Concepto1;
        [Description("Concepto2")]
        [ExcelFileIntegrationComment("Concepto 2 del pago (máximo 40 caracteres)")]
        [ExcelFileIntegrationNotNull]
        public string Concepto2;
        [Description("Concepto3")]
        [ExcelFileIntegrationComment("Concepto 3 del pago (máximo 40 caracteres)")]
        [ExcelFileIntegrationNotNull]
        public string Concepto3;
        [Description("Concepto4")]
        [ExcelFileIntegrationComment("Concepto 4 del pago (máximo 40 caracteres)")]
        [ExcelFileIntegrationNotNull]
        public string Concepto4;
        [Description("E-mail")]
        [ExcelFileIntegrationComment("Dato opcional para Notificación de pago al beneficiario")]
        [ExcelFileIntegrationNotNull]
        public string email;
    }
}
