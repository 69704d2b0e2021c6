/*
 * Maps a payment-form row keyed by a three-character codigo. The en-prefixed booleans are required
 * flags stored exactly as given, and the class checks nothing. The two sg_ strings are marked
 * Ignore and exist only in memory.
 */
using System.ComponentModel.DataAnnotations.Schema;
using SQLite;


namespace ERP.Entities.Mobile
{
	public partial class fpago
	{
		private string m_codigo;
		[PrimaryKey, MaxLength(3)]
		public string codigo
		{
			get { return m_codigo; }
			set
			{
				m_codigo = value;
			}
		}
		private string m_detalle;
		[MaxLength(50), NotNull]
		public string detalle
		{
			get { return m_detalle; }
			set
			{
				m_detalle = value;
			}
		}
		private string m_cuentaID;
		[MaxLength(15), NotNull]
		public string cuentaID
		{
			get { return m_cuentaID; }
			set
			{
				m_cuentaID = value;
			}
		}
		private bool m_enfaventa;
		[NotNull]
		public bool enfaventa
		{
			get { return m_enfaventa; }
			set
			{
				m_enfaventa = value;
			}
		}
		private bool m_enfapos;
		[NotNull]
		public bool enfapos
		{
			get { return m_enfapos; }
			set
			{
				m_enfapos = value;
			}
		}
		private bool m_enrbopag;
		[NotNull]
		public bool enrbopag
		{
			get { return m_enrbopag; }
			set
			{
				m_enrbopag = value;
			}
		}
		private bool m_encompegr;
		[NotNull]
		public bool encompegr
		{
			get { return m_encompegr; }
			set
			{
				m_encompegr = value;
			}
		}
		private bool m_enpedido;
		[NotNull]
		public bool enpedido
		{
			get { return m_enpedido; }
			set
			{
				m_enpedido = value;
			}
		}
		private int? m_tipopago;
		/// <summary>
		/// Nullable in both C# and the column, so a missing value reads back as null rather than
		/// zero.
		/// </summary>
		public int? tipopago
		{
			get { return m_tipopago; }
			set
			{
				m_tipopago = value;
			}
		}
		private bool m_escuentaporcobrar;
		/// <summary>
		/// Unlike the flags above, escuentaporcobrar and tipo carry no NotNull attribute. Their C#
		/// types still cannot be null, so a new instance holds false and 0 until they are set.
		/// </summary>
		public bool escuentaporcobrar
		{
			get { return m_escuentaporcobrar; }
			set
			{
				m_escuentaporcobrar = value;
			}
		}

		private int m_tipo;
		public int tipo
		{
			get { return m_tipo; }
			set
			{
				m_tipo = value;
			}
		}
		[Ignore]
		public string sg_cambio { get; set; }
		[Ignore]
		public string sg_accion { get; set; }

		public fpago()
		{
		}
	}
}
