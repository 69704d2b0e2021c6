using Fennetix.Common.Serialization;
using ERP.Constants;
using ERP.DAL.Repositories;
using ERP.Entities;

namespace ERP.Core.DocumentProcessor
{
    public class DocumentProcessUtil
    {
        /// <summary>
        /// Builds an unsaved process, waiting to be run (Noprocesado). The settings are stored as JSON in
        /// parametros and the host name is recorded in pc.
        /// </summary>
        public static proceso CreateProcessBussines(DatosExtra.DatosExtra configuracion, string usuarioCreador)
        {
            // Persisting the process is left to the caller.
            var proceso = new proceso
            {
                estado = (short)EstadoProcesoSistema.Noprocesado,
                parametros = JsonSerialization.Serialize(configuracion),
                usuario = usuarioCreador,
                pc = OSUtil.GetComputerName()
            };
            return proceso;
        }
    }
}
