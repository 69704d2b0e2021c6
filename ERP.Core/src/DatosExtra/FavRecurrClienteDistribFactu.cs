using ERP.Entities;

namespace ERP.Core.DatosExtra
{
    /// <summary>
    /// 2023-10-27 - Es para guardar la información de la distribución de la facturación de un pedido recurrente
    /// 2023-11-03 Se cambió el nombre porque se le iban a meter más parámetros para la configuración de las carpetas de Go.
    /// </summary>
    public class FavRecurrClienteDistribFactu
    {
        /// <summary>
        /// Serialized by id only; the tercero navigation is ignored by Newtonsoft.Json so it is not
        /// written and stays null after reading.
        /// </summary>
        public string ClienteID { get; set; }
        [Newtonsoft.Json.JsonIgnore]
        public tercero Cliente { get; set; }
        /// <summary>
        /// Share of billing assigned to this client.
        /// </summary>
        public decimal FactorDistribucion { get; set; }
    }
}
