/*
 * Maps a logo row keyed by an id that is not auto-incremented, so callers set id themselves. logo
 * has no length limit and no NotNull attribute, so it may be null.
 */
using System.ComponentModel.DataAnnotations.Schema;
using SQLite;


namespace ERP.Entities.Mobile
{
	public partial class logoempresa
	{

		private int m_id;
		[PrimaryKey]
		public int id
		{
			get { return m_id; }
			set
			{
				m_id = value;
			}
		}
		private string m_logo;
		public string logo
		{
			get { return m_logo; }
			set
			{
				m_logo = value;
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
		public logoempresa()
		{
		}
	}
}
