/*
 * Maps a tax line that links a documentID, an itartID and an imptoimpuestoID to a rate, a base,
 * per-unit figures and the tax amount vrimpuesto. The class derives from BindableBase, but only
 * the id setter calls OnPropertyChanged. Listeners therefore get no notice when the other
 * properties change through their setters. The itart property is in-memory only.
 */
using Fennetix.Common.Core;
using SQLite;

namespace ERP.Entities.Mobile
{
    public class itartimpto : BindableBase
    {
        private int m_id;
        /// <summary>
        /// AutoIncrement lets SQLite assign the key. On insert, sqlite-net writes the new id back
        /// through this setter, which then calls OnPropertyChanged.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int id {
            get => m_id;
            set
            {
                m_id = value;
                OnPropertyChanged();
            }
        }
        private int m_documentID;
        [NotNull]
        public int documentID { get => m_documentID; set => m_documentID = value; }
        private int m_itartID;
        [NotNull]
        public int itartID { get => m_itartID; set => m_itartID = value; }
        private int m_imptoimpuestoID;
        [NotNull]
        public int imptoimpuestoID { get => m_imptoimpuestoID; set => m_imptoimpuestoID = value; }
        private decimal m_tasa;
        [NotNull]
        public decimal tasa { get => m_tasa; set => m_tasa = value; }
        private decimal m_vrbase;
        [NotNull]
        public decimal vrbase { get => m_vrbase; set => m_vrbase = value; }
        private decimal m_imptoundvalor;
        [NotNull]
        public decimal imptoundvalor { get => m_imptoundvalor; set => m_imptoundvalor = value; }

        private decimal m_imptoundcantidad;
        [NotNull]
        public decimal imptoundcantidad { get => m_imptoundcantidad; set => m_imptoundcantidad = value; }
        private decimal m_vrimpuesto;
        [NotNull]
        public decimal vrimpuesto { get => m_vrimpuesto; set => m_vrimpuesto = value; }
        [Ignore]
        public itart itart { get; set; }
        [Ignore]
        public int sg_cambio { get; set; }
        [Ignore]
        public string sg_accion { get; set; }

        /// <summary>
        /// sqlite-net needs a parameterless constructor to build rows from query results.
        /// </summary>
        public itartimpto()
        {
            

        }
    }
}
