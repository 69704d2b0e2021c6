namespace ERP.Entities.Results.ThirdParty
{
    /// <summary>
    /// Resultado basico GrupoTer
    /// </summary>
    public class GrupoTerResult
    {
        /// <summary>
        /// Código del grupo
        /// </summary>
        public string codigo { get; set; }

        /// <summary>
        /// Nombre del Grupo
        /// </summary>
        public string nombre { get; set; }
    }
}
