/*
 * Maps a document-type row for SQLite-net, keyed by a four-character codigo, with many required
 * flags and many optional text, code and date columns. Every property wraps a private field whose
 * setter stores the value unchanged. No rule among the fields is enforced here, and the only
 * constraints are the ones declared in the attributes.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using SQLite;


namespace ERP.Entities.Mobile
{
	public partial class tipodoc
	{

		private string m_codigo;
		[PrimaryKey, MaxLength(4)]
		public string codigo
		{
			get { return m_codigo; }
			set
			{
				m_codigo = value;
			}
		}
		private string m_nombre;
		[MaxLength(50), NotNull]
		public string nombre
		{
			get { return m_nombre; }
			set
			{
				m_nombre = value;
			}
		}
		private decimal m_consec;
		/// <summary>
		/// consec is a required decimal rather than an integer type, and nothing in this class ever
		/// changes its value.
		/// </summary>
		[NotNull]
		public decimal consec
		{
			get { return m_consec; }
			set
			{
				m_consec = value;
			}
		}
		private bool m_inactivo;
		/// <summary>
		/// inactivo and consecman are required columns, and a new instance holds false for both
		/// until they are set.
		/// </summary>
		[NotNull]
		public bool inactivo
		{
			get { return m_inactivo; }
			set
			{
				m_inactivo = value;
			}
		}
		private bool m_consecman;
		[NotNull]
		public bool consecman
		{
			get { return m_consecman; }
			set
			{
				m_consecman = value;
			}
		}
		private string m_clasedoc;
		/// <summary>
		/// clasedoc is required and limited to 2 characters, while modo below allows 1 character
		/// and may be null.
		/// </summary>
		[MaxLength(2), NotNull]
		public string clasedoc
		{
			get { return m_clasedoc; }
			set
			{
				m_clasedoc = value;
			}
		}
		private string m_modo;
		[MaxLength(1)]
		public string modo
		{
			get { return m_modo; }
			set
			{
				m_modo = value;
			}
		}
		private bool m_noimpdoc;
		[NotNull]
		public bool noimpdoc
		{
			get { return m_noimpdoc; }
			set
			{
				m_noimpdoc = value;
			}
		}
		private string m_encabe1;
		/// <summary>
		/// encabe1, like piepagina, is declared with 4000 characters, far more than encabe2 (40) or
		/// encabe3 and encabe4 (50). SQLite stores longer text anyway, so these limits only
		/// describe the schema.
		/// </summary>
		[MaxLength(4000)]
		public string encabe1
		{
			get { return m_encabe1; }
			set
			{
				m_encabe1 = value;
			}
		}
		private string m_encabe2;
		[MaxLength(40)]
		public string encabe2
		{
			get { return m_encabe2; }
			set
			{
				m_encabe2 = value;
			}
		}
		private string m_encabe3;
		[MaxLength(50)]
		public string encabe3
		{
			get { return m_encabe3; }
			set
			{
				m_encabe3 = value;
			}
		}
		private string m_encabe4;
		[MaxLength(50)]
		public string encabe4
		{
			get { return m_encabe4; }
			set
			{
				m_encabe4 = value;
			}
		}
		private bool m_bodegaitem;
		[NotNull]
		public bool bodegaitem
		{
			get { return m_bodegaitem; }
			set
			{
				m_bodegaitem = value;
			}
		}
		private string m_fpagoID;
		/// <summary>
		/// fpagoID, bodegaID, ccostoID, vendedorID and listprecioID are nullable codes. fpagoID has
		/// the same 3-character limit as the fpago key. bodegaID uses 6, like the bodegaID columns
		/// in pda and saldosart. vendedorID uses 20, like pda, saldoscxc and estadisticas2, but not
		/// the 15-character key of estadisticas1.
		/// </summary>
		[MaxLength(3)]
		public string fpagoID
		{
			get { return m_fpagoID; }
			set
			{
				m_fpagoID = value;
			}
		}
		private string m_bodegaID;
		[MaxLength(6)]
		public string bodegaID
		{
			get { return m_bodegaID; }
			set
			{
				m_bodegaID = value;
			}
		}
		private string m_ccostoID;
		[MaxLength(6)]
		public string ccostoID
		{
			get { return m_ccostoID; }
			set
			{
				m_ccostoID = value;
			}
		}
		private bool m_forfpago;
		/// <summary>
		/// forfpago, forbodega and forvende are required booleans stored apart from the nullable
		/// codes above. A row can therefore hold true alongside a null code, and nothing in the
		/// class ties them together.
		/// </summary>
		[NotNull]
		public bool forfpago
		{
			get { return m_forfpago; }
			set
			{
				m_forfpago = value;
			}
		}
		private bool m_forbodega;
		[NotNull]
		public bool forbodega
		{
			get { return m_forbodega; }
			set
			{
				m_forbodega = value;
			}
		}
		private bool m_forvende;
		[NotNull]
		public bool forvende
		{
			get { return m_forvende; }
			set
			{
				m_forvende = value;
			}
		}
		private bool m_noiva;
		/// <summary>
		/// noiva, inveperio, maneserv, preconiva, retiva and listpreciofij are required booleans,
		/// and each defaults to false on a new instance.
		/// </summary>
		[NotNull]
		public bool noiva
		{
			get { return m_noiva; }
			set
			{
				m_noiva = value;
			}
		}
		private bool m_inveperio;
		[NotNull]
		public bool inveperio
		{
			get { return m_inveperio; }
			set
			{
				m_inveperio = value;
			}
		}
		private string m_vendedorID;
		[MaxLength(20)]
		public string vendedorID
		{
			get { return m_vendedorID; }
			set
			{
				m_vendedorID = value;
			}
		}
		private string m_listprecioID;
		[MaxLength(6)]
		public string listprecioID
		{
			get { return m_listprecioID; }
			set
			{
				m_listprecioID = value;
			}
		}
		private bool m_maneserv;
		[NotNull]
		public bool maneserv
		{
			get { return m_maneserv; }
			set
			{
				m_maneserv = value;
			}
		}
		private bool m_preconiva;
		[NotNull]
		public bool preconiva
		{
			get { return m_preconiva; }
			set
			{
				m_preconiva = value;
			}
		}
		private bool m_retiva;
		[NotNull]
		public bool retiva
		{
			get { return m_retiva; }
			set
			{
				m_retiva = value;
			}
		}
		private bool m_listpreciofij;
		[NotNull]
		public bool listpreciofij
		{
			get { return m_listpreciofij; }
			set
			{
				m_listpreciofij = value;
			}
		}
		private int? m_maxitems;
		/// <summary>
		/// maxitems is nullable, so null and 0 are different stored values, and no code in the
		/// class compares anything against it.
		/// </summary>
		public int? maxitems
		{
			get { return m_maxitems; }
			set
			{
				m_maxitems = value;
			}
		}
		private string m_terceroID;
		/// <summary>
		/// Has the same 20-character limit as terceroID in saldoscxc, and it may be null.
		/// </summary>
		[MaxLength(20)]
		public string terceroID
		{
			get { return m_terceroID; }
			set
			{
				m_terceroID = value;
			}
		}
		private string m_resoldian;
		/// <summary>
		/// The fields resoldian, fechresol, resoldesde, resolhasta and prefijoresol are all
		/// nullable. resoldesde and resolhasta are stored as 12-character strings, not as numbers.
		/// </summary>
		[MaxLength(15)]
		public string resoldian
		{
			get { return m_resoldian; }
			set
			{
				m_resoldian = value;
			}
		}
		private DateTime? m_fechresol;
		public DateTime? fechresol
		{
			get { return m_fechresol; }
			set
			{
				m_fechresol = value;
			}
		}
		private string m_resoldesde;
		[MaxLength(12)]
		public string resoldesde
		{
			get { return m_resoldesde; }
			set
			{
				m_resoldesde = value;
			}
		}
		private string m_resolhasta;
		[MaxLength(12)]
		public string resolhasta
		{
			get { return m_resolhasta; }
			set
			{
				m_resolhasta = value;
			}
		}
		private string m_prefijoresol;
		[MaxLength(4)]
		public string prefijoresol
		{
			get { return m_prefijoresol; }
			set
			{
				m_prefijoresol = value;
			}
		}
		private string m_tareteID;
		/// <summary>
		/// tareteID and tareteIvaID share a 3-character limit and are stored independently of the
		/// required lretefte, lreteiva and lreteica flags.
		/// </summary>
		[MaxLength(3)]
		public string tareteID
		{
			get { return m_tareteID; }
			set
			{
				m_tareteID = value;
			}
		}
		private bool m_lretefte;
		[NotNull]
		public bool lretefte
		{
			get { return m_lretefte; }
			set
			{
				m_lretefte = value;
			}
		}
		private bool m_lreteiva;
		[NotNull]
		public bool lreteiva
		{
			get { return m_lreteiva; }
			set
			{
				m_lreteiva = value;
			}
		}
		private bool m_lreteica;
		[NotNull]
		public bool lreteica
		{
			get { return m_lreteica; }
			set
			{
				m_lreteica = value;
			}
		}
		private string m_piepagina;
		[MaxLength(4000)]
		public string piepagina
		{
			get { return m_piepagina; }
			set
			{
				m_piepagina = value;
			}
		}
		private string m_tareteIvaID;
		[MaxLength(3)]
		public string tareteIvaID
		{
			get { return m_tareteIvaID; }
			set
			{
				m_tareteIvaID = value;
			}
		}
		private bool? m_utilizaref1;
		/// <summary>
		/// utilizaref1 to utilizaref3 pair by number with nomref1 to nomref3. Each flag is a bool?,
		/// so a row can hold true, false or null, and null reads back distinct from false.
		/// </summary>
		public bool? utilizaref1
		{
			get { return m_utilizaref1; }
			set
			{
				m_utilizaref1 = value;
			}
		}
		private bool? m_utilizaref2;
		public bool? utilizaref2
		{
			get { return m_utilizaref2; }
			set
			{
				m_utilizaref2 = value;
			}
		}
		private bool? m_utilizaref3;
		public bool? utilizaref3
		{
			get { return m_utilizaref3; }
			set
			{
				m_utilizaref3 = value;
			}
		}
		private string m_nomref1;
		[MaxLength(30)]
		public string nomref1
		{
			get { return m_nomref1; }
			set
			{
				m_nomref1 = value;
			}
		}
		private string m_nomref2;
		[MaxLength(30)]
		public string nomref2
		{
			get { return m_nomref2; }
			set
			{
				m_nomref2 = value;
			}
		}
		private string m_nomref3;
		[MaxLength(30)]
		public string nomref3
		{
			get { return m_nomref3; }
			set
			{
				m_nomref3 = value;
			}
		}
		private int m_areadatosID;
		/// <summary>
		/// This column is required here, unlike areadatosID in saldoscxc.
		/// </summary>
		[NotNull]
		public int areadatosID
		{
			get { return m_areadatosID; }
			set
			{
				m_areadatosID = value;
			}
		}
		private bool m_aplicatasacambio;
		[NotNull]
		public bool aplicatasacambio
		{
			get { return m_aplicatasacambio; }
			set
			{
				m_aplicatasacambio = value;
			}
		}
		private bool m_fechadocserv;
		/// <summary>
		/// aplicatasacambio, fechadocserv and eselectronica are required flags, while
		/// resolclaveelectro below is an optional string of up to 100 characters.
		/// </summary>
		[NotNull]
		public bool fechadocserv
		{
			get { return m_fechadocserv; }
			set
			{
				m_fechadocserv = value;
			}
		}
		private bool m_eselectronica;
		[NotNull]
		public bool eselectronica
		{
			get { return m_eselectronica; }
			set
			{
				m_eselectronica = value;
			}
		}
		private string m_resolclaveelectro;
		[MaxLength(100)]
		public string resolclaveelectro
		{
			get { return m_resolclaveelectro; }
			set
			{
				m_resolclaveelectro = value;
			}
		}
		public tipodoc()
		{
		}
	}
}
