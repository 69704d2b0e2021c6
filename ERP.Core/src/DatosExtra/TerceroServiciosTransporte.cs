using System.Collections.Generic;
using ERP.Constants;

namespace ERP.Core.DatosExtra
{
    /// <summary>
    /// 2024-05-21
    /// <para>Datos para la configuración de terceros transportadoras para que los pedidos puedan adjuntar el servicio de trasnporte.</para>
    /// </summary>
    public class TerceroServiciosTransporte : DatosExtra
    {
        /// <summary>
        /// 2024-05-27 - Es la relación peso volumen del peso real es decir que para un paquete que pesa 5 kls, es el 5 * este factor
        /// </summary>
        public decimal FactorPesoVolumenMensajeria { get; set; }

        /// <summary>
        /// 2024-05-27 - Es la relación peso volumen del peso real es decir que para un paquete que pesa 5 kls, es el 5 * este factor
        /// </summary>
        public decimal FactorPesoVolumenPaqueteo { get; set; }

        /// <summary>
        /// 2024-05-27 - Es la relación peso volumen del peso volumen es decir que para un paquete que el largo*alto*profundidad / 5.000 es el divisor
        /// </summary>
        public decimal DivisorPesoVolumenMensajeria { get; set; }

        /// <summary>
        /// 2024-05-27 - Es la relación peso volumen del peso volumen es decir que para un paquete que el largo*alto*profundidad / 5.000 es el divisor
        /// </summary>
        public decimal DivisorPesoVolumenPaqueteo { get; set; }

        /// <summary>
        /// 2024-05-27 - El máximo peso en mensajeria para aplicarle el servicio de transporte, de lo contrario usa la DcCostoEnvioMensajería
        /// </summary>
        public decimal MaximoPesoVolumenMensajeria { get; set; }

        /// <summary>
        /// 2024-06-28 - Ofrece servicio de paquete
        /// </summary>
        public bool OfreceServicioPaqueteo { get; set; }

        /// <summary>
        /// 2024-06-28 - Ofrece servicio de mensajería
        /// </summary>
        public bool OfreceServicioMensajeria { get; set; }

        /// <summary>
        /// 2024-07-10 - Ofrece servicio de valores
        /// </summary>
        public bool OfreceServicioValores { get; set; }

        /// <summary>
        /// 2024-09-13 - Indica cuál es el tipo de plano
        /// </summary>
        public TipoArchivoPlanoServicioTransportadora PlanoServicioTransportadora { get; set; }

        #region <sobre logística>

        /// <summary>
        /// 2025-02-08 - Ciudad origen diferente a la del tercero.
        /// </summary>
        public string CiudadOrigenID { get; set; }

        /// <summary>
        /// 2024-11-21 - Esta lista de Ids Ciudades destino que tienen prioridad a los costos de domicilios, este va de la mano con la propiedad <see cref="CondicionCiudadDestinoEsEscluyente"/>
        /// </summary>
        public List<string> CiudadesDestinoPreferenciaIds { get; set; }

        /// <summary>
        /// Si el valor de la propiedad es TRUE, en caso de que la ciudad no pertenezca a la lista del costo logístico, le irá vacío para que no se aplique el costo logístico, en caso contrario aunque no
        /// pertenezca a la lista de ciudades destino del costo logístico, le aplicará el costo logístico desde esa ciudad origen hasta la destino.
        /// </summary>
        /// 2025-02-10
        public bool CondicionCiudadDestinoEsEscluyente { get; set; }

        #endregion

        /// <summary>
        /// Constructor por defecto
        /// </summary>
        public TerceroServiciosTransporte()
        {
            // Carrier pricing factors. Example: a 5 kg package with factor 3 weighs 15; a 30x20x10
            // package with divisor 5000 gives 6000/5000 = 1.2.
            TipoId = TipoDatosExtra.TerceroServiciosTransporte;
            // Starts empty so callers can add without a null check; a deserialized null can still
            // replace it.
            CiudadesDestinoPreferenciaIds = new List<string>();
        }
    }
}
