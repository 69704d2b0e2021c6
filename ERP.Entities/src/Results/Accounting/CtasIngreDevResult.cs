/*
 * Links a GrupoCtasID and TarIvaID pair to CtaIngreID and CtaDevVenID; GrupoCtasResult holds a set
 * of these.
 */
namespace ERP.Entities.Results.Accounting
{
    public class CtasIngreDevResult
        {
            public int Id { get; set; }
            public string GrupoCtasID { get; set; }
            public string TarIvaID { get; set; }
            public string CtaIngreID { get; set; }
            public string CtaDevVenID { get; set; }
        }
}
