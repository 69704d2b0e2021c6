/*
 * Holds one row keyed by string IDs, followed by a long run of nullable int columns, as plain
 * get/set auto-properties with no logic. The column properties all follow one pattern: the letter
 * c plus six digits. Nothing in the class relates them to one another or to the three leading
 * strings. IDE1006 is silenced so the lowercase names build without naming warnings.
 */
#pragma warning disable IDE1006
namespace ERP.Entities.Results
{
    public class CuentaMapNifPvt_Result
    {
        /// <summary>
        /// cuentaID, cuentapadreID and nomcuenta are non-nullable strings with no initializer, so
        /// each reads null until assigned.
        /// </summary>
        public string cuentaID { get; set; }
        public string cuentapadreID { get; set; }
        public string nomcuenta { get; set; }
        /// <summary>
        /// Each cNNNNNN member is an int?, so an absent value stays null rather than becoming 0.
        /// Members differ only in their digits (c822100 versus c822390), so code that reads them by
        /// name must match the exact digit string.
        /// </summary>
        public int? c210000 { get; set; }
        public int? c220000 { get; set; }
        public int? c310000 { get; set; }
        public int? c320000 { get; set; }
        public int? c410000 { get; set; }
        public int? c420000 { get; set; }
        public int? c510000 { get; set; }
        public int? c520000 { get; set; }
        public int? c610000 { get; set; }
        public int? c650000 { get; set; }
        public int? c800100 { get; set; }
        public int? c800200 { get; set; }
        public int? c800600 { get; set; }
        public int? c810000 { get; set; }
        public int? c811000 { get; set; }
        public int? c815000 { get; set; }
        public int? c816000 { get; set; }
        public int? c817000 { get; set; }
        public int? c818000 { get; set; }
        public int? c819100 { get; set; }
        public int? c822100 { get; set; }
        public int? c822390 { get; set; }
        public int? c823180 { get; set; }
        public int? c824180 { get; set; }
        public int? c825100 { get; set; }
        public int? c825480 { get; set; }
        public int? c825500 { get; set; }
        public int? c825600 { get; set; }
        public int? c825700 { get; set; }
        public int? c825900 { get; set; }
        public int? c826380 { get; set; }
        public int? c827570 { get; set; }
        public int? c831110 { get; set; }
        public int? c831400 { get; set; }
        public int? c831710 { get; set; }
        public int? c832410 { get; set; }
        public int? c832600 { get; set; }
        public int? c834120 { get; set; }
        public int? c834480 { get; set; }
        public int? c835110 { get; set; }
        public int? c842000 { get; set; }
        public int? c851100 { get; set; }
        public int? c861200 { get; set; }
        public int? c871100 { get; set; }
        public int? c901000 { get; set; }
        public int? c901500 { get; set; }
        public int? c913000 { get; set; }
    }
}
#pragma warning restore IDE1006
