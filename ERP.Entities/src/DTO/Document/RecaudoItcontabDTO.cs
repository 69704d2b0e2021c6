using System;

namespace ERP.Entities.DTO.Document
{
    /// <summary>
    /// Collection accounting line shown with the data of its document.
    /// </summary>
    public class RecaudoItcontabDTO
    {
        public int documentID { get; set; }

        public string tipo { get; set; }

        public string numero { get; set; }

        public string numexterno { get; set; }

        public string detalle { get; set; }

        public decimal debito { get; set; }

        public decimal credito { get; set; }

        public string cuotadocr { get; set; }

        public int? docrelaID { get; set; }//identificador del pago relacionado

        /// <summary>
        /// fecha is the payment date, while fecha1 is when the collection document was issued and
        /// may be null.
        /// </summary>
        public DateTime fecha { get; set; }//fecha del pago

        public DateTime? fecha1 { get; set; }//fecha de emision del documento de recaudo
    }
}
