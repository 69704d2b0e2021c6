/*
 * Holds one article line: presentation, quantity, factor, warehouse, supplier and data area, with
 * a seleccion flag and the tiponumeroordencompra text.
 */
namespace ERP.Entities.Results
{
    public class ItartRemisionRecepcionCompraResult
    {
        public bool seleccion { get; set; }
        /// <summary>
        /// Id de itartref
        /// </summary>
        public int id { get; set; }
        public int documentID { get; set; }

        public string tipo { get; set; }

        public string numero { get; set; }  

        /// <summary>
        /// Unlike the computed tiponumero in other result classes, this one is a settable string,
        /// so it is not rebuilt from tipo and numero and can disagree with them.
        /// </summary>
        public string tiponumero { get; set; }
        /// <summary>
        /// Número externo de aremisión
        /// </summary>
        public string numexterno { get; set; }    
        /// <summary>
        /// Tercero
        /// </summary>
        public string proveedorID { get; set; }

        public string articuloID { get; set; }
        public string nomarticulo { get; set; }   
        public string nompresentacion { get; set; }    
        public int factorpres { get; set; }
        public decimal cantidadpres { get; set; }
        public string bodegaID { get; set; }   
        public string nombodega { get; set; }   
        public int areadatosID { get; set; }

        public string tiponumeroordencompra { get; set; }
        /// <summary>
        /// Does nothing, so strings start null and numbers start at zero until they are set.
        /// </summary>
        public ItartRemisionRecepcionCompraResult()
        {

        }
    }
}
