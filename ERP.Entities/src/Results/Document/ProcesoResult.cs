/*
 * Tracks one process entry by its state, state name and result. Those three properties notify
 * listeners only when their value actually changes. estadonuevo and resultadonuevo are plain
 * properties that raise no notification, so copying values into estado or resultado is what
 * triggers an update.
 */
using Fennetix.Common.Core;

namespace ERP.Entities.Results.Document
{
    public class ProcesoResult : BindableBase
    {
        private int _estado;
        public int id { get; set; }
        public int? idpadre { get; set; }
        public string tarea { get; set; }
        public int tipo { get; set; }
        public string parametros { get; set; }
        public byte[] versionfila { get; set; }
        public int estado
        {
            get { return _estado; }
            set
            {
                // The guard means assigning the same value twice raises only one notification.
                if (_estado != value)
                {
                    _estado = value;
                    this.OnPropertyChanged("estado");
                }
            }
        }
        private string _estadonom { get; set; }
        public string estadonom
        {
            get { return _estadonom; }
            set
            {
                // String comparison here is by value, so assigning an equal string raises no
                // notification.
                if (_estadonom != value)
                {
                    _estadonom = value;
                    this.OnPropertyChanged("estadonom");
                }
            }
        }
        public int estadonuevo { get; set; }
        public string resultadonuevo { get; set; }
        private string _resultado;
        public string resultado
        {
            get { return _resultado; }
            set
            {
                if (_resultado != value)
                {
                    _resultado = value;
                    this.OnPropertyChanged("resultado");
                }
            }
        }
        /// <summary>
        /// Typed as object, so readers must cast it back to whatever type was stored.
        /// </summary>
        public object ConfigProcesoDocumento { get; set; }
    }
}
