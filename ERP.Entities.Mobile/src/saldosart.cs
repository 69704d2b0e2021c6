/*
 * Maps a stock-balance row with an action string and a nullable quantity and update time, for
 * SQLite-net. The unique index lets the table hold at most one row per articuloID and bodegaID
 * pair. Inserting a second row for the same pair fails with a constraint error.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using SQLite;


namespace ERP.Entities.Mobile
{
	public partial class saldosart
	{

		private string m_action;
		[MaxLength(10), NotNull]
		public string action
		{
			get { return m_action; }
			set
			{
				m_action = value;
			}
		}
		private int m_id;
		/// <summary>
		/// id has no PrimaryKey or AutoIncrement attribute, so it is a plain column that the caller
		/// fills.
		/// </summary>
		public int id
		{
			get { return m_id; }
			set
			{
				m_id = value;
			}
		}
		/// <summary>
		/// articuloID and bodegaID together form a unique composite index; SQLite-net maps only
		/// single-column keys, so the pair is enforced through that index rather than a key.
		/// </summary>
		private string m_articuloID;
		[MaxLength(35), Indexed("saldosart_articulo_bodega", 1, Unique = true), NotNull]
		public string articuloID
		{
			get { return m_articuloID; }
			set
			{
				m_articuloID = value;
			}
		}
		private decimal? m_cantidad;
		public decimal? cantidad
		{
			get { return m_cantidad; }
			set
			{
				m_cantidad = value;
			}
		}
		private string m_bodegaID;
		[MaxLength(6), NotNull, Indexed("saldosart_articulo_bodega", 2, Unique = true)]
		public string bodegaID
		{
			get { return m_bodegaID; }
			set
			{
				m_bodegaID = value;
			}
		}
		private DateTime? m_fupdate;
		public DateTime? fupdate
		{
			get { return m_fupdate; }
			set
			{
				m_fupdate = value;
			}
		}
		private string m_articuloID1;
		/// <summary>
		/// articuloID1 and bodegaID1 share the lengths of articuloID and bodegaID, but they are
		/// nullable and are not part of the unique index.
		/// </summary>
		[MaxLength(35)]
		public string articuloID1
		{
			get { return m_articuloID1; }
			set
			{
				m_articuloID1 = value;
			}
		}
		private string m_bodegaID1;
		[MaxLength(6)]
		public string bodegaID1
		{
			get { return m_bodegaID1; }
			set
			{
				m_bodegaID1 = value;
			}
		}
		public saldosart()
		{
		}
	}
}
