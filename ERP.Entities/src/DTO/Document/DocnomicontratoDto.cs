using System;

namespace ERP.Entities.DTO.Document
{
    /// <summary>
    /// Payroll document per contract, holding its electronic payroll state and CUNE.
    /// </summary>
    public class DocnomicontratoDto
    {
        public int Id { get; set; }

        public int DocumentID { get; set; }

        public int ContratoID { get; set; }

        /// <summary>
        /// Points to a related payroll document contract when there is one, and is otherwise null.
        /// </summary>
        public int? DocnomicontratorelaID { get; set; }

        public int EstadoNE { get; set; }

        public DateTime? FechaValidacionNE { get; set; }

        public string TerceroID { get; set; }

        public string Cune { get; set; }

        /// <summary>
        /// Used only for display in the WPF view.
        /// </summary>
        public string Nombre { get; set; }//Propio de la vista wpf, esta debe ir en el Dto

        public bool Sel { get; set; }

    }


}
