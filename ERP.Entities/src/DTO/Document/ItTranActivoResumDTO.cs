namespace ERP.Entities.DTO.Document
{
    /// <summary>
    /// Fixed-asset transaction totals grouped by data area, contra account, transaction type and
    /// asset group.
    /// </summary>
    public class ItTranActivoResumDTO
    {
        public int areadatosID { get; set; }//aporte, exigibilidad
        public string cuentacontrapID { get; set; }//011001
        /// <summary>
        /// Example: a line debiting 100 adds 100 here and nothing to totcredito.
        /// </summary>
        public decimal totdebito { get; set; }//100, se suma el debito de itcontab
        public decimal totcredito { get; set; }//0, se suma el credito de itcontab
        public int tipotransac { get; set; }//transacción de activo fijo
        public long grupoactivoID { get; set; }
        public string terceroID { get; set; }
        
    }
}
