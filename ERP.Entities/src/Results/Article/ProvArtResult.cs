/*
 * Links an articuloID to a proveedorID over fechadesde to fechahasta, with an optional vrcosto, a
 * non-nullable vrcostoflete, and the flags activo and despachodirecto. Unset dates read as
 * DateTime.MinValue and vrcostoflete reads as zero.
 */
using System;



namespace ERP.Entities.Results.Article
{
    public class ProvArtResult
    {
        public int id { get; set; }
        public int empresaID { get; set; }
        public bool activo { get; set; }
        public string articuloID { get; set; }
        public string proveedorID { get; set; }
        public DateTime fechadesde { get; set; }
        public DateTime fechahasta { get; set; }
        public decimal? vrcosto { get; set; }
        public decimal vrcostoflete { get; set; }
        public string tarivafleteID { get; set; }
        public string nomproveedor { get; set; }
        public string refprovee { get; set; }
        public string ciudadID { get; set; }
        public bool despachodirecto { get; set; }
    }


}
