/*
 * Pairs a GrupoCtasID with a ProgramaID and two account IDs; GrupoCtasResult lists these in
 * GrupoCtasFideProgramaResults.
 */
namespace ERP.Entities.Results.Accounting
{
    public class GrupoCtasFideProgramaResult
    {
        public int Id { get; set; }
        public string GrupoCtasID { get; set; }
        public int ProgramaID { get; set; }
        public string CtaCostoInventarioTransitoID { get; set; }
        public string CtaCostoVentaProvisionadoID { get; set; }
    }
}
