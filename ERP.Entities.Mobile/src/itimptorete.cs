/*
 * Maps one sqlite-net row per amount of a document, holding vrimpuesto, vrbaseimponible and
 * porcevalor plus nullable itartID and itcontabID values. Every setter stores its value and calls
 * OnPropertyChanged without an equality check. documento and tarete are [Ignore] objects a caller
 * has to attach.
 */
using SQLite;
using Fennetix.Common.Core;

namespace ERP.Entities.Mobile
{
    public class itimptorete : BindableBase
    {

        #region Campos Privados
        private int m_id;
        private int m_empresaID;
        private int m_documentoID;
        private int m_orden;
        private string m_tareteID;
        private decimal m_vrimpuesto;
        private decimal m_vrbaseimponible;
        private decimal m_porcevalor;
        private int? _itartID;
        private int? _itcontabID;
        #endregion

        #region Campos Publicos
        /// <summary>
        /// AutoIncrement: SQLite assigns the id on insert and sqlite-net writes it back into this
        /// property.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int id
        {
            get { return this.m_id; }
            set { this.m_id = value; this.OnPropertyChanged(nameof(this.id)); }
        }
        [NotNull]
        public int empresaID
        {
            get { return this.m_empresaID; }
            set { this.m_empresaID = value; this.OnPropertyChanged(nameof(this.empresaID)); }
        }
        /// <summary>
        /// Spelled documentoID here, not documentID as in itart and itcontab, so queries joining
        /// these tables have to use each name as declared.
        /// </summary>
        [NotNull]
        public int documentoID
        {
            get { return this.m_documentoID; }
            set { this.m_documentoID = value; this.OnPropertyChanged(nameof(this.documentoID)); }
        }
        [NotNull]
        public int orden
        {
            get { return this.m_orden; }
            set { this.m_orden = value; this.OnPropertyChanged(nameof(this.orden)); }
        }
        [MaxLength(3)]
        public string tareteID
        {
            get { return this.m_tareteID; }
            set { this.m_tareteID = value; this.OnPropertyChanged(nameof(this.tareteID)); }
        }
        [NotNull]
        public decimal vrimpuesto
        {
            get { return this.m_vrimpuesto; }
            set { this.m_vrimpuesto = value; this.OnPropertyChanged(nameof(this.vrimpuesto)); }
        }
        [NotNull]
        public decimal vrbaseimponible
        {
            get { return this.m_vrbaseimponible; }
            set { this.m_vrbaseimponible = value; this.OnPropertyChanged(nameof(this.vrbaseimponible)); }
        }
        /// <summary>
        /// porcevalor, vrimpuesto and vrbaseimponible are required decimals; unset values store 0.
        /// </summary>
        [NotNull]
        public decimal porcevalor
        {
            get { return this.m_porcevalor; }
            set { this.m_porcevalor = value; this.OnPropertyChanged(nameof(this.porcevalor)); }
        }
        /// <summary>
        /// itartID and itcontabID are independent nullables; nothing here keeps exactly one of them
        /// set, so a row can carry either, both or neither.
        /// </summary>
        public int? itartID
        {
            get { return this._itartID; }
            set { this._itartID = value; this.OnPropertyChanged(nameof(this.itartID)); }
        }
        public int? itcontabID
        {
            get { return this._itcontabID; }
            set { this._itcontabID = value; this.OnPropertyChanged(nameof(this.itcontabID)); }
        }
        #endregion

        #region Propiedades No Mapeadas
        /// <summary>
        /// Propiedad de Relacion Documento
        /// </summary>
        [Ignore]
        public documento documento { get; set; }

        /// <summary>
        /// Propiedad de Relacion Impuesto Retencion
        /// </summary>
        [Ignore]
        public tarete tarete { get; set; }

        #endregion

    }
}
