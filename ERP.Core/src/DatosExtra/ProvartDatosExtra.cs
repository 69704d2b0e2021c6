namespace ERP.Core.DatosExtra
{
    /// <summary>
    /// Esta, en principio, sólo sirve para el cálculo de Sagrilaft, en despachos manuales en Manager
    /// </summary>
    public class ProvartDatosExtra : DatosExtra
    {
        /// <summary>
        /// Constructor por defecto
        /// </summary>
        public ProvartDatosExtra()
        {
            // Carries no fields; only the type tag is stored.
            TipoId = TipoDatosExtra.ProvArtDatosExtra;
        }
    }
}
