/*
 * Holds one flat row of bool switches, optional DateTime? and TimeSpan? bounds, many code and name
 * string pairs and int IDs at the end, with no logic. All the bool properties are non-nullable and
 * default to false, so an unset row reads as every flag off.
 */
using System;

namespace ERP.Entities.Results
{

	public class InfPromociones_Result
	{
		/// <summary>
		/// campañaactiva and nombrecampaña contain ñ. C# accepts it in identifiers, but any code
		/// that looks these properties up by name must use the exact same character.
		/// </summary>
		public bool campañaactiva { get; set; }
		public string nombrecampaña { get; set; }
		public bool promoactiva { get; set; }
		public string nombrepromo { get; set; }
		public bool acumulable { get; set; }
		public string tipobeneficio { get; set; }
		/// <summary>
		/// vrveneficio is plain decimal and reads 0 when unset, and nothing here checks it against
		/// tipobeneficio.
		/// </summary>
		public decimal vrveneficio { get; set; }
		public bool lun { get; set; }
		public bool mar { get; set; }
		public bool mie { get; set; }
		public bool jue { get; set; }
		public bool vie { get; set; }
		public bool sab { get; set; }
		public bool dom { get; set; }
		/// <summary>
		/// fdesde and fhasta are DateTime? and may each be null on its own, and nothing orders
		/// them.
		/// </summary>
		public Nullable<System.DateTime> fdesde { get; set; }
		public Nullable<System.DateTime> fhasta { get; set; }
		public bool empleados { get; set; }
		public bool tarjetahabientes { get; set; }
		public bool cumpleanoscli { get; set; }
		public string clienteID { get; set; }
		public string nomcli { get; set; }
		public string vendedorID { get; set; }
		public string nomven { get; set; }
		public string grupoterID { get; set; }
		public string nomgrupotrer { get; set; }
		public string fpagoID { get; set; }
		public string nomfpago { get; set; }
		public string tipodocID { get; set; }
		public string nomtipodoc { get; set; }
		public string tipodocgrupoID { get; set; }
		public string nomtipodocgrupo { get; set; }
		public string articuloID { get; set; }
		public string nomart { get; set; }
		public string grupoID { get; set; }
		public string nomgrupo { get; set; }
		public string lineaID { get; set; }
		public string nomlin { get; set; }
		public string proveedorID { get; set; }
		public string nomprov { get; set; }
		public string marcaID { get; set; }
		public string nommarca { get; set; }
		public string bodegaID { get; set; }
		public string nombodega { get; set; }
		/// <summary>
		/// hdesde and hhasta are TimeSpan?, and TimeSpan allows negative and multi-day values.
		/// Nothing here limits them or compares hdesde with hhasta.
		/// </summary>
		public Nullable<System.TimeSpan> hdesde { get; set; }
		public Nullable<System.TimeSpan> hhasta { get; set; }
		public int grupopromoID { get; set; }
		public int promocionID { get; set; }
		public int condicionpromoID { get; set; }
		/// <summary>
		/// artspromoID is int? and can be null, while grupopromoID, promocionID and
		/// condicionpromoID are plain int and read 0 when unset.
		/// </summary>
		public Nullable<int> artspromoID { get; set; }
		public int empresaID { get; set; }
	}
}
