/*
 * Carries one article's detail as a flat row: string id and detalle, several name strings such as
 * nombrec and nomgrupo, and decimal peso and ultcosto.
 */
namespace ERP.Entities.Mobile.DTO
{
    public class articulodetalleDTO
    {
        public string id { get; set; }
        public string detalle { get; set; }
        public string nombrec { get; set; }
        public string nombrepres { get; set; }
        public string nomgrupo { get; set; }
        public string nommarca { get; set; }
        public string nomlinea { get; set; }
        public string nomtariva { get; set; }
        public decimal peso { get; set; }
        public decimal ultcosto { get; set; }
    }
}
