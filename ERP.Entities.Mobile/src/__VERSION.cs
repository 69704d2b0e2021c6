/*
 * Maps a row that records a schema version number and the time it was last updated. SchemaVersion
 * is indexed but is neither a key nor unique, so the table can hold several rows with the same
 * version.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using SQLite;


namespace ERP.Entities.Mobile
{
	public partial class __VERSION
	{
		private int m_SchemaVersion;
		[NotNull, Indexed(Name = "IX_SchemaVersion___VERSION", Order = 0)]
		public int SchemaVersion
		{
			get { return m_SchemaVersion; }
			set
			{
				m_SchemaVersion = value;
			}
		}
		private DateTime m_DateUpdated;
		[NotNull]
		public DateTime DateUpdated
		{
			get { return m_DateUpdated; }
			set
			{
				m_DateUpdated = value;
			}
		}
		public __VERSION()
		{
		}
	}
}
