/*
 * Maps a row of document amounts and dates for SQLite-net, identified by a local auto-increment
 * id. Most columns are nullable, and only fechadoc, vrtotal, vrsubtotal and vriva are declared
 * NotNull. The class computes nothing. No code here relates saldo to vrtotal or derives mora or
 * fechaven, so values are stored exactly as set.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using SQLite;


namespace ERP.Entities.Mobile
{
	public partial class saldoscxc
	{
		private int m_id;
		/// <summary>
		/// AutoIncrement makes SQLite assign id on insert, and SQLite-net copies the new value back
		/// to the object, so new rows can leave it at 0.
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
		private string m_tipo;
		[MaxLength(4)]
		public string tipo
		{
			get { return m_tipo; }
			set
			{
				m_tipo = value;
			}
		}
		private string m_numero;
		[MaxLength(10)]
		public string numero
		{
			get { return m_numero; }
			set
			{
				m_numero = value;
			}
		}
		private int? m_docrelaID;
		public int? docrelaID
		{
			get { return m_docrelaID; }
			set
			{
				m_docrelaID = value;
			}
		}
		private DateTime m_fechadoc;
		[NotNull]
		public DateTime fechadoc
		{
			get { return m_fechadoc; }
			set
			{
				m_fechadoc = value;
			}
		}
		private DateTime? m_fechaven;
		public DateTime? fechaven
		{
			get { return m_fechaven; }
			set
			{
				m_fechaven = value;
			}
		}
		private string m_cuentaid;
		[MaxLength(15)]
		public string cuentaid
		{
			get { return m_cuentaid; }
			set
			{
				m_cuentaid = value;
			}
		}
		private string m_terceroID;
		[MaxLength(20)]
		public string terceroID
		{
			get { return m_terceroID; }
			set
			{
				m_terceroID = value;
			}
		}
		private string m_cuota;
		/// <summary>
		/// Here cuota is a text column of up to 4 characters, unlike the decimal cuota in
		/// estadisticas1 and estadisticas2.
		/// </summary>
		[MaxLength(4)]
		public string cuota
		{
			get { return m_cuota; }
			set
			{
				m_cuota = value;
			}
		}
		private decimal? m_saldo;
		/// <summary>
		/// saldo, plazo and mora are nullable, so null and zero are distinct stored values.
		/// </summary>
		public decimal? saldo
		{
			get { return m_saldo; }
			set
			{
				m_saldo = value;
			}
		}
		private int? m_plazo;
		public int? plazo
		{
			get { return m_plazo; }
			set
			{
				m_plazo = value;
			}
		}
		private decimal m_vrtotal;
		[NotNull]
		public decimal vrtotal
		{
			get { return m_vrtotal; }
			set
			{
				m_vrtotal = value;
			}
		}
		private decimal m_vrsubtotal;
		[NotNull]
		public decimal vrsubtotal
		{
			get { return m_vrsubtotal; }
			set
			{
				m_vrsubtotal = value;
			}
		}
		private decimal m_vriva;
		[NotNull]
		public decimal vriva
		{
			get { return m_vriva; }
			set
			{
				m_vriva = value;
			}
		}
		private string m_numexterno;
		[MaxLength(12)]
		public string numexterno
		{
			get { return m_numexterno; }
			set
			{
				m_numexterno = value;
			}
		}
		private int? m_mora;
		public int? mora
		{
			get { return m_mora; }
			set
			{
				m_mora = value;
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
		private string m_sucursalID;
		[MaxLength(20)]
		public string sucursalID
		{
			get { return m_sucursalID; }
			set
			{
				m_sucursalID = value;
			}
		}
		private int m_areadatosID;
		/// <summary>
		/// areadatosID has no NotNull attribute here, unlike in categoriagasto and tipodoc. Its int
		/// type still gives 0 when it is never set.
		/// </summary>
		public int areadatosID
		{
			get { return m_areadatosID; }
			set
			{
				m_areadatosID = value;
			}
		}
		public saldoscxc()
		{
		}
	}
}
