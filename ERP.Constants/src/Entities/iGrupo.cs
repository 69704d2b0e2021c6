/*
 * Declares a self-referencing group: each igrupo points up to grupo_grupopadre, keyed by
 * grupopadre, and down to its child grupos, plus a JerarqIds sequence of string ids.
 */
using System.Collections.Generic;

namespace ERP.Constants.Entities
{
    public interface igrupo
    {
        public string codigo { get; set; }
        public string nombre { get; set; }
        public string grupopadre { get; set; }
        public igrupo grupo_grupopadre { get; set; }
        public IEnumerable<igrupo> grupos { get; set; }

        public IEnumerable<string> JerarqIds {get; set;}
    }
}
