/*
 * Plain row of int id with codigo and nombre strings; unlike several sibling results it does not
 * derive from BindableBase.
 */
using Fennetix.Common.Core;
namespace ERP.Entities.Mobile.Results.Article
{
    public class LineaResult 
    {
        public int id { get; set; }
        public string codigo { get; set; }
        public string nombre { get; set; }
     
    }
}
