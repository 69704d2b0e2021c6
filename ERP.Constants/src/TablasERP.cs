namespace ERP.Constants
{
    public sealed class TablasERP
    {

        /// <summary>
        /// Values are explicit; artvalortexto jumps to 4350, so values are not contiguous and must
        /// not be assumed sequential.
        /// </summary>
        public enum TablaERP
        {
            //TABLAS
            articulo = 0,
            
            //Articulo Base de Articulo Variante
            articulobasevariante = 1,
            
            //Articulo Maestro de Articulo Base
            articulomaestro = 2,
            
            //Articulo Base
            articulobase = 3,

            //Componente
            componente = 4,

            //Articulo Datos dinámicos
            artvalortexto = 4350,

        }
    }
}
