using Fennetix.Common.Core;
using SQLite;

namespace ERP.Entities.Mobile
{
    /// <summary>
    /// Sending status of one document, identified by doctipo and docnumero. No unique rule joins
    /// those two, so the same document can get several rows.
    /// </summary>
    public class emisiondocumentodian : BindableBase
    {

        #region Campos Privados
        private int m_id;
        private string m_doctipo;
        private string m_docnumero;
        private int m_estado;
        private string m_respuestaservidor;
        #endregion

        #region Campos Publicos

        [PrimaryKey, AutoIncrement]
        public int id { get => m_id; set => m_id = value; }

        [NotNull, MaxLength(4)]
        public string doctipo { get => m_doctipo; set => m_doctipo = value; }

        [NotNull, MaxLength(10)]
        public string docnumero { get => m_docnumero; set => m_docnumero = value; }

        /// <summary>
        /// Obtiene o establece el estado de envio (ver enumerados de estado en DocumentosElectronicosDIANMgr.cs): 
        /// 1: Sin Enviar, 2: Enviado, 0: Con Error, -1: Con Error 72 horas
        /// </summary>
        [NotNull]
        public int estado { get => m_estado; set => m_estado = value; }

        public string respuestaservidor { get => m_respuestaservidor; set => m_respuestaservidor = value; }
        #endregion
    }
}
