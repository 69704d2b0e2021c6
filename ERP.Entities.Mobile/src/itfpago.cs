/*
 * Holds one payment line of a document as a SQLite-net table row. The SQLite attributes define the
 * columns, key and constraints. Each mapped property stores into its private field and raises a
 * change event through BindableBase. The properties marked Ignore hold related objects that are
 * never stored or filled by a query, so the caller loads them from the matching ids.
 */
using SQLite;
using Fennetix.Common.Core;
using System;

namespace ERP.Entities.Mobile
{
    /// <summary>
    /// One payment method line of a document. All setters notify; voucher notifies only when its
    /// value changes.
    /// </summary>
    public class itfpago : BindableBase
    {

        #region Campos Privados
        /// <summary>
        /// Backing fields for the mapped properties. Writing a field directly skips the change
        /// event, so code inside the class that needs to notify should go through the property.
        /// </summary>
        private int m_id;
        private int m_documentID;
        private int m_orden;
        private string m_num;
        private decimal m_vrfpago;
        private decimal? m_vrfpagoex;
        private DateTime? m_fechaven;
        private string m_fpagoID;
        private string m_ccostoID;
        private string m_terceroID;
        private int m_plazo;
        private decimal m_pdtocond;
        private decimal m_vrdtocond;
        private Guid? m_chequeID;
        private string m_condipagoID;
        private int m_areadatosID;
        private int m_empresaID;
        private string m_voucher;
        private bool m_transacbancariacliente;
        private DateTime? m_fechatransacbancaria;
        private string m_bancotransacbancariaID;
        #endregion

        #region Campos Publicos
        /// <summary>
        /// SQLite assigns the key on insert, and sqlite-net writes the generated value back through
        /// this setter, which then raises the change event.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int id
        {
            get { return this.m_id; }
            set { this.m_id = value; this.OnPropertyChanged(nameof(this.id)); }
        }

        /// <summary>
        /// NotNull on a value type only marks the column NOT NULL, so an unset documentID still
        /// saves as 0. The documento object below is not kept in step with it.
        /// </summary>
        [NotNull]
        public int documentID
        {
            get { return this.m_documentID; }
            set { this.m_documentID = value; this.OnPropertyChanged(nameof(this.documentID)); }
        }
        [NotNull]
        public int orden
        {
            get { return this.m_orden; }
            set { this.m_orden = value; this.OnPropertyChanged(nameof(this.orden)); }
        }
        /// <summary>
        /// MaxLength sets the column size that sqlite-net declares, but SQLite does not enforce
        /// text lengths, so a longer num is stored as given. NotNull makes an insert with a null
        /// num fail.
        /// </summary>
        [MaxLength(4), NotNull]
        public string num
        {
            get { return this.m_num; }
            set { this.m_num = value; this.OnPropertyChanged(nameof(this.num)); }
        }
        [NotNull]
        public decimal vrfpago
        {
            get { return this.m_vrfpago; }
            set { this.m_vrfpago = value; this.OnPropertyChanged(nameof(this.vrfpago)); }
        }
        /// <summary>
        /// Nullable, without NotNull, so a payment with no foreign-currency amount is saved.
        /// </summary>
        public decimal? vrfpagoex
        {
            get { return this.m_vrfpagoex; }
            set { this.m_vrfpagoex = value; this.OnPropertyChanged(nameof(this.vrfpagoex)); }
        }
        public DateTime? fechaven
        {
            get { return this.m_fechaven; }
            set { this.m_fechaven = value; this.OnPropertyChanged(nameof(this.fechaven)); }
        }
        /// <summary>
        /// A required code of at most 3 characters. This class does not fill the fpago object below
        /// from it, so the caller must set that object.
        /// </summary>
        [MaxLength(3), NotNull]
        public string fpagoID
        {
            get { return this.m_fpagoID; }
            set { this.m_fpagoID = value; this.OnPropertyChanged(nameof(this.fpagoID)); }
        }
        [MaxLength(6)]
        public string ccostoID
        {
            get { return this.m_ccostoID; }
            set { this.m_ccostoID = value; this.OnPropertyChanged(nameof(this.ccostoID)); }
        }
        [MaxLength(20)]
        public string terceroID
        {
            get { return this.m_terceroID; }
            set { this.m_terceroID = value; this.OnPropertyChanged(nameof(this.terceroID)); }
        }
        [NotNull]
        public int plazo
        {
            get { return this.m_plazo; }
            set { this.m_plazo = value; this.OnPropertyChanged(nameof(this.plazo)); }
        }
        /// <summary>
        /// pdtocond and vrdtocond are stored side by side and neither setter touches the other, so
        /// changing one does not update the other.
        /// </summary>
        [NotNull]
        public decimal pdtocond
        {
            get { return this.m_pdtocond; }
            set { this.m_pdtocond = value; this.OnPropertyChanged(nameof(this.pdtocond)); }
        }
        [NotNull]
        public decimal vrdtocond
        {
            get { return this.m_vrdtocond; }
            set { this.m_vrdtocond = value; this.OnPropertyChanged(nameof(this.vrdtocond)); }
        }
        /// <summary>
        /// Nullable, so a line with no cheque saves null here. The cheque object below is filled
        /// separately from this id.
        /// </summary>
        public Guid? chequeID
        {
            get { return this.m_chequeID; }
            set { this.m_chequeID = value; this.OnPropertyChanged(nameof(this.chequeID)); }
        }
        [MaxLength(4)]
        public string condipagoID
        {
            get { return this.m_condipagoID; }
            set { this.m_condipagoID = value; this.OnPropertyChanged(nameof(this.condipagoID)); }
        }
        /// <summary>
        /// areadatosID and empresaID are NotNull ints, so a row built without setting them saves 0
        /// rather than failing.
        /// </summary>
        [NotNull]
        public int areadatosID
        {
            get { return this.m_areadatosID; }
            set { this.m_areadatosID = value; this.OnPropertyChanged(nameof(this.areadatosID)); }
        }
        [NotNull]
        public int empresaID
        {
            get { return this.m_empresaID; }
            set { this.m_empresaID = value; this.OnPropertyChanged(nameof(this.empresaID)); }
        }
        /// <summary>
        /// Strings compare by content here, so assigning equal text, or null over null, raises no
        /// event. Every other setter notifies even when the value is unchanged.
        /// </summary>
        [MaxLength(50)]
        public string voucher
        {
            get { return this.m_voucher; }
            set { if (this.m_voucher != value) { this.m_voucher = value; this.OnPropertyChanged(nameof(this.voucher)); } }
        }
        /// <summary>
        /// No NotNull attribute, but as a non-nullable bool it always saves as true or false.
        /// </summary>
        public bool transacbancariacliente
        {
            get { return this.m_transacbancariacliente; }
            set { this.m_transacbancariacliente = value; this.OnPropertyChanged(nameof(this.transacbancariacliente)); }
        }
        public DateTime? fechatransacbancaria
        {
            get { return this.m_fechatransacbancaria; }
            set { this.m_fechatransacbancaria = value; this.OnPropertyChanged(nameof(this.fechatransacbancaria)); }
        }
        /// <summary>
        /// Uses the same 20-character limit as terceroID, which matches the tercero type of the
        /// bancotransacbancaria object below.
        /// </summary>
        [MaxLength(20)]
        public string bancotransacbancariaID
        {
            get { return this.m_bancotransacbancariaID; }
            set { this.m_bancotransacbancariaID = value; this.OnPropertyChanged(nameof(this.bancotransacbancariaID)); }
        }
        #endregion

        #region Propiedades No Mapeadas
        /// <summary>
        /// Propiedad de Relacion Documento
        /// </summary>
        [Ignore]
        public documento documento { get; set; }

        /// <summary>
        /// Propiedad de Relacion Cheque
        /// </summary>
        [Ignore]
        public cheque cheque { get; set; }

        /// <summary>
        /// Propiedad de Relacion Forma de Pago
        /// </summary>
        [Ignore]
        public fpago fpago { get; set; }

        /// <summary>
        /// Not stored; filled by the caller from bancotransacbancariaID and null after a plain
        /// query.
        /// </summary>
        [Ignore]
        public tercero bancotransacbancaria { get; set; }
        #endregion




    }
}
