/*
 * Models a group tree in which each node holds its child groups and may link to its parent, and
 * collects the codigo of a whole subtree.
 */
using System.Collections.Generic;
using Fennetix.Common.Core;
namespace ERP.Entities.Mobile.Results.Article
{
    public class GrupoResult : BindableBase
    {

        public List<string> JerarqIds { get; set; }
        /// <summary>
        /// Starting both lists empty lets GetHijosIds walk a fresh node without null checks.
        /// </summary>
        public GrupoResult()
        {
            GrupoResults = new List<GrupoResult>();
            JerarqIds = new List<string>();
        }
        public int id { get; set; }
        public string codigo { get; set; }
        public string nombre { get; set; }
        public string grupopadre { get; set; }


        public GrupoResult GrupoPadreResult { get; set; }
        public IEnumerable<GrupoResult> GrupoResults { get; set; }



        /// <summary>
        /// Collects codigo values, not id, depth-first with each node before its children; root A
        /// with children B (child C) and D yields A, B, C, D. A node whose GrupoResults is null
        /// throws.
        /// </summary>
        public List<string> GetHijosIds()
        {
            var lis = new List<string>();
            GethijosIdsRecur(lis, this);
            return lis;
        }

        void GethijosIdsRecur(List<string> lis, GrupoResult g)
        {
            lis.Add(g.codigo);
            foreach (var m in g.GrupoResults)
            {
                GethijosIdsRecur(lis, m);
            }
        }
    }
}
