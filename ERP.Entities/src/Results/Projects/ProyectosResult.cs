namespace ERP.Entities.Results.Projects
{
    /// <summary>
    /// Project lookup row scoped by company and data area.
    /// </summary>
    public class ProyectosResult
    {
        public int id { get; set; }
        public int empresaID { get; set; }
        public string codigo { get; set; }
        public string nombre { get; set; }
        public int areadatosID { get; set; }
    }
}
