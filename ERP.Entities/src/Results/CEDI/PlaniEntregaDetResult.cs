/*
 * Detail row of a planientrega, placed by orden and pointing at one document through documentID
 * and its tipodocsk and number fields. It carries transport service and packaging enums, four
 * decimal weights, ciudadorigenID and ciudaddestinoID with their names, destinatario data and
 * valordeclarado. The Descrip* strings are plain properties, not derived from the enums, so
 * whoever fills the row sets both.
 */
using ERP.Constants;
using System;
using System.Collections.Generic;

namespace ERP.Entities.Results.CEDI
{
    public class PlaniEntregaDetResult
    {
        public int id { get; set; }

        public int planientregaID { get; set; }
        
        public int orden { get; set; }
        
        public int documentID { get; set; }

        public string tipodocsk { get; set; }
        
        public string numerodocsk { get; set; }
        
        public int numerodocint { get; set; }

        public DateTime? FechaEstadoDoc { get; set; }

        public string observac { get; set; }

        public string DatosExtraDoc { get; set; }

        public TipoServicioTransporte serviciotransporte { get; set; }

        public string DescripServicioTransporte { get; set; }

        public TipoEmpaqueTransporte tipoempaque { get; set; }

        public string DescripTipoEmpaque { get; set; }

        public decimal pesorealkg { get; set; }

        public decimal pesovolumenkg { get; set; }

        public decimal pesovolumenmensajeriakg { get; set; }

        public decimal pesovolumenpaqueteokg { get; set; }

        public string ciudadorigenID { get; set; }

        public string NomCiudadOrigen { get; set; }
       
        public string ciudaddestinoID { get; set; }

        public string NomCiudadDestino { get; set; }

        public string NomFidePrograma { get; set; }

        public string NomDpto { get; set; }

        public string nombredestinatario { get; set; }

        public string dirdestinatario { get; set; }

        public string teldestinatario { get; set; }

        public decimal valordeclarado { get; set; }

        public decimal cantidad { get; set; }

        public int conteoitems { get; set; }

        /// <summary>
        /// itartcontieneidscad and ItartsContieneIds are set independently, and nothing in this
        /// class converts one into the other.
        /// </summary>
        public string itartcontieneidscad { get; set; }
        public List<int> ItartsContieneIds { get; set; }

        public int? fideprogramaID { get; set; }

        //Constructor
        public PlaniEntregaDetResult()
        {
            // Starts the list empty so code can Add ids without a null check; the public setter
            // can still replace it.
            this.ItartsContieneIds = new List<int>();
        }
    }
}
