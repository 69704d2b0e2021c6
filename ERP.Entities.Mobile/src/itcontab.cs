/*
 * Maps one row of a sqlite-net table keyed by an auto-assigned id and tied to a document through
 * documentID. Every setter compares with the stored value first and assigns only on a difference.
 * Only detalle, ref1, ref2 and ref3 follow that with OnPropertyChanged; the other setters change
 * state without notifying. The auto-properties at the end (@base, base2, vendedorID and
 * itcrelaordenfvid) are mapped columns with neither check nor notification. documento,
 * documentorela and tercero are [Ignore] object links that a caller fills in.
 */
using SQLite;
using Fennetix.Common.Core;

namespace ERP.Entities.Mobile
{
    public class itcontab : BindableBase
    {

        #region Campos Privados
        private int m_id;
        private int m_documentID;
        private int m_orden;
        private string m_cuentaID;
        private decimal m_debito;
        private decimal m_credito;
        private decimal? m_valorex;
        private string m_terceroID;
        private string m_ccostoID;
        private int? m_docrelaID;
        private string m_cuotadocr;
        private string m_detalle;
        private string m_ref1;
        private string m_ref2;
        private string m_ref3;
        private bool m_auto;
        private int m_areadatosID;
        private int m_empresaID;
        private string m_tdr;
        private string m_numdocr;
        #endregion

        #region Campos Publicos
        /// <summary>
        /// AutoIncrement: SQLite assigns the id on insert and sqlite-net writes it back, so new
        /// entries can start at 0.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int id
        {
            get { return this.m_id; }
            // The != check skips assigning an equal value; for these plain fields it changes
            // nothing observable, since no notification follows.
            set { if (this.m_id != value) { this.m_id = value; } }
        }

        [NotNull]
        public int documentID
        {
            get { return this.m_documentID; }
            set { if (this.m_documentID != value) { this.m_documentID = value; } }
        }

        [NotNull]
        public int orden
        {
            get { return this.m_orden; }
            set { if (this.m_orden != value) { this.m_orden = value; } }
        }
        [MaxLength(15), NotNull]
        public string cuentaID
        {
            get { return this.m_cuentaID; }
            set { if (this.m_cuentaID != value) { this.m_cuentaID = value; } }
        }
        /// <summary>
        /// debito and credito are both required decimals; an unset side is stored as 0, not null.
        /// </summary>
        [NotNull]
        public decimal debito
        {
            get { return this.m_debito; }
            set { if (this.m_debito != value) { this.m_debito = value; } }
        }
        [NotNull]
        public decimal credito
        {
            get { return this.m_credito; }
            set { if (this.m_credito != value) { this.m_credito = value; } }
        }
        /// <summary>
        /// Nullable, without NotNull, so an entry with no foreign-currency value is saved.
        /// </summary>
        public decimal? valorex
        {
            get { return this.m_valorex; }
            // Lifted != on decimal? treats null against null as equal and null against 0 as
            // different, so changing 0 to null assigns.
            set { if (this.m_valorex != value) { this.m_valorex = value; } }
        }
        [MaxLength(20)]
        public string terceroID
        {
            get { return this.m_terceroID; }
            set { if (this.m_terceroID != value) { this.m_terceroID = value; } }
        }
        [MaxLength(6)]
        public string ccostoID
        {
            get { return this.m_ccostoID; }
            set { if (this.m_ccostoID != value) { this.m_ccostoID = value; } }
        }
        /// <summary>
        /// Nullable int, so the column stores null when no value is set.
        /// </summary>
        public int? docrelaID
        {
            get { return this.m_docrelaID; }
            set { if (this.m_docrelaID != value) { this.m_docrelaID = value; } }
        }
        [MaxLength(4)]
        public string cuotadocr
        {
            get { return this.m_cuotadocr; }
            set { if (this.m_cuotadocr != value) { this.m_cuotadocr = value; } }
        }
        [MaxLength(300)]
        public string detalle
        {
            get { return this.m_detalle; }
            // Only detalle and ref1 to ref3 notify, and only after a real change. String !=
            // compares by value and case, so changing "a" to "A" notifies.
            set { if (this.m_detalle != value) { this.m_detalle = value; this.OnPropertyChanged(nameof(this.detalle)); } }
        }
        [MaxLength(80)]
        public string ref1
        {
            get { return this.m_ref1; }
            set { if (this.m_ref1 != value) { this.m_ref1 = value; this.OnPropertyChanged(nameof(this.ref1)); } }
        }
        [MaxLength(80)]
        public string ref2
        {
            get { return this.m_ref2; }
            set { if (this.m_ref2 != value) { this.m_ref2 = value; this.OnPropertyChanged(nameof(this.ref2)); } }
        }
        [MaxLength(80)]
        public string ref3
        {
            get { return this.m_ref3; }
            set { if (this.m_ref3 != value) { this.m_ref3 = value; this.OnPropertyChanged(nameof(this.ref3)); } }
        }
        /// <summary>
        /// Required bool; unset, it stores false.
        /// </summary>
        [NotNull]
        public bool auto
        {
            get { return this.m_auto; }
            set { if (this.m_auto != value) { this.m_auto = value; } }
        }
        [NotNull]
        public int areadatosID
        {
            get { return this.m_areadatosID; }
            set { if (this.m_areadatosID != value) { this.m_areadatosID = value; } }
        }
        [NotNull]
        public int empresaID
        {
            get { return this.m_empresaID; }
            set { if (this.m_empresaID != value) { this.m_empresaID = value; } }
        }
        [MaxLength(4)]
        public string tdr
        {
            get { return this.m_tdr; }
            set { if (this.m_tdr != value) { this.m_tdr = value; } }
        }
        [MaxLength(10)]
        public string numdocr
        {
            get { return this.m_numdocr; }
            set { if (this.m_numdocr != value) { this.m_numdocr = value; } }
        }


        /// <summary>
        /// The @ lets the C# keyword serve as a name; sqlite-net sees the property as base, so that
        /// is the column name.
        /// </summary>
        [NotNull]
        public decimal @base { get; set; }
        /// <summary>
        /// base2, vendedorID and itcrelaordenfvid have no NotNull and accept null; vendedorID has
        /// no MaxLength either.
        /// </summary>
        public decimal? base2 { get; set; }
        public string vendedorID { get; set; }

        /// <summary>
        /// Corresponde al itcontabID de orden de venta, cuando el movimiento deriva de una orden de venta o RefVenta (proceso de facturación)
        /// </summary>
        public int? itcrelaordenfvid { get; set; }
        #endregion

        #region Propiedades BarcodeEntityProductNames 
        #endregion


        #region Propiedades No Mapeadas
        /// <summary>
        /// Propiedad de Relacion Documento
        /// </summary>
        [Ignore]
        public documento documento { get; set; }

        /// <summary>
        /// Propiedad de Relacion documento de relacion
        /// </summary>
        [Ignore]
        public documento documentorela { get; set; }

        /// <summary>
        /// [Ignore] like documento and documentorela: sqlite-net never loads it, so it stays null
        /// until a caller assigns it.
        /// </summary>
        [Ignore]
        public tercero tercero { get; set; }

        #endregion

    }
}
