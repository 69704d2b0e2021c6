/*
 * Describes a chart-of-accounts row: code, name and a one-character nat, then pairs of flags
 * saying whether a third party, cost centre or document is required and whether balances are
 * accumulated by each. Every property is marked NotNull. MaxLength comes from the SQLite library,
 * not from the Excel attribute set, and declares lengths of 15, 100 and 1.
 */
using Fennetix.Common.DataIO.Excel.Attributes;
using SQLite;
using System.ComponentModel;

namespace ERP.Core.ExportImportDataV2.Templates
{
    public class CuentaExcelTEmplate
    {
        [Description("Codigo")]
        [MaxLength(15)]
        [ExcelFileIntegrationNotNull]
        public string codigo { get; set; }

        /// <summary>
        /// nombre de la cuenta
        /// </summary>
        [Description("Nombre")]
        [MaxLength(100)]
        [ExcelFileIntegrationNotNull]
        public string nombre { get; set; }

        /// <summary>
        /// Naturaleza
        /// </summary>
        [Description("Naturaleza")]
        [MaxLength(1)]
        [ExcelFileIntegrationNotNull]
        public string nat { get; set; }

        /// <summary>
        /// Require o no tercero
        /// </summary>
        [Description("Req.Tercero")]
        [ExcelFileIntegrationComment("Requiere tercero")]
        [ExcelFileIntegrationNotNull]
        public bool reqter { get; set; }

        /// <summary>
        /// Unlike the other req flags, reqteracum has no ExcelFileIntegrationComment, so only its
        /// Description label describes it.
        /// </summary>
        [Description("Acumula saldo por tercero")]
        [ExcelFileIntegrationNotNull]
        public bool reqteracum { get; set; }

        /// <summary>
        /// Require o no CCosto
        /// </summary>
        [Description("Req.Centro de costo")]
        [ExcelFileIntegrationComment("Requiere centro de costo")]
        [ExcelFileIntegrationNotNull]
        public bool reqcco { get; set; }

        /// <summary>
        /// Acumula el saldo por centro de costo
        /// </summary>
        [Description("Acumula saldos por centro de costo")]
        [ExcelFileIntegrationComment("Acumula saldos por centro de costo")]
        [ExcelFileIntegrationNotNull]
        public bool reqccoacum { get; set; }

        /// <summary>
        /// reqdoc and reqdocacum follow the same require-then-accumulate pairing as the tercero and
        /// centro de costo flags.
        /// </summary>
        [Description("Req.Documento")]
        [ExcelFileIntegrationComment("Requiere documento")]
        [ExcelFileIntegrationNotNull]
        public bool reqdoc { get; set; }

        [Description("Acumula saldos por documento")]
        [ExcelFileIntegrationComment("Acumula saldos por documento para cuentas por cobrar y pagar")]
        [ExcelFileIntegrationNotNull]
        public bool reqdocacum { get; set; }
    }
}
