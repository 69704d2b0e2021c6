/*
 * Result row linking a perfilcontabID to a tipotransac and two account codes; each of these has a
 * text field prefixed nom next to it.
 */
namespace ERP.Entities.Results.FixedAssets
{
    public class AtfCtasPerfilContabResult
    {
        public long id { get; set; }
        public long perfilcontabID { get; set; }
        public int tipotransac { get; set; }
        public string cuentaID { get; set; }
        public string cuentacontrapartidaID { get; set; }
        public string nomcuentaID { get; set; }
        public string nomcuentacontrapartidaID { get; set; }
        public string nomtipotransac { get; set; }
        /// <summary>
        /// Nullable, so a row need not carry a grupoactivoID.
        /// </summary>
        public long? grupoactivoID { get; set; }
        public string nomgrupoactivo { get; set; }
    }
}
