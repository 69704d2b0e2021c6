/*
 * Wraps a niiftaxonomia entity together with the names of its taxocomponente and xbrlc entries,
 * extending BindableBase.
 */
using Fennetix.Common.Core;

namespace ERP.Entities.Results.IFRS
{
    public class NiifTaxonomiaResult : BindableBase
    {
        public niiftaxonomia niiftaxonomia { get; set; }
        public int id { get; set; }
        public int taxocomponenteID { get; set; }
        public string nomtaxocomponente { get; set; }
        
        /// <summary>
        /// idx and idxpadreID store nothing here and read and write straight through to
        /// niiftaxonomia, so that entity must be assigned before either is used; neither calls
        /// OnPropertyChanged.
        /// </summary>
        public int idx { get { return this.niiftaxonomia.idx; } set { this.niiftaxonomia.idx = value; } }
        public int? idxpadreID { get { return this.niiftaxonomia.idxpadreID; } set { this.niiftaxonomia.idxpadreID = value; } }
        public int xbrlcID { get; set; }
        public string xbrlccodigo { get; set; }
        public string nomxbrlc { get; set; }
        public string prefijo { get; set; }
        public string tipo { get; set; }
        public string referencia { get; set; }
    }

}
