/*
 * Holds one item line of a document as a sqlite-net row: the attributes shape the table columns,
 * and [Ignore] members stay in memory only. Nearly every setter stores its backing field and then
 * calls the BindableBase OnPropertyChanged with the property's own name. The derived amounts near
 * the end read the stored values, and some also read the attached documento and its tipodoc. A
 * caller has to set documento after loading a line, or the tipodoc-dependent values read 0. None
 * of the derived values is written back to the table.
 */
using Fennetix.Common.Core;
using SQLite;
using System;

namespace ERP.Entities.Mobile
{
    public class itart : BindableBase
    {
        #region Campos Privados

        /// <summary>
        /// Backing fields for the properties below. sqlite-net reads and writes rows through the
        /// public properties, so a column exists only where a property does and isn't marked
        /// [Ignore].
        /// </summary>
        private int m_id;
        private int m_documentID;
        private int m_orden;
        private string m_articuloID;
        private string m_detalle;
        private string m_presentacion;
        private int m_factorpres;
        private decimal m_cantidadpres;
        private decimal m_cantidad;
        private decimal m_peso;
        private decimal m_vrcosto;
        private decimal m_vrprecio;
        private decimal m_vrunit;
        /// <summary>
        /// The nullable fields back properties that carry no NotNull, so their columns accept null
        /// and a loaded row can give null here.
        /// </summary>
        private decimal? m_vrunitextranjero;
        private decimal m_vrtotal;
        private decimal m_vrcostototal;
        private decimal? m_vrtotalextranjero;
        private decimal m_vriva;
        private decimal m_piva;
        private decimal m_vrico;
        private decimal m_vricouni;
        private decimal m_vrreteiva;
        private decimal m_vrdto;
        private decimal? m_vrdtoglobal;
        private decimal m_pdto;
        private decimal m_pdto1;
        private decimal m_pdto2;
        private decimal m_pdto3;
        private decimal? m_pdtoe;
        private string m_terceroID1;
        private string m_ccostoID;
        private string m_tarivaID;
        private string m_bodegaID;
        private decimal? m_vrvalor1;
        private decimal? m_vrvalor2;
        private decimal? m_vrvalor3;
        private string m_ref1;
        private string m_ref2;
        private string m_ref3;
        private string m_listprecioID;
        private decimal? m_cantidadsugerida;
        private bool? m_especial;
        private string m_promosaplicadas;
        private bool? m_noaplicarpromos;
        private int m_areadatosID;
        private int m_empresaID;
        private long? m_inventdimID;
        private int m_tipoit;
        private int? m_ordenpadre;
        private string m_tareterentaID;
        private int? m_grupoimptoID;
        private decimal m_vribuaicui;
        private int? m_tipodevolventa;
        #endregion

        #region Campos Publicos
        /// <summary>
        /// AutoIncrement lets SQLite pick the id on insert, so a new line can keep id 0.
        /// sqlite-net's Insert then writes the generated value back into this property.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int id
        {
            get { return this.m_id; }
            // Assigns and notifies on every set, even when the value is unchanged, since there is
            // no equality check like the one in itcontab.
            set { this.m_id = value; this.OnPropertyChanged(nameof(this.id)); }
        }

        /// <summary>
        /// On a non-nullable int, NotNull only adds NOT NULL to the column declaration; an unset
        /// value is stored as 0, not null.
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
        /// MaxLength shapes the column declaration that sqlite-net creates. SQLite doesn't enforce
        /// declared lengths, so a longer string is still stored unless the caller trims it.
        /// </summary>
        [MaxLength(25)]
        public string articuloID
        {
            get { return this.m_articuloID; }
            set { this.m_articuloID = value; this.OnPropertyChanged(nameof(this.articuloID)); }
        }
        [MaxLength(300)]
        public string detalle
        {
            get { return this.m_detalle; }
            set { this.m_detalle = value; this.OnPropertyChanged(nameof(this.detalle)); }
        }

        [MaxLength(60)]
        public string presentacion
        {
            get { return this.m_presentacion; }
            set { this.m_presentacion = value; this.OnPropertyChanged(nameof(this.presentacion)); }
        }

        /// <summary>
        /// Multiplier used by the cantidad getter; with factorpres 0 the computed cantidad is 0
        /// whatever cantidadpres holds.
        /// </summary>
        [NotNull]
        public int factorpres
        {
            get { return this.m_factorpres; }
            set { this.m_factorpres = value; this.OnPropertyChanged(nameof(this.factorpres)); }
        }

        /// <summary>
        /// Stored quantity; vrtotalBruto multiplies this by vrprecio directly, without factorpres.
        /// </summary>
        [NotNull]
        public decimal cantidadpres
        {
            get { return this.m_cantidadpres; }
            set { this.m_cantidadpres = value; this.OnPropertyChanged(nameof(this.cantidadpres)); }
        }


        /// <summary>
        /// Not a column: each read recomputes cantidadpres × factorpres. For example, cantidadpres
        /// 3 and factorpres 12 give 36, with the int factor widened to decimal.
        /// </summary>
        [Ignore]
        public decimal cantidad
        {
            get { return this.cantidadpres * this.factorpres; }
            set { this.m_cantidad = value; this.OnPropertyChanged(nameof(this.cantidad)); }
        }

        [NotNull]
        public decimal peso
        {
            get { return this.m_peso; }
            set { this.m_peso = value; this.OnPropertyChanged(nameof(this.peso)); }
        }

        [NotNull]
        public decimal vrcosto
        {
            get { return this.m_vrcosto; }
            set { this.m_vrcosto = value; this.OnPropertyChanged(nameof(this.vrcosto)); }
        }

        /// <summary>
        /// Unit price read back through VrUnitBruto and multiplied into vrtotalBruto.
        /// </summary>
        [NotNull]
        public decimal vrprecio
        {
            get { return this.m_vrprecio; }
            set { this.m_vrprecio = value; this.OnPropertyChanged(nameof(this.vrprecio)); }
        }

        /// <summary>
        /// Base for vrunitsinconiva, and for VrPrecioUnitMasImptos when preconiva is true;
        /// VrNetoUnitario returns it unchanged.
        /// </summary>
        [NotNull]
        public decimal vrunit
        {
            get { return this.m_vrunit; }
            set { this.m_vrunit = value; this.OnPropertyChanged(nameof(this.vrunit)); }
        }

        /// <summary>
        /// Nullable, without NotNull, so a line with no foreign-currency unit price is saved.
        /// </summary>
        public decimal? vrunitextranjero
        {
            get { return this.m_vrunitextranjero; }
            set { this.m_vrunitextranjero = value; this.OnPropertyChanged(nameof(this.vrunitextranjero)); }
        }

        /// <summary>
        /// Added with vriva and vrico in vrtotalconiva, and returned as is by VrNetoTotal.
        /// </summary>
        [NotNull]
        public decimal vrtotal
        {
            get { return this.m_vrtotal; }
            set { this.m_vrtotal = value; this.OnPropertyChanged(nameof(this.vrtotal)); }
        }


        [NotNull]
        public decimal vrcostototal
        {
            get { return this.m_vrcostototal; }
            set { this.m_vrcostototal = value; this.OnPropertyChanged(nameof(this.vrcostototal)); }
        }

        /// <summary>
        /// Same rule as vrunitextranjero: the column takes null, as the property does.
        /// </summary>
        public decimal? vrtotalextranjero
        {
            get { return this.m_vrtotalextranjero; }
            set { this.m_vrtotalextranjero = value; this.OnPropertyChanged(nameof(this.vrtotalextranjero)); }
        }

        /// <summary>
        /// vriva and vrico are added in vrtotalconiva and, when the document type has preconiva
        /// true, subtracted in vrtotalBruto.
        /// </summary>
        [NotNull]
        public decimal vriva
        {
            get { return this.m_vriva; }
            set { this.m_vriva = value; this.OnPropertyChanged(nameof(this.vriva)); }
        }

        /// <summary>
        /// Read as a percentage: the derived prices divide it by 100, so 19 gives a factor of 1.19.
        /// </summary>
        [NotNull]
        public decimal piva
        {
            get { return this.m_piva; }
            set { this.m_piva = value; this.OnPropertyChanged(nameof(this.piva)); }
        }

        [NotNull]
        public decimal vrico
        {
            get { return this.m_vrico; }
            set { this.m_vrico = value; this.OnPropertyChanged(nameof(this.vrico)); }
        }

        /// <summary>
        /// Added to the unit price in both branches of VrPrecioUnitMasImptos.
        /// </summary>
        [NotNull]
        public decimal vricouni
        {
            get { return this.m_vricouni; }
            set { this.m_vricouni = value; this.OnPropertyChanged(nameof(this.vricouni)); }
        }

        [NotNull]
        public decimal vrreteiva
        {
            get { return this.m_vrreteiva; }
            set { this.m_vrreteiva = value; this.OnPropertyChanged(nameof(this.vrreteiva)); }
        }

        [NotNull]
        public decimal vrdto
        {
            get { return this.m_vrdto; }
            set { this.m_vrdto = value; this.OnPropertyChanged(nameof(this.vrdto)); }
        }

        /// <summary>
        /// Like the other nullable amounts it has no NotNull, so null is a stored state distinct
        /// from 0.
        /// </summary>
        public decimal? vrdtoglobal
        {
            get { return this.m_vrdtoglobal; }
            set { this.m_vrdtoglobal = value; this.OnPropertyChanged(nameof(this.vrdtoglobal)); }
        }

        [NotNull]
        public decimal pdto
        {
            get { return this.m_pdto; }
            set { this.m_pdto = value; this.OnPropertyChanged(nameof(this.pdto)); }
        }
        [NotNull]
        public decimal pdto1
        {
            get { return this.m_pdto1; }
            set { this.m_pdto1 = value; this.OnPropertyChanged(nameof(this.pdto1)); }
        }
        [NotNull]
        public decimal pdto2
        {
            get { return this.m_pdto2; }
            set { this.m_pdto2 = value; this.OnPropertyChanged(nameof(this.pdto2)); }
        }
        [NotNull]
        public decimal pdto3
        {
            get { return this.m_pdto3; }
            set { this.m_pdto3 = value; this.OnPropertyChanged(nameof(this.pdto3)); }
        }
        public decimal? pdtoe
        {
            get { return this.m_pdtoe; }
            set { this.m_pdtoe = value; this.OnPropertyChanged(nameof(this.pdtoe)); }
        }
        [MaxLength(20)]
        public string terceroID1
        {
            get { return this.m_terceroID1; }
            set { this.m_terceroID1 = value; this.OnPropertyChanged(nameof(this.terceroID1)); }
        }
        [MaxLength(6)]
        public string ccostoID
        {
            get { return this.m_ccostoID; }
            set { this.m_ccostoID = value; this.OnPropertyChanged(nameof(this.ccostoID)); }
        }
        [MaxLength(3)]
        public string tarivaID
        {
            get { return this.m_tarivaID; }
            set { this.m_tarivaID = value; this.OnPropertyChanged(nameof(this.tarivaID)); }
        }

        [MaxLength(6)]
        public string bodegaID
        {
            get { return this.m_bodegaID; }
            set { this.m_bodegaID = value; this.OnPropertyChanged(nameof(this.bodegaID)); }
        }
        public decimal? vrvalor1
        {
            get { return this.m_vrvalor1; }
            set { this.m_vrvalor1 = value; this.OnPropertyChanged(nameof(this.vrvalor1)); }
        }

        public decimal? vrvalor2
        {
            get { return this.m_vrvalor2; }
            set { this.m_vrvalor2 = value; this.OnPropertyChanged(nameof(this.vrvalor2)); }
        }

        public decimal? vrvalor3
        {
            get { return this.m_vrvalor3; }
            set { this.m_vrvalor3 = value; this.OnPropertyChanged(nameof(this.vrvalor3)); }
        }
        [MaxLength(80)]
        public string ref1
        {
            get { return this.m_ref1; }
            set { this.m_ref1 = value; this.OnPropertyChanged(nameof(this.ref1)); }
        }

        [MaxLength(80)]
        public string ref2
        {
            get { return this.m_ref2; }
            set { this.m_ref2 = value; this.OnPropertyChanged(nameof(this.ref2)); }
        }

        [MaxLength(80)]
        public string ref3
        {
            get { return this.m_ref3; }
            set { this.m_ref3 = value; this.OnPropertyChanged(nameof(this.ref3)); }
        }
        [MaxLength(6)]
        public string listprecioID
        {
            get { return this.m_listprecioID; }
            set { this.m_listprecioID = value; this.OnPropertyChanged(nameof(this.listprecioID)); }
        }
        /// <summary>
        /// cantidadsugerida, especial and noaplicarpromos are nullable, so a stored null stays
        /// distinct from 0 or false.
        /// </summary>
        public decimal? cantidadsugerida
        {
            get { return this.m_cantidadsugerida; }
            set { this.m_cantidadsugerida = value; this.OnPropertyChanged(nameof(this.cantidadsugerida)); }
        }
        public bool? especial
        {
            get { return this.m_especial; }
            set { this.m_especial = value; this.OnPropertyChanged(nameof(this.especial)); }
        }

        public string promosaplicadas
        {
            get { return this.m_promosaplicadas; }
            set { this.m_promosaplicadas = value; this.OnPropertyChanged(nameof(this.promosaplicadas)); }
        }
        public bool? noaplicarpromos
        {
            get { return this.m_noaplicarpromos; }
            set { this.m_noaplicarpromos = value; this.OnPropertyChanged(nameof(this.noaplicarpromos)); }
        }
        /// <summary>
        /// areadatosID and empresaID are required ints, so a line always stores both; unset, each
        /// is 0.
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
        /// Nullable 64-bit value; the column accepts null like the other unattributed nullable
        /// members.
        /// </summary>
        public long? inventdimID
        {
            get { return this.m_inventdimID; }
            set { this.m_inventdimID = value; this.OnPropertyChanged(nameof(this.inventdimID)); }
        }

        [NotNull]
        public int tipoit
        {
            get { return this.m_tipoit; }
            set { this.m_tipoit = value; this.OnPropertyChanged(nameof(this.tipoit)); }
        }

        public int? ordenpadre
        {
            get { return this.m_ordenpadre; }
            set { this.m_ordenpadre = value; this.OnPropertyChanged(nameof(this.ordenpadre)); }
        }

        /// <summary>
        /// Obtiene o establece el valor (id de sg_articulo_variante) para saber cuál es la variante que se está seleccionando, 
        /// cuando se piden todas las existencias de las variantes de un artículo. Esto es para mobile
        /// </summary>
        public long articulobasevarianteID { get; set; }

        #region Nuevas propiedades
        /// <summary>
        /// Not stored; each read sums the line total and both stored tax amounts. For example,
        /// vrtotal 100, vriva 19 and vrico 8 give 127.
        /// </summary>
        [Ignore]
        public decimal vrtotalconiva => this.vrtotal + this.vriva + this.vrico;

        [Ignore]
        public decimal VrPrecioUnitMasImptos
        {
            get
            {
                // Returns 0 when documento is null or has no tipodoc. documento is [Ignore], so a
                // line freshly read from the table gives 0 until a caller attaches one.
                if (this.documento?.tipodoc is null)
                    return 0;
                // With vrunit 100, piva 19 and vricouni 5, preconiva false gives vrunitsinconiva
                // 119.00 plus 5, which is 124.00. preconiva true gives 100 + 5 = 105.
                if (!this.documento.tipodoc.preconiva)
                    return (this.vrunitsinconiva + this.vricouni);
                else
                    return (this.vrunit + this.vricouni);
            }
        }

        /// <summary>
        /// VrPrecioTotalMasImptos, VrNetoTotal and VrNetoUnitario only hand back vrtotalconiva,
        /// vrtotal and vrunit under other names.
        /// </summary>
        [Ignore]
        public decimal VrPrecioTotalMasImptos => this.vrtotalconiva;

        [Ignore]
        public decimal VrNetoTotal => this.vrtotal;

        [Ignore]
        public decimal VrNetoUnitario => this.vrunit;

        [Ignore]
        public decimal vrunitsinconiva
        {
            get
            {
                // Same guard as VrPrecioUnitMasImptos: no attached documento or tipodoc yields 0,
                // not an exception.
                if (this.documento?.tipodoc is null)
                    return 0;
                if (!this.documento.tipodoc.preconiva)
                {
                    // preconiva false multiplies by 1 + piva/100 and rounds to 2 places, so vrunit
                    // 100 with piva 19 gives 119.00. Math.Round with no mode rounds midpoints to
                    // even, so 84.025 becomes 84.02.
                    return Math.Round((this.vrunit * (1 + (this.piva / 100))), 2);
                }
                else
                {
                    // preconiva true divides instead: 100 / 1.19 = 84.0336…, rounded to 84.03.
                    // With piva 0, both branches return vrunit rounded to 2 places.
                    return Math.Round((this.vrunit / (1 + (this.piva / 100))), 2);
                }
            }
        }

        /// <summary>
        /// Alias of vrprecio, kept out of the table by [Ignore].
        /// </summary>
        [Ignore]
        public decimal VrUnitBruto => this.vrprecio;

        [Ignore]
        public decimal vrtotalBruto
        {
            get
            {
                if (this.documento?.tipodoc is null)
                    return 0;
                // Rounds cantidadpres × vrprecio to 2 places, then subtracts vriva + vrico only
                // when preconiva is true. For example, 3 × 50 = 150, minus 19 + 5, gives 126; with
                // preconiva false it stays 150.
                return decimal.Round((cantidadpres * vrprecio), 2) - ((this.documento.tipodoc.preconiva == true) ? vriva + vrico : 0);
            }
        }

        #endregion

        /// <summary>
        /// Like the properties above, its setter calls OnPropertyChanged after storing the value.
        /// </summary>
        [MaxLength(3)]
        public string tareterentaID { get => m_tareterentaID; set { m_tareterentaID = value; OnPropertyChanged(nameof(tareterentaID)); } }
        /// <summary>
        /// Unlike most setters here, grupoimptoID and vribuaicui only store the value and make no
        /// OnPropertyChanged call.
        /// </summary>
        public int? grupoimptoID { get => m_grupoimptoID; set => m_grupoimptoID = value; }

        [NotNull]
        public decimal vribuaicui { get => m_vribuaicui; set => m_vribuaicui = value; }
        /// <summary>
        /// Nullable, so the column accepts null; its setter notifies like tareterentaID.
        /// </summary>
        public int? tipodevolventa { get => m_tipodevolventa; set { m_tipodevolventa = value; OnPropertyChanged(nameof(tipodevolventa)); } }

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
        /// Propiedad de Relacion Articulo
        /// </summary>
        [Ignore]
        public articulo articulo { get; set; }
        #endregion

    }
}
