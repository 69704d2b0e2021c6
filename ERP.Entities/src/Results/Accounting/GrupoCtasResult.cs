/*
 * Describes one account group: a string id and nombre, many account-ID slots, numeric settings
 * (meses, vrsalva, psalva, porcegas2), audit fields and empresaID. It also holds two child
 * collections of per-tariff and per-program account rows. The constructor gives both collections
 * empty sets, so a fresh object can be enumerated at once; the type has no other behavior.
 */
using System;
using System.Collections.Generic;



namespace ERP.Entities.Results.Accounting
{
    public class GrupoCtasResult
    {
        /// <summary>
        /// Both collections start as empty HashSet instances. CtasIngreDevResult and
        /// GrupoCtasFideProgramaResult do not override Equals or GetHashCode, so the sets compare
        /// by reference, and two distinct objects with equal values can both be present.
        /// </summary>
        public GrupoCtasResult()
        {
            CtasIngreDevResults = new HashSet<CtasIngreDevResult>();
            GrupoCtasFideProgramaResults = new HashSet<GrupoCtasFideProgramaResult>();
        }


        /// <summary>
        /// The key is a string, and the child rows point back to it through their own string
        /// GrupoCtasID.
        /// </summary>
        public string id { get; set; }
        public string nombre { get; set; }
        public string ctainventID { get; set; }
        public string ctacostovenID { get; set; }
        public string ctacostocomID { get; set; }
        public string ctadevcompID { get; set; }
        public string ctacostproID { get; set; }
        public string ctaconsumoID { get; set; }
        public string ctaseparadID { get; set; }
        public string ctaipoconID { get; set; }
        public bool? inveperio { get; set; }
        public DateTime? versionfila { get; set; }
        public string creadopor { get; set; }
        public DateTime? fcreo { get; set; }
        public string modifipor { get; set; }
        public DateTime? fupdate { get; set; }
        public string ctadepID { get; set; }
        public string ctaajuID { get; set; }
        public string ctagtodep2ID { get; set; }
        public string ctaajudepID { get; set; }
        public string clase { get; set; }
        /// <summary>
        /// meses is non-nullable and defaults to zero, unlike the nullable vrsalva, psalva and
        /// porcegas2 beside it.
        /// </summary>
        public int meses { get; set; }
        public decimal? vrsalva { get; set; }
        public decimal? psalva { get; set; }
        public decimal? porcegas2 { get; set; }
        public string ctagtodepID { get; set; }
        public string ctaadminID { get; set; }
        public string ctagtoadmID { get; set; }
        public string ctaservicID { get; set; }
        public string ccostoID { get; set; }
        public string ctasalariopagarID { get; set; }
        public string ctaprimapagarID { get; set; }
        public string ctavacacionpagarID { get; set; }
        public string ctacesantiapagarID { get; set; }
        public string ctainterescesantiapagarID { get; set; }
        public string ctaliquifinalpagarID { get; set; }
        public string ctaproduprocesoID { get; set; }
        public string ctainvetranID { get; set; }
        public string ctaingredevcompID { get; set; }
        public string ctagastodevcompID { get; set; }
        public string ctaingrevenexID { get; set; }
        public string ctadevvenexID { get; set; }
        public string ctapasivoestimadorecepcionordencompraID { get; set; }

        public string datosextra { get; set; }
        public int empresaID { get; set; }
        /// <summary>
        /// Exposed as IEnumerable, so callers read the items but get no Add. The setter can replace
        /// the set; assigning null makes later enumeration throw NullReferenceException.
        /// </summary>
        public IEnumerable<CtasIngreDevResult> CtasIngreDevResults { get; set; }
        public IEnumerable<GrupoCtasFideProgramaResult> GrupoCtasFideProgramaResults { get; set; }
    }
}
