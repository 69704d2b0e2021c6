/*
 * Maps a file reference row tied to a document by reladoctipo and reladocnumero, with a local
 * auto-increment id and a separate idremoto. The class derives from BindableBase, but every setter
 * here only stores its field and calls nothing inherited. These properties therefore raise no
 * change notification themselves.
 */
using System.ComponentModel.DataAnnotations.Schema;
using Fennetix.Common.Core;
using SQLite;


namespace ERP.Entities.Mobile
{
	public partial class refarchivo : BindableBase
	{
		private int m_id;
		/// <summary>
		/// With AutoIncrement, SQLite assigns the id on insert and SQLite-net writes the new value
		/// back into this property, so new objects can leave it at 0.
		/// </summary>
		[PrimaryKey, AutoIncrement]
		public int id
		{
			get { return m_id; }
			set
			{
				m_id = value;
			}
		}
		private int m_idremoto;
		/// <summary>
		/// Without NotNull or a key, idremoto is an ordinary int column, and a new instance holds 0
		/// until it is set.
		/// </summary>
		public int idremoto
		{
			get { return m_idremoto; }
			set
			{
				m_idremoto = value;
			}
		}
		private long m_tamano;
		[NotNull]
		public long tamano
		{
			get { return m_tamano; }
			set
			{
				m_tamano = value;
			}
		}
		private string m_categoria;
		[NotNull]
		public string categoria
		{
			get { return m_categoria; }
			set
			{
				m_categoria = value;
			}
		}
		private string m_nombre;
		[NotNull]
		public string nombre
		{
			get { return m_nombre; }
			set
			{
				m_nombre = value;
			}
		}
		private string m_tipo;
		[NotNull, MaxLength(5)]
		public string tipo
		{
			get { return m_tipo; }
			set
			{
				m_tipo = value;
			}
		}
		private string m_uri;
		[NotNull]
		public string uri
		{
			get { return m_uri; }
			set
			{
				m_uri = value;
			}
		}
		private bool m_uriesabsoluto;
		[NotNull]
		public bool uriesabsoluto
		{
			get { return m_uriesabsoluto; }
			set
			{
				m_uriesabsoluto = value;
			}
		}
		private string m_reladoctipo;
		/// <summary>
		/// reladoctipo and reladocnumero use limits of 4 and 10 characters, the same limits that
		/// saldoscxc gives tipo and numero.
		/// </summary>
		[NotNull, MaxLength(4)]
		public string reladoctipo
		{
			get { return m_reladoctipo; }
			set
			{
				m_reladoctipo = value;
			}
		}
		private string m_reladocnumero;
		[NotNull, MaxLength(10)]
		public string reladocnumero
		{
			get { return m_reladocnumero; }
			set
			{
				m_reladocnumero = value;
			}
		}
		private int m_estado;
		[NotNull]
		public int estado
		{
			get { return m_estado; }
			set
			{
				m_estado = value;
			}
		}
		private int m_operacion;
		[NotNull]
		public int operacion
		{
			get { return m_operacion; }
			set
			{
				m_operacion = value;
			}
		}
		private string m_miniatura;
		[NotNull]
		public string miniatura
		{
			get { return m_miniatura; }
			set
			{
				m_miniatura = value;
			}
		}
		public refarchivo()
		{
		}
	}
}
