/*
 * Maps a row of seller figures broken down by casa. The row is keyed by a separate long id rather
 * than by vendedorID, so one vendedorID may appear in many rows.
 */
using System.ComponentModel.DataAnnotations.Schema;
using SQLite;


namespace ERP.Entities.Mobile
{
    public partial class estadisticas2
	{
		private long m_id;
		[PrimaryKey]
		public long id
		{
			get { return m_id; }
			set
			{
				m_id = value;
			}
		}
		private string m_vendedorID;
		[MaxLength(20), NotNull]
		public string vendedorID
		{
			get { return m_vendedorID; }
			set
			{
				m_vendedorID = value;
			}
		}
		private string m_casa;
		/// <summary>
		/// No unique index covers vendedorID together with casa, so the table itself does not stop
		/// two rows from sharing both values.
		/// </summary>
		[MaxLength(40), NotNull]
		public string casa
		{
			get { return m_casa; }
			set
			{
				m_casa = value;
			}
		}
		private decimal m_cuota;
		[NotNull]
		public decimal cuota
		{
			get { return m_cuota; }
			set
			{
				m_cuota = value;
			}
		}
		private decimal m_venta;
		[NotNull]
		public decimal venta
		{
			get { return m_venta; }
			set
			{
				m_venta = value;
			}
		}
		private int m_clientes;
		[NotNull]
		public int clientes
		{
			get { return m_clientes; }
			set
			{
				m_clientes = value;
			}
		}
		private int m_efectivos;
		[NotNull]
		public int efectivos
		{
			get { return m_efectivos; }
			set
			{
				m_efectivos = value;
			}
		}
		public estadisticas2()
		{
		}
	}
}
