/*
 * Maps a per-company row holding a valor for an impuestoID, together with a date span and two
 * decimal limits, all of them required. The key is caller-assigned, and the sg_ properties are not
 * stored.
 */
using SQLite;
using System;

namespace ERP.Entities.Mobile
{
    public class imptovalorimpuesto
    {
        private int m_id;
        [PrimaryKey, NotNull]
        public int id { get => m_id; set => m_id = value; }
        private int m_empresaID;
        [NotNull]
        public int empresaID { get => m_empresaID; set => m_empresaID = value; }
        private int m_impuestoID;
        [NotNull]
        public int impuestoID { get => m_impuestoID; set => m_impuestoID = value; }

        /// <summary>
        /// Both dates are required columns. Whether they are written as ticks or as text depends on
        /// the SQLite connection's settings, not on this class.
        /// </summary>
        private DateTime m_fechadesde;
        [NotNull]
        public DateTime fechadesde { get => m_fechadesde; set => m_fechadesde = value; }
        private DateTime m_fechahasta;
        [NotNull]
        public DateTime fechahasta { get => m_fechahasta; set => m_fechahasta = value; }
        /// <summary>
        /// sqlite-net maps decimal to a floating-point column, so these three amounts round-trip
        /// through double precision.
        /// </summary>
        private decimal m_limiteminimo;
        [NotNull]
        public decimal limiteminimo { get => m_limiteminimo; set => m_limiteminimo = value; }

        private decimal m_limitesuperior;
        [NotNull]
        public decimal limitesuperior { get => m_limitesuperior; set => m_limitesuperior = value; }
        private decimal m_valor;
        [NotNull]
        public decimal valor { get => m_valor; set => m_valor = value; }
        [Ignore]
        public int sg_Cambio { get; set; }
        [Ignore]
        public string sg_Accion { get; set; }
    }
}
