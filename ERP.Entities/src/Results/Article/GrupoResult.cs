/*
 * Models a group as a tree node holding its child groups and an optional parent reference.
 * GetHijosIds flattens the subtree into a list of codes; JerarqIds starts empty and is not touched
 * here.
 */
using Fennetix.Common.Core;
using System.Collections.Generic;


namespace ERP.Entities.Results.Article
{
    public class GrupoResult : BindableBase
    {

        public GrupoResult()
        {
            GrupoResults = new List<GrupoResult>();
            JerarqIds = new List<string>();
        }
        public List<string> JerarqIds { get; set; }
        public int id { get; set; }
        public string codigo { get; set; }
        public string nombre { get; set; }
        public string grupopadre { get; set; }
        public GrupoResult GrupoPadreResult { get; set; }
        public IEnumerable<GrupoResult> GrupoResults { get; set; }

        /// <summary>
        /// Returns this group's codigo first, then every descendant's codigo in depth-first order;
        /// for example, A with children B (which holds C) and D gives A, B, C, D.
        /// </summary>
        public List<string> GetHijosIds()
        {
            var lis = new List<string>();
            GethijosIdsRecur(lis, this);
            return lis;
        }

        /// <summary>
        /// Recurses with no visited set, so the tree must be acyclic; a null GrupoResults on any
        /// node throws.
        /// </summary>
        private void GethijosIdsRecur(List<string> lis, GrupoResult g)
        {
            lis.Add(g.codigo);
            foreach (var h in g.GrupoResults)
            {
                GethijosIdsRecur(lis, h);
            }
        }
    }
}
