/*
 * Links a third party to a group, marking default and secondary membership, and carries the
 * tergrupo entity itself while deriving from BindableUI.
 */
using Fennetix.Common.Core;

namespace ERP.Entities.Results.ThirdParty
{
    public class TerGrupoResult : BindableUI
    {
        public int id { get; set; }
        public string terceroID { get; set; }
        public string grupoterID { get; set; }
        public string nomgrupoter { get; set; }
        public bool predet { get; set; }
        public bool secundario { get; set; }
        public tergrupo tergrupo { get; set; }
    }
}
