namespace ERP.Entities.Results.Payments
{
    /// <summary>
    /// One bank transfer payment line; field meanings are given in the existing summaries.
    /// </summary>
    public class PagoDaviviendaResult
    {
        /// <summary>
        /// CODIGO DEL RECEPTOR
        /// </summary>
        public string terceroID { get; set; }
        /// <summary>
        /// TIPO DE CEDULA
        /// </summary>
        public string claseidentiempleado { get; set; }
        /// <summary>
        /// VALOR
        /// </summary>
        public decimal valorpago { get; set; }
        /// <summary>
        /// NRO CUENTA
        /// </summary>
        public string cuentabancaria { get; set; }
        /// <summary>
        /// SUFIJO CUENTA
        /// </summary>
        public string tipocuentabanc { get; set; }
        /// <summary>
        /// CODIGO BANCO
        /// </summary>
        public string codigobanco { get; set; }
    }
}
