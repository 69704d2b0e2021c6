/*
 * Carries per-enterprise state for initialising article costing: an enterprise id, two flags, a
 * table name and a list of article id strings.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace ERP.Core
{
    public class InformationProcessInitialStoreCostingArticle
    {
        #region Getter Setter

        public int EnterpriseID { get; set; }
        public bool Initialized { get; set; }
        public string TableName { get; set; }
        public bool InitializedCostArticleInProcess { get; set; }
        public List<string> ArticleIds { get; set; }

        #endregion

        #region Constructor

        public InformationProcessInitialStoreCostingArticle()
        {
            // Only the list is created here; both flags start false and TableName starts null.
            ArticleIds = new List<string>();
        }

        #endregion
    }
}
