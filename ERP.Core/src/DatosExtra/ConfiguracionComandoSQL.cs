namespace ERP.Core.DatosExtra
{
    /// <summary>
    /// 2020-09-04
    /// </summary>
    public class ConfiguracionComandoSQL : DatosExtra
    {
        /// <summary>
        /// 2020-09-04
        /// </summary>
        public string SentenciaSQL { get; set; }

        /// <summary>
        /// 2015-01-30
        /// Los parametros para poder pasárselos a la sentencia SQL
        /// </summary>
        public object[] SentenciaSQLParametros { get; set; }

        /// <summary>
        /// Esta bandera indica si debe ejecutar la sentencia SQL al comenzar o al finalizar el proceso del documento.
        /// 2020-03-21
        /// </summary>
        public bool SentenciaSQLEjecutarAntesDeGuardar { get; set; }

        /// <summary>
        /// Si se envia un valor en este parametro indica que en la conexxion a la base de datos vaya y actualice los campos que esten como parametros
        /// del procedimiento almacenado con el valor del ID del documento.
        /// 2022-08-18
        /// </summary>
        public int[] SentenciaSQLActualizarParametrosSQLConDocumentoID { get; set; }

        /// <summary>
        /// Holds an SQL statement and its positional parameters to run as part of processing a
        /// document.
        /// </summary>
        public ConfiguracionComandoSQL()
        {
            // Marks the stored record as an SQL command configuration.
            TipoId = TipoDatosExtra.ConfiguracionComandoSQL;
        }
    }
}
