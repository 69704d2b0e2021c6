using ERP.Entities.Results.Sales.Prices;
using System;
using System.Net.NetworkInformation;
using ERP.Entities;

namespace ERP.Entities.DTO.Sales.Prices
{
    /*NOTA: ModelPrecioResult solo sirve cuando se consulta en la Caja Sencilla*/
    public class PrecioDTO
    {
        /// <summary>
        /// Wraps the database precio row with display names and price-trend data; the extra fields
        /// are filled by queries and are not stored with the entity.
        /// </summary>
        public precio precio { get; set; }//Entidad de la Base de Datos
        public string nomlistprecio { get; set; }//Nombre de la lista precio
        public string nomarticulo { get; set; }//Nombre del Articulo
        public string nompresentacion { get; set; }//Descripción del Embalaje

        public bool eslistpreinterad { get; set; }//Indica si el precio corresponde a la lista de precios de interés que tiene el cliente

        /// <summary>
        /// Together with vrprecionuevo this drives vrPorcenTendencia and tendencia, so all four
        /// should be set together.
        /// </summary>
        public decimal vrprecioanterior { get; set; }//El precio anterior a partir del cual se registró la variación de porcentaje que hay con respecto al precio actual

        public decimal vrprecionuevo { get; set; }//El precio actual

        /// <summary>
        /// Example: a previous price of 100 and a new one of 110 give a variation of 10 percent.
        /// </summary>
        public decimal vrPorcenTendencia { get; set; }//Variación porcentual del precio actual con respecto al anterior.

        public decimal costobase { get; set; }//El costo base del articulo
        public decimal vrcostobaseconIVA { get; set; }//El costo base del articulo incluido el IVA asignado
        public string tendencia { get; set; }//Indica si la variación del precio actual con respecto al anterior es ASCENDENTE, DESCENDENTE o NULA

        public decimal pivaarticulo { get; set; }//Porcentaje del IVA asignado al articulo
        public decimal impconsumoArticulo { get; set; }//Porcentaje del Impuesto al consumo al articulo
        public int? docucompraID { get; set; }//El ID del documento de compra a partir del cual se registró una variación del precio actual con respecto al anterior
        public string tipnumcompra { get; set; }//identificador del tipo y numero de la compra
        public DateTime? fechacompra { get; set; }//Fecha de la compra en que se registró el precioanterior.
        /// <summary>
        /// Filled only when the price is queried from the Caja Sencilla; elsewhere expect null.
        /// </summary>
        public ModeloPrecioResult ModelPrecioResult { get; set; }//Resultado de la consulta de un precio Plantilla 1 o 2 en la caja sencilla. En la consulta a precioplantilla2 viene el campo id de la tabla precioplantilla2 que a su vez viene con columas de la tabla precio, articulo y listprecio
        /// <summary>
        /// Defaults to 1 so that multiplying or dividing by the pack factor leaves unit prices
        /// unchanged when no packaging is set.
        /// </summary>
        public int factorpres { get; set; } = 1;//Indica la cantidad de unidades que vienen por embalaje
        public bool sel { get; set; }

        /*precio compra Pdtocondicionado> se calcula en procedimiento cmpCalculaCompraPdtoCondicionado
          Con base a este precio > calcula nuevo costo > crea itantesmercan con procedimiento cmpInsertarANTESMERCAN */
        public decimal CompraPdtoCondicionado { get; set; }

    }
}
