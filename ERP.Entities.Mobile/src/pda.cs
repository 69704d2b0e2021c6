/*
 * Maps a device row keyed by a four-character codigo and tied to an empresaID. Setters store
 * values without checks.
 */
using System.ComponentModel.DataAnnotations.Schema;
using SQLite;


namespace ERP.Entities.Mobile
{
	public partial class pda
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
		private string m_vendedorID;
		/// <summary>
		/// vendedorID and bodegaID lack NotNull, so a row may have neither, while nombre,
		/// enviadocsauto and empresaID are required columns. SQLite does not enforce declared text
		/// lengths, so the MaxLength values are only declarations in the schema.
		/// </summary>
		[MaxLength(20)]
		public string vendedorID
		{
			get { return m_vendedorID; }
			set
			{
				m_vendedorID = value;
			}
		}
		private bool m_enviadocsauto;
		[NotNull]
		public bool enviadocsauto
		{
			get { return m_enviadocsauto; }
			set
			{
				m_enviadocsauto = value;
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
		private int m_empresaID;
		[NotNull]
		public int empresaID
		{
			get { return m_empresaID; }
			set
			{
				m_empresaID = value;
			}
		}
		public pda()
		{
		}
	}
}
