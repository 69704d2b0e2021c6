using ERP.Constants;
using ERP.Core.Mobile;
using ERP.DAL.Mobile;

namespace ERP.Core.Mobile
{
    public sealed class LocalStateHelper
    {
        /// <summary>
        /// Temporal and ProblemasNumeracion become NoEnviado; sent, blocked or server-failed states
        /// become NoReenviado; any other value, null included, becomes NoEnviado.
        /// </summary>
        public static string GetNextLocalState(string EstadoActual)
        {
            if (EstadoActual == EstadosDocLocales.Temporal.Codigo)
            {
                return EstadosDocLocales.NoEnviado.Codigo;
            }

            //Cuando viene bloqueado o un estado de enviados y sin procesar por el servidor lo aleja para un estado de error.
            if (EstadoActual == EstadosDocLocales.Enviado.Codigo || EstadoActual == EstadosDocLocales.Bloqueado.Codigo | EstadoActual == EstadosDocLocales.NoReenviado.Codigo | EstadoActual == EstadosDocLocales.NoProcesadoEnServidor.Codigo | EstadoActual == EstadosDocLocales.NoEmitidoElectronicamente.Codigo)
            {
                return EstadosDocLocales.NoReenviado.Codigo;
            }
            else if (EstadoActual == EstadosDocLocales.ProblemasNumeracion.Codigo)
            {
                return EstadosDocLocales.NoEnviado.Codigo;
            }

            return EstadosDocLocales.NoEnviado.Codigo;
        }
    }
}
