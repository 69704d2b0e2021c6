/*
 * Maps one row of per-seller figures keyed by vendedorID, so the table holds at most one row for
 * each vendedorID value. The class only stores values and computes nothing.
 */
using System.ComponentModel.DataAnnotations.Schema;
using SQLite;


namespace ERP.Entities.Mobile
{
    public partial class estadisticas1
	{
		private string m_vendedorID;
		/// <summary>
		/// The string key is limited to 15 characters here, while estadisticas2 declares vendedorID
		/// with a limit of 20.
		/// </summary>
		[PrimaryKey, MaxLength(15)]
		public string vendedorID
		{
			get { return m_vendedorID; }
			set
			{
				m_vendedorID = value;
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
		private decimal m_recaudos;
		[NotNull]
		public decimal recaudos
		{
			get { return m_recaudos; }
			set
			{
				m_recaudos = value;
			}
		}
		public estadisticas1()
		{
		}
	}
}
